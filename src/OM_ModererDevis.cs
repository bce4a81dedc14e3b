/*
 * Shows one quote in an editable panel and saves the moderated values. init fills the fields,
 * computes the displayed product and amount, and shows the panel, which Start hides.
 * clicModererDevis asks for confirmation through the dialog given to init. Only on confirm does
 * modererLeDevis copy the edited fields into the stored quote, write it as JSON through a
 * ModifierCaseDansBDDSpecific component, and show a success message whose callback hides the
 * panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class OM_ModererDevis : MonoBehaviour
{
    public GameObject ensembleVisible;

    public InputField prenom, nom, etablissement, email, telephone, autreInfo;
    public InputField afficheurProduit;
    public InputField afficheurSommeTotal;
    public Toggle choixFerme;

    DialogueModaleLauncher dialog;

    Devis localDevis;

    // Use this for initialization
    void Start()
    {
        ensembleVisible.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void init(Devis inDevis, DialogueModaleLauncher inDialog)
    {
        int montantAfficheTotal = 0;
        dialog = inDialog;
        localDevis = inDevis;
        prenom.text = inDevis.prenom;
        nom.text = inDevis.nom;
        etablissement.text = inDevis.etablissement + " (" + inDevis.ville + ")";
        email.text = inDevis.email;
        telephone.text = inDevis.telephone;
        autreInfo.text = inDevis.autreinfo;

        // Uses the same month and option rules as OM_AfficheurDevis.init; for example, 24 jukebox
        // months alone with the option gives 550 + 440 = 990.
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
        if (inDevis.checkMateriel == true)
        {
            afficheurProduit.text += " + Pelradex Box";
            montantAfficheTotal += 440;
        }
        afficheurSommeTotal.text = montantAfficheTotal.ToString() + " € HT";

        choixFerme.isOn = inDevis.ferme;
       


        ensembleVisible.SetActive(true);
    }

    public void clicModererDevis()
    {
       
            // Nothing is written until the user confirms; the cancel callback is empty, so
            // cancelling leaves the quote and the panel as they are.
            dialog.Open("Etes vous sûr de vouloir modifier le devis ? ",
            () =>
            {
                     StartCoroutine(modererLeDevis());
            },
            () =>
            {
            }
            );
        
    }
    IEnumerator modererLeDevis()
    {
        // Waiting a frame before and after opening the loading message lets the confirmation
        // callback return and the message be shown before the write starts.
        yield return 0;
        dialog.Open("chargement en cours...");
        yield return 0;

        // Only the editable text fields and the closed toggle are copied back; the month counts,
        // the option and the displayed amount are left unchanged.
        localDevis.prenom=prenom.text;
        localDevis.nom = nom.text ;
        localDevis.etablissement = etablissement.text ;
        localDevis.email = email.text ;
        localDevis.telephone = telephone.text;
        localDevis.autreinfo = autreInfo.text ;
        localDevis.ferme = choixFerme.isOn;

        // Saved in the quote database, where OM_GestionDevis reads the requests.
        ModifierCaseDansBDDSpecific modifierObjetUnity;
        // A new writer component is added to this object on every confirmed change.
        modifierObjetUnity = this.gameObject.AddComponent<ModifierCaseDansBDDSpecific>();
        yield return 0;
        // Writes the whole quote as JSON to the demande_devis table under its ID, using the quote
        // database connection values instead of the general ones.
        yield return StartCoroutine(modifierObjetUnity.modifierDansBDD(InfoGeneral.nomServerDbDevis, InfoGeneral.nomUserBddDevis, InfoGeneral.mdpBddDevis, InfoGeneral.nomBddDevis, "demande_devis", JsonUtility.ToJson(localDevis), localDevis.ID, true));

        // Opens once the write coroutine has ended, with no check of its result; closing this
        // message is what hides the panel.
        dialog.Open("Modification du devis enregistrée", () =>
        {
             ensembleVisible.SetActive(false);
        }
        );
    }

}
