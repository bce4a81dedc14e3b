/*
 * Shows one row of the editable element list. init copies an ElementGazetteEditable into the
 * widgets and stores the owning list manager, and recupElement reads the widgets back into a new
 * element. Delete and move clicks first change this row's GameObject and then ask the owner to
 * update its list, which finds the row by the name currently typed in the field.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class AfficheurElementGazetteEditable : MonoBehaviour
{
    // affichage
    public TMP_InputField choixNomElement;
    public Toggle choixElementObligatoire;
    public Dropdown choixNbPage;
    public Dropdown choixCouleurPage1;
    public Dropdown choixCouleurPage2;
    public GameObject boutonSupprimerElement;

    // dialog
    private DialogueModaleLauncher dialog;

    // lien affichage document
    private AffichageElementSurGazetteEditable scriptAffichageDocumentGazetteEditable;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    // AFFICHAGE ========================================================================
    public void init(ElementGazetteEditable inElementGazetteEditable, AffichageElementSurGazetteEditable inAffichageDocumentGazetteEditable, DialogueModaleLauncher inDialog)
    {
        this.scriptAffichageDocumentGazetteEditable = inAffichageDocumentGazetteEditable;
        this.dialog = inDialog;
        this.choixNomElement.text = inElementGazetteEditable.nom;
        this.choixElementObligatoire.isOn = inElementGazetteEditable.obligatoire;
        // Dropdown values are option indices, so nbPage, clP1 and clP2 round-trip as indices.
        this.choixNbPage.value = inElementGazetteEditable.nbPage;
        this.choixCouleurPage1.value = inElementGazetteEditable.clP1;
        this.choixCouleurPage2.value = inElementGazetteEditable.clP2;

        // The delete button is only usable in moderation mode and is hidden otherwise.
        if (InfoGeneral.enModeration)
        {
            this.boutonSupprimerElement.SetActive(true);
        }
        else
        {
            this.boutonSupprimerElement.SetActive(false);
        }
    }

    public void clicSupprimerElement()
    {
        // Deletion waits for confirmation; the cancel callback does nothing and leaves the row as
        // it is.
        this.dialog.Open("Etes-vous sûr de vouloir supprimer " + this.choixNomElement.text + " ?", delegate { destructionDocument(); }, delegate { });
    }

    // suppression d'un élément du document final a créér
    private void destructionDocument()
    {
        // suppression de l'affichage du document
        this.scriptAffichageDocumentGazetteEditable.supprimerElementAffiche(this.choixNomElement.text);

        // destruction de l'affichage
        Destroy(this.gameObject);
    }

    public void clicDeplacerHaut()
    {
        int position = this.gameObject.transform.GetSiblingIndex();
        // The owner's list is updated only when the row actually moved up, so the two orders shift
        // together.
        if(position > 0)
        {
            this.gameObject.transform.SetSiblingIndex(position - 1);
            this.scriptAffichageDocumentGazetteEditable.remonterElement(this.choixNomElement.text);
        }

    }

    public void clicDeplacerBas()
    {
        int position = this.gameObject.transform.GetSiblingIndex();
        this.gameObject.transform.SetSiblingIndex(position + 1);
        // The owner's redescendreElement leaves an entry that is already last in its place.
        this.scriptAffichageDocumentGazetteEditable.redescendreElement(this.choixNomElement.text);

    }

    public ElementGazetteEditable recupElement()
    {
        // A fresh element is built on each call, holding only the current widget values.
        ElementGazetteEditable element = new ElementGazetteEditable();
        element.obligatoire = this.choixElementObligatoire.isOn;
        element.nom = this.choixNomElement.text;
        element.nbPage = this.choixNbPage.value;
        element.clP1 = this.choixCouleurPage1.value;
        element.clP2 = this.choixCouleurPage2.value;
        return element;
    }
}
