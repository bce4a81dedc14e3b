/*
 * Displays one server document as a row. init stores the name, the owning list script and the
 * dialog, and shows the delete button only when InfoGeneral.enModeration is set. Clicking the row
 * opens the document's address in the browser, and deleting asks for confirmation first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AfficheurDocument : MonoBehaviour
{
    public Text afficheurNomPdf;
    public GameObject boutonSupprimerDocument;
    private string nomPDFServeur;
    private DialogueModaleLauncher dialog;
    private AffichageDocumentSurServeur scriptAffichageDocumentSurServeur;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void init(string inNomDocument, AffichageDocumentSurServeur inAffichageDocumentSurServeur, DialogueModaleLauncher inDialog)
    {
        scriptAffichageDocumentSurServeur = inAffichageDocumentSurServeur;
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
        // The address is the server address, then the owner's repertoireDocument, a slash and the
        // stored name, read at click time.
        Application.OpenURL(InfoGeneral.adresseServer + scriptAffichageDocumentSurServeur.repertoireDocument + "/" + nomPDFServeur);
        dialog.OpenMessageOuvertureNavigateur();
    }

    public void clicSupprimerDocument()
    {
        dialog.Open("Etes-vous sûr de vouloir supprimer " + nomPDFServeur + " ?", () => { destructionDocument(); }, () => { });
    }

    private void destructionDocument()
    {
        // Removing the name keeps the owner's listDocumentAffiche in step with the rows still on
        // screen.
        scriptAffichageDocumentSurServeur.listDocumentAffiche.Remove(nomPDFServeur);
        Destroy(gameObject);
    }
}
