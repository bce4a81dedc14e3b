/*
 * Fills a dropdown with the animation types read from the type_animation table and switches to the
 * editing scene for the selected type or a new one. Awake creates the LectureBDD reader, and the
 * coroutine started in Start waits for its read to finish before the rows are used. Every JSON row
 * is parsed into a TypeAnimation, appended to the preloaded list, and its name added to the
 * options in the same order. The type to edit reaches the editor through
 * InfoOM.typeAnimationEnEdition.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OM_ChoixTypeAnimation : MonoBehaviour
{
    public Dropdown dropdownTypeAnimation;

    LectureBDD lectureBDDTypeAnimation;

    private void Awake()
    {
        lectureBDDTypeAnimation = this.gameObject.AddComponent<LectureBDD>();
    }

    void Start()
    {
        StartCoroutine(lectureEnsembleTypeAnimation());
    }

    void Update()
    {
        
    }
    IEnumerator lectureEnsembleTypeAnimation()
    {
        yield return StartCoroutine(lectureBDDTypeAnimation.lancerLecture("type_animation", false, ""));
        // Runs only after lancerLecture has completed, so recupTableauJson returns the finished
        // result.
        afficherToutTypeAnimation(lectureBDDTypeAnimation.recupTableauJson());
    }

    void afficherToutTypeAnimation(string[] inTableauJson)
    {
        List<string> listNomTypeAnimation = new List<string>();
        for (int i = 0; i < inTableauJson.Length; i++)
        {
            afficherTypeAnimation(inTableauJson[i], listNomTypeAnimation);
        }
        //on remplie la dropdownlist des typeAnimation:
        dropdownTypeAnimation.ClearOptions();
        // Clearing first removes any options left in the dropdown before the names read here are
        // added.
        dropdownTypeAnimation.AddOptions(listNomTypeAnimation);

        //on s'initialise sur le premier type de la liste:
        InfoOM.typeAnimationEnEdition=TypeAnimation.recupTypeAnimationPrecharge(dropdownTypeAnimation.value);
    }

    void afficherTypeAnimation(string inJson, List<string> listOption)
    {
        TypeAnimation localTypeAnimation = JsonUtility.FromJson<TypeAnimation>(inJson);
        TypeAnimation.ajoutTypeAnimationPrecharge(localTypeAnimation);
        listOption.Add(localTypeAnimation.nom);
    }

    

    public void clicEditerTypeAnimation()
    {
        // The dropdown index is used directly on TypeAnimation.listPreCharge, which matches
        // because afficherTypeAnimation fills both in the same order.
        InfoOM.typeAnimationEnEdition = TypeAnimation.listPreCharge[dropdownTypeAnimation.value];
        SceneControllerLauncher.loadByName("OM_EditerTypeAnimation");
    }
    public void clicNouveauTypeAnimation()
    {
        InfoOM.typeAnimationEnEdition = new TypeAnimation();
        SceneControllerLauncher.loadByName("OM_EditerTypeAnimation");
    }
    public void clicRetour()
    {
        SceneControllerLauncher.loadByName("AccueilAdmin");
    }

   

}
