/*
 * Reads every gazette from the "gazette" table when the scene starts and stores them in the shared
 * static Gazette.listPreCharge, which other scenes can then look up by ID. It then clones the
 * hidden template afficheurGazette under the support container, one clone for each gazette whose
 * active and public flags match the two toggles. Clones are kept in listObjetAfficheur so each
 * refresh destroys the previous ones first. Creating a gazette puts a fresh Gazette in the
 * editor's static slot before switching scenes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Ef_ChoixGazette : MonoBehaviour
{
    public GameObject afficheurGazette;
    public GameObject supportAfficheurGazette;
    public Toggle choixPublic;
    public Toggle choixActif;
    List<GameObject> listObjetAfficheur = new List<GameObject>();


    private LectureBDD lectureBDD;

    private void Awake()
    {
        // The template stays hidden so only its clones show in the list.
        afficheurGazette.SetActive(false);
    }
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(LectureEtAfficheGazette());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator LectureEtAfficheGazette()
    {
        Gazette.listPreCharge.Clear();
        // A new reader component is added to this object each time this coroutine runs.
        lectureBDD = gameObject.AddComponent<LectureBDD>();
        yield return StartCoroutine(lectureBDD.lancerLecture("gazette", false, ""));
        // The parsed list replaces the cleared cache, so the count logged next is this read's
        // result only.
        Gazette.listPreCharge = FonctionGeneral.recupListObjetApartirJson<Gazette>(lectureBDD.recupTableauJson());
        FonctionDebug.Log(Gazette.listPreCharge.Count.ToString() + " Gazette trouvees");
        clicAfficherToutesGazettes();
    }

    public void clicQuitter()
    {
        SceneControllerLauncher.loadByName("AccueilAdmin");
    }

    public void clicCreerGazette()
    {
        // A new Gazette has ID -1, which the editor treats as a gazette that was never saved.
        Ef_EditerGazette.gazetteEnEdition = new Gazette();
        SceneControllerLauncher.loadByName("Ef_EditerGazette"); 
    }

    public void clicAfficherToutesGazettes()
    {
        // Old rows are destroyed before rebuilding; without this each toggle change would stack
        // duplicate rows.
        for(int pointeur = 0; pointeur < listObjetAfficheur.Count; pointeur++)
        {
            Destroy(listObjetAfficheur[pointeur]);
        }
        listObjetAfficheur.Clear();
        for (int pointeur = 0; pointeur < Gazette.listPreCharge.Count; pointeur++)
        {
            // Both flags must equal their toggles exactly, so with both toggles off only inactive,
            // non-public gazettes are shown.
            if(Gazette.listPreCharge[pointeur].estActif == choixActif.isOn && Gazette.listPreCharge[pointeur].estPublic == choixPublic.isOn)
            {
                afficherGazette(Gazette.listPreCharge[pointeur]);
            }
        }
    }

    void afficherGazette(Gazette inGazette)
    {
        GameObject inObjetText = Instantiate(afficheurGazette, supportAfficheurGazette.transform);
        inObjetText.SetActive(true);
        inObjetText.GetComponent<Ef_AfficheurGazetteEdition>().maj(inGazette);
        listObjetAfficheur.Add(inObjetText);
    }
}
