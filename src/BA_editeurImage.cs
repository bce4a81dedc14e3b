/*
 * Edits one library image record. Awake fills the rights dropdown; init copies a DonneeImage into
 * the form, shows the stored image and hands the name to BA_ChoixCompressionImage, which calls
 * updateImageBibli once a new image has been moved into the library. Saving validates the fields,
 * refuses active images whose compressed file is over the size limit, and writes the record as
 * JSON to the bibliotheque_image table. It then embeds the legend and upserts the vector to
 * Pinecone when the record is new there or its legend changed. After a successful save, init runs
 * again on the saved record to refresh the form.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using System.IO;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Events;
using System;
using System.Collections.Generic;

public class BA_editeurImage : MonoBehaviour
{
    public Text textLien;

    public Text affichageTailleFichier;

    public Image affichageImage;

    public GameObject ensembleEditionImage;

    public InputField entreeLegendeImage;

    public OM_ChoixThemeUniversel choixTheme;

    public Dropdown dropDownTypeDroit;

    public InputField entreeAuteur;

    public InputField entreeSource;

    public Toggle checkDesactiver;

    /// <summary>
    /// localDonneeImage receives the form edits. localDonneeImageBase is a clone taken in init and
    /// is used only to detect a changed legend when deciding whether to recompute the embedding.
    /// </summary>
    private DonneeImage localDonneeImage;
    private DonneeImage localDonneeImageBase;

    public BA_ChoixCompressionImage scriptChoixCompressionImage;

    public BA_AffichageToutesLesQuestions scriptAffichageQuestionLies;

    public PopupChargement popupChargement;

    public DialogueModaleLauncher dialog;

    private BibliothequeImage scriptBibliothequeImage;

    private ChargementImage scriptChargementImage;

    private OAI_GetEmbeddings scriptRecupVecteur;

    private PineconeOperations pineconeOp;




    private void Awake()
    {
        affichageTailleFichier.text = "";
         ensembleEditionImage.SetActive(false);

                    dropDownTypeDroit.ClearOptions();
            List<Dropdown.OptionData> optionList = new List<Dropdown.OptionData>();

            // Options are added in array order, so the dropdown index equals the typeDroitImage
            // value read in init and written back when saving.
            for (int i = 0; i < DonneeImage.tabTypeDroitDonneeImage.Length; i++)
            {
                optionList.Add(new Dropdown.OptionData(DonneeImage.tabTypeDroitDonneeImage[i]));
            }

            dropDownTypeDroit.AddOptions(optionList);



    }

    // Start is called before the first frame update
    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Fills the form from inDonneeImage; the popup opened here is closed at the end. When
    /// inDonneeImage is null, only the error dialog appears and localDonneeImage keeps its previous
    /// value, which is still passed to the linked question list.
    /// </summary>
    public IEnumerator init(DonneeImage inDonneeImage, BibliothequeImage inBibliothequeImage)
    {
        popupChargement.Open("Chargement de l'image");
        yield return null;
        this.scriptBibliothequeImage = inBibliothequeImage;
        ensembleEditionImage.SetActive(true);


        if (inDonneeImage != null)
        {
            FonctionDebug.Log("Affichage donnee image : " + inDonneeImage.legende);
            if (inDonneeImage.nomServeur == "")
            {
                textLien.text = "Pas de image";
               
            }
            else
            {
                textLien.text = inDonneeImage.nomServeur;
            }

            localDonneeImage = inDonneeImage;

            // The clone is taken before any edit and serves as the baseline for the legend
            // comparison after saving.
            localDonneeImageBase = FonctionGeneral.Clone<DonneeImage>(localDonneeImage);

            entreeLegendeImage.text = localDonneeImage.legende;
            choixTheme.initAvecListIdThemesDejaSelectionnes(inDonneeImage.listIdTheme);
            dropDownTypeDroit.value = inDonneeImage.typeDroitImage;
            entreeAuteur.text = inDonneeImage.auteur;
            entreeSource.text = inDonneeImage.source;
            checkDesactiver.isOn = inDonneeImage.desactive;
            if (inDonneeImage.nomServeur != "")
            {
                
                yield return StartCoroutine(affichageImageDonneImage());
            }
            else
            {
                affichageImage.sprite = null;
            }
        

             // An empty server name makes resetInit open the file browser straight away.
             scriptChoixCompressionImage.resetInit(inDonneeImage.nomServeur, this);

        }
        else
        {
            dialog.Open("impossible de charger le image NULL", delegate { });
        }

        yield return StartCoroutine( scriptAffichageQuestionLies.init(localDonneeImage, dialog));
        popupChargement.ClosePanel();

    }





    public void clicChangerImage()
    {
       
        scriptChoixCompressionImage.clicRechercherSurDevice();
    }



    public void clicAjouterSourceSpecifique(string inSource)
    {
        entreeSource.text = inSource;
    }

    public void clicEnregistrer()
    {
        if (champRempliOK())
        {

             popupChargement.Open("Enregistrement de l'objet image en cours...");
            StartCoroutine(enregistrementDeLobjetImage());
        }
    }

    /// <summary>
    /// Disabled images skip every check. Otherwise an image and then a legend are required, and
    /// only the first missing one is reported.
    /// </summary>
    private bool champRempliOK()
    {

         if (checkDesactiver.isOn)
        {
            return true;
        }
        else
       if (localDonneeImage.nomServeur == "")
        {
            dialog.Open("Veuillez ajouter une image.", delegate { });
            return false;
        }
        else
         if (entreeLegendeImage.text == "")
        {
            dialog.Open("Veuillez entrer la légende.", delegate { });
            return false;
        }



        return true;



    }

    public void clicSelectionner()
    {

        // An ID of -1 marks a record not yet in the database. Confirming stores the ID in the
        // static BibliothequeImage.idImageChoisi.
        if (localDonneeImage.ID != -1)
        {


            dialog.Open("Etes vous sûr de vouloir ajouter '" + localDonneeImage.legende + "' à la question en cour d'édition ?",
                delegate { BibliothequeImage.idImageChoisi = localDonneeImage.ID; },
                "Ajouter",
                delegate { },
                "Annuler");
        }
        else
        {
            dialog.Open("Vous ne pouvez pas ajouté l'extrait car il n'est pas encore sauvegardé.",
               delegate { });
        }
    }

    /// <summary>
    /// Copies the form back into localDonneeImage; this must run before the record is serialized.
    /// </summary>
    private void recupereModificationEditeurImage()
    {
        localDonneeImage.legende = entreeLegendeImage.text;

        localDonneeImage.listIdTheme = choixTheme.recupListIdThemeSelectionne();
        localDonneeImage.typeDroitImage = dropDownTypeDroit.value;
        localDonneeImage.auteur = entreeAuteur.text;
        localDonneeImage.source = entreeSource.text;
        localDonneeImage.desactive = checkDesactiver.isOn;
    }



    IEnumerator enregistrementDeLobjetImage()
    {

        recupereModificationEditeurImage();
        AjouterCaseBDDretourObjet modifierAjouterObjetUnity = this.gameObject.AddComponent<AjouterCaseBDDretourObjet>();
        yield return null;
        // Size in kilobytes of the compressed library file. For example, 452000 bytes gives 452,
        // which is above 400, so an active image is refused; disabled images skip the check.
        long tailleImageCompresse = FonctionServeur.getNbByteURL(InfoGeneral.adresseServer + "upload/Image/BibliothequeImage/" + localDonneeImage.nomServeur) / 1000;
        FonctionDebug.Log("Taille image : " + tailleImageCompresse);

 
        if (localDonneeImage.desactive == false
            && tailleImageCompresse > BA_ChoixCompressionImage.LIMIT_TAILLE_IMAGE_BIBLI)
        {
            popupChargement.ClosePanel();
            dialog.Open("L'image est trop volumineuse... " + tailleImageCompresse + " après compression au lieu de " + BA_ChoixCompressionImage.LIMIT_TAILLE_IMAGE_BIBLI + " ko max. L'enregistrement n'a pas été effectué...", delegate { }, "ok"); 

        }
        else
        {
            yield return null;
            yield return StartCoroutine(modifierAjouterObjetUnity.ecrireDansBDD("bibliotheque_image", localDonneeImage.ID, JsonUtility.ToJson(localDonneeImage), 0, true, true, 0, 0));
            bool error = false;
            // For a new record, the server reply is parsed as the created DonneeImage carrying its
            // assigned ID. It is added to listPreCharge and replaces the local copy, so later
            // saves update that record.
            if (localDonneeImage.ID == -1)
            {
               
                try
                {
                    DonneeImage tempDonneeImage = JsonUtility.FromJson<DonneeImage>(modifierAjouterObjetUnity.recupRetourPhp());
                    if (tempDonneeImage != null)
                    {
                        DonneeImage.listPreCharge.Add(tempDonneeImage);
                        localDonneeImage = tempDonneeImage;
                    }
                    else
                    {
                        error = true;
                    }
                }
                catch (Exception e)
                {
                    FonctionDebug.Log(e.ToString());
                    error = true;
                }
 
            }
            else
            {
                 if (modifierAjouterObjetUnity.enregistrementOK()== false)
                {
                    error = true;
                }

            }

            SceneKaraoke.modificationEffectuee = false;

            if (error == false)
            {

                // The embedding is recomputed only when the ID is not yet listed as in Pinecone or
                // the legend differs from the baseline; otherwise the form is reloaded directly.
                if (EmbeddingAvecId.listIdDonneeImageDejaDansPinecone.Contains(localDonneeImage.ID) == false
                || localDonneeImageBase.legende != localDonneeImage.legende)
                {

                    // Not awaited. Because inRechargerDonneeImage is true, ajoutModifVecteurBDD
                    // reloads the form and shows the confirmation itself.
                    StartCoroutine(ajoutModifVecteurBDD(localDonneeImage,true));

                }
                else
                {
                    yield return StartCoroutine(init(localDonneeImage, scriptBibliothequeImage));
                    dialog.Open("L'image a bien été enregistrée ! ", delegate { });


                }

            }
            else
            {
                dialog.Open("Erreur dans l'enregistrement de l'image ! ", delegate { });
                popupChargement.ClosePanel();

            }


        }
    }

    /// <summary>
    /// Requests an embedding of the legend and upserts the vector keyed by the record ID. On
    /// success the ID is recorded, so a later save with an unchanged legend skips this step. With
    /// inRechargerDonneeImage, an upsert error offers a retry, while success reruns init. If the
    /// embedding request fails, nothing further happens.
    /// </summary>
    public IEnumerator ajoutModifVecteurBDD(DonneeImage inDonneeImage, bool inRechargerDonneeImage)
    {
         if (scriptRecupVecteur == null)
        {
            scriptRecupVecteur = this.gameObject.AddComponent<OAI_GetEmbeddings>();
        }
        yield return StartCoroutine(scriptRecupVecteur.requestEmbedding(inDonneeImage.legende));


        if (scriptRecupVecteur.erreur() == false)
        {


            FonctionDebug.Log("Creation embedding : " + inDonneeImage.ID);
            EmbeddingAvecId tempEmbeddingLegende = new EmbeddingAvecId (inDonneeImage.ID, scriptRecupVecteur.outVector);


            if (pineconeOp == null)
            {
                pineconeOp = this.gameObject.AddComponent<PineconeOperations>();
            }
            yield return StartCoroutine(pineconeOp.UpsertEmbeddingCoroutine(tempEmbeddingLegende));

            if (pineconeOp.erreur == false)
            {

                // The membership test keeps the ID list free of duplicates.
                if (EmbeddingAvecId.listIdDonneeImageDejaDansPinecone.Contains(tempEmbeddingLegende.ID) == false)
                {
                    EmbeddingAvecId.listIdDonneeImageDejaDansPinecone.Add(tempEmbeddingLegende.ID);

                }
            }


            if (inRechargerDonneeImage)
            {
                if (pineconeOp.erreur)
                {
                    dialog.Open("Erreur enregistrement vecteur", ()=>{StartCoroutine(ajoutModifVecteurBDD(inDonneeImage, inRechargerDonneeImage));}, "Réessayer", delegate { }, "Annuler");
                }
                else
                {
                    yield return StartCoroutine(init(localDonneeImage, scriptBibliothequeImage));
                    dialog.Open("L'image a bien été enregistrée ! ", delegate { });
                }
            }



        }
    }




    IEnumerator LoadImage(string url)
    {
        if (scriptChargementImage == null)
        {
            scriptChargementImage = this.gameObject.AddComponent<ChargementImage>();
        }
        yield return StartCoroutine(scriptChargementImage.chargementImageFlexibleUrl(url,affichageImage,affichageTailleFichier));

    }

    /// <summary>
    /// Changes only the in-memory record and the preview; the new name reaches the database on the
    /// next save.
    /// </summary>
    public void updateImageBibli(string inNomImage)
    {
        localDonneeImage.nomServeur = inNomImage;
        StartCoroutine(affichageImageDonneImage());
    }

    public IEnumerator affichageImageDonneImage()
    {
       
        yield return StartCoroutine(LoadImage(InfoGeneral.adresseServer + "upload/Image/BibliothequeImage/" + localDonneeImage.nomServeur));
    }



      public void clicTelechargementImageSurPC()
    {
        // Prefers the uncompressed copy and falls back to the compressed library file. The legend
        // is the suggested file name, and the filter is the extension without its dot, e.g.
        // "abc.png" gives "png".
        if (localDonneeImage.nomServeur!="")
        {
         
            FileDownloader downloader = this.gameObject.AddComponent<FileDownloader>();
            string nomImageDalleCompresse = InfoGeneral.adresseServer + "upload/Image/BibliothequeImageNonCompresse/" + localDonneeImage.nomServeur;
            if (FonctionServeur.fichierExist(nomImageDalleCompresse) == false)
            {
                nomImageDalleCompresse = InfoGeneral.adresseServer + "upload/Image/BibliothequeImage/" + localDonneeImage.nomServeur;
            }

            downloader.downloadFileSavePathChooseByUser(nomImageDalleCompresse, localDonneeImage.legende, new string[] { Path.GetExtension(localDonneeImage.nomServeur).Replace(".", "") });
        }
        else
        {
            dialog.Open("Il n'y a pas d'image à télécharger.", delegate { });
        }
    }
}
