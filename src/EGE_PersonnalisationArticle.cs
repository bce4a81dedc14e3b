/*
 * Edits the images of one article: init fills the image-picker slots from the article's current
 * images and the displayer's image limit, and validation uploads newly chosen local files before
 * closing. The dialog and loading popup are borrowed from the EGE_AfficheurArticle passed to init,
 * so init must run before validation or cancel. The page preview is scaled to the article area
 * while editing and scaled back to the page area on save or cancel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class EGE_PersonnalisationArticle : MonoBehaviour
{
    public GameObject ensembleVisible;
    public List<RechercherImagePC> listRechercheImage;

    public GameObject visualisationPage;
    public RectTransform supportVisuPage;
    public RectTransform supportVisuArticle;

    private UploadImageToServer uploadImageToServer;

    private EGE_AfficheurArticle localEGE_AfficheurArticle;

    private PopupChargement popupChargement;
    private DialogueModaleLauncher dialog; 

    void Awake()
    {
        // One upload component is added here and shared by every upload made from this panel.
        uploadImageToServer= this.gameObject.AddComponent<UploadImageToServer>();
        ensembleVisible.SetActive(false);
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void init(EGE_AfficheurArticle inAfficheurArticle,List<string> inListImage)
    {
        this.localEGE_AfficheurArticle = inAfficheurArticle;
        ensembleVisible.SetActive(true);

        this.dialog = localEGE_AfficheurArticle.dialog;
        this.popupChargement = inAfficheurArticle.popupChargement;

        //Mise a off de l'affichage des images actuelle
        for(int i=0;i< listRechercheImage.Count; i++)
        {
            // Each slot is re-enabled first so slots hidden by an earlier call can be reused. With
            // limitImage 1, two images and three slots, slot 0 shows the first image and slots 1
            // and 2 are hidden.
            listRechercheImage[i].gameObject.SetActive(true);

            if (i >= inAfficheurArticle.limitImage)
            {
                listRechercheImage[i].gameObject.SetActive(false);
            }
            else if (i < inListImage.Count)
            {
                listRechercheImage[i].initialisation(GazetteEtablissement.recupRepertoireEnregistrementEtablissement(),inListImage[i]);
            }
            else
            {
                // An empty folder and name leave a free slot for a new image.
                listRechercheImage[i].initialisation("", "");
            }
        }

        FonctionGraphique.scaleObjetSurUnAutre(visualisationPage, supportVisuArticle);
    }

    public void clicValider()
    {
        StartCoroutine(uploadImagesEtSaveAvecValidation());
    }

    IEnumerator uploadImagesEtSaveAvecValidation()
    {
        List<string> localListNomImage = new List<string>();
        // Only slots with a non-empty image path are kept, in slot order.
        for (int i = 0; i < listRechercheImage.Count; i++)
        {
            if (listRechercheImage[i].obtenirUrlImage()!="")
            {
                localListNomImage.Add(listRechercheImage[i].obtenirUrlImage());
            }
        }

        // Text is counted with line breaks weighted at 70 characters per line; above 1000 with at
        // least one image, the user must confirm before saving.
        if (localListNomImage.Count > 0 &&  FonctionTexte.calculNbCharAvecSautLigne(localEGE_AfficheurArticle.afficheurTexte.text, 70) > 1000)
        {

            dialog.Open("Il y a trop de texte si vous ajoutez des images, le texte de l'article va être reduit à 1000 caractères.", delegate
            {
                StartCoroutine(uploadImageEtSave(localListNomImage));
                return;
            }, "Valider quand même", delegate
            {
                return;
            }, "Annuler");

            
        }
        else
        {
            StartCoroutine(uploadImageEtSave(localListNomImage));
        }
        yield break;
    }

    IEnumerator uploadImageEtSave(List<string> inListNomImage)
    {
        popupChargement.Open("Enregistrement image...");

        //Remet en echelle A4 avant l'enregistrement
        FonctionGraphique.scaleObjetSurUnAutre(visualisationPage, supportVisuPage);

        // Waits one frame after opening the popup and rescaling before any upload begins.
        yield return null;

        for (int i=0;i< inListNomImage.Count; i++)
        {
            // Only entries that exist as local files are uploaded, with 200000 as the last
            // argument; other entries are left as they are. Each uploaded entry is replaced in
            // place by the server name, and each upload finishes before the next begins.
            if (File.Exists(inListNomImage[i]))
            {
                yield return StartCoroutine(uploadImageToServer.UploadImageToServerFromLocal("",inListNomImage[i], GazetteEtablissement.recupRepertoireEnregistrementEtablissement(),true,200000d));
                inListNomImage[i]=uploadImageToServer.obtenirNomImageServeur();
            }
        }

        ensembleVisible.SetActive(false);
    }

    public void clicAnnuler()
    {
        // Cancel restores the page-sized preview and asks the article displayer to reset its
        // choice.
        FonctionGraphique.scaleObjetSurUnAutre(visualisationPage, supportVisuPage);
        localEGE_AfficheurArticle.resetChoix();
        ensembleVisible.SetActive(false);
    }
}
