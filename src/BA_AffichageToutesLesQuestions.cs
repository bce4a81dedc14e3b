/*
 * Shows every moderated public question that uses a given image, with a usage count, for
 * moderation or team users. init loads the shared question list once if it is empty, destroys
 * earlier displays, then clones a hidden template for each matching question and finally resizes
 * the grid cells. The detail panel stays hidden until clicVoirTousLesContenus.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BA_AffichageToutesLesQuestions : MonoBehaviour
{
    public Text affichageNbUtilisation;

    public GameObject ensembleAffichageDetail;
    public GameObject afficheurQuestion;
    public GameObject supportAfficheurQuestion;

    public RectTransform rectTransformScrollSupport;
    public GridLayoutGroup gridLayoutGroupSupport;

    private DialogueModaleLauncher dialog; 

    /// <summary>
    /// Clones made by affichageQuestionDetail; init destroys them before each new listing.
    /// </summary>
    private List<GameObject> listAfficheur = new List<GameObject>();

    void Awake()
    {
        // The template is only cloned, never shown itself, and the panel waits for
        // clicVoirTousLesContenus.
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

    public IEnumerator init(DonneeImage inDonneeImage, DialogueModaleLauncher inDialog)
    {
        // The shared list is loaded only when empty, so later calls reuse it; each load adds
        // another LectureBDD component to this object.
        if (AccesAppli.moderationOuMembreEquipePelradex() && QuestionEnLigne.listToutesLesQuestionsBDD.Count == 0)
        {
            LectureBDD _scriptLecture = gameObject.AddComponent<LectureBDD>();
            yield return StartCoroutine(_scriptLecture.lectureToutesQuestionsBDDpourModeration(null));
        }

        for (int i = 0; i < listAfficheur.Count; i++)
        {
            Destroy(listAfficheur[i]);
        }
        listAfficheur.Clear();

        ensembleAffichageDetail.SetActive(false);

        dialog = inDialog;
        affichageNbUtilisation.text = "";

        int _cptGeneral = 0;
        int _cptTypeUsage = 0;

        // For other users, or an image with ID -1, no counts or displays are made; the text stays
        // empty and only the resize below runs.
        if (AccesAppli.moderationOuMembreEquipePelradex() && inDonneeImage.ID != -1)
        {
            
            for (int i = 0; i < QuestionEnLigne.listToutesLesQuestionsBDD.Count; i++)
            {
                if(QuestionEnLigne.listToutesLesQuestionsBDD[i].estModererPublic())
                {
                    if (DonneeImage.questionContientDonnee(inDonneeImage.ID, QuestionEnLigne.listToutesLesQuestionsBDD[i]))
                    {
                        _cptGeneral++;
                        // The second count looks only at the first type usage of each question.
                        if (InfoPCA.typeUsageSelectionne != null && QuestionEnLigne.listToutesLesQuestionsBDD[i].listTypeUsage[0] == InfoPCA.typeUsageSelectionne.ID)
                        {
                            _cptTypeUsage++;
                        }
                        affichageQuestionDetail(QuestionEnLigne.listToutesLesQuestionsBDD[i]);


                    }
                }
               
            }
            
            // Example: 7 matches, 2 of them for the selected usage, gives "...dans 7 contenus."
            // followed by " Dont 2 " and that usage's name.
            affichageNbUtilisation.text = "Cette image est utilisée dans " + _cptGeneral.ToString() + " contenus.";
            if(InfoPCA.typeUsageSelectionne != null)
            {
                affichageNbUtilisation.text += " Dont " + _cptTypeUsage.ToString() + " " + InfoPCA.typeUsageSelectionne.nom; 
            }
        }

       

        // Cell size is recomputed on every call, even when nothing matched.
        gridLayoutGroupSupport.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScrollSupport, gridLayoutGroupSupport, 3, false);
    }






    private void affichageQuestionDetail(QuestionEnLigne inQuestion)
    {
        GameObject _afficheur = Instantiate(afficheurQuestion, supportAfficheurQuestion.transform);
        _afficheur.SetActive(true);

        _afficheur.GetComponent<BS_AfficheurQuestion>().init(inQuestion, dialog);

        listAfficheur.Add(_afficheur);

    }

    




    public void clicVoirTousLesContenus()
    {
        ensembleAffichageDetail.SetActive(true);
    }
}
