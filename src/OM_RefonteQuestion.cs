/*
 * Drives the admin screen for sorting questions by usage type. On start it loads every question
 * into QuestionEnLigne.listToutesLesQuestionsBDD if that list is empty. It then creates one
 * OM_AfficheurTypeUsageRefonteQuestion row per preloaded type listed for refonte, paired with its
 * exclusion type. Clicking a row fills the summary texts. Each action button then sets the static
 * mode flags, gathers the matching questions of typeUsageChoisi into listQuestionAgerer and
 * launches the first one through ChargementEnJeu. The static fields carry the mode, the chosen
 * type and the queue beyond this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OM_RefonteQuestion : MonoBehaviour
{

    public Text affichageTypeUsageChoisi;
    public Text affichageStatsTypeUsageChoisi;
    public Text nbContenusEnAttenteVerif;
    public Text nbContenusEnAttenteModerationTexte;

    public GameObject ensembleChoixTypeUsage;
    public GameObject afficheurTypeUsageRefonte; // prefab affichages stats type usage
    public GameObject supportAfficheurTypeUsageRefonte;
    public RectTransform rectTransformScroll;
    public GridLayoutGroup gridLayoutGroup;

    /// <summary>
    /// This flag and the next are set as a pair by the click handlers, so exactly one is true after
    /// a click. Being static, they keep their values after this object is destroyed.
    /// </summary>
    public static bool refonteQuestionEnCours = false;
    public static bool moderationTexteEnCours = false;
    public static TypeUsage typeUsageChoisi = null;
    public static TypeUsage typeUsageHorsCulutureG = null;
    public DialogueModaleLauncher dialog;
    /// <summary>
    /// Rebuilt from scratch by each action click.
    /// </summary>
    public static List<QuestionEnLigne> listQuestionAgerer = new List<QuestionEnLigne>();

    public PopupChargement popupChargement;

    /// <summary>
    /// This list and the next are parallel: the exclusion type for a refonte type sits at the same
    /// index, so LIENS at index 1 pairs with THEME_FG.
    /// </summary>
    List<int> listIdTypeUsageArefondre = new List<int> { TypeUsageLaunchScene.CULTURE_GENERALE, TypeUsageLaunchScene.LIENS, TypeUsageLaunchScene.ANNIVERSAIRE_JOAN };
    List<int> listIdTypeUsageEclusion = new List<int> { TypeUsageLaunchScene.PARTENAIRE_AS, TypeUsageLaunchScene.THEME_FG, TypeUsageLaunchScene.SONDAGE_FLASH };
    // Start is called before the first frame update
    void Start()
    {
        // The prefab template stays hidden, and each clone is activated in affichageTypeUsage.
        afficheurTypeUsageRefonte.SetActive(false);
        ensembleChoixTypeUsage.SetActive(true);
        StartCoroutine(chargementInitial());
        Score.resetMemoReponse();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator chargementInitial()
    {
        popupChargement.Open();
        yield return null;
        // Mise en memoire des questions
        if (QuestionEnLigne.listToutesLesQuestionsBDD.Count == 0)
        {
            // Loading from the database happens only when the list is empty, so a list already
            // filled is reused.
            popupChargement.Open("Chargement de toutes les questions Pelradex");

            LectureBDD lectureBdd = gameObject.AddComponent<LectureBDD>();
            yield return StartCoroutine(lectureBdd.lectureToutesQuestionsBDDpourModeration());
            // An empty list after the read is treated as failure: a dialog opens and no rows are
            // created.
            if (QuestionEnLigne.listToutesLesQuestionsBDD.Count == 0)
            {
                dialog.Open("Impossible de recuperer les questions dans la BDD pelradex...", delegate { });
                popupChargement.ClosePanel();
                yield break;
            }
        }

        // instantiation des usages
        for (int i = 0; i < TypeUsage.listPrecharge.Count; i++)
        {
            // Null entries and types outside the refonte list are skipped, and rows appear in
            // listPrecharge order.
            if (TypeUsage.listPrecharge[i] != null && listIdTypeUsageArefondre.Contains(TypeUsage.listPrecharge[i].ID))
            {
                // IndexOf gives the type's position in the refonte list, which selects the
                // exclusion ID at the same index. recupTypeUsageAvecId then resolves that ID in
                // listPrecharge.
                affichageTypeUsage(TypeUsage.listPrecharge[i], TypeUsage.recupTypeUsageAvecId(listIdTypeUsageEclusion[listIdTypeUsageArefondre.IndexOf(TypeUsage.listPrecharge[i].ID)], TypeUsage.listPrecharge));
            }
        }

        
        // Cell size is computed from the refonte list's count, 3, not from the number of rows
        // actually created.
        gridLayoutGroup.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScroll, gridLayoutGroup, listIdTypeUsageArefondre.Count);
        popupChargement.ClosePanel();
    }

    public void affichageTypeUsage(TypeUsage inTypeUsageArefondre, TypeUsage inTypeUsageExclusion)
    {
        GameObject typeUsageTemp = Instantiate(afficheurTypeUsageRefonte, supportAfficheurTypeUsageRefonte.transform);
        typeUsageTemp.SetActive(true);
        typeUsageTemp.GetComponent<OM_AfficheurTypeUsageRefonteQuestion>().init(inTypeUsageArefondre, inTypeUsageExclusion,this);
    }

    public void afficherTypeUsageChoisi(OM_AfficheurTypeUsageRefonteQuestion inAfficheurTypeUsageSelectionne)
    {
        ensembleChoixTypeUsage.SetActive(false);
        affichageTypeUsageChoisi.text = inAfficheurTypeUsageSelectionne.affichageNomTypeUsage.text;
        // The figures are copied from the row's Text fields, so they reflect the counts from that
        // row's init.
        affichageStatsTypeUsageChoisi.text = inAfficheurTypeUsageSelectionne.affichageNombreQuestionEnAttenteVerifTri.text + " questions en attente de vérification / tri.";
        affichageStatsTypeUsageChoisi.text += "\n" + inAfficheurTypeUsageSelectionne.affichageNombreQuestionDejaDansCultureG.text + " questions sont déjà dans culture générale.";
        affichageStatsTypeUsageChoisi.text += "\n" + inAfficheurTypeUsageSelectionne.affichageNombreQuestionEnAttenteModerationTexte.text + " questions sont en attente de moderation.";
        affichageStatsTypeUsageChoisi.text += "\n" + inAfficheurTypeUsageSelectionne.nombreQuestionDeCoteCarChiante.ToString() + " sont mises de coté pour le moment car chiantes.";
        affichageStatsTypeUsageChoisi.text += "\n" + inAfficheurTypeUsageSelectionne.affichageNombreQuestionExclus.text + " questions ont été exclus de ce type d'usage.";


        nbContenusEnAttenteVerif.text = inAfficheurTypeUsageSelectionne.affichageNombreQuestionEnAttenteVerifTri.text + " en attente";
        nbContenusEnAttenteModerationTexte.text = inAfficheurTypeUsageSelectionne.affichageNombreQuestionEnAttenteModerationTexte.text + " en attente";

    }

    public void clicVerifierTrierQuestion()
    {
        // Sort mode queues only questions still at STATUS_CG_PAS_ENCORE_VU.
        refonteQuestionEnCours = true;
        moderationTexteEnCours = false;

        listQuestionAgerer.Clear();
        for (int i = 0; i < QuestionEnLigne.listToutesLesQuestionsBDD.Count; i++)
        {
            // typeUsageChoisi must already be set by a row click; otherwise it is null here.
            if (QuestionEnLigne.listToutesLesQuestionsBDD[i].estCeQueDansTypeUsageEtCultureG(typeUsageChoisi.ID))
            {
                if(QuestionEnLigne.listToutesLesQuestionsBDD[i].statusCG == QuestionEnLigne.STATUS_CG_PAS_ENCORE_VU)
                {
                    listQuestionAgerer.Add(QuestionEnLigne.listToutesLesQuestionsBDD[i]);
                }
            }
        }

        if (listQuestionAgerer.Count > 0)
        {
            // Only the first queued question is launched here; the rest stay in the static
            // listQuestionAgerer.
            ChargementEnJeu.lancerQuestion(listQuestionAgerer[0]);
        }
        else
        {
            dialog.Open("Il n'y a pas de question à trier", delegate { });
        }


    }

    public void clicModerationTexte()
    {
        refonteQuestionEnCours = false;
        // Moderation mode queues STATUS_CG_A_MODERER questions, the same set a row counts as
        // awaiting moderation.
        moderationTexteEnCours = true;

        listQuestionAgerer.Clear();
        for(int i = 0; i < QuestionEnLigne.listToutesLesQuestionsBDD.Count;i++)
        {
            if (QuestionEnLigne.listToutesLesQuestionsBDD[i].estCeQueDansTypeUsageEtCultureG(typeUsageChoisi.ID))
            {
                if (QuestionEnLigne.listToutesLesQuestionsBDD[i].statusCG == QuestionEnLigne.STATUS_CG_A_MODERER)
                {
                    listQuestionAgerer.Add(QuestionEnLigne.listToutesLesQuestionsBDD[i]); 
                }
            }
        }

        if (listQuestionAgerer.Count > 0)
        {
            ChargementEnJeu.lancerQuestion(listQuestionAgerer[0]);
        }
        else
        {
            dialog.Open("Il n'y a pas de question à moderer",delegate { });
        }

    }

    public void clicQuitter()
    {
        // The static flags and queue are not reset when leaving.
        SceneControllerLauncher.loadByName("AccueilAdmin");
    }

}
