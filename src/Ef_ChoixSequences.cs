using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//Script du panel "choix sequences"
public class Ef_ChoixSequences : MonoBehaviour
{
    /*
     * = scène CHOIX_SEQUENCES
     * Charge la liste des séquences de la base de donnée pour les afficher.
     * Annuler la création d'une nouvelle séquence
     * Charge l'écran Ef_EditeurSequenceDebut afin de créer une séquence de zero
     * */

    public GameObject supportSequences;
    private LectureBDD lectureSequenceBDD;

    public DialogueModaleLauncher dialog;
    //-----------------Monobehavior------------------
    //Awake is called when the script instance is being loaded
    void Awake()
    {
        // The reader is added at runtime, so the scene needs no extra component set up in the
        // editor.
        lectureSequenceBDD = gameObject.AddComponent<LectureBDD>();

    }
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(LectureSequence());
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    //---------------------BDD-----------------
    IEnumerator LectureSequence()
    {
        // Reads every sequence in the table, with no ID filter, unlike step 3.
        yield return StartCoroutine(
               lectureSequenceBDD.lancerLecture(
               "sequences",
               false,""));
        // One row is created per JSON string, in the order returned.
        afficherToutesSequences(lectureSequenceBDD.recupTableauJson());
    }
    //--------------------Aglo------------------
    public void clicAnnulerAjoutSequence()
    {
        SceneControllerLauncher.loadByName("Ef_Etape3");

    }
    public void clicCreerNouvelleSequence()
    {

        // Two distinct objects, so the base and the edited copy never share state. The base image
        // link is passed along with the new one at upload time.
        InfoEF.sequenceBase = new Sequence();
        InfoEF.sequenceEnEdition = new Sequence();

        SceneControllerLauncher.loadByName("Ef_EditeurSequenceDebut");






    }
    //---------------Affichage-----------------
    void afficherToutesSequences(string[] inTableauJson)
    {

        for (int i = 0; i < inTableauJson.Length; i++)
        {
            
            afficherSequence(inTableauJson[i]);
        }

    }
    void afficherSequence(string inJsonSequence)
    {
        GameObject sequenceAffiche = Instantiate(Resources.Load("Ef_AfficheurSequenceEdition", typeof(GameObject))) as GameObject;
        // Each row gets this scene's dialog for the modify or duplicate choice.
        sequenceAffiche.GetComponent<Ef_AfficheurSequenceEdition>().maj(JsonUtility.FromJson<Sequence>(inJsonSequence),dialog);

        Vector3 echelle = sequenceAffiche.transform.localScale;
        sequenceAffiche.transform.SetParent(supportSequences.transform);
        sequenceAffiche.transform.localScale = echelle;

    }
}
