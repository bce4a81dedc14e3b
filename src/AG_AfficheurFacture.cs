/*
 * Shows one row of the establishment's invoice and quote list, displaying the server file name.
 * The delete button appears only in moderation mode, and the row is marked when its name is the
 * establishment's renewal quote. Clicking the row offers to open the PDF or to toggle it as the
 * renewal quote; the toggle goes through the parent AG_AffichageFactureEtDevis, so all rows are
 * restyled together. A confirmed delete removes the name from the establishment's list and
 * destroys the row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class AG_AfficheurFacture : MonoBehaviour
{
    #region variable

    public Text afficheurNomPdf;
    public GameObject boutonSupprimerFacture;
    public GameObject flagDevisRenouvellement;


    //LOCAL
    public string nomPDFServeur;
    private DialogueModaleLauncher dialog;

    /// <summary>
    /// The parent list script, set by init. It is needed to change the renewal quote for every row
    /// at once.
    /// </summary>
    private AG_AffichageFactureEtDevis scriptAffichageFactureEtDevis;
    #endregion

    #region FONCTION UNITY

    private void Start()
    {
    }


    // Update is called once per frame
    void Update()
    {

    }

    #endregion
    #region FONCTION METIER

    /// <summary>
    /// Called once after the row is cloned. The renewal look is chosen by comparing the name with
    /// InfoOM.etablissementEnModeration.nomDevisRenouvellement.
    /// </summary>
    public void init(string inNomFature, DialogueModaleLauncher inDialog, AG_AffichageFactureEtDevis inAG_AffichageFactureEtDevis)
    {
        dialog = inDialog;
        nomPDFServeur = inNomFature;

        afficheurNomPdf.text = inNomFature;
        scriptAffichageFactureEtDevis = inAG_AffichageFactureEtDevis;

        if (InfoGeneral.enModeration)
        {
            boutonSupprimerFacture.SetActive(true);
        }
        else
        {
            boutonSupprimerFacture.SetActive(false);
        }


        if(nomPDFServeur == InfoOM.etablissementEnModeration.nomDevisRenouvellement)
        {
            afficherCommeDevisRenouvellement();
        }
        else
        {
            afficherCommeDocNormal();
        }

    }

    public void clicSurFacture()
    {
        // Offers three choices: open the PDF from the server, toggle this document as the renewal
        // quote, or cancel.
        dialog.Open("Voulez-vous ouvrir le document ou le marquer comme devis de renouvellement ?",
            ()=>
        {
            // Opens the file from the establishment's server folder, then shows the dialog's
            // message about opening the browser.
            AG_AffichageFactureEtDevis.afficherDevisFactureEtablissement(InfoOM.etablissementEnModeration.ID, nomPDFServeur);
                dialog.OpenMessageOuvertureNavigateur();

        },
            "Ouvrir le document",
            ()=>
        {
            mettreLeDevisCommeRenouvellement(nomPDFServeur);
            
        },
            "Devis de renouvellement",
            ()=>
            {

            },
            "Annuler",
            false);
    }


    //marque le fichier comme devis de renouvellement, ou retire la marque s'il l'était déjà
    private void mettreLeDevisCommeRenouvellement(string inNomPDF)
    {
        // Choosing a document that is already marked clears the renewal quote to "", so every row
        // returns to normal. Otherwise this document becomes the renewal quote.
        if(inNomPDF == InfoOM.etablissementEnModeration.nomDevisRenouvellement)
        {
            scriptAffichageFactureEtDevis.mettreAjourDevisRenouvellement("");
        }
        else
        {
            scriptAffichageFactureEtDevis.mettreAjourDevisRenouvellement(inNomPDF);
        }
    }

    public void afficherCommeDevisRenouvellement()
    {
        // Prefixes the label, so "devis.pdf" becomes "Renouvellement : devis.pdf".
        afficheurNomPdf.text = "Renouvellement : " + nomPDFServeur;
        flagDevisRenouvellement.SetActive(true);
    }

    public void afficherCommeDocNormal()
    {
        afficheurNomPdf.text = nomPDFServeur;
        flagDevisRenouvellement.SetActive(false);
    }

    public void clicSupprimerFactureDevis()
    {
        dialog.Open("Etes-vous sûr de vouloir supprimer " + nomPDFServeur + " ?", () =>
        {
            destructionFacture();


        }, () =>
        {
            // cancel
        });
    }


    /// <summary>
    /// Methode qui supprime la facture de la liste de l'établissement et detruit le GameObject.
    /// </summary>
    private void destructionFacture()
    {

        // List.Remove deletes only the first matching name, and only in memory.
        InfoOM.etablissementEnModeration.listFactureDevis.Remove(nomPDFServeur);



        // If the deleted document was the renewal quote, the quote is cleared so it no longer
        // names a removed file.
        if (nomPDFServeur == InfoOM.etablissementEnModeration.nomDevisRenouvellement){
            InfoOM.etablissementEnModeration.nomDevisRenouvellement = "";
        }

        Destroy(gameObject);
    }

    #endregion
}
