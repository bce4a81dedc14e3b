/*
 * Lists the sequences attached to the form being edited and guards the move to the final step.
 * Start reads those sequences by ID from the "sequences" table in a coroutine. It then
 * instantiates one Ef_AfficheurSequenceVisu prefab per ID under supportSequences, and each prefab
 * can remove its ID from InfoEF.formulaireEnEdition.listSequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Ef_Etape3 : MonoBehaviour
{
    public GameObject supportSequences;

    private LectureListBDD lectureListSequenceBDD;

    //--------------Monobehavior-----------------------
    // Awake is called when the script instance is being loaded
    void Awake()
    {
        lectureListSequenceBDD = gameObject.AddComponent<LectureListBDD>();
    }

    // Start is called before the first frame update
    void Start()
    {
        // With an empty ID list no read is started, and the container stays empty.
        if (InfoEF.formulaireEnEdition.listSequence.Count > 0)
        {
            StartCoroutine(lireSequenceEtAfficher());
        }
    }


    // Update is called once per frame
    void Update()
    {
        
    }
    //-------------------Bdd---------------

    IEnumerator lireSequenceEtAfficher()
    {
        yield return StartCoroutine(
               lectureListSequenceBDD.lancerLecture(
               "sequences",
               FonctionGeneral.convertirListIntEnListString(InfoEF.formulaireEnEdition.listSequence),
               false,""));
        // The JSON rows are turned into Sequence objects, which afficheListSequence then matches
        // back to IDs.
        afficheListSequence(FonctionGeneral.recupListObjetApartirJson<Sequence>(lectureListSequenceBDD.recupTableauJson()));
    }


    //------------------Aglo--------------------

    public void clicPasserEtapeSuivante()
    {
        // At least one sequence ID is required to reach Ef_EtapeFinal.
        if (InfoEF.formulaireEnEdition.listSequence.Count > 0)
        {
            SceneControllerLauncher.loadByName("Ef_EtapeFinal");
        }
        else
        {
            FonctionDebug.Log("Vous devez avoir minimum 1 sequence");
        }

    }

    public void clicAjouterSequence()
    {
        SceneControllerLauncher.loadByName("Ef_ChoixSequences");

    }
    //--------------affichage--------------------
    void afficheListSequence(List<Sequence> inListSequenceBDD)
    {
        // The display follows the order of the form's ID list, not the order the rows came back
        // in. An ID listed twice is shown twice.
        for (int i = 0; i < InfoEF.formulaireEnEdition.listSequence.Count; i++)
        {
            afficherSequence(Sequence.recupSequenceAvecId(InfoEF.formulaireEnEdition.listSequence[i], inListSequenceBDD));
        }

    }
    void afficherSequence(Sequence inSequence)
    {
        GameObject sequenceAffiche = Instantiate(Resources.Load("Ef_AfficheurSequenceVisu", typeof(GameObject))) as GameObject;
        sequenceAffiche.GetComponent<Ef_AfficheurSequenceVisu>().maj(inSequence);

        // SetParent keeps world scale by default, which would change the local scale under a
        // scaled container. Saving and restoring it keeps the prefab's own scale.
        Vector3 echelle = sequenceAffiche.transform.localScale;
        sequenceAffiche.transform.SetParent(supportSequences.transform);
        sequenceAffiche.transform.localScale = echelle;

    }
}
