/*
 * Builds one row of the usage-type chooser. init counts the questions in
 * QuestionEnLigne.listToutesLesQuestionsBDD that estCeQueDansTypeUsageEtCultureG accepts for the
 * type, splits them by statusCG, and writes the totals into its Text fields. A click publishes
 * both TypeUsage objects through OM_RefonteQuestion's static fields and asks the owning
 * OM_RefonteQuestion to show this row's figures, which it reads back from these fields. init must
 * run before any click, because clicSurTypeUsage uses the references it stores.
 */
using UnityEngine;
using UnityEngine.UI;

public class OM_AfficheurTypeUsageRefonteQuestion : MonoBehaviour
{

    public Text affichageNomTypeUsage;
    public Text affichageNombreQuestionEnAttenteVerifTri;
    public Text affichageNombreQuestionEnAttenteModerationTexte;
    /// <summary>
    /// Kept as a public int rather than a Text because OM_RefonteQuestion reads the number
    /// directly.
    /// </summary>
    public int nombreQuestionDeCoteCarChiante = 0;
    public Text affichageNombreQuestionDejaDansCultureG;
    public Text affichageNombreQuestionExclus;

    OM_RefonteQuestion scriptRefonteQuestion;
    TypeUsage typeUsageArefondre;
    TypeUsage typeUsageExclus ;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void init(TypeUsage inTypeUsageArefondre, TypeUsage inTypeUsageExclus, OM_RefonteQuestion inScriptRefonteQuestion)
    {
        scriptRefonteQuestion = inScriptRefonteQuestion;
        affichageNomTypeUsage.text = inTypeUsageArefondre.nom;
        typeUsageArefondre = inTypeUsageArefondre;
        typeUsageExclus = inTypeUsageExclus;

        int nbDejaDansCG = 0;
        int nbEnAttenteModeration = 0;
        int nbActif = 0;
        // Reset so that a second init does not add to an earlier count.
        nombreQuestionDeCoteCarChiante = 0;
        
        for(int i = 0; i < QuestionEnLigne.listToutesLesQuestionsBDD.Count; i++)
        {
            if (QuestionEnLigne.listToutesLesQuestionsBDD[i].estCeQueDansTypeUsageEtCultureG(inTypeUsageArefondre.ID))
            {
                nbActif++;
                if (QuestionEnLigne.listToutesLesQuestionsBDD[i].statusCG == QuestionEnLigne.STATUS_CG_OK)
                {
                    nbDejaDansCG++;
                    FonctionDebug.Log("Question " + QuestionEnLigne.listToutesLesQuestionsBDD[i].ID.ToString() + " deja dans CG !");
                }
                else if (QuestionEnLigne.listToutesLesQuestionsBDD[i].statusCG == QuestionEnLigne.STATUS_CG_A_MODERER)
                {
                    nbEnAttenteModeration++;
                }
                else if(QuestionEnLigne.listToutesLesQuestionsBDD[i].statusCG == QuestionEnLigne.STATUS_CG_CHIANTE)
                {
                    nombreQuestionDeCoteCarChiante++;
                }
            }
        }



        // This figure is the length of the exclusion type's lienQuestion list, not a count over
        // the question list.
        affichageNombreQuestionExclus.text = inTypeUsageExclus.lienQuestion.Count.ToString();
        // Pending verification is derived by subtraction: active minus already OK minus awaiting
        // moderation. Set-aside and any other statuses stay included. For example, 50 active, 20
        // OK, 5 to moderate and 3 set aside shows 25.
        affichageNombreQuestionEnAttenteVerifTri.text = (nbActif - nbDejaDansCG - nbEnAttenteModeration).ToString();
        affichageNombreQuestionEnAttenteModerationTexte.text = nbEnAttenteModeration.ToString();
        affichageNombreQuestionDejaDansCultureG.text = nbDejaDansCG.ToString();

    }

    public void clicSurTypeUsage()
    {
        // OM_RefonteQuestion's click handlers later read typeUsageChoisi.ID from here.
        OM_RefonteQuestion.typeUsageChoisi = typeUsageArefondre;
        OM_RefonteQuestion.typeUsageHorsCulutureG = typeUsageExclus;
        scriptRefonteQuestion.afficherTypeUsageChoisi(this);
    }


}
