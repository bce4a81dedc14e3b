/*
 * Shows the pro mode description of the playlist stored in
 * AnimationAutomate.animationActuellementUtilisee: name, description, image, running time,
 * comments and rating, plus the download, finish-download and delete buttons. init is a coroutine
 * that fills these fields. It can wait for the icon to load from the server and for the comments
 * to be read from the database, and it also stores the ModeProJukeBox that delete and save use
 * later. Name, description and image can be edited only for a playlist that has an ID other than
 * -1 and is not in the catalogue. Edits are written to the playlist object, then saved by
 * enregistrementModifPlaylist through PCA_EnregistrementAnimation and the shared
 * InfoPCA.animationEnCoursDeCreation slot, and finally pushed back to the pro mode name and to
 * both private playlist lists. The download buttons depend on whether the session is offline,
 * whether the platform is WebGL, and whether a downloaded copy exists and matches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JB_NewDescriptionModePro : MonoBehaviour
{
    public GameObject ensembleDescription;
    public Text affichageNomPlaylist;
    public InputField modificationNomPlaylist;
    public Text affichageDescription;
    public InputField modificationDescription;
    public GameObject boutonValiderDescription;
    public GameObject boutonAnnulerDescription;
    public Image affichageImagePlaylist;
    public Sprite spriteAjouterUneImage;
    public VisualisationImage scriptModificationImage;
    public Text affichageTempsPlaylist;
    public GameObject boutonNotation;
    public EditeurCommentaireNote scriptEditerNoteCommentaire;
    public Ca_AfficherToutCommentaires afficheurCommentaires;
    public TelechargementAnimation scriptTelechargement;
    public GameObject boutonTelechargement;
    public GameObject boutonSupprimer;
    public GameObject boutonFinirTelechargement;
    /// <summary>
    /// Upper limit on the titles in the first sequence for downloading or finishing a download: 50
    /// titles are accepted, 51 are refused with a dialog.
    /// </summary>
    public const int MAX_NB_TITRE_PLAYLIST_TELECHARGEMENT = 50;
    public GameObject boutonVoirPDF;
    /// <summary>
    /// Placeholder shown when one of the user's own playlists has no description;
    /// clicModifierDescription checks for it so that the edit field opens empty instead of holding
    /// this text.
    /// </summary>
    const string TEXTE_ENTREZ_VOTRE_DESCRIPTION_ICI = "Entrez la description de votre playlist en cliquant ici.";
    /// <summary>
    /// Counted in seconds: init resets it to 0 and majTempTotalPlaylist divides it by 60 to show
    /// minutes.
    /// </summary>
    public int tempsTotalPlaylist;

    ModeProJukeBox scriptModeProJukebox;
    LectureListCommentaireNoteBDD lectureListCommentaireBDD;
    PCA_EnregistrementAnimation enregistrementAnimation;
    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;

    private void Awake()
    {
        // The edit widgets start hidden; init and the cancel and validate handlers hide them
        // again.
        modificationDescription.gameObject.SetActive(false);
        modificationNomPlaylist.gameObject.SetActive(false);
        boutonValiderDescription.SetActive(false);
        boutonAnnulerDescription.SetActive(false);
        boutonVoirPDF.SetActive(false);
    }
    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// Must be started before the delete and save handlers run, because those use
    /// scriptModeProJukebox, which is set only here.
    /// </summary>
    public IEnumerator init(Sprite inImagePlaylist, ModeProJukeBox inModeProJukeBox)
    {
        scriptModeProJukebox = inModeProJukeBox;
        modificationDescription.gameObject.SetActive(false);
        modificationNomPlaylist.gameObject.SetActive(false);
        boutonValiderDescription.SetActive(false);
        boutonAnnulerDescription.SetActive(false);
        tempsTotalPlaylist = 0;
        // When the ID is -1 the whole description block is hidden and nothing else in init runs.
        if (AnimationAutomate.animationActuellementUtilisee.ID != -1)
        {
            ensembleDescription.SetActive(true);
            affichageNomPlaylist.text = AnimationAutomate.animationActuellementUtilisee.nom;
            affichageDescription.text = AnimationAutomate.animationActuellementUtilisee.description;
            // The placeholder is shown only on the user's own playlists; a catalogue playlist with
            // no description stays blank.
            if (affichageDescription.text == "" && !AnimationAutomate.animationActuellementUtilisee.isInCatalogue())
            {
                affichageDescription.text = TEXTE_ENTREZ_VOTRE_DESCRIPTION_ICI;
            }
            if (AnimationAutomate.animationActuellementUtilisee.listDocuments.Count > 0)
            {
                boutonVoirPDF.SetActive(true);
            }
            else
            {
                boutonVoirPDF.SetActive(false);
            }
            affichageImagePlaylist.gameObject.SetActive(true);
            // Image priority: the sprite passed in, then the stored icon, then the add-an-image
            // sprite for the user's own saved playlists, and otherwise no image.
            if (inImagePlaylist != null)
            {
                affichageImagePlaylist.sprite = inImagePlaylist;
            }
            else if (AnimationAutomate.animationActuellementUtilisee.lienIcone != "")
            {
                // A new ChargementImage component is added on every call. Offline, the icon is
                // read from the playlist's download folder; online, the coroutine is awaited
                // before spriteRecuperee is read.
                ChargementImage scriptChargementImage = gameObject.AddComponent<ChargementImage>();
                if (InfoMC.sessionHorsLigne)
                {
                    scriptChargementImage.chargementImageSurDevice(TelechargementAnimation.recupNomDossierEnregistrement(AnimationAutomate.animationActuellementUtilisee), AnimationAutomate.animationActuellementUtilisee.lienIcone, null, null);
                }
                else
                {
                    yield return StartCoroutine(scriptChargementImage.chargementImageEnLigne("upload/Image/AnimationAuto/", AnimationAutomate.animationActuellementUtilisee.lienIcone, null, null));
                }
                affichageImagePlaylist.sprite = scriptChargementImage.spriteRecuperee;
            }
            else if (AnimationAutomate.animationActuellementUtilisee.ID != -1 && !AnimationAutomate.animationActuellementUtilisee.isInCatalogue())
            {
                affichageImagePlaylist.gameObject.SetActive(true);
                affichageImagePlaylist.sprite = spriteAjouterUneImage;
            }
            else
            {
                affichageImagePlaylist.gameObject.SetActive(false);
            }
            afficheurCommentaires.gameObject.SetActive(true);
            // Comments and the rating button appear only for catalogue playlists in an online
            // session.
            if (!AnimationAutomate.animationActuellementUtilisee.isInCatalogue())
            {
                afficheurCommentaires.gameObject.SetActive(false);
                boutonNotation.SetActive(false);
            }
            else if (InfoMC.sessionHorsLigne)
            {
                afficheurCommentaires.gameObject.SetActive(false);
                boutonNotation.SetActive(false);
            }
            else
            {
                boutonNotation.SetActive(true);
                List<NoteCommentaire> listNoteCommentaire = new List<NoteCommentaire>();
                if (lectureListCommentaireBDD == null)
                {
                    lectureListCommentaireBDD = gameObject.AddComponent<LectureListCommentaireNoteBDD>();
                }
                // Reads the note and comment rows for this playlist ID from the database before
                // parsing them.
                yield return StartCoroutine(lectureListCommentaireBDD.lancerLecture("note_commentaire", AnimationAutomate.animationActuellementUtilisee.ID, -1));
                // A parse failure and an empty result end the same way: with no rows,
                // listNoteCommentaire[0] throws, the catch clears the list and an empty comment
                // list is displayed.
                try
                {
                    listNoteCommentaire = FonctionGeneral.recupListObjetApartirJson<NoteCommentaire>(lectureListCommentaireBDD.recupTableauJson());
                    FonctionDebug.Log(listNoteCommentaire[0].commentaire);
                }
                catch (Exception)
                {

                    listNoteCommentaire.Clear();
                }
                afficheurCommentaires.affichageDesCommentaires(listNoteCommentaire);
            }
            // Button state is refreshed for every playlist with an ID other than -1, catalogue or
            // not.
            majStatusTelecharge();
        }
        else
        {
            ensembleDescription.SetActive(false);
        }


    }

    public void majTempTotalPlaylist()
    {
        // Integer division drops the remainder: 119 seconds shows "1 minutes" and 59 seconds shows
        // "0 minutes".
        affichageTempsPlaylist.text = (tempsTotalPlaylist / 60).ToString() + " minutes";
    }

    public void majStatusTelecharge()
    {
        if (AnimationAutomate.animationActuellementUtilisee != null)
        {
            // Looks for a downloaded copy with the same ID; null means the playlist has not been
            // downloaded on this device.
            AnimationAutomate animation = AnimationAutomate.recupAnimationDansListeAnimationVsId(AnimationAutomate.animationActuellementUtilisee.ID, EspaceAnimationHorsLigne.listAnimationDejaTelechargee);
            // Offline, only delete is offered, since the playlist being shown can only come from
            // the local downloads.
            if (InfoMC.sessionHorsLigne)
            {
                boutonTelechargement.SetActive(false);
                boutonFinirTelechargement.SetActive(false);
                boutonSupprimer.SetActive(true);
            }
            else if (!PlateformeUtilise.isWebGL() && animation != null)
            {
                // A downloaded copy whose question list matches the current playlist counts as
                // complete and offers delete; a copy that differs offers finish-download instead.
                if (AnimationAutomate.animationAvecMemeListQuestionQuestion(animation, AnimationAutomate.animationActuellementUtilisee))
                {
                    boutonTelechargement.SetActive(false);
                    boutonFinirTelechargement.SetActive(false);
                    boutonSupprimer.SetActive(true);
                }
                else
                {
                    boutonTelechargement.SetActive(false);
                    boutonFinirTelechargement.SetActive(true);
                    boutonSupprimer.SetActive(false);
                }
            }
            else if (PlateformeUtilise.isWebGL())
            {
                boutonTelechargement.SetActive(false);
                boutonFinirTelechargement.SetActive(false);
                boutonSupprimer.SetActive(false);
            }
            else
            {
                // Reached only off WebGL, online, with no downloaded copy, so download is offered.
                boutonTelechargement.SetActive(true);
                boutonFinirTelechargement.SetActive(false);
                boutonSupprimer.SetActive(false);
            }
        }
        else
        {
            boutonTelechargement.SetActive(false);
            boutonFinirTelechargement.SetActive(false);
            boutonSupprimer.SetActive(false);
        }

    }
    public void clicVoirPDF()
    {
        OuverturePDF.ouvrirPDFanimation(AnimationAutomate.animationActuellementUtilisee, dialog);
    }
    /// <summary>
    /// Checks client access first, then the title limit, and only then downloads with false;
    /// clicFinirTelechargement skips the client check and passes true.
    /// </summary>
    public void clicTelechargement()
    {
        if (AccesAppli.estClientJukeBox())
        {
            // Reads the first sequence directly, so the playlist needs at least one sequence here.
            if (AnimationAutomate.animationActuellementUtilisee.listSequences[0].listQuestions.Count > MAX_NB_TITRE_PLAYLIST_TELECHARGEMENT)
            {
                dialog.Open("Vous ne pouvez pas télécharger une playlist contenant plus de " + MAX_NB_TITRE_PLAYLIST_TELECHARGEMENT.ToString() + " titres. Vous devez retirer des titres de la playlist pour la télécharger.", () => { }, "OK");
            }
            else
            {
                scriptTelechargement.clicTelechargerAnimation(AnimationAutomate.animationActuellementUtilisee, dialog, false);
            }
        }
        else
        {
            dialog.Open("Cette fonctionnalité est uniquement accessible aux clients du JukeBox de Pelradex.", () => { }, "OK");
        }
    }
    public void clicFinirTelechargement()
    {
        if (AnimationAutomate.animationActuellementUtilisee.listSequences[0].listQuestions.Count > MAX_NB_TITRE_PLAYLIST_TELECHARGEMENT)
        {
            dialog.Open("Vous ne pouvez pas terminer le téléchargement d'une playlist contenant plus de " + MAX_NB_TITRE_PLAYLIST_TELECHARGEMENT.ToString() + " titres. Vous devez retirer des titres de la playlist pour la télécharger.", () => { }, "OK");
        }
        else
        {
            scriptTelechargement.clicTelechargerAnimation(AnimationAutomate.animationActuellementUtilisee, dialog, true);
        }
    }
    public void clicSupprimerPlaylist()
    {
        if (AnimationAutomate.animationActuellementUtilisee != null && AnimationAutomate.animationActuellementUtilisee.ID != -1)
        {
            // Deletion runs only through the dialog's "Supprimer" callback; "Annuler" does
            // nothing.
            dialog.Open("Êtes-vous certain de vouloir supprimer \""+AnimationAutomate.animationActuellementUtilisee.nom +"\" de vos playlists téléchargées ?", supprimerPlaylistActuelle, "Supprimer", () => { }, "Annuler");
        }
    }
    /// <summary>
    /// Removes the local copy, refreshes the downloaded flags in the playlist catalogue and
    /// switches the buttons back to download. Offline, the pro mode panel is also closed.
    /// </summary>
    void supprimerPlaylistActuelle()
    {
        FonctionDebug.Log("Suppression playlist : " + AnimationAutomate.animationActuellementUtilisee.ID.ToString());
        EspaceAnimationHorsLigne.supprimerAnimationDejaTelechargee(AnimationAutomate.animationActuellementUtilisee.ID);
        scriptModeProJukebox.scriptCataloguePlaylist.majStatusPlaylistTelecharges();
        boutonTelechargement.SetActive(true);
        boutonSupprimer.SetActive(false);
        if(InfoMC.sessionHorsLigne)
        {
            scriptModeProJukebox.clicFermer();
        }
    }
    public void clicCommenterNoter()
    {
        if (InfoMC.sessionHorsLigne)
        {
            dialog.messageImpossibleHorsLigneSeConnecter();
        }
        else
        {
            if (scriptEditerNoteCommentaire != null)
            {
                scriptEditerNoteCommentaire.init(AnimationAutomate.animationActuellementUtilisee);
            }
        }
    }
    public void clicModifierImage()
    {
        // Only the user's own saved playlists can change image; the choice comes back through
        // clicValiderChoixVisuImage.
        if (AnimationAutomate.animationActuellementUtilisee != null && AnimationAutomate.animationActuellementUtilisee.ID != -1 && !AnimationAutomate.animationActuellementUtilisee.isInCatalogue())
        {
            scriptModificationImage.init(AnimationAutomate.animationActuellementUtilisee.lienIcone, "upload/Image/AnimationAuto/", clicValiderChoixVisuImage);
        }
    }

    public void clicValiderChoixVisuImage(bool inImageModifiee, string inNouveauChemin, Sprite inSprite)
    {
        // If the image was not changed, nothing is stored or saved.
        if (inImageModifiee)
        {
            affichageImagePlaylist.sprite = inSprite;
            AnimationAutomate.animationActuellementUtilisee.lienIcone = inNouveauChemin;
            StartCoroutine(enregistrementModifPlaylist());
        }
    }
    /// <summary>
    /// Shared save step for the image edit and the name or description edit.
    /// </summary>
    IEnumerator enregistrementModifPlaylist()
    {
        popupChargement.Open("enregistrement de la modification.");
        if (enregistrementAnimation == null)
        {
            enregistrementAnimation = gameObject.AddComponent<PCA_EnregistrementAnimation>();
        }
        // Points the shared slot at the playlist being shown, so the saver writes this playlist
        // and not whatever the creation panel last put there.
        InfoPCA.animationEnCoursDeCreation = AnimationAutomate.animationActuellementUtilisee;
        InfoPCA.enregistrementProjet = true;
        yield return StartCoroutine(enregistrementAnimation.chargerAnimationDansBDD(dialog, popupChargement));
        //maj affichage avec nom et image de la playlist

        scriptModeProJukebox.nomPlaylist.text = AnimationAutomate.animationActuellementUtilisee.nom;
        scriptModeProJukebox.scriptCataloguePlaylist.majImageListPlaylistPrive(AnimationAutomate.animationActuellementUtilisee.ID, affichageImagePlaylist.sprite);
        scriptModeProJukebox.scriptCataloguePlaylist.scriptVoirToutesLesPlaylists.majImageListPlaylistPrive(AnimationAutomate.animationActuellementUtilisee.ID, affichageImagePlaylist.sprite);
        popupChargement.ClosePanel();
    }

    public void clicModifierDescription()
    {
        // Same rule as the image edit: the playlist must be saved, owned by the user and outside
        // the catalogue.
        if (AnimationAutomate.animationActuellementUtilisee != null && AnimationAutomate.animationActuellementUtilisee.ID != -1 && !AnimationAutomate.animationActuellementUtilisee.isInCatalogue())
        {
            modificationDescription.gameObject.SetActive(true);
            modificationNomPlaylist.gameObject.SetActive(true);
            boutonValiderDescription.SetActive(true);
            boutonAnnulerDescription.SetActive(true);
            modificationNomPlaylist.text = affichageNomPlaylist.text;
            if (affichageDescription.text == TEXTE_ENTREZ_VOTRE_DESCRIPTION_ICI)
            {
                modificationDescription.text = "";
            }
            else
            {
                modificationDescription.text = affichageDescription.text;
            }
        }
    }
    public void clicValiderChoixDescription()
    {
        // Saves only when the name or the description differs from what is shown; the edit widgets
        // are hidden in both cases.
        if (affichageDescription.text != modificationDescription.text || affichageNomPlaylist.text != modificationNomPlaylist.text)
        {
            affichageDescription.text = modificationDescription.text;
            affichageNomPlaylist.text = modificationNomPlaylist.text;
            AnimationAutomate.animationActuellementUtilisee.description = modificationDescription.text;
            // The name is taken from the label, which was set from the field on the line above.
            AnimationAutomate.animationActuellementUtilisee.nom = affichageNomPlaylist.text;
            StartCoroutine(enregistrementModifPlaylist());
        }
        modificationDescription.gameObject.SetActive(false);
        modificationNomPlaylist.gameObject.SetActive(false);
        boutonValiderDescription.SetActive(false);
        boutonAnnulerDescription.SetActive(false);
    }
    /// <summary>
    /// The field contents are discarded; the displayed texts and the playlist object are left as
    /// they were.
    /// </summary>
    public void clicAnnulerChoixDescription()
    {
        modificationNomPlaylist.gameObject.SetActive(false);
        modificationDescription.gameObject.SetActive(false);
        boutonValiderDescription.SetActive(false);
        boutonAnnulerDescription.SetActive(false);
    }
}
