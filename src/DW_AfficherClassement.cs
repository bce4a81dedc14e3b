/*
 * Loads a challenge's participations from its database table and refreshes each participant's
 * score from its latest usage history. It then builds one score row per participant, sorted by
 * decreasing score. afficherClassement is a coroutine: it destroys old rows, shows a loading
 * popup, waits for the read and parses the JSON, and a failure opens a retry dialog instead. While
 * building rows it records the current establishment's rank and score.
 * recupClassementEtablissementActuel and recupScoreEtablissementActuel expose these once the
 * coroutine has finished. The lock and export buttons appear only in moderation or for a group
 * admin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DW_AfficherClassement : MonoBehaviour
{
    /// <summary>
    /// Row objects created by the previous display; destroyed at the start of the next one.
    /// </summary>
    private List<GameObject> listAfficheurScore = new List<GameObject>();
    /// <summary>
    /// Public so the CSV export can read the order of the last completed display.
    /// </summary>
    public List<ParticipantDefi> listParticipantDecroissant = new List<ParticipantDefi>();
    public GameObject ensembleVisible;
    /// <summary>
    /// Inactive template row; clones are parented under supportEtablissementScore.
    /// </summary>
    public GameObject affichageurEtablissementScore;
    public GameObject supportEtablissementScore;
    public GameObject boutonVerrouillerDefit;
    public GameObject boutonGenererExcel;
    /// <summary>
    /// Stays 0 when the current establishment is not among the participants or loading failed.
    /// </summary>
    private int classementEtablissementActuel;
    private int scoreEtablissementActuel;
    public PopupChargement popupChargement;
    public DialogueModaleLauncher dialog;
    // Start is called before the first frame update
    void Start()
    {
        ensembleVisible.SetActive(false);
        affichageurEtablissementScore.SetActive(false);
        
        if(InfoGeneral.enModeration || AG_AccueilAdminGroupement.adminGroupementEnCours)
        {
            boutonVerrouillerDefit.SetActive(true);
            boutonGenererExcel.SetActive(true);
        }
        else
        {
            boutonVerrouillerDefit.SetActive(false);
            boutonGenererExcel.SetActive(false);
        }

        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public IEnumerator afficherClassement(DefiPelradex inDefi)
    {
        List<ListDerniereUtilisation> localListListDerniereUtilisation = null;
        bool erreurChargement = false;
        nettoyageAfficheur();
        popupChargement.Open();
        // Waits one frame so the popup is drawn before the read starts.
        yield return null;
        LectureBDD localLectureTableDefi = this.gameObject.AddComponent<LectureBDD>();
        yield return StartCoroutine(localLectureTableDefi.lancerLecture(inDefi.nomTableBDD));
        try
        {
            localListListDerniereUtilisation = FonctionGeneral.recupListObjetApartirJson<ListDerniereUtilisation>(localLectureTableDefi.recupTableauJson());
            // Indexing element 0 throws on an empty list, which the catch turns into a loading
            // error, so an empty table also leads to the retry dialog.
            FonctionDebug.Log("premier element list " + localListListDerniereUtilisation[0].idEtablissement.ToString());
        }
        catch(System.Exception ex)
        {
            erreurChargement = true;
            FonctionDebug.Log(ex.ToString());
        }
        if(!erreurChargement && localListListDerniereUtilisation != null)
        {
            for(int p = 0; p < inDefi.listParticipant.Count; p++)
            {
                ListDerniereUtilisation localDernierHistorique = ListDerniereUtilisation.recupListDerniereUtilisationVsIdEtablissement(inDefi.listParticipant[p].idEtablissement, localListListDerniereUtilisation);
                if(localDernierHistorique != null)
                {
                    // Participants with no matching history entry keep their previous usages and
                    // score.
                    inDefi.listParticipant[p].modifParticipantAvecHistorique(localDernierHistorique, DefiPelradex.defiEnCours);
                }
            }
        }
        

        if(!erreurChargement && localListListDerniereUtilisation != null)
        {
            ensembleVisible.SetActive(true);
            classementEtablissementActuel = 0;
            scoreEtablissementActuel = 0;
            // Builds a new sorted list; the row index p then gives rank p+1, so the first row is
            // rank 1.
            listParticipantDecroissant = ParticipantDefi.recupListParticipantOrdreDecroissant(inDefi.listParticipant);
            
            for (int p = 0; p < listParticipantDecroissant.Count; p++)
            {
                GameObject localApercuScore = Instantiate(affichageurEtablissementScore, supportEtablissementScore.transform);
                localApercuScore.SetActive(true);
                localApercuScore.GetComponent<DW_AfficheurParticipantScore>().init(listParticipantDecroissant[p], p+1);
                listAfficheurScore.Add(localApercuScore);
                // Example: if the current establishment is third in the sorted list, its rank
                // becomes 3 and its score is that participant's scoreTotal.
                if(Etablissement.etablissementActuel != null && Etablissement.etablissementActuel.ID == listParticipantDecroissant[p].idEtablissement)
                {
                    classementEtablissementActuel = p + 1;
                    scoreEtablissementActuel = listParticipantDecroissant[p].scoreTotal;
                }
            }
        } else
        {
            // Retry reruns this coroutine with the same challenge; cancel returns to the toolbox
            // home scene.
            dialog.Open("Erreur de chargement des participations du défi...", () => { StartCoroutine(afficherClassement(inDefi)); }, "Réessayer", () => { SceneControllerLauncher.loadByName("ABO_AccueilBoiteOutil"); }, "Annuler");
        }


        // Reached in both branches, so the popup always closes.
        popupChargement.ClosePanel();
    }

    public int recupClassementEtablissementActuel()
    {
        return classementEtablissementActuel;
    }
    public int recupScoreEtablissementActuel()
    {
        return scoreEtablissementActuel;
    }

    private void nettoyageAfficheur()
    {
        for(int p = 0; p < listAfficheurScore.Count; p++)
        {
            Destroy(listAfficheurScore[p]);
        }
    }
}
