using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the name of the document attached to the edited newsletter. The delete button appears only
/// in moderation mode.
/// </summary>
public class AfficheurGazetteEdition : MonoBehaviour
{
    // navigateur
    public Text afficheurNomPdf; // nom du pdf
    public GameObject boutonSupprimerDocument;
    private string nomPDFServeur;

    // dialog
    private DialogueModaleLauncher dialog;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    // AFFICHAGE ========================================================================
    public void init(string inNomDocument, DialogueModaleLauncher inDialog)
    {
        this.dialog = inDialog;
        this.nomPDFServeur = inNomDocument;
        afficheurNomPdf.text = inNomDocument;
        if(InfoGeneral.enModeration)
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
        // Opens the document by its server name outside the app, then tells the user that a
        // browser was opened.
        Application.OpenURL(InfoGeneral.adresseServer + "DocumentGazette//" + this.nomPDFServeur);
        this.dialog.OpenMessageOuvertureNavigateur();
    }

    public void clicSupprimerDocument()
    {
        this.dialog.Open("Etes-vous sûr de vouloir supprimer " + this.nomPDFServeur + " ?", delegate { destructionDocument(); }, delegate { });
    }

    /// <summary>
    /// Only the copy in Ef_EditerGazette.gazetteEnEdition loses its document name. After that, this
    /// display is removed.
    /// </summary>
    private void destructionDocument()
    {
        // suppression du document de la gazette éditée en cours
        Ef_EditerGazette.gazetteEnEdition.document = "";

        // destruction de l'afficheur
        Destroy(this.gameObject);
    }

}
