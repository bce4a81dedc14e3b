/*
 * Lists every question that passes estModererPublic and uses a given sound, and shows how many
 * there are. It does this only when AccesAppli.moderationOuMembreEquipePelradex() allows it. init
 * destroys the rows from the previous call and scans the shared static
 * QuestionEnLigne.listToutesLesQuestionsBDD. For each match, affichageQuestionDetail clones the
 * row template, then init resizes the grid cells. The detail panel stays hidden until
 * clicVoirTousLesContenusAvecCettePiste shows it, so only the count text is visible at first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class BS_AffichageToutesLesQuestions : MonoBehaviour
{
    public Text affichageNbUtilisation;
    public GameObject ensembleAffichageDetail;
    public GameObject afficheurQuestion;
    public GameObject supportAfficheurQuestion;
    public RectTransform rectTransformScrollSupport;
    public GridLayoutGroup gridLayoutGroupSupport;

    /// <summary>
    /// Rows created by the last init call, kept so the next init can destroy them before
    /// rebuilding.
    /// </summary>
    private List<GameObject> listAfficheur = new List<GameObject>();
    private DialogueModaleLauncher dialog;

    void Awake()
    {
        // The row template stays inactive so that only its clones appear in the grid.
        ensembleAffichageDetail.SetActive(false);
        afficheurQuestion.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public void init(DonneeSon inDonneeSon, DialogueModaleLauncher inDialog)
    {
        for (int i = 0; i < listAfficheur.Count; i++)
        {
            GameObject.Destroy(listAfficheur[i]);
        }
        listAfficheur.Clear();
        ensembleAffichageDetail.SetActive(false);

        dialog = inDialog;
        affichageNbUtilisation.text = "";
        int nbUtilisation = 0;
        int nbUtilisationTypeUsage = 0;

        // With an ID of -1 the scan is skipped, which leaves the count text empty and the grid
        // without rows.
        if (AccesAppli.moderationOuMembreEquipePelradex() && (inDonneeSon.ID != -1))
        {
            for (int i = 0; i < QuestionEnLigne.listToutesLesQuestionsBDD.Count; i++)
            {
                if (QuestionEnLigne.listToutesLesQuestionsBDD[i].estModererPublic() && DonneeSon.questionContientDonneeSon(inDonneeSon.ID, QuestionEnLigne.listToutesLesQuestionsBDD[i]))
                {
                    nbUtilisation++;

                    // Only the first entry of listTypeUsage is compared with the selected usage
                    // type. Example: 5 matches, 2 of them with the selected type first, give
                    // "Cette piste est utilisée dans 5 contenus. Dont 2 <nom>".
                    if ((InfoPCA.typeUsageSelectionne != null) && (QuestionEnLigne.listToutesLesQuestionsBDD[i].listTypeUsage[0] == InfoPCA.typeUsageSelectionne.ID))
                    {
                        nbUtilisationTypeUsage++;
                    }
                    affichageQuestionDetail(QuestionEnLigne.listToutesLesQuestionsBDD[i]);
                }
            }

            affichageNbUtilisation.text = "Cette piste est utilisée dans " + nbUtilisation + " contenus.";
            if (InfoPCA.typeUsageSelectionne != null)
            {
                affichageNbUtilisation.text += " Dont " + nbUtilisationTypeUsage + " " + InfoPCA.typeUsageSelectionne.nom;
            }
        }

        // Cell size is recomputed even when no row was added, passing 3 as the element count
        // argument.
        gridLayoutGroupSupport.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScrollSupport, gridLayoutGroupSupport, 3, false);
    }


    void affichageQuestionDetail(QuestionEnLigne inQuestion)
    {
        GameObject objTMP = Instantiate(afficheurQuestion, supportAfficheurQuestion.transform);
        objTMP.SetActive(true);
        objTMP.GetComponent<BS_AfficheurQuestion>().init(inQuestion, dialog);
        listAfficheur.Add(objTMP);
    }


    public void clicVoirTousLesContenusAvecCettePiste()
    {
        ensembleAffichageDetail.SetActive(true);
    }
}
