/*
 * Edits one DonneeVideo from the library and saves it to the database table named by
 * BV_BibliothequeVideo.nomTableBDD. The init coroutine fills the form, including the single
 * extract handed to BV_afficheurExtrait, then loads the related contents display, keeping the
 * loading popup open throughout. clicEnregistrer validates the form, copies it back into
 * localDonneeVideo and starts enregistrementDeLobjetVideo. That coroutine uploads local video and
 * preview files, writes the record as JSON, adds new records to DonneeVideo.listPreCharge and runs
 * init again to refresh the form. utilisationDeLextraitDansEditionQuestion passes a saved video to
 * question creation through a static field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// Ce script est dédié à la gestion des videos dans une liste generalisée
/// </summary>
public class BV_editeurVideo : MonoBehaviour
{

    //script
    public DiffuseurVideo diffuseurVideo;

    // UI
    [SerializeField] public GameObject ensembleEditionVideo;
    [SerializeField] public InputField entreeLegendeVideo;
    [SerializeField] public InputField entreeNomAuteur;
    [SerializeField] public InputField entreeNomEditeur;
    /// <summary>
    /// Shown in the publisher field when the record has no publisher.
    /// </summary>
    private const string editeurParDefaut = "Shutterstock";
    [SerializeField] public ChoixDate choixDateVideo;
    [SerializeField] public Dropdown typeVideo;
    [SerializeField] public OM_ChoixThemeUniversel choixTheme;
    [SerializeField] public Toggle choixDesactive;

    // Pour enregistrement
    private DonneeVideo localDonneeVideo;
    public PopupChargement popupChargement;

    // Autres Scripts
    public DialogueModaleLauncher dialog;
    private BV_BibliothequeVideo scriptBibliothequeVideo;
    public BV_afficheurExtrait afficheurDeLuniqueExtrait;
    public BV_AffichageToutesLesQuestions affichageContenusAvecDonneeVideo;


    // Start is called before the first frame update
    void Start()
    {

    }


    // Update is called once per frame
    void Update()
    {

    }

    private void Awake()
    {
        // Stays hidden until init opens a video.
        ensembleEditionVideo.SetActive(false);
    }


    /// <summary>
    ///  INIT de la scene avec le num id de la video enregistré dans BDD
    /// </summary>
    public IEnumerator init(DonneeVideo inDonneeVideo, BV_BibliothequeVideo inBibliothequeVideo)
    {
        popupChargement.Open();
        // One frame passes so the popup can appear before the work below starts.
        yield return null;

        diffuseurVideo.ensembleVisible.SetActive(false);
        scriptBibliothequeVideo = inBibliothequeVideo;
        ensembleEditionVideo.SetActive(true);

        // on recupere la date du jour
        if (!DateFiltre.verifDateChoisi(DateFiltre.dateAujourdhui))
        {
            // Today's date is fetched from the server only when it is not yet a valid date; it is
            // the fallback for records that have no date.
            RecupDateServeur tempRecupDateServeur = gameObject.AddComponent<RecupDateServeur>();

            yield return StartCoroutine(tempRecupDateServeur.lancerLecture());
        }


        if (inDonneeVideo != null)
        {
            localDonneeVideo = inDonneeVideo;

            //initialisation des input
            entreeLegendeVideo.text = inDonneeVideo.legende;
            entreeNomAuteur.text = inDonneeVideo.auteur;
            if (inDonneeVideo.editeur == "")
            {
                entreeNomEditeur.text = editeurParDefaut;
            }
            else
            {
                entreeNomEditeur.text = inDonneeVideo.editeur;
            }


            if (!DateFiltre.verifDateChoisi(inDonneeVideo.dateDeLaVideo))
            {
                choixDateVideo.init(DateFiltre.dateAujourdhui);
            }
            else
            {
                choixDateVideo.init(inDonneeVideo.dateDeLaVideo);
            }
            

            typeVideo.value = inDonneeVideo.type;
            choixDesactive.isOn = inDonneeVideo.desactive;
            choixTheme.initAvecListIdThemesDejaSelectionnes(inDonneeVideo.listIdTheme);

            //initialisation des extrait
            if (localDonneeVideo.listExtrait.Count == 0 || localDonneeVideo.listExtrait[0] == null)
            {
                // The editor handles exactly one extract: an empty list or a null first entry is
                // replaced by a single new ExtraitVideo, so listExtrait[0] exists for the display.
                localDonneeVideo.listExtrait.Clear();
                localDonneeVideo.listExtrait.Add(new ExtraitVideo());
            }

            afficheurDeLuniqueExtrait.init(localDonneeVideo.listExtrait[0], dialog, this);
        }
        else
        {
            dialog.Open("impossible de charger la video NULL", () => { });
        }

        // Runs in both branches and uses whatever localDonneeVideo holds at that point.
        yield return StartCoroutine(affichageContenusAvecDonneeVideo.init(localDonneeVideo, dialog));

        popupChargement.ClosePanel();
    }

    /// <summary>
    /// clic pour enregistrer modif video / ajout extrait etc,
    /// </summary>
    public void clicEnregistrer()
    {
        // on vérifi que les champs obligatoire sont remplis (Legend)
        if (verifChampRempli())
        {
            // The popup stays open until the save finishes or a warning is cancelled.
            popupChargement.Open("Enregistrement de l'objet video en cours...");

            // mise a jour de variable local de l'objet video avec les textes UI
            recupereModificationEditeurVideo();


            // Both warnings check the first extract after the copy above, the library image before
            // the missing preview link. Enregistrer quand même saves anyway; Annuler closes the
            // popup without saving.
            if(localDonneeVideo.listExtrait[0].idBibliImage != -1)
            {
                dialog.Open("ATTENTION ! Vous avez mis une image de la bibliothèque image sur la donnée vidéo. Cette vidéo ne sera pas visible pour les utilisateurs utilisant une version inférieur à la 9.11.2. Il est déconseillé d'utiliser cette fonctionnalité avant le 18 décembre 2023. ", () => { StartCoroutine(enregistrementDeLobjetVideo()); }, "Enregistrer quand même", () => { popupChargement.ClosePanel(); }, "Annuler");
            }
            else if(localDonneeVideo.listExtrait[0].lienServeurApercu == "")
            {
                dialog.Open("ATTENTION ! Vous avez mis aucune image sur la donnée vidéo. Cette vidéo ne sera pas visible pour les utilisateurs utilisant une version inférieur à la 9.11.2. Il est déconseillé d'utiliser cette fonctionnalité avant le 18 décembre 2023. ", () => { StartCoroutine(enregistrementDeLobjetVideo()); }, "Enregistrer quand même", () => { popupChargement.ClosePanel(); }, "Annuler");
            }
            else
            {
                //enregistrement d'une nouvelle questionvideo OU modifier une deja crée
                StartCoroutine(enregistrementDeLobjetVideo());
            }

            
        }
    }

    /// <summary>
    /// verification que les champs obligatoire sont remplis
    /// </summary>
    /// <returns></returns>
    private bool verifChampRempli()
    {
        // A deactivated video skips every check, so it can be saved without a caption, a date or a
        // valid extract.
        if (choixDesactive.isOn)
        {
            return true;
        }

        //passe les verif dans le cas ou pas desactivé
        if (entreeLegendeVideo.text == "")
        {
            dialog.Open("Veuillez entrer une legende.", () => { });
            return false;
        }

        if (!DateFiltre.verifDateChoisi(choixDateVideo.recupDate()))
        {
            dialog.Open("Veuillez entrer une date de la vidéo.", () => { });
            return false;
        }

        // The extract's own message is shown inside the dialog text.
        if (afficheurDeLuniqueExtrait.extraitCorrectementEdite() != "")
        {
            dialog.Open("L'extrait est mal edité (" + afficheurDeLuniqueExtrait.extraitCorrectementEdite() + ")", () => { });
            return false;
        }


        return true;
    }

    /// <summary>
    /// recuperation de la modification apporté par l'utilisateur sur l'editeur video
    /// </summary>
    private void recupereModificationEditeurVideo()
    {
        localDonneeVideo.legende = entreeLegendeVideo.text;
        localDonneeVideo.auteur = entreeNomAuteur.text;
        localDonneeVideo.editeur = entreeNomEditeur.text;
        localDonneeVideo.dateDeLaVideo = choixDateVideo.recupDate();
        localDonneeVideo.type = typeVideo.value;
        localDonneeVideo.listIdTheme = choixTheme.recupListIdThemeSelectionne();
        localDonneeVideo.desactive = choixDesactive.isOn;



        // The extract list is rebuilt from the display; when the extract is incomplete the list is
        // left empty.
        localDonneeVideo.listExtrait.Clear();

        if(afficheurDeLuniqueExtrait.extraitCorrectementEdite() == "")
        {
            localDonneeVideo.listExtrait.Add(afficheurDeLuniqueExtrait.recupExtraitVideo());
            FonctionDebug.Log("Extrait " + localDonneeVideo.listExtrait[localDonneeVideo.listExtrait.Count - 1].nom + " enregistre !");
        }
        else
        {
            FonctionDebug.Log("L'extrait n'a pas pu etre enregistre car probleme edition...");
        }
    }

    /// <summary>
    /// Enregistrement de l'objet video
    /// </summary>
    private IEnumerator enregistrementDeLobjetVideo()
    {
        // The component that writes the record; one is added for each save.
        AjouterCaseBDDretourObjet modifierAjouterObjetUnity = gameObject.AddComponent<AjouterCaseBDDretourObjet>();
        yield return null;

        
        // ON ENVOI LES FICHIER A L'EXTERIEUR ET REMPLACE LE NOM
        for (int i = 0; i < localDonneeVideo.listExtrait.Count; i++)
        {
            // Extracts are processed in order, and files go up one at a time because each upload
            // is awaited before the next step.
            if (localDonneeVideo.listExtrait[i] != null)
            {
                //on envoi les liens dont bdd sur le serveur si nécessaire
                ExtraitVideo localExtraitVideo = localDonneeVideo.listExtrait[i];
                UploadFileToServer uploadFileToServeur;
                // A path that exists on disk is a newly picked local file; a stored server name is
                // not found on disk and is left as it is.
                if (File.Exists(localExtraitVideo.lienServeurVideo))
                {
                    uploadFileToServeur = gameObject.AddComponent<UploadFileToServer>();
                    yield return StartCoroutine(uploadFileToServeur.UploadFileToServerFromLocal("", localExtraitVideo.lienServeurVideo, "upload/Video/BibliothequeVideo/", false, ""));

                    string tempUrlServeur = uploadFileToServeur.obtenirNomFichierServeur();

                    //verif bien uploadée mise à jour taille serveur et autre
                    try
                    {
                        // The upload is confirmed by asking the server for the file's byte count.
                        // A positive count replaces the local path with the server name and sets
                        // the size, so 12,400,000 bytes becomes '12 Mo'. A count of zero only logs
                        // and keeps the local path.
                        long tempTailleServeur = FonctionServeur.getNbByteURL(InfoGeneral.adresseServer + "upload/Video/BibliothequeVideo/" + tempUrlServeur);

                        if (tempTailleServeur > 0)
                        {
                            localExtraitVideo.lienServeurVideo = tempUrlServeur;
                            localExtraitVideo.tailleVideo = (tempTailleServeur / 1000000).ToString() + " Mo";
                        }
                        else
                        {
                            FonctionDebug.Log("ERREUR: retrouve pas video " + InfoGeneral.adresseServer + "upload/Video/BibliothequeVideo/" + tempUrlServeur);
                        }
                    }
                    catch (Exception)
                    {
                        // If the check throws, the link and size are cleared so the saved record
                        // does not point at the local file.
                        FonctionDebug.Log("ERREUR: upload du video " + localExtraitVideo.lienServeurVideo);
                        localExtraitVideo.lienServeurVideo = "";
                        localExtraitVideo.tailleVideo = "";
                    }

                }



                // The preview image goes through the same steps, in the ImagePreview folder.
                if (File.Exists(localExtraitVideo.lienServeurApercu))
                {
                    uploadFileToServeur = gameObject.AddComponent<UploadFileToServer>();
                    yield return StartCoroutine(uploadFileToServeur.UploadFileToServerFromLocal("", localExtraitVideo.lienServeurApercu, "upload/Video/ImagePreview/", false, ""));

                    string tempUrlServeur = uploadFileToServeur.obtenirNomFichierServeur();

                    //verif bien uploadée et mise à jour taille serveur et autre
                    try
                    {
                        long tempTailleServeur = FonctionServeur.getNbByteURL(InfoGeneral.adresseServer + "upload/Video/ImagePreview/" + tempUrlServeur);

                        if (tempTailleServeur > 0)
                        {
                            localExtraitVideo.lienServeurApercu = tempUrlServeur;
                            localExtraitVideo.tailleApercu = ((tempTailleServeur) / 1000000).ToString() + " Mo";

                        }
                        else
                        {
                            FonctionDebug.Log("ERREUR: retrouve pas l'image " + InfoGeneral.adresseServer + "upload/Video/ImagePreview/" + tempUrlServeur);
                        }
                    }
                    catch (Exception)
                    {
                        FonctionDebug.Log("ERREUR: upload de l'image " + localExtraitVideo.lienServeurApercu);
                        localExtraitVideo.lienServeurApercu = "";
                        localExtraitVideo.tailleApercu = "";
                    }

                }
            }
        }

        yield return null;

        bool erreurEnregistrementDonneeVideo = false;
        // The record is sent as JSON together with its ID, extract count and type; an ID of -1
        // marks a new record.
        yield return StartCoroutine(modifierAjouterObjetUnity.ecrireDansBDD(BV_BibliothequeVideo.nomTableBDD, localDonneeVideo.ID, JsonUtility.ToJson(localDonneeVideo), localDonneeVideo.listExtrait.Count, true, true, localDonneeVideo.type,0));

        // si nouvelle donnée alors on ajoute à la liste pour actualisé affichage
        if (localDonneeVideo.ID == -1)
        {
            // For a new record, the server response is parsed back into a DonneeVideo carrying its
            // assigned ID. That object joins the shared list so the library can find it, and it
            // becomes the record being edited.
            try
            {
                DonneeVideo tempDVEnregistrer = JsonUtility.FromJson<DonneeVideo>(modifierAjouterObjetUnity.recupRetourPhp());
                if (tempDVEnregistrer != null)
                {
                    DonneeVideo.listPreCharge.Add(tempDVEnregistrer);
                    localDonneeVideo = tempDVEnregistrer;
                }
                else
                {
                    erreurEnregistrementDonneeVideo = true;
                }
            }
            catch (Exception e)
            {
                FonctionDebug.Log(e.ToString());
                erreurEnregistrementDonneeVideo = true;
            }


        }
        else
        {
            // Existing records rely on the writer's own success check.
            if (!modifierAjouterObjetUnity.enregistrementOK())
            {
                erreurEnregistrementDonneeVideo = true;
            }
        }



        //ACTUALISATION DES DONNEES AFFICHEES
        if (!erreurEnregistrementDonneeVideo)
        {
            // init reloads the form from the saved record, so uploaded server names replace local
            // paths on screen.
            yield return StartCoroutine(init(localDonneeVideo, scriptBibliothequeVideo));
            dialog.Open("La vidéo et les extraits ont bien été enregistrés ! ", () => { });

        }
        else
        {
            dialog.Open("Attention ! Erreur dans l'enregistrement ! ", () => { });
        }

        popupChargement.ClosePanel();
    }


    /// <summary>
    /// utilisation de l'extrait dans edition de la nouvelle question
    /// </summary>
    public void utilisationDeLextraitDansEditionQuestion()
    {
        // Only a record that has a database ID can be attached; a new, unsaved video still has -1.
        if (localDonneeVideo.ID != -1 && localDonneeVideo.listExtrait.Count > 0)
        {
            dialog.Open("Etes vous sûr de vouloir ajouter la vidéo '" + localDonneeVideo.legende + "' à la question en cour d'édition ?",
                () =>
                {
                    // Static field that is read once the question creation scene has loaded.
                    BV_BibliothequeVideo.idVideoChoisi = localDonneeVideo.ID;
                    SceneControllerLauncher.loadByName("PCA_CreationQuestion");
                }, "Ajouter", () => { }, "Annuler");
        }
        else
        {
            dialog.Open("Vous ne pouvez pas ajouté l'extrait car il n'est pas encore sauvegardé.", () => { });
        }

    }
}
