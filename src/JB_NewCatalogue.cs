/*
 * Builds the jukebox catalogue screen. On Start, outside WebGL, it first loads offline data from
 * the device. In an online session it then reads forms, themes, public and private animations,
 * usage types, questions and a jukebox structure from the database, keeps only the playlists, and
 * stacks one row of playlists per category inside a scrolling support. lectureTouteAnimation
 * drives the loading and repeats tentativeLectureAnimationAuto up to three times through the
 * shared erreurChargementBDD flag; each row comes from the template and is placed by
 * majPositionEtTailleScrollInit. The rows kept in listAfficheurListPlaylist are later reused to
 * load images of visible rows, to add new private playlists and to refresh download flags, while
 * the static affichageTermine flag gates actions that need the finished display.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Networking;
using System;

public class JB_NewCatalogue : MonoBehaviour
{
    /// <summary>
    /// Row template, hidden in Awake; every catalogue row is an instance of it parented to
    /// supportAfficheurPlaylist.
    /// </summary>
    public GameObject afficheurListPlaylist;
    /// <summary>
    /// Scroll content that receives the rows; its height is reset to 0 and then grown by each
    /// placed element's height.
    /// </summary>
    public GameObject supportAfficheurPlaylist;
    public Sprite logoPlaylistMoment;
    public Sprite logoPlaylistPrive;
    public Sprite logoChroniqueSonore;
    /// <summary>
    /// Both database readers are added as components in Awake and reused on every loading attempt.
    /// </summary>
    LectureAnimationCatalogueBDD lectureAnimCatalogueBDD;
    LectureAnimationHistoriqueBDD lectureAnimHistoriqueBDD;
    public DialogueModaleLauncher dialog = null;
    public DialogueModaleLauncher dialogChargement = null;
    public PopupChargement popupChargement = null;
    public ChargementEspaceHorsLigne chargementEspaceHorsLigne = null;
    /// <summary>
    /// Shared between lectureTouteAnimation and tentativeLectureAnimationAuto: an attempt sets it
    /// when the public playlists cannot be parsed, and the retry loop reads it after each attempt.
    /// </summary>
    bool erreurChargementBDD = false;
    int nbTentativeLectureBDD = 0;
    LectureBDD lireTableBDD = null;
    /// <summary>
    /// Optional extra rows read from "structure_jukebox"; stays null when that read or parse
    /// throws, and then no structure rows are built.
    /// </summary>
    JB_StructureCatalogueJukebox localStructureCatalogueJukebox = null;
    /// <summary>
    /// Rows in creation order: index 0 holds the current suggestions, index 1 the user's own
    /// creations, index 2 the sound chronicles, then one row per structure list;
    /// ajouterPlaylistDansPlaylistPrivee and majImageListPlaylistPrive rely on index 1.
    /// </summary>
    public List<JB_AffichageListPlaylist> listAfficheurListPlaylist = new List<JB_AffichageListPlaylist>();
    public List<AnimationAutomate> listPlaylistPublic = new List<AnimationAutomate>();
    public List<QuestionEnLigne> listTitrePublic = new List<QuestionEnLigne>();
    public List<AnimationAutomate> listPlaylistPrive = new List<AnimationAutomate>();
    public ScrollViewVisibilityChecker checkVisibility = null;
    public Canvas canvas = null;
    /// <summary>
    /// Canvas-local pointer position of the last drag step; (0, 0) is read by onDrag as "no drag
    /// started".
    /// </summary>
    Vector2 prevPosDrag = new Vector2(0, 0);
    public JB_RechercheAutoCompletion scriptRecherche = null;
    public ModeProJukeBox scriptLecturePlaylistModePro = null;
    public JB_NewCreationPlayList scriptCreationPlaylist = null;
    public JB_NewVoirToutesLesPlaylists scriptVoirToutesLesPlaylists = null;
    public GameObject boutonVoirToutesLesPlaylits = null;
    public JB_AffichageListNouveauTitre scriptAffichageDerniersTitres = null;
    /// <summary>
    /// When true, Awake replaces the current user and user space with fixed test values before
    /// anything is loaded.
    /// </summary>
    public static bool enTest = true;
    /// <summary>
    /// Static, so it keeps its value across scene loads; Awake clears it and it becomes true only
    /// once the whole display is built.
    /// </summary>
    public static bool affichageTermine = false;
    public List<GameObject> listObjetAdesactiverEnModeHorsLigne = null;
    public GameObject labelEspaceHorsLigne = null;

     /// <summary>
     /// Y of the next element placed by majPositionEtTailleScrollInit; it starts at 0 and decreases
     /// by each placed height.
     /// </summary>
     float positionProchainAfficheurListPlaylist = 0;

    /// <summary>
    /// Created on the first structure row that has a logo, then reused for the following ones.
    /// </summary>
    ChargementImage scriptChargementImage = null;
    public Scrollbar scrollCatalogue = null;

    /// <summary>
    /// Sets the window mode, resets game data and the navigation mode, and creates the two readers
    /// before Start runs. The template, the "see all" button and the latest-titles block stay
    /// hidden until tentativeLectureAnimationAuto places them.
    /// </summary>
    void Awake()
    {
        // Reset here because a static flag would otherwise still be true from a previous visit to
        // this scene, and clicScroll or clicVoirToutesLesPlaylists would act on a display that is
        // not built yet.
        affichageTermine = false;
        FonctionGeneral.mettreEcranEnFenetre();
        ChargementEnJeu.resetDesDonneesJeux();
        ModeApplication.setNavigation(2);

        lectureAnimCatalogueBDD = gameObject.AddComponent<LectureAnimationCatalogueBDD>();
        lectureAnimHistoriqueBDD = gameObject.AddComponent<LectureAnimationHistoriqueBDD>();
        afficheurListPlaylist.SetActive(false);
        boutonVoirToutesLesPlaylits.SetActive(false);
        scriptAffichageDerniersTitres.gameObject.SetActive(false);

        // Test branch: the user, establishment, jukebox access and user level are set directly, so
        // the later reads use these ids.
        if (enTest)
        {
            Utilisateur.utilisateurActuel = new Utilisateur();
            Utilisateur.utilisateurActuel.ID = 4;
            Utilisateur.utilisateurActuel.contact.pseudo = "Test Camille Martin";
            InfoEU.espaceUtilisateur = new EspaceUtilisateurHorsLigne();
            InfoEU.espaceUtilisateur.utilisateurActuel = Utilisateur.utilisateurActuel;
            InfoEU.espaceUtilisateur.etablissementActuel = new Etablissement();
            InfoEU.espaceUtilisateur.etablissementActuel.ID = 20888;
            InfoEU.espaceUtilisateur.accesJukeBox = true;
            InfoEU.espaceUtilisateur.niveauUtilisateur = 1000;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        
        affichageDuCatalogue();

    }

    /// <summary>
    /// Public entry point, also called from Start: shows the loading popup, then runs the whole
    /// loading sequence as a coroutine.
    /// </summary>
    public void affichageDuCatalogue()
    {

        popupChargement.Open("Chargement en cours...");

        StartCoroutine(lectureTouteAnimation());
    }

    /// <summary>
    /// Turns the mouse wheel into catalogue scrolling only while neither the pro playlist player
    /// nor the all-playlists panel is shown, so the wheel does not move the catalogue behind them.
    /// </summary>
    void Update()
    {
        if (Input.mouseScrollDelta.y != 0 &&
            !scriptLecturePlaylistModePro.ensembleVisible.activeSelf &&
            !scriptVoirToutesLesPlaylists.ensembleVisible.activeSelf)
        {
            // Each wheel unit moves the scrollbar by 0.01. For example, a delta of 3 adds 0.03;
            // Unity's Scrollbar clamps the value to the 0..1 range.
            scrollCatalogue.value += 0.01f*Input.mouseScrollDelta.y;
        }
    }

    /// <summary>
    /// Loads the device-side offline animations outside WebGL, then branches on
    /// InfoMC.sessionHorsLigne, which is read after that device loading. Online it loads forms and
    /// themes, then runs up to three attempts; offline it opens the downloaded playlists and
    /// disables unsupported objects.
    /// </summary>
    public IEnumerator lectureTouteAnimation()
    {

        if (!PlateformeUtilise.isWebGL())
        {
            popupChargement.Open("Chargement des playlists hors ligne...");
            // One frame is yielded so the popup text is drawn before the longer device read
            // starts.
            yield return null;
            yield return StartCoroutine(chargementEspaceHorsLigne.recuperationDesAnimationsHorsLigneSurDevice());

            if (InfoMC.sessionHorsLigne)
            {
                yield return StartCoroutine(chargementEspaceHorsLigne.recuperationPartieGeneralSurDevice());
            }
        }

        if (!InfoMC.sessionHorsLigne)
        {
            labelEspaceHorsLigne.SetActive(false);

            yield return StartCoroutine(lectureTousFormulaires());

            // Themes are cached in a static list and read only when that list is empty, so
            // revisiting the scene reuses them.
            if (FiltrerTheme.ListToutThemeBDD.Count == 0)
            {
                popupChargement.Open("Chargement des thèmes...");
                yield return null;
                LectureBDD lireToutTheme = this.gameObject.AddComponent<LectureBDD>();
                yield return lireToutTheme.lancerLecture("themes", false, "");
                if (FonctionGeneral.tentativeEnregistrementJSONDansList<ThemeEnLigne>("Thème", lireToutTheme.recupTableauJson(), FiltrerTheme.ListToutThemeBDD, dialog, popupChargement) == true)
                {
                    // Outside moderation mode every theme name is replaced by its pared-down
                    // version before any row is built.
                    if (!InfoGeneral.enModeration) //hardpatch pour éviter pb moderation
                    {
                        for (int i = 0; i < FiltrerTheme.ListToutThemeBDD.Count; i++)
                        {
                            FiltrerTheme.ListToutThemeBDD[i].nom = FiltrerTheme.recuperationVersionEpureeTheme(FiltrerTheme.ListToutThemeBDD[i].nom);
                        }
                    }

                    ThemeManager.filtreThemeOK = true;
                }
                else
                {
                    // This flag is cleared again at the start of each attempt in the loop below,
                    // so a theme failure on its own does not trigger the final error dialog.
                    erreurChargementBDD = true;
                }
            }

            // The counter is reset so that a new run started from the "Réessayer" button gets
            // three fresh attempts.
            nbTentativeLectureBDD = 0;

            // Retry trace: attempt 1 fails, so the count is 1 and the loop runs again; if attempt
            // 3 also fails, the count is 3, the loop stops and the dialog below opens. Any attempt
            // that succeeds ends the loop at once.
            do
            {
                nbTentativeLectureBDD++;
                erreurChargementBDD = false;
                // The first attempt shows the plain message; later ones add the attempt number,
                // for example "(2ième tentative)".
                if (nbTentativeLectureBDD < 2)
                {
                    popupChargement.Open("Chargement des animations...");
                }
                else
                {
                    popupChargement.Open("Chargement des animations (" + nbTentativeLectureBDD.ToString() + "ième tentative)");
                }
                yield return StartCoroutine(tentativeLectureAnimationAuto());

            }
            while (erreurChargementBDD == true && nbTentativeLectureBDD < 3);

            if (erreurChargementBDD == true)
            {
                // Retrying reruns the whole sequence, including the device and form loading; the
                // other button closes the application.
                dialog.Open("Impossible de charger les animations",
                    () => { StartCoroutine(lectureTouteAnimation()); },
                    "Réessayer",
                    () => { dialog.fermetureAppli(); },
                    "Fermer Pelradex"
                    );
            }
        }

        else
        {
            labelEspaceHorsLigne.SetActive(true);
            // Offline, the catalogue rows are never built; the downloaded playlists are shown in
            // the all-playlists panel instead.
            clicVoirLesPlaylistsTelecharges();

            // il faut desactiver les objets qui ne sont pas aptes à fonctionner en offline
            for (int i = 0; i < listObjetAdesactiverEnModeHorsLigne.Count; i++)
            {
                // Null entries in the inspector list are skipped, so an unassigned slot does not
                // stop the loop.
                if (listObjetAdesactiverEnModeHorsLigne[i] != null)
                {
                    listObjetAdesactiverEnModeHorsLigne[i].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Lit les playlists publiques et privées, les titres et la structure du jukebox, puis construit l'affichage du catalogue
    /// </summary>
    /// <returns></returns>
    IEnumerator tentativeLectureAnimationAuto()
    {
        // The arrays start empty so the offline path, which skips the reads, still has valid
        // values.
        string[] tableauJSONpublic = new string[0];
        string[] tableauJSONprive = new string[0];
        List<AnimationAutomate> listAnimationPublic = new List<AnimationAutomate>();
        List<AnimationAutomate> listAnimationPrive = new List<AnimationAutomate>();

        if (!InfoMC.sessionHorsLigne)
        {
            popupChargement.Open("Chargement des playlists publiques");
            yield return null;
            yield return StartCoroutine(lectureAnimCatalogueBDD.lancerLecture("anim_automate", true, true, true, -10));
            tableauJSONpublic = lectureAnimCatalogueBDD.recupTableauJson();

            popupChargement.Open("Chargement des playlists privées");
            yield return null;
            // Private animations are read from history for the current user's ID.
            yield return StartCoroutine(lectureAnimHistoriqueBDD.lancerLecture("anim_automate", Utilisateur.utilisateurActuel.ID));
            tableauJSONprive = lectureAnimHistoriqueBDD.recupTableauJson();

            listAnimationPrive.Clear();
            // Private playlists are optional: any exception while parsing is logged and leaves an
            // empty list instead of failing the attempt.
            try
            {
                FonctionGeneral.tentativeEnregistrementJSONDansList<AnimationAutomate>("Playlist privées", tableauJSONprive, listAnimationPrive, dialogChargement, popupChargement);
            }
            catch (Exception)
            {
                FonctionDebug.Log("Pas de playlist privee");
                listAnimationPrive.Clear();
            }

            // Public playlists are required: a false result marks the attempt as failed, but the
            // method still goes on and builds the display.
            if (FonctionGeneral.tentativeEnregistrementJSONDansList<AnimationAutomate>("Playlist publiques", tableauJSONpublic, listAnimationPublic, dialogChargement, popupChargement) == false)
            {
                erreurChargementBDD = true;
            }
            else
            {
                // Reading the first name throws when the list is empty or its first entry is null;
                // in that case the list is cleared and the exception is logged.
                try
                {
                    string nomPremiereAnimation = listAnimationPublic[0].nom;
                }
                catch (Exception e)
                {
                    listAnimationPublic.Clear();
                    FonctionDebug.Log(e.ToString());
                }
            }

            LectureBDD lectureTypeUsage;
            // Usage types are cached statically and read once. A parse failure, or a null result
            // for id 19 in the log line, is caught and only logged.
            if (TypeUsage.listPrecharge.Count == 0)
            {
                popupChargement.Open("Chargement des type d'usage");
                yield return null;
                lectureTypeUsage = this.gameObject.AddComponent<LectureBDD>();
                yield return StartCoroutine(lectureTypeUsage.lancerLecture("type_usage", false, ""));
                try
                {
                    TypeUsage.listPrecharge = FonctionGeneral.recupListObjetApartirJson<TypeUsage>(lectureTypeUsage.recupTableauJson());
                    FonctionDebug.Log("Recup type usage : " + TypeUsage.recupTypeUsageAvecId(19, TypeUsage.listPrecharge).nom);
                }
                catch (Exception e)
                {
                    FonctionDebug.Log(e.ToString());
                }
            }

            // on ne garde que les playlists
            listPlaylistPrive = new List<AnimationAutomate>();
            // Only entries whose idFormulaire is 29 are kept as playlists, and null entries are
            // skipped. The public list below is filtered the same way.
            for (int i = 0; i < listAnimationPrive.Count; i++)
            {
                if (listAnimationPrive[i] != null && listAnimationPrive[i].idFormulaire == 29)
                {
                    listPlaylistPrive.Add(listAnimationPrive[i]);
                }
            }

            listPlaylistPublic = new List<AnimationAutomate>();
            for (int i = 0; i < listAnimationPublic.Count; i++)
            {
                if (listAnimationPublic[i] != null && listAnimationPublic[i].idFormulaire == 29)
                {
                    listPlaylistPublic.Add(listAnimationPublic[i]);
                }
            }

            // Both lists are sorted most recent first. ajouterPlaylistDansPlaylistPrivee keeps
            // this order by inserting new playlists at index 0.
            AnimationAutomate.classerPlusAuMoinsRecent(listPlaylistPrive);
            AnimationAutomate.classerPlusAuMoinsRecent(listPlaylistPublic);

            TypeUsage typeUsageJukeBox = TypeUsage.recupTypeUsageAvecId(19, TypeUsage.listPrecharge);
            // Without usage type 19 the attempt cannot go on: the dialog leads back to the toolbox
            // scene and yield break ends the attempt without setting the error flag, so the retry
            // loop stops.
            if (typeUsageJukeBox != null)
            {
                // The count shown is the raw size of lienQuestion, counted before duplicates are
                // removed and before playlist questions are added.
                popupChargement.Open("Chargement des " + typeUsageJukeBox.lienQuestion.Count.ToString() + " titres ");
                yield return null;

                // Builds the set of question ids to load, without duplicates. For example,
                // lienQuestion [5, 7, 5] and playlist questions [7, 9] give [5, 7, 9].
                List<int> listIdQuestion = new List<int>();
                for (int i = 0; i < typeUsageJukeBox.lienQuestion.Count; i++)
                {
                    if (!listIdQuestion.Contains(typeUsageJukeBox.lienQuestion[i]))
                    {
                        listIdQuestion.Add(typeUsageJukeBox.lienQuestion[i]);
                    }
                }

                for (int i = 0; i < listPlaylistPublic.Count; i++)
                {
                    for (int j = 0; j < listPlaylistPublic[i].listSequences.Count; j++)
                    {
                        for (int k = 0; k < listPlaylistPublic[i].listSequences[j].listQuestions.Count; k++)
                        {
                            if (!listIdQuestion.Contains(listPlaylistPublic[i].listSequences[j].listQuestions[k]))
                            {
                                listIdQuestion.Add(listPlaylistPublic[i].listSequences[j].listQuestions[k]);
                            }
                        }
                    }
                }

                LectureListBDD lectureListQuestion = this.gameObject.AddComponent<LectureListBDD>();
                yield return lectureListQuestion.lancerLecture("questions", FonctionGeneral.convertirListIntEnListString(listIdQuestion), false, "");
                // A failed question read only shows an informational dialog; loading goes on with
                // whatever titles are in listTitrePublic.
                if (lectureListQuestion.flagErreur || !FonctionGeneral.tentativeEnregistrementJSONDansList<QuestionEnLigne>("Question", lectureListQuestion.recupTableauJson(), listTitrePublic, dialog, popupChargement))
                {
                    dialog.Open("Erreur dans le chargement de question...",
                        () => { },
                        "OK"
                        );
                }

                popupChargement.Open("Chargement de la structure du jukebox...");
                // The same local variable is reused for a new reader component.
                lectureTypeUsage = this.gameObject.AddComponent<LectureBDD>();
                yield return StartCoroutine(lectureTypeUsage.lancerLecture("structure_jukebox", false, ""));
                try
                {
                    // Only the first parsed structure is used, and it is filled from all public
                    // animations, not just the filtered playlists.
                    localStructureCatalogueJukebox = FonctionGeneral.recupListObjetApartirJson<JB_StructureCatalogueJukebox>(lectureTypeUsage.recupTableauJson())[0];
                    localStructureCatalogueJukebox.remplirListPlaylistAvecListAnimation(listAnimationPublic);
                }
                catch (Exception e)
                {
                    FonctionDebug.Log(e.ToString());
                    localStructureCatalogueJukebox = null;
                }
            }
            else
            {
                dialog.Open("Erreur de chargement de type d'usage...",
                    () => { SceneControllerLauncher.loadByName("ABO_AccueilBoiteOutil"); },
                    "OK"
                    );
                yield break;
            }
        }

        // One frame passes before the rows are built, so the last popup message is shown.
        yield return null;

        // playlists des thèmes du moment
        List<AnimationAutomate> listPlaylistMoment = new List<AnimationAutomate>();
        // Collects the ids of themes flagged themeDuMoment. A public playlist is added once for
        // each of its themes found in this list.
        List<int> listIdThemeMoment = new List<int>();
        for (int i = 0; i < FiltrerTheme.ListToutThemeBDD.Count; i++)
        {
            if (FiltrerTheme.ListToutThemeBDD[i].themeDuMoment)
            {
                listIdThemeMoment.Add(FiltrerTheme.ListToutThemeBDD[i].ID);
            }
        }

        for (int i = 0; i < listPlaylistPublic.Count; i++)
        {
            for (int j = 0; j < listIdThemeMoment.Count; j++)
            {
                if (listPlaylistPublic[i].listThemes.Contains(listIdThemeMoment[j]))
                {
                    listPlaylistMoment.Add(listPlaylistPublic[i]);
                }
            }
        }

        FonctionDebug.Log("Nb theme / playlist momment / list animation precharge : " + listIdThemeMoment.Count.ToString() + " / " + listPlaylistMoment.Count.ToString() + " / " + AnimationAutomate.listPreCharge.Count.ToString());

        popupChargement.Open("Affichage des playlists...");
        positionProchainAfficheurListPlaylist = 0;
        // The support height is reset to 0 here, matching positionProchainAfficheurListPlaylist,
        // so the heights added by each placed row sum correctly.
        supportAfficheurPlaylist.GetComponent<RectTransform>().sizeDelta = new Vector2(supportAfficheurPlaylist.GetComponent<RectTransform>().sizeDelta.x, 0);

        // The three fixed rows are created in this order because the index of each row in
        // listAfficheurListPlaylist is fixed by it: 0, then 1, then 2.
        GameObject afficheurMoment = Instantiate(afficheurListPlaylist, supportAfficheurPlaylist.transform);
        afficheurMoment.SetActive(true);
        listAfficheurListPlaylist.Add(afficheurMoment.GetComponent<JB_AffichageListPlaylist>());
        // init finishes before placement, so the height read in majPositionEtTailleScrollInit is
        // the row's height after it has been filled.
        yield return StartCoroutine(listAfficheurListPlaylist[listAfficheurListPlaylist.Count - 1].init("Les suggestions du moment", listPlaylistMoment, logoPlaylistMoment));
        majPositionEtTailleScrollInit(listAfficheurListPlaylist[listAfficheurListPlaylist.Count - 1].gameObject);

        GameObject afficheurPrive = Instantiate(afficheurListPlaylist, supportAfficheurPlaylist.transform);
        afficheurPrive.SetActive(true);
        listAfficheurListPlaylist.Add(afficheurPrive.GetComponent<JB_AffichageListPlaylist>());
        yield return StartCoroutine(listAfficheurListPlaylist[listAfficheurListPlaylist.Count - 1].init("Mes créations", listPlaylistPrive, logoPlaylistPrive));
        majPositionEtTailleScrollInit(listAfficheurListPlaylist[listAfficheurListPlaylist.Count - 1].gameObject);

        List<AnimationAutomate> listChroniqueSonore = new List<AnimationAutomate>();
        // Sound chronicles are the public playlists whose type is 3.
        for (int i = 0; i < listPlaylistPublic.Count; i++)
        {
            if (listPlaylistPublic[i].type == 3)
            {
                listChroniqueSonore.Add(listPlaylistPublic[i]);
            }
        }

        GameObject afficheurChronique = Instantiate(afficheurListPlaylist, supportAfficheurPlaylist.transform);
        afficheurChronique.SetActive(true);
        listAfficheurListPlaylist.Add(afficheurChronique.GetComponent<JB_AffichageListPlaylist>());
        yield return StartCoroutine(listAfficheurListPlaylist[listAfficheurListPlaylist.Count - 1].init("Chroniques sonores", listChroniqueSonore, logoChroniqueSonore));
        majPositionEtTailleScrollInit(listAfficheurListPlaylist[listAfficheurListPlaylist.Count - 1].gameObject);

        if (localStructureCatalogueJukebox != null)
        {
            for (int i = 0; i < localStructureCatalogueJukebox.listListPlaylist.Count; i++)
            {
                GameObject afficheurStructure = Instantiate(afficheurListPlaylist, supportAfficheurPlaylist.transform);
                afficheurStructure.SetActive(true);
                listAfficheurListPlaylist.Add(afficheurStructure.GetComponent<JB_AffichageListPlaylist>());

                Sprite logoListe = null;
                // An empty nomLogo leaves the logo null; otherwise the image is loaded from the
                // form upload folder, and spriteRecuperee is read only after that coroutine has
                // finished.
                if (localStructureCatalogueJukebox.listListPlaylist[i].nomLogo != "")
                {
                    if (scriptChargementImage == null)
                    {
                        scriptChargementImage = this.gameObject.AddComponent<ChargementImage>();
                    }
                    yield return StartCoroutine(scriptChargementImage.chargementImageDansRepertoire(localStructureCatalogueJukebox.listListPlaylist[i].nomLogo, "upload/Image/Formulaire/", null, false));
                    logoListe = scriptChargementImage.spriteRecuperee;
                }

                yield return StartCoroutine(listAfficheurListPlaylist[listAfficheurListPlaylist.Count - 1].init(localStructureCatalogueJukebox.listListPlaylist[i].labelList, localStructureCatalogueJukebox.listListPlaylist[i].listPlaylist, logoListe));
                majPositionEtTailleScrollInit(listAfficheurListPlaylist[listAfficheurListPlaylist.Count - 1].gameObject);
            }
        }

        boutonVoirToutesLesPlaylits.SetActive(true);
        // Moving the button to the last sibling keeps it after every structure row in the
        // hierarchy; its y position still comes from majPositionEtTailleScrollInit.
        boutonVoirToutesLesPlaylits.gameObject.transform.SetAsLastSibling();
        majPositionEtTailleScrollInit(boutonVoirToutesLesPlaylits);

        popupChargement.Open("Initialisation de l'outil de recherche...");
        // The search tool is initialised before the latest-titles block because that block's init
        // receives scriptRecherche.
        yield return StartCoroutine(scriptRecherche.init(this));

        scriptAffichageDerniersTitres.gameObject.SetActive(true);
        scriptAffichageDerniersTitres.transform.SetAsLastSibling();
        yield return StartCoroutine(scriptAffichageDerniersTitres.init(listTitrePublic, scriptRecherche));
        majPositionEtTailleScrollInit(scriptAffichageDerniersTitres.gameObject);

        popupChargement.ClosePanel();
        // The flag is set before clicScroll, whose guard needs it, so the first image pass runs
        // for the rows visible at that point.
        affichageTermine = true;
        clicScroll();
    }

    /// <summary>
    /// Place l'element sous le precedent et agrandit le support du scroll de sa hauteur
    /// </summary>
    /// <param name="inGameObject"></param>
    public void majPositionEtTailleScrollInit(GameObject inGameObject)
    {
        if (inGameObject.activeSelf)
        {
            inGameObject.GetComponent<RectTransform>().localPosition = new Vector3(0, positionProchainAfficheurListPlaylist, 0);
            positionProchainAfficheurListPlaylist -= inGameObject.GetComponent<RectTransform>().sizeDelta.y;
            supportAfficheurPlaylist.GetComponent<RectTransform>().sizeDelta = new Vector2(supportAfficheurPlaylist.GetComponent<RectTransform>().sizeDelta.x,
                                                                                          supportAfficheurPlaylist.GetComponent<RectTransform>().sizeDelta.y + inGameObject.GetComponent<RectTransform>().sizeDelta.y);
        }
    }

    /// <summary>
    /// Fonction appellée lors du click sur le bouton pour aller sur le scroll liste question et lance une coroutine pour afficher les premières
    /// images des musiques afficher sur l'ecran
    /// </summary>
    public void clicScroll()
    {

        if (affichageTermine)
        {
            // StopAllCoroutines stops every coroutine started by this component, so an earlier
            // image pass is interrupted before the new one starts.
            StopAllCoroutines();
            StartCoroutine(affichageImagePlaylist());
        }

    }

    /// <summary>
    /// Fonction appellée lors du clic sur le bouton downBonus
    /// </summary>
    public void beginDrag()
    {

        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, Input.mousePosition, canvas.worldCamera, out prevPosDrag);

    }

    /// <summary>
    ///  Fonction appellée lors du drag sur le bouton downBonus
    /// </summary>
    public void onDrag()
    {
        if (prevPosDrag.x != 0 || prevPosDrag.y != 0)
        {
            Vector2 pos;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, Input.mousePosition, canvas.worldCamera, out pos);
            supportAfficheurPlaylist.transform.position = new Vector3(supportAfficheurPlaylist.transform.position.x,
                                                                        supportAfficheurPlaylist.transform.position.y - (canvas.transform.TransformPoint(prevPosDrag).y - canvas.transform.TransformPoint(pos).y),
                                                                        supportAfficheurPlaylist.transform.position.z);
            // Storing the current point makes each step move only by the change since the previous
            // call.
            prevPosDrag = pos;
        }


    }

    /// <summary>
    ///  Fonction executée lors du click sur le boutton pour afficher l'enssemble des questions d'un mot cle
    /// </summary>
    /// <returns></returns>
    IEnumerator affichageImagePlaylist()
    {
        for (int i = 0; i < listAfficheurListPlaylist.Count; i++)
        {
            if (checkVisibility.IsElementVisibleOnScreen(listAfficheurListPlaylist[i].gameObject))
            {
                yield return StartCoroutine(listAfficheurListPlaylist[i].afficheToutImageJeu());
            }
        }
        if (checkVisibility.IsElementVisibleOnScreen(scriptAffichageDerniersTitres.gameObject))
        {
            yield return StartCoroutine(scriptAffichageDerniersTitres.afficheToutImageJeu());
        }
    }

    /// <summary>
    /// Permet de récuperer les valeurs des autre tables en base de donné tel que le tableau de formulaire
    /// </summary>
    /// <returns></returns>
    IEnumerator lectureTousFormulaires()
    {
        // on recupère le formulaire de la base de donné seulement si il n'y a pas d'informations prechargée
        if (FormulaireJeu.listPreCharge.Count == 0)
        {
            // The reader component is created once and reused if this method runs again.
            if (lireTableBDD == null)
            {
                lireTableBDD = this.gameObject.AddComponent<LectureBDD>();
            }

            // on initie la lecture des formulaires
            yield return StartCoroutine(lireTableBDD.lancerLecture("formulaire_jeu", false, ""));
            // Null dialogs are passed, so no dialog or popup is given for a form parsing failure.
            FonctionGeneral.tentativeEnregistrementJSONDansList<FormulaireJeu>("Formulaire", lireTableBDD.recupTableauJson(), FormulaireJeu.listPreCharge, null, null);
        }
    }

    /// <summary>
    /// Stops the current sound before opening playlist creation with no existing playlist.
    /// </summary>
    public void clicCreationPlaylist()
    {
        scriptLecturePlaylistModePro.diffuseurSon.clicBoutonArret();

        scriptCreationPlaylist.init(null, this, null);
    }

    /// <summary>
    /// Adds a newly created playlist to the "Mes créations" row at index 1. If that row was hidden,
    /// it is shown and moved below row 0 when row 0 is active, the support grows by its height, and
    /// every later element moves down by that height. For example, a 250-high row grows the support
    /// by 250 and shifts rows 2 and up, the button and the latest titles by -250.
    /// </summary>
    public void ajouterPlaylistDansPlaylistPrivee(AnimationAutomate inNouvellePlaylist, bool inAfficherPlaylist)
    {
        if (listAfficheurListPlaylist[1].gameObject.activeSelf == false)
        {
            float hauteur = listAfficheurListPlaylist[1].GetComponent<RectTransform>().sizeDelta.y;
            listAfficheurListPlaylist[1].gameObject.SetActive(true);
            if (listAfficheurListPlaylist[0].gameObject.activeSelf)
            {
                // Negative offsets follow the same sign as the y positions given in
                // majPositionEtTailleScrollInit, where lower elements have lower y.
                FonctionGraphique.deplacementElementHautAuBas(listAfficheurListPlaylist[1].gameObject, -listAfficheurListPlaylist[0].GetComponent<RectTransform>().sizeDelta.y);
            }
            FonctionGraphique.agrandirElementHauteur(supportAfficheurPlaylist, hauteur);

            for (int i = 2; i < listAfficheurListPlaylist.Count; i++)
            {
                FonctionGraphique.deplacementElementHautAuBas(listAfficheurListPlaylist[i].gameObject, -hauteur);
            }

            FonctionGraphique.deplacementElementHautAuBas(boutonVoirToutesLesPlaylits, -hauteur);
            FonctionGraphique.deplacementElementHautAuBas(scriptAffichageDerniersTitres.gameObject, -hauteur);
        }

        listAfficheurListPlaylist[1].afficherPlaylist(inNouvellePlaylist, true);
        // Inserting at index 0 keeps the list in most-recent-first order, as sorted during
        // loading.
        listPlaylistPrive.Insert(0, inNouvellePlaylist);

 

        if (inAfficherPlaylist)
        {
            // Optionally opens the new playlist right away in the pro player.
            StartCoroutine(scriptLecturePlaylistModePro.init(inNouvellePlaylist, false, null));
        }


    }

    public void majImageListPlaylistPrive(int inIdPlaylist, Sprite inImage)
    {
        // Forwards to the private row at index 1 to update one playlist's image.
        listAfficheurListPlaylist[1].majImageListPlaylistPrive(inIdPlaylist, inImage);
    }

    public void clicVoirToutesLesPlaylists()
    {
        FonctionDebug.Log("Clic voir toutes les playlists");
        // Ignored until the catalogue is fully built, because listPlaylistPublic is complete only
        // then.
        if (affichageTermine)
        {
            StartCoroutine(scriptVoirToutesLesPlaylists.init("Toutes les playlists", listPlaylistPublic, false));
        }
    }

    /// <summary>
    /// Refreshes the "already downloaded" mark on every playlist tile of every row, skipping null
    /// tiles, then does the same in the all-playlists panel.
    /// </summary>
    public void majStatusPlaylistTelecharges()
    {
        for (int i = 0; i < listAfficheurListPlaylist.Count; i++)
        {
            for (int j = 0; j < listAfficheurListPlaylist[i].listAfficheurPlaylist.Count; j++)
            {
                if (listAfficheurListPlaylist[i].listAfficheurPlaylist[j] != null)
                {
                    listAfficheurListPlaylist[i].listAfficheurPlaylist[j].afficherFlagDejaTelecharge();
                }
            }
        }
        scriptVoirToutesLesPlaylists.majStatusPlaylistTelecharge();
    }

    public void clicVoirLesPlaylistsTelecharges()
    {
        // Keeps only downloaded animations whose idFormulaire is 29, the same filter used for
        // playlists online.
        List<AnimationAutomate> listePlaylistPrisEnSonTelecharge = new List<AnimationAutomate>();
        for (int i = 0; i < EspaceAnimationHorsLigne.listAnimationDejaTelechargee.Count; i++)
        {
            if (EspaceAnimationHorsLigne.listAnimationDejaTelechargee[i].idFormulaire == 29) // playlist ssos
            {
                listePlaylistPrisEnSonTelecharge.Add(EspaceAnimationHorsLigne.listAnimationDejaTelechargee[i]);
            }
        }

        // The pro player is closed first so the downloaded-playlists panel is not opened over it.
        scriptLecturePlaylistModePro.clicFermer();
        FonctionDebug.Log("Clic voir toutes les playlists telechargees");
        
        StartCoroutine(scriptVoirToutesLesPlaylists.init("Playlists téléchargées", listePlaylistPrisEnSonTelecharge, true));

    }

    public void clicQuitterJukebox()
    {
        // Asks for confirmation; "Rester" closes the dialog and does nothing else.
        dialog.Open("Êtes vous certains de vouloir quitter le jukebox ?",
            () => { quitterJukebox(); },
            "Quitter",
            () => { },
            "Rester"
            );
    }

    /// <summary>
    /// Leaves the jukebox by loading the toolbox home scene.
    /// </summary>
    void quitterJukebox()
    {
        SceneControllerLauncher.loadByName("ABO_AccueilBoiteOutil");
    }
}
