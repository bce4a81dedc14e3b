/*
 * Builds and maintains the editable list of gazette elements. init destroys the rows shown before,
 * then clones the hidden row template once per element, and clicAjouterElement adds a blank row
 * the same way. Each row's component is kept in listElementAfficheurGazetteEditable, whose order
 * is the order recupElements returns. Rows call back into the delete and move methods with their
 * current name text. init must run first because it supplies the dialog each new row receives.
 */
using System.Collections.Generic;
using UnityEngine;

public class AffichageElementSurGazetteEditable : MonoBehaviour
{
    // objet
    public GameObject contentAfficheurDocument;
    public GameObject afficheurDocument;

    // path
    public string repertoireDocument = "";
    private string[] formatPdf = new string[] { "pdf", "PDF" };

    // afficheur
    public List<AfficheurElementGazetteEditable> listElementAfficheurGazetteEditable = new List<AfficheurElementGazetteEditable>();

    // dialog
    private DialogueModaleLauncher dialog;

    // popup
    private PopupChargement popupChargement;

    // online
    private UploadFileToServer uploadFileToServer;
    private string ancienCheminPdf;
    private string nouveauCheminPdf;

    // liste des objets affichés
    private List<GameObject> objetElementAffiche = new List<GameObject>();

    // Start is called before the first frame update
    void Start()
    {
        // Hides the template so only the clones made by affichageDocument appear in the list.
        this.afficheurDocument.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    // AFFICHAGE ========================================================================
    public void init(string inRepertoire, List<ElementGazetteEditable> inListElementGazetteEditable, DialogueModaleLauncher inDialog, PopupChargement inPopup)
    {
        // nettoyage des anciens éléments affichés
        nettoyageAnciensElementsAffiches();

        // Kept because affichageDocument passes this dialog to every row, including rows added
        // later by clicAjouterElement.
        this.dialog = inDialog;
        this.popupChargement = inPopup;

        // remet à 0 la liste des afficheurs de document pdf d'une gazette (cette liste est utilisée lors de la sauvegarde pour récupérer tous les éléments d'une gazette)
        listElementAfficheurGazetteEditable.Clear();
        this.repertoireDocument = inRepertoire;
        
        for(int i = 0; i < inListElementGazetteEditable.Count; i++)
        {
            affichageDocument(inListElementGazetteEditable[i]);
        }
    }

    // nettoyage des anciens éléments affichés
    private void nettoyageAnciensElementsAffiches()
    {
        for(int i = 0; i < objetElementAffiche.Count; i++)
        {
            // Destroys the previous rows' GameObjects; init clears the component list separately.
            Destroy(objetElementAffiche[i]);
        }
        objetElementAffiche.Clear();
    }

    public void clicAjouterElement()
    {
        ElementGazetteEditable eleGE = new ElementGazetteEditable();
        eleGE.nom = "Nouvel élément";

        this.affichageDocument(eleGE);
    }

    private void affichageDocument(ElementGazetteEditable inElementGaztteEditable)
    {
        GameObject elementGE = Instantiate(this.afficheurDocument, this.contentAfficheurDocument.transform);
        elementGE.SetActive(true);

        // The component is appended before its init, so the next line finds it at Count - 1.
        this.listElementAfficheurGazetteEditable.Add(elementGE.GetComponent<AfficheurElementGazetteEditable>());
        this.listElementAfficheurGazetteEditable[this.listElementAfficheurGazetteEditable.Count - 1].init(inElementGaztteEditable, this, this.dialog);

        objetElementAffiche.Add(elementGE);
    }

    public void supprimerElementAffiche(string inNomFichier) // supprimé de la liste des éléments
    {
        for (int i = 0; i < this.listElementAfficheurGazetteEditable.Count; i++)
        {
            // Matching uses the row's current name text, so every row carrying that name is
            // removed from the list.
            if (this.listElementAfficheurGazetteEditable[i].choixNomElement.text == inNomFichier)
            {
                this.listElementAfficheurGazetteEditable.RemoveAt(i);
                // For names A, A, B and input A, the A at 0 is removed, i goes to -1 and then 0,
                // and the second A, now at 0, is removed too, leaving B.
                i--; // dans le cas ou deux éléments identiques sont supprimés
            }
        }
    }

    public void remonterElement(string inNomFichier)
    {
        for (int i = 0; i < this.listElementAfficheurGazetteEditable.Count; i++)
        {
            // A match at index 0 is not moved. For A, B, C and input C, C is taken out at 2 and
            // reinserted at 1, giving A, C, B.
            if (this.listElementAfficheurGazetteEditable[i].choixNomElement.text == inNomFichier && i > 0)
            {
                AfficheurElementGazetteEditable tampsAfficheurElementGazetteEditable = this.listElementAfficheurGazetteEditable[i];
                this.listElementAfficheurGazetteEditable.RemoveAt(i);
                this.listElementAfficheurGazetteEditable.Insert(i - 1, tampsAfficheurElementGazetteEditable);
                break;
            }
        }
    }

    public void redescendreElement(string inNomFichier)
    {
        for (int i = 0; i < this.listElementAfficheurGazetteEditable.Count; i++)
        {
            // A match in the last slot stays where it is. For A, B, C and input B, the result is
            // A, C, B.
            if (this.listElementAfficheurGazetteEditable[i].choixNomElement.text == inNomFichier && i < this.listElementAfficheurGazetteEditable.Count - 1)
            {
                AfficheurElementGazetteEditable tampsAfficheurElementGazetteEditable = this.listElementAfficheurGazetteEditable[i];
                this.listElementAfficheurGazetteEditable.RemoveAt(i);
                this.listElementAfficheurGazetteEditable.Insert(i + 1, tampsAfficheurElementGazetteEditable);
                break;
            }
        }
    }

    public List<ElementGazetteEditable> recupElements()
    {
        List<ElementGazetteEditable> listeGazetteEditableRestitution = new List<ElementGazetteEditable>();
        List<int> listePositionElement = new List<int>();
        for (int i = 0; i < this.listElementAfficheurGazetteEditable.Count; i++)
        {
            // Unity's null check also catches rows whose GameObject has been destroyed, so those
            // rows are skipped.
            if(this.listElementAfficheurGazetteEditable[i] != null)
            {
                listeGazetteEditableRestitution.Add(this.listElementAfficheurGazetteEditable[i].recupElement());
                listePositionElement.Add(this.listElementAfficheurGazetteEditable[i].transform.GetSiblingIndex());
            }
        }

        // The elements come back in list order, as kept by the move methods, not in sibling order.
        return listeGazetteEditableRestitution;
    }

}
