/*
 * Runs the final step of building a playlist animation (InfoPCA.animationEnCoursDeCreation). Awake
 * copies the animation's stored settings into the form, and Start lists the questions of the
 * sequence at InfoPCA.pointerSequenceEnEdition. Saving copies the form back before handing off to
 * PCA_EnregistrementAnimation. Moderators see extra fields: a moderation state dropdown, a date,
 * type and pathology toggles loaded from the database, difficulty, duration and audience
 * checkboxes; other users get fixed values instead. Each listed question can be played through
 * telechargerSonEtPlay, and the count of DLP-compatible titles drives a prompt to tag or untag the
 * playlist.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class JB_Finalisation : MonoBehaviour
{

    public GameObject supportQuestionsSelectionnees;
    public GameObject afficheurQuestionSelectionnee;
    public InputField entreeNomJeu;
    public InputField entreeDescription;
    public RechercherImagePC rechercherImageAnimation;
    public GameObject ensembleModeration;
    public Text afficheurUtilisateur;
    public ChoixDate choixDate;
    /// <summary>
    /// Durations offered by entreTempsHestimes; option index i maps to tempsPossible[i] both when
    /// loading and when saving.
    /// </summary>
    int[] tempsPossible = new int[] { 15, 30, 45, 60, 90, 120 };
    public Toggle chekCompatibleDLP;
    public Toggle checkEhpad;
    public Toggle checkResidenceService;
    public Dropdown entreTempsHestimes;
    public Dropdown entreTypePlaylist;
    public Dropdown entreDifficulteHestime;
    public GameObject ensembleTypeJeu;
    public GameObject supportToogleTypeAnim;
    public GameObject templateToogleTypeAnim;
    /// <summary>
    /// Toggles are created in the same order as TypeAnimation.listPreCharge, so toggle i stands for
    /// entry i; choixPathologie follows Pathologie.listPreCharge the same way.
    /// </summary>
    List<Toggle> choixTypeAnimation = new List<Toggle>();
    public GameObject ensemblePathologie;
    public GameObject supportTooglePathologie;
    public GameObject templateTooglePathologie;
    List<Toggle> choixPathologie = new List<Toggle>();

    public DialogueModaleLauncher Dialog;
    public PopupChargement popupChargment;
    public PCA_ChoixThemeAnimation choixThemeAnimation;
    PCA_EnregistrementAnimation enregistrementAnimation;
    LectureBDD lectureBDDTypeAnimation;
    LectureBDD lectureBDDPathologie;
    RecupSon recupson;
    RechercherSonPC telechargerSon;
    public MusicPlayer musicPlayer;
    public GameObject popupChargementSon;
    public Text nomSonEnChargement;

    public Text affichageNbQuestionAnimation;
    public Text affichageTempsTotalPlayList;
    /// <summary>
    /// True from Awake until Start has finished; enregistrementDesDonnees writes nothing while it
    /// is set.
    /// </summary>
    bool initEnCours= true;
    /// <summary>
    /// Incremented by afficherQuestion for each title whose guessing setup passes
    /// devinezParolesNOk; compared with 18 in afficherTouteQuestions.
    /// </summary>
    int nbTitreCompatibleDLP;
    public Dropdown dDEtatModeration;

    /// <summary>
    /// State codes offered in dDEtatModeration, in option order. Awake picks one of the two arrays
    /// below depending on AccesAppli.estAdminPelradex, and saving indexes it by the dropdown value.
    /// </summary>
    int[] etatPossible;
    // Modérateur
    int[] etatPossibleModerateur = new int[]
    {
        6, 4, 5
    };
    // Pelradex
    int[] etatPossibleEquipePelradex = new int[]
    {
        0, 4, 5, 7,
        10, 11, 8,
        6, 2, 3,
        9, 1, 12,
        13, 14
    };

    void Awake()
    {
        musicPlayer.gameObject.SetActive(false);
        initEnCours = true;
        // Two separate LectureBDD components are added so the type and pathology reads each keep
        // their own results.
        enregistrementAnimation = gameObject.AddComponent<PCA_EnregistrementAnimation>();
        lectureBDDTypeAnimation = gameObject.AddComponent<LectureBDD>();
        lectureBDDPathologie = gameObject.AddComponent<LectureBDD>();
        // Starts loading the toggles as a coroutine; the form fields below are filled in the same
        // frame.
        StartCoroutine(loadVgraphiqueEtAfficheDefilement());
        // A stored duration not found in tempsPossible falls back to option 3 (60): dureeMax 45
        // selects option 2, while dureeMax 50 selects option 3.
        int temptsChoix=System.Array.IndexOf(tempsPossible, InfoPCA.animationEnCoursDeCreation.dureeMax);
        if (temptsChoix != -1){
            entreTempsHestimes.value = temptsChoix;
        }
        else {
            entreTempsHestimes.value = 3;
        }

        // Types above 0 are used directly as the dropdown index; zero or negative selects option
        // 0. Difficulty is kept only in the range 0 to 2, otherwise option 0 is selected.
        if (InfoPCA.animationEnCoursDeCreation.type > 0) {
            entreTypePlaylist.value = InfoPCA.animationEnCoursDeCreation.type;
        }
        else {
            entreTypePlaylist.value = 0;
        }

        if(InfoPCA.animationEnCoursDeCreation.difficulte >= 0 && InfoPCA.animationEnCoursDeCreation.difficulte < 3) {
            entreDifficulteHestime.value = InfoPCA.animationEnCoursDeCreation.difficulte;
        }
        else {
            entreDifficulteHestime.value = 0;
        }

        choixDate.init(InfoPCA.animationEnCoursDeCreation.dateCreation);
        chekCompatibleDLP.isOn = InfoPCA.animationEnCoursDeCreation.compatibleDLP;
        checkEhpad.isOn = InfoPCA.animationEnCoursDeCreation.pourEhpad;
        checkResidenceService.isOn=InfoPCA.animationEnCoursDeCreation.pourResidenceService;
        entreeNomJeu.text = InfoPCA.animationEnCoursDeCreation.nom;
        entreeDescription.text = InfoPCA.animationEnCoursDeCreation.description;
        
        // Without a pseudo, the user is shown as the first name, a space, the first letter of the
        // surname and a period.
        if (Utilisateur.utilisateurActuel.contact.pseudo == "") {
            afficheurUtilisateur.text = Utilisateur.utilisateurActuel.contact.prenom + " " + Utilisateur.utilisateurActuel.contact.nom[0].ToString()+".";
        }
        else {
            afficheurUtilisateur.text = Utilisateur.utilisateurActuel.contact.pseudo;
        }

        // For non-moderators every moderation field is hidden. In moderation they are shown, and
        // the current moderator's ID is recorded on the animation.
        if (!InfoGeneral.enModeration) {
            FonctionDebug.Log("Affichage non moderateur");
            dDEtatModeration.gameObject.SetActive(false);
            choixDate.gameObject.SetActive(false);
            ensembleTypeJeu.SetActive(false);
            ensemblePathologie.SetActive(false);
            entreDifficulteHestime.gameObject.SetActive(false);
            entreTempsHestimes.gameObject.SetActive(false);
            ensembleModeration.SetActive(false);
            chekCompatibleDLP.gameObject.SetActive(false);
            checkEhpad.gameObject.SetActive(false);
            checkResidenceService.gameObject.SetActive(false);
            choixThemeAnimation.gameObject.SetActive(false);
        }
        else {
            FonctionDebug.Log("Affichage moderation");
            InfoPCA.animationEnCoursDeCreation.idModerateur = InfoOM.moderateurActuel.ID;
            dDEtatModeration.gameObject.SetActive(true);
            choixDate.gameObject.SetActive(true);
            ensembleTypeJeu.SetActive(true);
            ensemblePathologie.SetActive(true);
            entreDifficulteHestime.gameObject.SetActive(true);
            entreTempsHestimes.gameObject.SetActive(true);
            ensembleModeration.SetActive(true);
            chekCompatibleDLP.gameObject.SetActive(true);
            checkEhpad.gameObject.SetActive(true);
            checkResidenceService.gameObject.SetActive(true);
            if (AccesAppli.estAdminPelradex())
            {
                etatPossible = etatPossibleEquipePelradex;
            }
            else
            {
                etatPossible = etatPossibleModerateur;
            }
            dDEtatModeration.gameObject.SetActive(true);
            dDEtatModeration.ClearOptions();
            int indexEnCours = 0;
            List<Dropdown.OptionData> varOption = new List<Dropdown.OptionData>();
            // One option per state code, labelled by AnimationAutomate.recupEtatTexteAvecEtat, and
            // the option matching the animation's current state is selected. In the moderator
            // array {6, 4, 5}, a current state of 5 selects index 2; a state absent from the array
            // leaves index 0.
            for (int i = 0; i < etatPossible.Length; i++)
            {
                varOption.Add(new Dropdown.OptionData(AnimationAutomate.recupEtatTexteAvecEtat(etatPossible[i])));
                if(etatPossible[i]== InfoPCA.animationEnCoursDeCreation.recupEtat()) {
                    indexEnCours = i;
                }
            }
            dDEtatModeration.AddOptions(varOption);
            dDEtatModeration.value = indexEnCours;
        }
    }

    void Start()
    {
        // Runs after Awake, so the form is filled before initEnCours is cleared and saving becomes
        // possible.
        rechercherImageAnimation.initialisation("upload/Image/AnimationAuto/", InfoPCA.animationEnCoursDeCreation.lienIcone);
        FonctionDebug.Log("Nb question dans sequence " + InfoPCA.pointerSequenceEnEdition.ToString() + ": "+ InfoPCA.animationEnCoursDeCreation.listSequences[InfoPCA.pointerSequenceEnEdition].listQuestions.Count.ToString());
        initEnCours = false;
        afficherTouteQuestions();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void clicSurLeBoutonQuitter()
    {
        // Releases the loaded sound before leaving. Navigation mode 1 returns to PCA_EspaceProjet
        // and mode 2 to JB_Accueil; in any other mode no scene is loaded.
        if (recupson != null)
        {
            recupson.nettoyageMemoire();
            recupson = null;
        }
        if (ModeApplication.isNavigation(1))
        {
            SceneControllerLauncher.loadByName("PCA_EspaceProjet");
        }
        else if (ModeApplication.isNavigation(2))
        {
            SceneControllerLauncher.loadByName("JB_Accueil");
        }
    }

    public void clicRetourDansEdition()
    {
        StartCoroutine(gestionRetour());
    }

    IEnumerator gestionRetour()
    {
        // The frame wait lets the loading popup draw before the sound is released and the previous
        // scene loads.
        popupChargment.Open("Chargement en cours...");
        yield return 0;
        if (recupson != null)
        {
            recupson.nettoyageMemoire();
            recupson = null;
        }
        SceneControllerLauncher.loadPrevScene();
    }

    public void clicEnregistrerAnimation()
    {
        // Saving starts only from the confirm button; the other button just closes the dialog.
        Dialog.Open(
            "Une fois votre playlist validée, vous ne pourrez plus la modifier.",
            ()=> {
                StartCoroutine(enregistrementDeLanimation());
            },
            "Valider",
            () => { },
            "Retour au projet"
        );
    }

    IEnumerator enregistrementDeLanimation()
    {
        popupChargment.Open("Création de l'animation en cours...");
        yield return 0;
        // On a failed check, verifEtEnregistrementChamp has already closed the popup. On success
        // it stays open and is passed, along with the dialog, to chargerAnimationDansBDD.
        if (verifEtEnregistrementChamp())
        {
            yield return StartCoroutine(enregistrementAnimation.chargerAnimationDansBDD(Dialog, popupChargment));
        }
    }

    IEnumerator loadVgraphiqueEtAfficheDefilement()
    {
        // Only moderators need these lists. The two tables are read one after the other and parsed
        // from JSON into the static listPreCharge lists. Each entry then gets a toggle from its
        // template, checked when its liensAnimation contains the animation's ID.
        if (InfoGeneral.enModeration) {
            yield return StartCoroutine(lectureBDDTypeAnimation.lancerLecture("type_animation", true, ""));
            TypeAnimation.listPreCharge = FonctionGeneral.recupListObjetApartirJson<TypeAnimation>(lectureBDDTypeAnimation.recupTableauJson());
            yield return StartCoroutine(lectureBDDPathologie.lancerLecture("pathologie", true, ""));
            Pathologie.listPreCharge = FonctionGeneral.recupListObjetApartirJson<Pathologie>(lectureBDDPathologie.recupTableauJson());
            choixTypeAnimation.Clear();
            for (int i = 0; i < TypeAnimation.listPreCharge.Count; i++)
            {
                Toggle tempToogle = Instantiate(templateToogleTypeAnim, supportToogleTypeAnim.transform).GetComponent<Toggle>();
                tempToogle.gameObject.SetActive(true);

                if(TypeAnimation.listPreCharge[i].liensAnimation.Contains(InfoPCA.animationEnCoursDeCreation.ID)) {
                    tempToogle.isOn = true;
                } else {
                    tempToogle.isOn = false;
                }
                tempToogle.gameObject.transform.Find("Label").GetComponent<Text>().text = TypeAnimation.listPreCharge[i].nom;
                choixTypeAnimation.Add(tempToogle);
            }
            choixPathologie.Clear();
            for (int i = 0; i < Pathologie.listPreCharge.Count; i++)
            {
                Toggle tempToogle = Instantiate(templateTooglePathologie, supportTooglePathologie.transform).GetComponent<Toggle>();
                tempToogle.gameObject.SetActive(true);
                if(Pathologie.listPreCharge[i].liensAnimation.Contains(InfoPCA.animationEnCoursDeCreation.ID)) {
                    tempToogle.isOn = true;
                } else {
                    tempToogle.isOn = false;
                }
                tempToogle.gameObject.transform.Find("Label").GetComponent<Text>().text = Pathologie.listPreCharge[i].nom;
                choixPathologie.Add(tempToogle);
            }
        }
    }


    bool verifEtEnregistrementChamp()
    {
        // An empty name stops the save with a message. In moderation,
        // InfoPCA.presenceDeContenusNonModere also blocks it. The fields are written and true
        // returned only when both checks pass.
        if (entreeNomJeu.text=="")
        {
            Dialog.Open("Veuillez entrer un nom pour votre animation", () => {
            });
            popupChargment.ClosePanel();
            return false;
        }
       
        if(InfoGeneral.enModeration &&InfoPCA.presenceDeContenusNonModere)
        {
            popupChargment.ClosePanel();
            Dialog.Open("Vous ne pouvez pas rendre cette animation public car des contenus sont privés", () => { });
            return false;
        }
        else
        {
            enregistrementDesDonnees();
            return true;
        }
    }

    public void enregistrementDesDonnees() {
        if (!initEnCours){
            // idVersionGraphique is reset to -1 on every save.
            InfoPCA.animationEnCoursDeCreation.idVersionGraphique = -1;
            if (InfoGeneral.enModeration) {
                InfoPCA.animationEnCoursDeCreation.idModerateur = InfoOM.moderateurActuel.ID;
                InfoPCA.animationEnCoursDeCreation.compatibleDLP = chekCompatibleDLP.isOn;
                InfoPCA.animationEnCoursDeCreation.pourEhpad = checkEhpad.isOn;
                InfoPCA.animationEnCoursDeCreation.pourResidenceService=checkResidenceService.isOn;
                // The dropdown value indexes etatPossible, the same array its options were built
                // from in Awake, so option order and state codes stay aligned.
                InfoPCA.animationEnCoursDeCreation.setEtatModeration(etatPossible[dDEtatModeration.value]);
                InfoPCA.animationEnCoursDeCreation.dateCreation = choixDate.recupDate();
                // The selected type and pathology IDs are rebuilt from scratch into the InfoOM
                // lists, relying on the index alignment between toggles and listPreCharge.
                InfoOM.listTypeAnimationSelectionne.Clear();
                for (int i = 0; i < choixTypeAnimation.Count; i++) {
                    if (choixTypeAnimation[i].isOn) {
                        FonctionDebug.Log(TypeAnimation.listPreCharge[i].nom + " selectione");
                        InfoOM.listTypeAnimationSelectionne.Add(TypeAnimation.listPreCharge[i].ID);
                    }
                }
                InfoOM.listPathologieSelectionne.Clear();
                for (int i = 0; i < choixPathologie.Count; i++) {
                    if (choixPathologie[i].isOn) {
                        FonctionDebug.Log(Pathologie.listPreCharge[i].nom + " selectione");
                        InfoOM.listPathologieSelectionne.Add(Pathologie.listPreCharge[i].ID);
                    }
                }
            }
            else {
                // Outside moderation the state is fixed: 3 for Pelradex team members, 2 for
                // everyone else.
                InfoPCA.animationEnCoursDeCreation.idModerateur = -1;
                if (AccesAppli.membreEquipePelradex()) {
                    InfoPCA.animationEnCoursDeCreation.setEtatModeration(3);
                }
                else{
                    InfoPCA.animationEnCoursDeCreation.setEtatModeration(2);
                }
            }

            // The fields below are written in both modes. dureeMax changes only when the dropdown
            // index falls within tempsPossible; otherwise the previous value stays.
            InfoPCA.animationEnCoursDeCreation.lienIcone = rechercherImageAnimation.obtenirUrlImage();

            if (entreTempsHestimes.value < tempsPossible.Length)
            {
                InfoPCA.animationEnCoursDeCreation.dureeMax = tempsPossible[entreTempsHestimes.value];
            }
            InfoPCA.animationEnCoursDeCreation.type = entreTypePlaylist.value;
            InfoPCA.animationEnCoursDeCreation.difficulte = entreDifficulteHestime.value;
            InfoPCA.animationEnCoursDeCreation.nom = entreeNomJeu.text;
            // Existing comments on the animation are cleared on every save.
            InfoPCA.animationEnCoursDeCreation.listCommentaire.Clear();
            InfoPCA.animationEnCoursDeCreation.description = entreeDescription.text;
            // Themes are replaced only when the theme selector is active and returns at least one
            // ID; otherwise listThemes keeps its previous value.
            if (choixThemeAnimation != null && choixThemeAnimation.gameObject.activeSelf && choixThemeAnimation.recupListIdThemeAnimation().Count > 0) {
                InfoPCA.animationEnCoursDeCreation.listThemes = choixThemeAnimation.recupListIdThemeAnimation();
            }
            else{
                FonctionDebug.Log("pas de theme pour animation");
            }
        }
    }


    void afficherTouteQuestions()
    {
        // Existing rows are destroyed first; Unity removes them at the end of the frame.
        foreach (System.Object child in supportQuestionsSelectionnees.transform)
        {
            Destroy(((Transform)child).gameObject);
        }
        List<int> listIdQuest = InfoPCA.animationEnCoursDeCreation.listSequences[InfoPCA.pointerSequenceEnEdition].listQuestions;
        for (int i = 0; i < listIdQuest.Count; i++)
        {
            // IDs are resolved against JB_AffichageJukeBoxEnCreation.toutesLesMusiques, and IDs
            // not found are logged and skipped. afficheNbQuestionAnimation still counts them
            // because it uses the raw ID list.
            QuestionEnLigne question= QuestionEnLigne.recupQuestionDansListVsID(listIdQuest[i], JB_AffichageJukeBoxEnCreation.toutesLesMusiques);
            if (question != null)
            {
                afficherQuestion(question);
            }
            else
            {
                FonctionDebug.Log("impossible de retrouver la question");
            }
        }
        afficheNbQuestionAnimation();
        afficheTempsTotalPlayList();

        if (InfoGeneral.enModeration) {
            // In moderation, 18 or more DLP-compatible titles offer to check the DLP box when it
            // is unchecked, and fewer than 18 offer to uncheck it when checked. For example, 20
            // compatible titles with the box off open the first dialog; declining changes nothing.
            if (nbTitreCompatibleDLP >= 18) {
                if (!chekCompatibleDLP.isOn) {
                    Dialog.Open(
                       "Il y a " + nbTitreCompatibleDLP.ToString() + " titres compatible avec le DLP. Voulez-vous tagger cette playlist en mode DLP ?",
                        () => { chekCompatibleDLP.isOn = true; },
                        () => { }
                    );
                }
            }
            else {
                if (chekCompatibleDLP.isOn) {
                    Dialog.Open(
                       "Il n'y a que " + nbTitreCompatibleDLP.ToString() + " titres compatible avec le DLP. Voulez-vous retirer le tag DLP de la playlist ?",
                        () => { chekCompatibleDLP.isOn = false; },
                        () => { }
                    );
                }
            }
        }
    }

    void afficheNbQuestionAnimation() {
        int nbQuestion = InfoPCA.animationEnCoursDeCreation.listSequences[InfoPCA.pointerSequenceEnEdition].listQuestions.Count;
        affichageNbQuestionAnimation.text = nbQuestion.ToString();
    }

    void afficheTempsTotalPlayList() {
        int tempsTotalEnSeconde = 0;

        List<int> listIdQuest = InfoPCA.animationEnCoursDeCreation.listSequences[InfoPCA.pointerSequenceEnEdition].listQuestions;
        for (int i = 0; i < listIdQuest.Count; i++)
        {
            QuestionEnLigne question = QuestionEnLigne.recupQuestionDansListVsID(listIdQuest[i], JB_AffichageJukeBoxEnCreation.toutesLesMusiques);
            if (question != null)
            {
                tempsTotalEnSeconde += question.temps;
            }
            else
            {
                FonctionDebug.Log("impossible de retrouver la question");
            }
        }
        // Integer division drops leftover seconds: titles of 200, 150 and 100 seconds total 450,
        // shown as "7 m".
        affichageTempsTotalPlayList.text = ((tempsTotalEnSeconde / 60)).ToString()+" m";
    }

    void afficherQuestion(QuestionEnLigne inQuestion)
    {
        GameObject tempObj = Instantiate(afficheurQuestionSelectionnee, supportQuestionsSelectionnees.transform);
        tempObj.SetActive(true);
        // The row receives this component along with the question.
        tempObj.GetComponent<JB_AfficheurMusiqueFinalisation>().majQuestion(inQuestion, this);
        // An empty string from devinezParolesNOk counts the title as DLP-compatible.
        if (inQuestion.paroleKaraoke.devinezParolesNOk() == "") {
            nbTitreCompatibleDLP++;
        }
    }

    /// <summary>
    /// Shows a loading popup with the title, then looks for the sound at cheminSon as given.
    /// Failing that, it looks under repertoireLauncher/sonModeration, downloading the file there
    /// from upload/Sons/Question/ when missing. Both loads pass true to surDevice.
    /// </summary>
    public IEnumerator telechargerSonEtPlay(QuestionEnLigne inMusiqueEnLigne)
    {
        musicPlayer.gameObject.SetActive(true);
        popupChargementSon.SetActive(true);
        nomSonEnChargement.text = "Chargement de \'" + inMusiqueEnLigne.question[0].texte + "\'";
        yield return 0;
        if (recupson == null)
        {
            recupson = gameObject.AddComponent<RecupSon>();
        }

        if (File.Exists(inMusiqueEnLigne.question[0].cheminSon))
        {
            yield return StartCoroutine(recupson.surDevice(inMusiqueEnLigne.question[0].cheminSon, true));
        }
        else
        {
            if (!File.Exists(InfoGeneral.repertoireLauncher + '/' + "sonModeration" + '/' + inMusiqueEnLigne.question[0].cheminSon))
            {
                if (telechargerSon == null)
                {
                    telechargerSon = gameObject.AddComponent<RechercherSonPC>();
                }
                yield return StartCoroutine(telechargerSon.telechargementSonModeration("upload/Sons/Question/", inMusiqueEnLigne.question[0].cheminSon));
            }
            yield return StartCoroutine(recupson.surDevice(InfoGeneral.repertoireLauncher + '/' + "sonModeration" + '/' + inMusiqueEnLigne.question[0].cheminSon, true));
        }

        if (recupson.returnAudio != null)
        {
            musicPlayer.gameObject.SetActive(true);
            MusicPlayer.MusicClip newLocalMusicClip = new MusicPlayer.MusicClip();
            newLocalMusicClip.audioClip = recupson.returnAudio;
            newLocalMusicClip.name = inMusiqueEnLigne.question[0].texte;
            // The clip list is emptied first, so the player holds only this title when
            // NextMusicClip and PlayAudioClip run.
            musicPlayer.musicClips.Clear();
            musicPlayer.musicClips.Add(newLocalMusicClip);
            musicPlayer.NextMusicClip();
            musicPlayer.PlayAudioClip();
            yield return 0;
            popupChargementSon.SetActive(false);
        }
        else
        {
            // Without audio the player is hidden; the popup closes on both outcomes.
            musicPlayer.gameObject.SetActive(false);
            popupChargementSon.SetActive(false);
        }
    }
}
