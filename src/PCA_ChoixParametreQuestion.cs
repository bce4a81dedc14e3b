/*
 * Drives the parameter step of question creation: the shared InfoPCA.questionEnCreation is loaded
 * into the difficulty dropdown, visibility toggles and date picker by init, and written back by
 * recupParametreQuestion. clicLancerParametrage opens a chain of popups: difficulty, then culture
 * G themes, then seasonal themes, then a date only when needed. Each validate handler writes the
 * choice into the question and opens the next popup. Theme changes go through majThemeSectionne,
 * which rebuilds the static ThemeManager.themesUtilises list and refreshes the theme display. init
 * must run first, because it sets the dialog used for error messages.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PCA_ChoixParametreQuestion : MonoBehaviour
{
    public GameObject ensembleVisible;
    public Text affichageStatusCultureG;
    public GameObject popupChoixDifficulte;
    public Dropdown choixNiveauDifficultePopup;
    public GameObject popupChoixThematiqueCultureG;
    public List<Toggle> listSelectionnableTheme;
    public RectTransform rectTransformScroll;
    public GridLayoutGroup gridLayoutGroup;
    public GameObject popupChoixMarronie1;
    public GameObject popupChoixMarronie2;

    /// <summary>
    /// Fixed theme ids for the seasonal popup, used only as ids compared against the question's
    /// Themes list.
    /// </summary>
    private const int themeNouvelAn = 6514;
    private const int themeCarnavalChandeleur = 6515;
    private const int themeNouvelAnChinois = 1659;
    private const int themeSaintValentin = 5477;
    private const int themePaques = 1463;
    private const int themeFeteDesGrandsMeres = 2872;
    private const int themeDroitDesFemmes = 6516;
    private const int themePrintempsPoete = 3022;
    private const int themeSaintPatrick = 4184;
    private const int themePrintemps = 1710;
    private const int themePoissonAvril = 6517;
    private const int themeFeteTravail = 3003;
    private const int theme8mai45 = 6518;
    private const int themeFeteDesMeres = 1837;
    private const int themeFeteDesPeres = 6298;
    private const int themeEte = 1102;
    private const int themeFeteMusique = 2874;
    private const int themeTourDeFrance = 1095;
    private const int themeFeteNationale = 1112;
    private const int themeFeteDesGrandsPeres = 6545;
    private const int themeRentreeDesClasses = 1244;
    private const int themeJourneePatrimoine = 3016;
    private const int themeAutomne = 1357;
    private const int themeSemaineDuGout = 2487;
    private const int themeToussaintHalloween = 6519;
    private const int theme11novembre = 6520;
    private const int themeBeaujolaisNouveau = 3024;
    private const int themeSaintNicolas = 1572;
    private const int themeHiver = 1598;
    private const int themeNoel = 1016;
    /// <summary>
    /// The 30 ids are matched to listSelectionnableMarronie by index, so this order must follow the
    /// order of the toggles in the scene, not the order of the constants above.
    /// </summary>
    private List<int> listIdThemeMarronieSelectionnable = new List<int>
    {
        themeNouvelAn,
        themeCarnavalChandeleur,
        themeNouvelAnChinois,
        themeSaintValentin,
        themeFeteDesGrandsMeres,
        themePaques,
        themeDroitDesFemmes,
        themePrintempsPoete,
        themeSaintPatrick,
        themePrintemps,
        themePoissonAvril,
        themeFeteTravail,
        theme8mai45,
        themeFeteDesMeres,
        themeFeteDesPeres,
        themeEte,
        themeFeteMusique,
        themeTourDeFrance,
        themeFeteNationale,
        themeFeteDesGrandsPeres,
        themeRentreeDesClasses,
        themeJourneePatrimoine,
        themeAutomne,
        themeSemaineDuGout,
        themeToussaintHalloween,
        theme11novembre,
        themeBeaujolaisNouveau,
        themeSaintNicolas,
        themeHiver,
        themeNoel
    };

    public List<Toggle> listSelectionnableMarronie;
    public GameObject popupChoixDate;
    public ChoixDate choixDateDansPopupChoixDate;

    public Dropdown difficulte;
    public ChoixDate choixDate;
    public Toggle selectionPublic;
    public Toggle selectionActif;
    public Toggle selectionEHPAD;
    public Toggle selectionResidenceService;
    public ThemeManager themeManagerCreaQuestion;
    /// <summary>
    /// Both references are set by init; the validation messages in
    /// clicValiderChoixThematiqueCultureG and recupParametreQuestion need dialog to be set.
    /// </summary>
    private PCA_CreationQuestion scriptCreationQuestion;
    private DialogueModaleLauncher dialog;

    void Awake()
    {
        // Everything starts hidden, so nothing shows until clicLancerParametrage opens the panel
        // and the first popup.
        ensembleVisible.SetActive(false);
        popupChoixThematiqueCultureG.SetActive(false);
        popupChoixDate.SetActive(false);
        affichageStatusCultureG.text = "";
        popupChoixMarronie1.SetActive(false);
        popupChoixMarronie2.SetActive(false);
        popupChoixDifficulte.SetActive(false);
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void init(PCA_CreationQuestion inScriptCreationQuestion)
    {
        // Loads the question's current values into the widgets and works out which widgets this
        // user may see.
        scriptCreationQuestion = inScriptCreationQuestion;
        dialog = inScriptCreationQuestion.dialog;
        // param visibilité de la question
        if(InfoPCA.typeUsageSelectionne.difficultePossible.Count > 0)
            difficulte.value = InfoPCA.questionEnCreation.niveau_de_difficulte - 1;
        else
            difficulte.value = 0;
        // The dropdown is zero-based and niveau_de_difficulte is one-based, so level 3 shows as
        // value 2; with no possible difficulties the dropdown falls back to value 0.
        selectionPublic.isOn = InfoPCA.questionEnCreation.est_publique;
        selectionActif.isOn = InfoPCA.questionEnCreation.est_active;
        selectionEHPAD.isOn = InfoPCA.questionEnCreation.pourEhpad;
        selectionResidenceService.isOn = InfoPCA.questionEnCreation.pourResidenceService;
        // param date question
        if(InfoPCA.typeUsageSelectionne.datePossible || InfoPCA.typeUsageSelectionne.dateObligatoire)
        {
            choixDate.gameObject.SetActive(true);
            choixDate.init(InfoPCA.questionEnCreation.date);
        }
        else
        {
            choixDate.gameObject.SetActive(false);
        }

        // With one or no allowed difficulty there is nothing to choose, so the dropdown is hidden;
        // clicLancerParametrage reads this visibility to decide whether to skip the difficulty
        // popup.
        if (InfoPCA.typeUsageSelectionne.difficultePossible.Count > 1)
            difficulte.gameObject.SetActive(true);
        else
            difficulte.gameObject.SetActive(false);

        // param option modo reservée à la modération
        if(InfoGeneral.enModeration == false)
        {
            // Outside moderation, the active, EHPAD and service residence toggles are hidden but
            // keep the values loaded above, so recupParametreQuestion writes them back unchanged.
            selectionActif.gameObject.SetActive(false);
            selectionEHPAD.gameObject.SetActive(false);
            selectionResidenceService.gameObject.SetActive(false);
            //vie privée d'un groupe
            if (Groupement.groupementActuel != null && Groupement.groupementActuel.exclusiviteContenus && !AG_AccueilAdminGroupement.adminGroupementEnCours)
            {
                selectionPublic.gameObject.SetActive(false);
            }
        }
        else
        {
            selectionActif.gameObject.SetActive(true);
            selectionEHPAD.gameObject.SetActive(true);
            selectionResidenceService.gameObject.SetActive(true);
        }

        // This runs after the date block, so it hides the date picker even when the usage type
        // allows a date, unless the user is moderating, administering a group or is a team member.
        if(InfoGeneral.enModeration == false && AG_AccueilAdminGroupement.adminGroupementEnCours==false && AccesAppli.membreEquipePelradex()==false)
        {
            themeManagerCreaQuestion.gameObject.SetActive(false);
            choixDate.gameObject.SetActive(false);
        }
        
        // param theme
        ThemeManager.adapterThemeUtilisable(FiltrerTheme.ListToutThemeBDD);
        // Must run before the loop, which reads themesUtilises as filled here from the question's
        // theme ids.
        majThemeSectionne();
        // Cleared first so that calling init again does not add the same themes twice.
        InfoOM.themeQuestionAvantModeration.Clear();
        // Themes already on the question are taken out of the usable list so they cannot be
        // offered again. In moderation or group admin, each removed theme is also recorded as the
        // question's themes before moderation.
        for (int i = 0; i < ThemeManager.themesUtilises.Count; i++)
        {
            if (ThemeManager.listThemeUtilisable.Contains(ThemeManager.themesUtilises[i]) == true)
            {
                ThemeManager.listThemeUtilisable.Remove(ThemeManager.themesUtilises[i]);
                if (InfoGeneral.enModeration || AG_AccueilAdminGroupement.adminGroupementEnCours)
                {
                    InfoOM.themeQuestionAvantModeration.Add(ThemeManager.themesUtilises[i]);
                }
            }
        }
       
        // The culture G status label is filled only for moderators and only for questions that
        // should be in culture G; any other statusCG value leaves it empty.
        if(InfoGeneral.enModeration && InfoPCA.questionEnCreation.estCeQueDevraitEtreDansCultureG() == true)
        {
            if (InfoPCA.questionEnCreation.statusCG == QuestionEnLigne.STATUS_CG_PAS_ENCORE_VU)
                affichageStatusCultureG.text = "Pas dans culture G";
            else if (InfoPCA.questionEnCreation.statusCG == QuestionEnLigne.STATUS_CG_A_MODERER)
                affichageStatusCultureG.text = "En moderation texte culture G";
            else if (InfoPCA.questionEnCreation.statusCG == QuestionEnLigne.STATUS_CG_OK)
                affichageStatusCultureG.text = "Dans culture G";
            else if (InfoPCA.questionEnCreation.statusCG == QuestionEnLigne.STATUS_CG_CHIANTE)
                affichageStatusCultureG.text = "Hors culture G car chiante";
        }

        FonctionDebug.Log(ThemeManager.themesUtilises.Count + " thèmes sur la question");
    }

    public void clicLancerParametrage()
    {
        // Shows the panel, then starts the popup chain at difficulty when the dropdown is visible,
        // or goes straight to the themes.
        ensembleVisible.SetActive(true);
        if (InfoPCA.questionEnCreation.statusCG != QuestionEnLigne.STATUS_CG_PAS_ENCORE_VU || 
            InfoPCA.questionEnCreation.statusCG != QuestionEnLigne.STATUS_CG_CHIANTE)
        {
            if (difficulte.gameObject.activeSelf == true)
            {
                popupChoixDifficulte.SetActive(true);
                choixNiveauDifficultePopup.value = InfoPCA.questionEnCreation.niveau_de_difficulte - 1;
            }
            else
                lancerChoixThematique();
        }
    }

    public void clicValiderChoixDifficulte()
    {
        // Copies the popup choice into the main dropdown and into the question, with the same plus
        // one shift: popup value 0 is level 1.
        difficulte.value = choixNiveauDifficultePopup.value;
        InfoPCA.questionEnCreation.niveau_de_difficulte = choixNiveauDifficultePopup.value + 1;
        popupChoixDifficulte.SetActive(false);
        lancerChoixThematique();
    }

    private void lancerChoixThematique()
    {
        // Ticks each culture G toggle whose id is already on the question. Toggles and ids are
        // matched by index, so listSelectionnableTheme needs at least as many entries as
        // ThemeEnLigne.listIdThemeCGselectionnable.
        popupChoixThematiqueCultureG.SetActive(true);
        FonctionDebug.Log("Affichage choix thematique");
        for(int i = 0; i < ThemeEnLigne.listIdThemeCGselectionnable.Count; i++)
        {
            listSelectionnableTheme[i].isOn = InfoPCA.questionEnCreation.Themes.Contains(ThemeEnLigne.listIdThemeCGselectionnable[i]);
        }
        gridLayoutGroup.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScroll, gridLayoutGroup, 12, false);
    }

    /// <summary>
    /// Syncs the question's Themes with the toggles: ticked ids are added once, unticked ids are
    /// removed, and ids outside this list are left alone.
    /// </summary>
    public void clicValiderChoixThematiqueCultureG()
    {
        int nb = 0;
        for (int i = 0; i < listSelectionnableTheme.Count; i++)
        {
            if(listSelectionnableTheme[i].isOn == true)
            {
                if (InfoPCA.questionEnCreation.Themes.Contains(ThemeEnLigne.listIdThemeCGselectionnable[i]) == false)
                    InfoPCA.questionEnCreation.Themes.Add(ThemeEnLigne.listIdThemeCGselectionnable[i]);
                nb += 1;
            }
            else
            {
                if (InfoPCA.questionEnCreation.Themes.Contains(ThemeEnLigne.listIdThemeCGselectionnable[i]) == true)
                    InfoPCA.questionEnCreation.Themes.Remove(ThemeEnLigne.listIdThemeCGselectionnable[i]);
            }
        }
        // The theme changes above are already applied, but the popup stays open until at least one
        // culture G theme is ticked.
        if (nb == 0)
        {
            dialog.Open("Vous devez selectionne au moins un thème culture G.", () => { });
            return;
        }
        popupChoixThematiqueCultureG.SetActive(false);
        majThemeSectionne();
        lancerChoixMarronie();
    }

    private void majThemeSectionne()
    {
        // Rebuilds the used themes from the question's ids. An id not found in ListToutThemeBDD
        // (index -1) is skipped, so themesUtilises can be shorter than Themes.
        ThemeManager.themesUtilises.Clear();
        for (int i = 0; i < InfoPCA.questionEnCreation.Themes.Count; i++)
        {
            int indexTheme = FiltrerTheme.indexIdThemeDansListTheme(FiltrerTheme.ListToutThemeBDD, InfoPCA.questionEnCreation.Themes[i]);
            if (indexTheme != -1)
                ThemeManager.themesUtilises.Add(FiltrerTheme.ListToutThemeBDD[indexTheme]);
        }
        themeManagerCreaQuestion.majThemeAfficheAvecListThemeUtilise();
    }

    private void lancerChoixMarronie()
    {
        // Shows the first seasonal popup and hides the second, then ticks the toggles whose ids
        // are already on the question.
        popupChoixMarronie1.SetActive(true);
        popupChoixMarronie2.SetActive(false);
        FonctionDebug.Log("Affichage choix marronie");
        for (int i = 0; i < listIdThemeMarronieSelectionnable.Count; i++)
        {
            listSelectionnableMarronie[i].isOn = InfoPCA.questionEnCreation.Themes.Contains(listIdThemeMarronieSelectionnable[i]);
        }
    }

    public void clicValiderChoixMarronie()
    {
        // Same add and remove sync as for culture G themes, but with no minimum: a question can
        // have no seasonal theme.
        int nb = 0;
        for (int i = 0; i < listSelectionnableMarronie.Count; i++)
        {
            if (listSelectionnableMarronie[i].isOn == true)
            {
                if (InfoPCA.questionEnCreation.Themes.Contains(listIdThemeMarronieSelectionnable[i]) == false)
                    InfoPCA.questionEnCreation.Themes.Add(listIdThemeMarronieSelectionnable[i]);
                nb += 1;
            }
            else
            {
                if (InfoPCA.questionEnCreation.Themes.Contains(listIdThemeMarronieSelectionnable[i]) == true)
                    InfoPCA.questionEnCreation.Themes.Remove(listIdThemeMarronieSelectionnable[i]);
            }
        }
        // Both seasonal popups are closed whichever one was on screen.
        popupChoixMarronie1.SetActive(false);
        popupChoixMarronie2.SetActive(false);
        majThemeSectionne();
        lancerLeChoixDate();
    }

    public void lancerLeChoixDate()
    {
        // The date popup opens only when the stored year is one of these two values; any other
        // date is kept and the chain ends here.
        if(InfoPCA.questionEnCreation.date.annee == 9999 || InfoPCA.questionEnCreation.date.annee == 999)
        {
            popupChoixDate.SetActive(true);
            choixDateDansPopupChoixDate.init(InfoPCA.questionEnCreation.date);
        }
    }

    public void clicValiderChoixDate()
    {
        // The date is written to the question and to the main picker, because
        // recupParametreQuestion reads choixDate and would otherwise overwrite it.
        InfoPCA.questionEnCreation.date = choixDateDansPopupChoixDate.recupDate();
        choixDate.init(choixDateDansPopupChoixDate.recupDate());
        popupChoixDate.SetActive(false);
    }

    public bool recupParametreQuestion()
    {
        // date
        InfoPCA.questionEnCreation.date = choixDate.recupDate();
        // A new DateFiltre gives the default date. In moderation or group admin, a mandatory date
        // still equal to it in day, month and year counts as not chosen.
        DateFiltre dateFiltre = new DateFiltre();
        if (InfoGeneral.enModeration || AG_AccueilAdminGroupement.adminGroupementEnCours)
        {
            if (InfoPCA.typeUsageSelectionne.dateObligatoire && InfoPCA.questionEnCreation.date.jour == dateFiltre.jour && InfoPCA.questionEnCreation.date.mois == dateFiltre.mois && InfoPCA.questionEnCreation.date.annee == dateFiltre.annee)
            {
                dialog.Open("Vous devez choisir une date", () => { });
                return false;
            }
        }

        // The zero-based dropdown value goes back to a one-based level: value 0 becomes level 1.
        InfoPCA.questionEnCreation.niveau_de_difficulte = difficulte.value+1;
        InfoPCA.questionEnCreation.est_publique = selectionPublic.isOn;
        InfoPCA.questionEnCreation.est_active = selectionActif.isOn;
        InfoPCA.questionEnCreation.pourEhpad = selectionEHPAD.isOn;
        InfoPCA.questionEnCreation.pourResidenceService = selectionResidenceService.isOn;
        
        return true;
    }
}
