/*
 * Lists every graphic version read from the nouvelle_version_graphique table and offers a way to
 * create a new one. Start runs a coroutine that reads the table, parses the JSON rows into the
 * static VersionGraphique.listPreCharge, then clones the hidden template row under
 * supportVgraphique once per version. Each clone gets its data through maj.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;



public class Ef_ChoixVgraphique : MonoBehaviour
{
    public GameObject afficheurVersionGraphique;
    public GameObject supportVgraphique;
    LectureBDD lectureBDD;

    void Awake()
    {
        // The template stays hidden, and only its instantiated copies are shown.
        afficheurVersionGraphique.SetActive(false);
    }

    void Start()
    {
        StartCoroutine(LectureEtAfficheVGraphique());
    }

    void Update()
    {

    }

    IEnumerator LectureEtAfficheVGraphique()
    {
        VersionGraphique.listPreCharge.Clear();
        lectureBDD = gameObject.AddComponent<LectureBDD>();
        // The rows are parsed only after the read coroutine has finished.
        yield return StartCoroutine(lectureBDD.lancerLecture("nouvelle_version_graphique", false, ""));
        VersionGraphique.listPreCharge = FonctionGeneral.recupListObjetApartirJson<VersionGraphique>(lectureBDD.recupTableauJson());

        FonctionDebug.Log(VersionGraphique.listPreCharge.Count.ToString() + " versions graphiques trouvees");
        afficherToutesVgraphique();
    }

    public void clicQuitter()
    {
        SceneControllerLauncher.loadByName("AccueilAdmin");
    }

    public void clicCreerVersionGraphique()
    {
        // Both InfoEF fields get fresh empty versions, so the editor opens blank.
        InfoEF.vgraphiqueEnEdition = new VersionGraphique();
        InfoEF.vgraphiqueBase = new VersionGraphique();
        SceneControllerLauncher.loadByName("Ef_EditeurVersionGraphique");
    }

    void afficherToutesVgraphique()
    {
        for (int i = 0; i < VersionGraphique.listPreCharge.Count; i++)
        {
            afficherVgraphique(VersionGraphique.listPreCharge[i]);
        }
    }

    void afficherVgraphique(VersionGraphique inVersionGraphique)
    {
        GameObject afficheur = Instantiate(afficheurVersionGraphique, supportVgraphique.transform);
        afficheur.SetActive(true);
        afficheur.GetComponent<Ef_AfficheurVgraphiqueEdition>().maj(inVersionGraphique);
    }
}
