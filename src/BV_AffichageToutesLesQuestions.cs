/*
 * Shows how many published contents use a given video and lists them as rows in a detail panel
 * that opens only on request. init is a coroutine: for accounts passing
 * AccesAppli.moderationOuMembreEquipePelradex it downloads every question once into the static
 * QuestionEnLigne.listToutesLesQuestionsBDD, then clears earlier rows, counts matches and builds
 * one row per match from a hidden template.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class BV_AffichageToutesLesQuestions : MonoBehaviour
{
    public Text affichageNbUtilisation;
    public GameObject ensembleAffichageDetail;
    public GameObject afficheurQuestion;
    public GameObject supportAfficheurQuestion;
    public RectTransform rectTransformScrollSupport;
    public GridLayoutGroup gridLayoutGroupSupport;

    List<GameObject> listAfficheur=new List<GameObject>();

    DialogueModaleLauncher dialog;

    void Awake()
    {
        ensembleAffichageDetail.SetActive(false);
        afficheurQuestion.SetActive(false);
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public IEnumerator init(DonneeVideo inDonneeVideo, DialogueModaleLauncher inDialog)
    {
        if(AccesAppli.moderationOuMembreEquipePelradex())
        {
            // The download runs only while the shared list is empty, so later calls reuse it.
            if (QuestionEnLigne.listToutesLesQuestionsBDD.Count == 0)//Si c'est le première foit on telecharge toutes les questions dans la BDD
            {
                LectureBDD lectureQuestionEnLigne = this.gameObject.AddComponent<LectureBDD>();
                yield return StartCoroutine(lectureQuestionEnLigne.lectureToutesQuestionsBDDpourModeration(null));
            }
        }

        // Rows from the previous video are destroyed first and the detail panel is closed again.
        for (int i = 0; i < listAfficheur.Count; i++)
        {
            Destroy(listAfficheur[i]);
        }
        listAfficheur.Clear();
        ensembleAffichageDetail.SetActive(false);
        dialog = inDialog;
        affichageNbUtilisation.text ="";
        int nbQuestionAvecDonnee = 0;
        int nbQuestionAvecDonnePourSelection=0;
        // A video ID of -1 skips counting and leaves the count text empty.
        if (AccesAppli.moderationOuMembreEquipePelradex()&& inDonneeVideo.ID != -1)
        {
            for (int i = 0; i < QuestionEnLigne.listToutesLesQuestionsBDD.Count; i++)
            {
                // Only questions passing estModererPublic that contain the video's ID are counted
                // and shown.
                if (QuestionEnLigne.listToutesLesQuestionsBDD[i].estModererPublic()&& DonneeVideo.questionContientDonnee(inDonneeVideo.ID, QuestionEnLigne.listToutesLesQuestionsBDD[i]))
                {
                    nbQuestionAvecDonnee++;
                    if (InfoPCA.typeUsageSelectionne != null)
                    {
                        // The sub-count compares only the first usage type of each question with
                        // the selected one.
                        if(QuestionEnLigne.listToutesLesQuestionsBDD[i].listTypeUsage[0]== InfoPCA.typeUsageSelectionne.ID)
                        {
                            nbQuestionAvecDonnePourSelection++;
                        }
                    }
                    affichageQuestionDetail(QuestionEnLigne.listToutesLesQuestionsBDD[i]);
                }
            }
            // Example: 4 matching questions, 1 of them of a selected type named Quiz, give "Cette
            // vidéo est utilisée dans 4 contenus. Dont 1 Quiz".
            affichageNbUtilisation.text = "Cette vidéo est utilisée dans " + nbQuestionAvecDonnee.ToString() + " contenus.";
            if (InfoPCA.typeUsageSelectionne != null)
            {
                affichageNbUtilisation.text += " Dont " + nbQuestionAvecDonnePourSelection.ToString() + " "+ InfoPCA.typeUsageSelectionne.nom;
            }
        }
        // Cells are resized after the rows are added, passing 3 to the sizing helper.
        gridLayoutGroupSupport.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScrollSupport, gridLayoutGroupSupport, 3);

    }

    void affichageQuestionDetail(QuestionEnLigne inQuestion)
    {
        GameObject nouveauAffichageElement;
        nouveauAffichageElement = Instantiate<GameObject>(afficheurQuestion, supportAfficheurQuestion.transform);
        nouveauAffichageElement.SetActive(true);
        nouveauAffichageElement.GetComponent<BS_AfficheurQuestion>().init(inQuestion, dialog);
        listAfficheur.Add(nouveauAffichageElement);
    }

    public void clicVoirTousLesContenus()
    {
        ensembleAffichageDetail.SetActive(true);
    }

}
