/*
 * Moderation screen that searches every question loaded from the database and shows the matches as
 * rows. init loads the full question list when it is empty, fills the type usage dropdown,
 * restores the widgets from static filter fields and redraws the last results.
 * clicRechercherQuestion clears the rows, copies widget values into the static fields through
 * recuperationDesFiltre, keeps each question that passes questionCorrespondAuxFiltres and builds
 * one OM_AfficheurQuestionAmoderer row per match. Filters and results live in static fields, so
 * they survive scene reloads until resetFiltre clears them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class OM_ChoixQuestion : MonoBehaviour
{

    // Widgets
    public TMP_InputField choixIDQuestionTheme;
    /// <summary>
    /// Holds a question ID or a theme ID, depending on which text toggle is on in
    /// questionCorrespondAuxFiltres; -1 means no ID was typed.
    /// </summary>
    public static int idQuestionThemeChoisi = -1;

    public TMP_InputField choixIdGroupement;
    /// <summary>
    /// -1 means no grouping was typed, which restricts results to questions whose ID_groupement is
    /// also -1.
    /// </summary>
    private static int idGroupementChoisi = -1;


    public TMP_Dropdown statusModerationQuestion;
    /// <summary>
    /// Dropdown index compared with the STATUS_MOD_ constants below; 0 turns the status filter off.
    /// </summary>
    private static int statusModerationChoisi = 0;
    private const int STATUS_MOD_TOUS = 0;
    private const int STATUS_MOD_PUBLIQUE_MODERE = 1;
    private const int STATUS_MOD_EN_ATTENTE_MODERATION = 2;
    private const int STATUS_MOD_DESACTIVE = 3;
    private const int STATUS_MOD_PRIVE_PAR_PELRADEX = 4;
    /// <summary>
    /// Expected values of est_publique, est_active and a_ete_moderee for the chosen status, set in
    /// recuperationDesFiltre.
    /// </summary>
    private bool publiqueChoisi;
    private bool actifChoisi;
    private bool modereChoisi;

    public TMP_Dropdown choixTypeUsage;
    /// <summary>
    /// Database ID of the chosen type usage, or -1 for all; it is not static, so each search
    /// rebuilds it from the dropdown.
    /// </summary>
    private int idTypeUsageChoisi = -1;
    /// <summary>
    /// After a search this holds the dropdown value minus one, which is the position in
    /// TypeUsage.listPrecharge or -1 for "TOUS"; resetFiltre sets it to 0.
    /// </summary>
    private static int indexTypeUsageChoisi = 0;

    public TMP_Dropdown ddChoixDifficulte;
    /// <summary>
    /// 0 accepts any difficulty; any other value must equal niveau_de_difficulte.
    /// </summary>
    private static int choixDifficulte = 0;

    public TMP_InputField choixTexteFiltre;
    /// <summary>
    /// Stored after minusculeSansAccents so it compares with question texts passed through the same
    /// function.
    /// </summary>
    private static string texteFiltre = "";
    /// <summary>
    /// IDs of themes whose names match texteFiltre, rebuilt on each search while the theme toggle
    /// is on.
    /// </summary>
    private List<int> listIdThemeAvecTexteFiltre = new List<int>();

    public Toggle choixFiltreTexteQuestion;
    private static bool filtreTexteQuestion = false;

    public Toggle choixFiltreTexteReponse;
    private static bool filtreTexteReponse = false;

    public Toggle choixFiltreTexteIndice;
    private static bool filtreTexteIndice = false;

    public Toggle choixFiltreTexteAnecdote;
    private static bool filtreTexteAnecote = false;

    public Toggle choixFiltreTexteTheme;
    public static bool filtreTexteTheme = false;

    public Toggle voirLesImagesHorsBibliotheque;
    private static bool recevoirImageProbleme = false;

    public Toggle voirLesSonsHorsBibliotheque;
    private static bool recevoirSonProbleme = false;

    public List<long> listTailleImageSons = new List<long>();

    // UI affichage
    public GameObject supportQuestion;
    public GameObject afficheurQuestion;
    public RectTransform rectTransformScroll;
    public GridLayoutGroup gridLayoutGroup;

    /// <summary>
    /// Static so that init redraws the last search result when the scene loads again.
    /// </summary>
    public static List<QuestionEnLigne> listQuestionaAffichee = new List<QuestionEnLigne>();
    public List<GameObject> listAfficheurQuestion;

    // popup
    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;

    // modification excel
    private string nouveauCheminExcel = "";


    // traitement image a remplacer
    public static int nbQuestionDejaModeree = 0;
    public static List<string> listImageTropGrande = new List<string>();

    // modeartion d'une question en cours
    public static bool moderationQuestionEnCours = false;


    // Start is called before the first frame update
    void Awake()
    {
        // The row template is hidden because it is only ever cloned.
        nbQuestionDejaModeree = 0;
        afficheurQuestion.SetActive(false);

    }

    private void Start()
    {
        StartCoroutine(init());
    }


    // initialisation
    IEnumerator init()
    {
        // The full question list is static and is read from the database only while it is empty,
        // so later loads of the scene reuse it.
        if(QuestionEnLigne.listToutesLesQuestionsBDD.Count == 0)
        {
            // lancement lecture bdd
            popupChargement.Open("Chargement de toutes les questions Pelradex");
            LectureBDD objLireBdd = this.gameObject.AddComponent<LectureBDD>();
            yield return StartCoroutine(objLireBdd.lectureToutesQuestionsBDDpourModeration(null));

            // on verifie que l'on a pu recuperer les questions
            if (QuestionEnLigne.listToutesLesQuestionsBDD.Count == 0)
            {
                // On failure the coroutine stops here, so the dropdowns stay unfilled and no
                // earlier results are drawn.
                dialog.Open("Impossible de recuperer les questions dans la BDD pelradex...", () => { });
                popupChargement.ClosePanel();
                yield break;
            }

        }

        

        // initialisation des dropdown
        choixTypeUsage.ClearOptions();
        List<TMP_Dropdown.OptionData> listOption = new List<TMP_Dropdown.OptionData>();
        // "TOUS" takes index 0, so any dropdown index i above 0 matches TypeUsage.listPrecharge[i
        // - 1].
        listOption.Add(new TMP_Dropdown.OptionData("TOUS"));
        for (int t = 0; t < TypeUsage.listPrecharge.Count; t++)
        {
            listOption.Add(new TMP_Dropdown.OptionData(TypeUsage.listPrecharge[t].nom));
        }
        choixTypeUsage.AddOptions(listOption);

        yield return null;

        // initialisation des filtres avec valeur precedente
        if (idQuestionThemeChoisi != -1)
        {
            choixIDQuestionTheme.text = idQuestionThemeChoisi.ToString();
        }
        if (idGroupementChoisi != -1)
        {
            choixIdGroupement.text = idGroupementChoisi.ToString();
        }
        statusModerationQuestion.value = statusModerationChoisi;
        choixTypeUsage.value = indexTypeUsageChoisi;
        ddChoixDifficulte.value = choixDifficulte;
        voirLesImagesHorsBibliotheque.isOn = recevoirImageProbleme;
        voirLesSonsHorsBibliotheque.isOn = recevoirSonProbleme;
        choixTexteFiltre.text = texteFiltre;
        choixFiltreTexteQuestion.isOn = filtreTexteQuestion;
        choixFiltreTexteReponse.isOn = filtreTexteReponse;
        choixFiltreTexteIndice.isOn = filtreTexteIndice;
        choixFiltreTexteAnecdote.isOn = filtreTexteAnecote;
        choixFiltreTexteTheme.isOn = filtreTexteTheme;

        yield return null;

        // Grid cells are sized from the scroll view before the saved rows are created.
        gridLayoutGroup.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScroll, gridLayoutGroup, 8, true);

        for (int a = 0; a < listQuestionaAffichee.Count; a++)
        {
            afficherLaQuestion(listQuestionaAffichee[a]);
        }

        popupChargement.ClosePanel();
    }

    public void clicRechercherQuestion()
    {
        // Old rows and the static result list are both cleared, so a search replaces the previous
        // results instead of adding to them.
        FonctionGeneral.suppressionListeObjetsAffiches(listAfficheurQuestion);
        listQuestionaAffichee.Clear();

        popupChargement.Open("Recherche des questions...");
        StartCoroutine(filtreEtAffichageQuestion());
    }

    IEnumerator filtreEtAffichageQuestion()
    {
        // Yield frame pour fermer le clavier mobile
        yield return null;

        // Filters are read first, and this step may itself wait on a theme load from the database.
        yield return StartCoroutine(recuperationDesFiltre());

        // on filtre les questions à afficher
        for (int w = 0; w < QuestionEnLigne.listToutesLesQuestionsBDD.Count; w++)
        {
            // Every loaded question is tested, in list order.
            if (questionCorrespondAuxFiltres(QuestionEnLigne.listToutesLesQuestionsBDD[w]))
            {
                listQuestionaAffichee.Add(QuestionEnLigne.listToutesLesQuestionsBDD[w]);
            }
        }
        

        yield return null;

        // The count dialog opens before the rows are built, and its callback does nothing.
        dialog.Open(listQuestionaAffichee.Count.ToString() + " questions correspondent aux filtres.", () => { }, "OK");
        for (int a = 0; a < listQuestionaAffichee.Count; a++)
        {
            afficherLaQuestion(listQuestionaAffichee[a]);
        }

        popupChargement.ClosePanel();
    }

    IEnumerator recuperationDesFiltre()
    {
        // recup idthemequestion
        if(!int.TryParse(choixIDQuestionTheme.text, out idQuestionThemeChoisi))
        {
            // Any text that does not parse as an integer, empty text included, gives -1, meaning
            // no ID filter.
            idQuestionThemeChoisi = -1;
        }

        // recup idgroupement
        if (!int.TryParse(choixIdGroupement.text, out idGroupementChoisi))
        {
            idGroupementChoisi = -1;
        }

        // recuperation status filtre moderation
        statusModerationChoisi = statusModerationQuestion.value;

        // TOUS and PUBLIQUE_MODERE set the same three values, but only PUBLIQUE_MODERE is checked,
        // because questionCorrespondAuxFiltres skips the status test for TOUS.
        // EN_ATTENTE_MODERATION, for example, keeps questions that are public and active but not
        // yet moderated.
        if(statusModerationChoisi == STATUS_MOD_TOUS)
        {
            // rien a faire pas de filtre
            publiqueChoisi = true;
            actifChoisi = true;
            modereChoisi = true;
        }
        else if (statusModerationChoisi == STATUS_MOD_PUBLIQUE_MODERE)
        {
            publiqueChoisi = true;
            actifChoisi = true;
            modereChoisi = true;
        }
        else if (statusModerationChoisi == STATUS_MOD_EN_ATTENTE_MODERATION)
        {
            publiqueChoisi = true;
            actifChoisi = true;
            modereChoisi = false;
        }
        else if (statusModerationChoisi == STATUS_MOD_DESACTIVE)
        {
            publiqueChoisi = true;
            actifChoisi = false;
            modereChoisi = true;
        }
        else if (statusModerationChoisi == STATUS_MOD_PRIVE_PAR_PELRADEX)
        {
            publiqueChoisi = false;
            actifChoisi = true;
            modereChoisi = true;
        }

        // recup type d'usage
        indexTypeUsageChoisi = choixTypeUsage.value - 1;
        // Dropdown index 0 ("TOUS") gives -1 here, while index 2 gives position 1 in
        // TypeUsage.listPrecharge, whose ID becomes the filter.
        if (indexTypeUsageChoisi >= 0)
        {
            idTypeUsageChoisi = TypeUsage.listPrecharge[indexTypeUsageChoisi].ID;
        }
        else
        {
            idTypeUsageChoisi = -1;
        }
        choixDifficulte = ddChoixDifficulte.value;
        // Converted once here so that textePresentDansListeDataBlock can compare it with each
        // block text passed through the same function.
        texteFiltre = FonctionGeneral.minusculeSansAccents(choixTexteFiltre.text);
        filtreTexteQuestion = choixFiltreTexteQuestion.isOn;
        filtreTexteReponse = choixFiltreTexteReponse.isOn;
        filtreTexteIndice = choixFiltreTexteIndice.isOn;        
        filtreTexteAnecote = choixFiltreTexteAnecdote.isOn;
        filtreTexteTheme = choixFiltreTexteTheme.isOn;


        listIdThemeAvecTexteFiltre.Clear();
        // Theme matching runs only when the theme toggle is on and the text is not empty;
        // otherwise the list stays empty.
        if (filtreTexteTheme && texteFiltre != "")
        {
            // recup themes a afficher
            if (FiltrerTheme.ListToutThemeBDD.Count == 0)
            {
                // Themes are read only when the shared theme list is empty. If they cannot be
                // stored, a dialog opens and this coroutine ends, but the search still runs
                // afterwards with an empty theme list, so no question matches through themes.
                LectureBDD lireToutTheme = this.gameObject.AddComponent<LectureBDD>();
                yield return lireToutTheme.lancerLecture("themes", false, "");

                // on essaye de recup le json pour recreer la list de scriptable object
                if (!FonctionGeneral.tentativeEnregistrementJSONDansList("Thème", lireToutTheme.recupTableauJson(), FiltrerTheme.ListToutThemeBDD, dialog, popupChargement))
                {
                    dialog.Open("Impossible de charger les themes pour le filtre...", () => { }, "OK");
                    yield break;
                }
            }

            for (int a = 0; a < FiltrerTheme.ListToutThemeBDD.Count; a++)
            {
                // A theme whose name equals the text replaces any partial matches and ends the
                // scan; otherwise every name containing the text is kept. With themes "histoire de
                // france" and then "histoire", the text "histoire" ends with only the second
                // theme's ID. Theme names are compared as stored, without minusculeSansAccents.
                if (FiltrerTheme.ListToutThemeBDD[a].nom == texteFiltre)
                {
                    listIdThemeAvecTexteFiltre.Clear();
                    listIdThemeAvecTexteFiltre.Add(FiltrerTheme.ListToutThemeBDD[a].ID);
                    break;
                }

                if(FiltrerTheme.ListToutThemeBDD[a].nom.Contains(texteFiltre))
                    listIdThemeAvecTexteFiltre.Add(FiltrerTheme.ListToutThemeBDD[a].ID);
            }

            FonctionDebug.Log(listIdThemeAvecTexteFiltre.Count.ToString() + " thèmes correspondent aux filtres !");
        }
    }
    void afficherLaQuestion(QuestionEnLigne inQuestion)
    {
        // Clones the hidden template under the grid support and keeps the clone so that the next
        // search can delete it.
        GameObject objAfficheurQuestion = GameObject.Instantiate<GameObject>(afficheurQuestion, supportQuestion.transform);
        objAfficheurQuestion.SetActive(true);
        objAfficheurQuestion.GetComponent<OM_AfficheurQuestionAmoderer>().maj(inQuestion);
        listAfficheurQuestion.Add(objAfficheurQuestion);
    }

    /// <summary>
    /// Checks run in order and any failed check rejects the question, while the text checks at the
    /// end accept it as soon as one enabled field matches.
    /// </summary>
    bool questionCorrespondAuxFiltres(QuestionEnLigne inQuestion)
    {
        // The typed ID is read as a question ID when the question text toggle is on and as a theme
        // ID when the theme toggle is on. With both toggles on, both conditions must hold; with
        // neither on, the typed ID has no effect.
        if (choixFiltreTexteQuestion.isOn && idQuestionThemeChoisi != -1 && inQuestion.ID != idQuestionThemeChoisi)
            return false;

        if (choixFiltreTexteTheme.isOn && idQuestionThemeChoisi != -1 && !inQuestion.Themes.Contains(idQuestionThemeChoisi))
            return false;

        // The grouping must match exactly, and with no grouping typed only questions with
        // ID_groupement -1 pass.
        if (idGroupementChoisi != -1)
        {
            if (inQuestion.ID_groupement != idGroupementChoisi)
                return false;
        }
        else if (inQuestion.ID_groupement != -1)
            return false;

        if (statusModerationChoisi != STATUS_MOD_TOUS)
        {
            if ( (inQuestion.est_active != actifChoisi) || (inQuestion.est_publique != publiqueChoisi) || (inQuestion.a_ete_moderee != modereChoisi) )
                return false;
        }

        // Only the question's first type usage is compared, so listTypeUsage needs at least one
        // entry while this filter is set.
        if (idTypeUsageChoisi != -1 && inQuestion.listTypeUsage[0] != idTypeUsageChoisi)
            return false;

        if (choixDifficulte > 0 && inQuestion.niveau_de_difficulte != choixDifficulte)
            return false;

        if (texteFiltre != "")
        {
            // When text is typed but no field toggle is on, the text filter is skipped and the
            // question passes.
            if(filtreTexteQuestion || filtreTexteReponse || filtreTexteIndice || filtreTexteAnecote || filtreTexteTheme)
            {
                if (filtreTexteQuestion)
                {
                    if (textePresentDansListeDataBlock(inQuestion.question, texteFiltre))
                        return true;
                }

                if (filtreTexteReponse)
                {
                    if (textePresentDansListeDataBlock(inQuestion.reponses, texteFiltre))
                        return true;
                }


                if (filtreTexteIndice)
                {
                    if (textePresentDansListeDataBlock(inQuestion.indices, texteFiltre))
                        return true;
                }


                if (filtreTexteAnecote)
                {
                    if (textePresentDansListeDataBlock(inQuestion.astuce, texteFiltre))
                        return true;
                }


                if (filtreTexteTheme)
                {
                    // The theme toggle matches only through listIdThemeAvecTexteFiltre, so an
                    // empty list gives no match from themes.
                    if (listIdThemeAvecTexteFiltre.Count > 0)
                    {
                        for (int a = 0; a < inQuestion.Themes.Count; a++)
                        {
                            if (listIdThemeAvecTexteFiltre.Contains(inQuestion.Themes[a]))
                                return true;
                        }

                    }
                }

                // No enabled field contained the text.
                return false;
            }


        }

        return true;
    }

    /// <summary>
    /// A null list counts as no match, and each block's text goes through minusculeSansAccents
    /// before the substring test.
    /// </summary>
    private bool textePresentDansListeDataBlock(List<DataBlock> inListDataBlock, string inTexte)
    {
        if (inListDataBlock == null)
            return false;

        for (int d = 0; d < inListDataBlock.Count; d++)
        {
            if (FonctionGeneral.minusculeSansAccents(inListDataBlock[d].texte).Contains(inTexte))
                return true;
        }

        return false;
    }


    /// <summary>
    /// The static fields are cleared first, then the scene reloads so that init restores the
    /// widgets from the cleared values.
    /// </summary>
    public void clicResetFiltre(){
        resetFiltre();

        // recharge la meme scene pour appliquer le reset
        SceneControllerLauncher.loadByName("OM_ChoixQuestion");
    }

    /// <summary>
    /// Goes back to the theme moderation scene when InfoOM.moderationTheme is set, and to the admin
    /// home scene otherwise.
    /// </summary>
    public void clicAnnuler(){
        if(InfoOM.moderationTheme){
            SceneControllerLauncher.loadByName("OM_ModerationTheme");
            return;
        }

        SceneControllerLauncher.loadByName("AccueilAdmin");
    }

    /// <summary>
    /// Clears every stored filter and the static result list, but leaves the full question list and
    /// nbQuestionDejaModeree unchanged.
    /// </summary>
    public static void resetFiltre(){
        listQuestionaAffichee.Clear();

        idQuestionThemeChoisi = -1;
        idGroupementChoisi = -1;
        statusModerationChoisi = 0;
        indexTypeUsageChoisi = 0;
        choixDifficulte = 0;
        texteFiltre = "";
        filtreTexteQuestion = false;
        filtreTexteReponse = false;
        filtreTexteIndice = false;
        filtreTexteAnecote = false;
        filtreTexteTheme = false;
        recevoirImageProbleme = false;
        recevoirSonProbleme = false;
}
}
