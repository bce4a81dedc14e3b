/*
 * Gets a FormulaireJeu by id, taking it from the preloaded cache when present and otherwise
 * reading it from the formulaire_jeu table through a LectureListBDD component added in Awake, then
 * adding it to the cache. A caller yields on lireFormulaireAvecImage and then takes the result
 * from recupFormulaire.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LectureFormulaireBDD : MonoBehaviour
{
    private LectureListBDD          lectureFormulaire;
    private FormulaireJeu           formulaire;
    private Sprite                  image;

    /// <summary>
    /// The reader component must exist before lireFormulaireAvecImage runs, and Awake runs before
    /// any coroutine can be started on this object.
    /// </summary>
    private void Awake(){
        lectureFormulaire = gameObject.AddComponent<LectureListBDD>();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update(){
        
    }
    

    public IEnumerator lireFormulaireAvecImage(int inIdFormulaire)
    {
        formulaire = FormulaireJeu.recupFormulairePrecharge(inIdFormulaire);
        if(FormulaireJeu.recupFormulairePrecharge(inIdFormulaire) == null)
        {
            // The single id is passed as the list text expected by LectureListBDD.
            yield return StartCoroutine(lectureFormulaire.lancerLecture("formulaire_jeu", inIdFormulaire.ToString(), false));
            // Only the first decoded record is kept, and it is stored in the cache so later calls
            // skip the request.
            formulaire = FonctionGeneral.recupListObjetApartirJson<FormulaireJeu>(lectureFormulaire.recupTableauJson())[0];
            FormulaireJeu.ajoutNewFormulaire(formulaire);
        }
    }

    public FormulaireJeu recupFormulaire(){
        return formulaire;
    }
}
