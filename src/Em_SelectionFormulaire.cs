/*
 * Reads every formulaire_jeu record when the scene starts and adds one Em_AfficheurFormulaire
 * prefab per JSON entry under supportFormulaire. Retour goes back to Em_EditModule.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Em_SelectionFormulaire : MonoBehaviour
{
    public GameObject supportFormulaire;

    private LectureBDD lectureFormulaireBDD;

    private void Awake()
    {
        lectureFormulaireBDD = gameObject.AddComponent<LectureBDD>() as LectureBDD;
    }

    private void Start()
    {
        StartCoroutine(LectureFormulaire());
    }

    private void Update()
    {
    }

    private IEnumerator LectureFormulaire()
    {
        // Waiting for lancerLecture to finish makes sure recupTableauJson returns the complete
        // result.
        yield return StartCoroutine(lectureFormulaireBDD.lancerLecture("formulaire_jeu", false, ""));
        afficherToutFormulaire(lectureFormulaireBDD.recupTableauJson());
    }

    public void clicRetour()
    {
        SceneControllerLauncher.loadByName("Em_EditModule");
    }

    private void afficherToutFormulaire(string[] inTableauJson)
    {
        for (int i = 0; i < inTableauJson.Length; i++)
        {
            afficherFormulaire(inTableauJson[i]);
        }
    }

    private void afficherFormulaire(string inJson)
    {
        GameObject nouveauFormulaire = Instantiate(Resources.Load("Em_AfficheurFormulaire", typeof(GameObject)) as GameObject);
        nouveauFormulaire.GetComponent<Em_AfficheurFormulaire>().majFormulaire(JsonUtility.FromJson<FormulaireJeu>(inJson));
        // The prefab is created without a parent. SetParent then keeps its world scale, which can
        // change its local scale, so the local scale is saved here and restored after reparenting.
        Vector3 tmp = nouveauFormulaire.transform.localScale;
        nouveauFormulaire.transform.SetParent(supportFormulaire.transform);
        nouveauFormulaire.transform.localScale = tmp;
    }

    private bool verifTypes(GameObject[] inObjetSaisiType)
    {
        for (int i = 0; i < inObjetSaisiType.Length; i++)
        {
            if (inObjetSaisiType[i].GetComponent<Toggle>().isOn)
                return true;
        }
        return false;
    }
}
