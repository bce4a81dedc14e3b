/*
 * Opens the panel that creates a new playlist or edits an existing one, then saves it and updates
 * whichever other panels are open. When init gets no playlist, it builds a blank one and puts it
 * in the shared slot InfoPCA.animationEnCoursDeCreation, which the save step reads back later. The
 * input field only fills the name; clicEnregistrer checks that it is not empty, shows the loading
 * popup and starts enregistrerPlaylist. That coroutine hands the save to a
 * PCA_EnregistrementAnimation component, closes the panel and then passes the saved playlist to
 * the add-title panel, the pro mode panel and the catalogue, each only when present. Offline
 * sessions get a message and the panel does not open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using TMPro;
using UnityEngine.Networking;
using System.Xml.Serialization;
using System;

public class JB_NewCreationPlayList : MonoBehaviour
{
    /// <summary>
    /// Root of the panel: hidden in Awake, shown by init and hidden again once a save completes.
    /// </summary>
    public GameObject ensembleVisible;
    public InputField choixNomPlaylist;
    /// <summary>
    /// Added to this GameObject on the first save and reused by every later save.
    /// </summary>
    PCA_EnregistrementAnimation enregistrementAnimation;
    /// <summary>
    /// Set again by each init call, so a save only notifies the catalogue or pro mode that the most
    /// recent init received; stays null when the caller passed none.
    /// </summary>
    JB_NewCatalogue scriptCatalogue;
    ModeProJukeBox scriptModeProJukebox;
    public JB_AjouterTitreDansPlaylist scriptAjouterTitrePlaylist;
    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;

    private void Awake()
    {
        ensembleVisible.SetActive(false);
    }
    void Start()
    {

    }

    void Update()
    {

    }
    /// <summary>
    /// permet d'afficher le menu de création/modification de playlist
    /// si inplaylist null => ouvre la menu avec playlist vierge
    /// </summary>
    /// <param name="inPlaylist"> null si création de playlist, playlist a modifier sinon</param>
    /// <param name="inScriptCatalogue">mettre null si pas catalogue</param>
           /// <param name="inModeProJukebox">mettre null si pas mode pro</param>
    public void init(AnimationAutomate inPlaylist, JB_NewCatalogue inScriptCatalogue = null, ModeProJukeBox inModeProJukebox = null)
    {
        // Offline, nothing is built and InfoPCA is left untouched; the user only sees the dialog.
        if (!InfoMC.sessionHorsLigne)
        {
            if (inPlaylist == null)
            {
                // Blank template for a new playlist; ID -1 is the value JB_NewDescriptionModePro
                // treats as a playlist with no saved record.
                inPlaylist = new AnimationAutomate();
                inPlaylist.ID = -1;
                inPlaylist.nom = "";
                inPlaylist.description = "";
                inPlaylist.lienIcone = "";
                inPlaylist.idEditeur = Utilisateur.utilisateurActuel.ID;
                // Same idFormulaire value that JB_NewVoirToutesLesPlaylists uses to pick playlists
                // out of the downloaded list.
                inPlaylist.idFormulaire = 29;
                inPlaylist.nombreTelechargement = 0;
                inPlaylist.idVersionGraphique = -1;
                inPlaylist.idNouvelleVersionGraphique = -1;
                inPlaylist.dureeMin = 0;
                inPlaylist.dureeMax = 0;
                inPlaylist.difficulte = 0;
                inPlaylist.dateCreation = new DateFiltre();
                inPlaylist.datePremierePublication = null;
                inPlaylist.dateCreation.jour = System.DateTime.Today.Day;
                inPlaylist.dateCreation.mois = System.DateTime.Today.Month;
                inPlaylist.dateCreation.annee = System.DateTime.Today.Year;
                inPlaylist.noteGlobale = -1;
                // Five per-level rating counters, all starting at zero.
                inPlaylist.ensembleNote = new int[5];
                for (int i = 0; i < inPlaylist.ensembleNote.Length; i++)
                {
                    inPlaylist.ensembleNote[i] = 0;
                }
                inPlaylist.listCommentaire = new List<string>();
                inPlaylist.listThemes = new List<int>();

                // Other code reads listSequences[0].listQuestions directly, for example the
                // download limit check, so a new playlist needs this first sequence with an empty
                // question list.
                inPlaylist.listSequences = new List<SequenceAutomate>(); //creation d'une séquence par défaut
                inPlaylist.listSequences.Add(new SequenceAutomate());
                inPlaylist.listSequences[0].listQuestions = new List<int>();
                inPlaylist.actif = true;
                inPlaylist.animPublic = true;
                inPlaylist.estModeree = false;
                inPlaylist.idModerateur = -1;
                // The playlist is tied to the current group only when that group has exclusive
                // content; otherwise -1.
                if(Groupement.groupementActuel!=null && Groupement.groupementActuel.exclusiviteContenus)
                {
                    inPlaylist.idGroupement = Groupement.groupementActuel.ID;
                }
                else
                {
                    inPlaylist.idGroupement = -1;
                }

                inPlaylist.version = 0;
                inPlaylist.avecScore = false;
                inPlaylist.niveauUtilisateur = 0;
                inPlaylist.niveauExperience = 0;
                inPlaylist.modeSelectionQuestion = 0;
                inPlaylist.type = 0;
                inPlaylist.listDocuments.Clear();
                inPlaylist.compatibleDLP = false;
                inPlaylist.pourEhpad = true;
                inPlaylist.pourResidenceService = true;
            }
            // Replaced on every init, so stale references from an earlier opening are dropped.
            this.scriptCatalogue = inScriptCatalogue;
            this.scriptModeProJukebox = inModeProJukebox;
            ensembleVisible.SetActive(true);
            // The playlist is shared through this static slot; enregistrerPlaylist reads it back
            // from here, so init must run before clicEnregistrer.
            InfoPCA.animationEnCoursDeCreation = inPlaylist;
            choixNomPlaylist.text = inPlaylist.nom;
        }
        else
        {
            dialog.Open("Impossible de créer/modifier une playlist hors ligne.", () => { });
        }

    }
    public void clicEnregistrer()
    {
        // Only the empty string is refused; a name made only of spaces passes and is saved.
        if (choixNomPlaylist.text != "")
        {
            popupChargement.Open("Enregistrement en cours...");
            StartCoroutine(enregistrerPlaylist());
        }
        else
        {
            dialog.Open("Veuillez entrer le nom de votre playlist.", () => { }, "OK");
        }
    }

    IEnumerator enregistrerPlaylist()
    {
        int idPlaylist = InfoPCA.animationEnCoursDeCreation.ID;
        // The name is copied from the field only at save time, so whatever is typed up to the
        // click is what gets stored.
        InfoPCA.animationEnCoursDeCreation.nom = choixNomPlaylist.text;
        InfoPCA.enregistrementProjet = true;
        if (enregistrementAnimation == null)
        {
            enregistrementAnimation = gameObject.AddComponent<PCA_EnregistrementAnimation>();
        }
        // Waits for the database save to finish before closing anything; the dialog and popup are
        // passed so the save can show its own messages.
        yield return StartCoroutine(enregistrementAnimation.chargerAnimationDansBDD(dialog, popupChargement));
        popupChargement.ClosePanel();
        ensembleVisible.SetActive(false);
        // The new playlist is added to the add-title panel only when that panel is currently on
        // screen.
        if(scriptAjouterTitrePlaylist!=null && scriptAjouterTitrePlaylist.ensembleVisible.activeSelf)
        {
            scriptAjouterTitrePlaylist.ajouterPlaylist(InfoPCA.animationEnCoursDeCreation, true);
        }
        if(scriptModeProJukebox !=null && scriptModeProJukebox.ensembleVisible.activeSelf)
        {
            //en cas de modification => mettre a jour le nom
            scriptModeProJukebox.scriptDescriptionModePro.affichageNomPlaylist.text = InfoPCA.animationEnCoursDeCreation.nom;
        } 

        // ajout de l'animation dans le catalogue si il y est afficher 
        if (scriptCatalogue != null)
        {
            // The catalogue reference is the one received by the last init; it stays null when the
            // panel was opened from elsewhere.
            scriptCatalogue.ajouterPlaylistDansPlaylistPrivee(InfoPCA.animationEnCoursDeCreation, true);    
        }
    }

}
