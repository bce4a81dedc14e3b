/*
 * Shows one quote as a row of labels and hands it on to the moderation panel. init stores the
 * quote and the dialog, fills the name, establishment, product and total labels, and shows or
 * hides the closed flag. clicModererDevis later passes the stored quote and dialog to
 * OM_ModererDevis.init, so init must have run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class OM_AfficheurDevis : MonoBehaviour
{
    public Text afficheurNomPrenom;
    public Text afficheurEtablissement;
    public Text afficheurProduit;
    public Text afficheurSommeTotal;
    public GameObject flagDevisFerme;

    Devis localDevis;
    DialogueModaleLauncher dialog;

    public OM_ModererDevis modererDevis;

    private void Awake()
    {
    }
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void init(Devis inDevis, DialogueModaleLauncher inDialog)
    {
        int montantAfficheTotal=0;
        dialog = inDialog;
        localDevis = inDevis;
        afficheurNomPrenom.text = inDevis.prenom + " " + inDevis.nom;
        afficheurEtablissement.text = inDevis.etablissement + " (" + inDevis.ville + ")";

        afficheurProduit.text = "";
        afficheurSommeTotal.text = "";

        // The product text and amount depend on which month counts are nonzero. Only 12 or 24
        // months set an amount, so any other count leaves 0, and with both counts at zero none of
        // these branches sets text or amount.
        if (inDevis.nbMoisAnimation > 0 && inDevis.nbMoisJukeBox == 0)
        {
            afficheurProduit.text = inDevis.nbMoisAnimation.ToString() + " mois Animation";
            if (inDevis.nbMoisAnimation == 12)
            {
                montantAfficheTotal = 570;
            }
            if (inDevis.nbMoisAnimation == 24)
            {
                montantAfficheTotal = 990;
            }
        }
        else if (inDevis.nbMoisJukeBox > 0 && inDevis.nbMoisAnimation == 0)
        {
            afficheurProduit.text = inDevis.nbMoisJukeBox.ToString() + " mois JukeBox";
            if (inDevis.nbMoisJukeBox == 12)
            {
                montantAfficheTotal += 300;
            }
            if (inDevis.nbMoisJukeBox == 24)
            {
                montantAfficheTotal += 550;
            }
        }
        else if (inDevis.nbMoisJukeBox > 0 && inDevis.nbMoisAnimation > 0)
        {
            // When both are bought, only the animation month count picks the amount and appears in
            // the text; for example, 24 animation months with any number of jukebox months gives
            // 1290.
            afficheurProduit.text = inDevis.nbMoisAnimation.ToString() + " mois Animations et JukeBox";
            if (inDevis.nbMoisAnimation == 12)
            {
                montantAfficheTotal += 690;
            }
            if (inDevis.nbMoisAnimation == 24)
            {
                montantAfficheTotal += 1290;
            }
        }

        // The option adds a fixed 440 to whatever the branches chose; for example, 12 animation
        // months alone gives 570 + 440 = 1010.
        if (inDevis.checkMateriel == true)
        {
            afficheurProduit.text += " + Pelradex Box";
            montantAfficheTotal += 440;
        }
        afficheurSommeTotal.text = montantAfficheTotal.ToString() + " € HT";
        if (inDevis.ferme == true)
        {
            flagDevisFerme.SetActive(true);
        }
        else
        {
            flagDevisFerme.SetActive(false);
        }




    }
    public void clicModererDevis()
    {
         modererDevis.init(localDevis, dialog);
       
    }
}
