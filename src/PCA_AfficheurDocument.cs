/*
 * Drives one row of the document list for the animation being edited. init stores and shows the
 * server file name and makes the delete button visible only in moderation mode; it must run before
 * either click handler. Clicking the row opens the file from the server's document folder and
 * shows a browser notice. Deleting asks for confirmation, then removes the name from the
 * animation's document list and destroys the row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PCA_AfficheurDocument : MonoBehaviour
{
    public Text afficheurNomPdf;
    public GameObject boutonSupprimerDocument;
    string nomPDFServeur;
    DialogueModaleLauncher dialog;
    
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void init (string inNomDocument, DialogueModaleLauncher inDialog)
    {
        dialog = inDialog;
        nomPDFServeur = inNomDocument;
        afficheurNomPdf.text = inNomDocument;


        if (InfoGeneral.enModeration)
        {
            boutonSupprimerDocument.SetActive(true);
        }
        else
        {
            boutonSupprimerDocument.SetActive(false);
        }
    }

    public void clicSurDocument()
    {
        Application.OpenURL(InfoGeneral.adresseServer + "DocumentAnimation//" + nomPDFServeur);
        dialog.OpenMessageOuvertureNavigateur();
    }

    public void clicSupprimerDocument()
    {
        dialog.Open("Etes-vous sûr de vouloir supprimer " + nomPDFServeur + " ?", () =>
        {
            destructionDocument();
        }, () => {});
    }

    void destructionDocument ()
    {
        InfoPCA.animationEnCoursDeCreation.listDocuments.Remove(nomPDFServeur);
        Destroy(gameObject);
    }
}
