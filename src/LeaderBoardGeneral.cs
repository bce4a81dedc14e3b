/*
 * Builds the general leaderboard by cloning a hidden row template once per team in
 * Equipe.listEquipe, in list order. It finds the highest score first and gives it to every row,
 * then sizes the grid cells to the row count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LeaderBoardGeneral : MonoBehaviour
{
    public AfficheurLeaderBoardGeneral afficheurEquipe;
    public GameObject supportAfficheurEquipe;
    public RectTransform rectTransformScrollListeEquipe;
    public GridLayoutGroup gridLayoutGroupListEquipe;
    private List<GameObject> listEquipeAffiche = new List<GameObject>();

    void Awake()
    {
        // The template stays hidden and is only a source for clones, each activated after
        // Instantiate.
        afficheurEquipe.gameObject.SetActive(false);
    }

    void Start()
    {
        StartCoroutine(afficherScore());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator afficherScore()
    {
        // Rows from an earlier pass are destroyed so a new pass does not stack duplicates.
        for (int i = 0;i < listEquipeAffiche.Count; i++)
        {
            Destroy(listEquipeAffiche[i]);
        }
        listEquipeAffiche.Clear();
        // Starts at 0, so if every score is 0 or below, no row is flagged as best.
        int scoreMax = 0;
        for (int i = 0; i < Equipe.listEquipe.Count; i++)
        {
            if (Equipe.listEquipe[i].score > scoreMax)
            {
                scoreMax = Equipe.listEquipe[i].score;
            }
        }
        for (int i = 0; i < Equipe.listEquipe.Count; i++)
        {
            GameObject objetAfficheur = Instantiate(afficheurEquipe.gameObject, supportAfficheurEquipe.transform);
            objetAfficheur.SetActive(true);
            listEquipeAffiche.Add(objetAfficheur);
            objetAfficheur.GetComponent<AfficheurLeaderBoardGeneral>().init(Equipe.listEquipe[i], scoreMax);
        }
        gridLayoutGroupListEquipe.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScrollListeEquipe, gridLayoutGroupListEquipe, listEquipeAffiche.Count, true);
        // Ends at once, so all the work happens during Start.
        yield break;
    }

    public void clicRetour()
    {
        SceneControllerLauncher.loadPrevScene();
    }

    public static void clicVoirLeaderBoardGeneral()
    {
        // The current scene name is stored as the last scene before the leaderboard scene loads.
        SceneController.lastSceneName = SceneController.actualSceneName;
        SceneManager.LoadScene("LeaderBoardGeneral");
    }

}
