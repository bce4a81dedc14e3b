/*
 * Lists the promo codes read from the code_promo table in a dropdown and opens the editing scene
 * for the chosen code or a new one. Awake adds the LectureBDD reader that the coroutine started in
 * Start waits on. Each returned JSON row is parsed into a CodePromo, which is added to the
 * preloaded list while its name goes into the options, in the same order. The code to edit is
 * handed to the next scene through InfoOM.CodePromoEnEdition.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OM_ChoixCodePromo : MonoBehaviour
{
    public Dropdown dropdownCodePromo;

    LectureBDD lectureBDDCodePromo;

    private void Awake()
    {
        lectureBDDCodePromo = this.gameObject.AddComponent<LectureBDD>();
    }

    void Start()
    {
        StartCoroutine(lectureEnsembleCodePromo());
    }

    void Update()
    {
        
    }
    IEnumerator lectureEnsembleCodePromo()
    {
        yield return StartCoroutine(lectureBDDCodePromo.lancerLecture("code_promo", false, ""));
        // Runs only after the read coroutine has finished, so the array holds the whole result.
        afficherToutCodePromo(lectureBDDCodePromo.recupTableauJson());
    }

    void afficherToutCodePromo(string[] inTableauJson)
    {
        List<string> listNomCodePromo = new List<string>();
        for (int i = 0; i < inTableauJson.Length; i++)
        {
            afficherCodePromo(inTableauJson[i], listNomCodePromo);
        }
        //on remplie la dropdownlist des codePromo:
        dropdownCodePromo.ClearOptions();
        dropdownCodePromo.AddOptions(listNomCodePromo);

        //on s'initialise sur le premier code de la liste:
        InfoOM.CodePromoEnEdition=CodePromo.recupCodePromoPrecharge(dropdownCodePromo.value);
    }

    void afficherCodePromo(string inJson, List<string> listOption)
    {
        CodePromo localCodePromo = JsonUtility.FromJson<CodePromo>(inJson);
        CodePromo.ajoutCodePromoPrecharge(localCodePromo);
        listOption.Add(localCodePromo.nom);
    }

    

    public void clicEditerCodePromo()
    {
        // The dropdown index addresses CodePromo.listPreCharge directly, which relies on
        // afficherCodePromo filling that list and the options in the same order.
        InfoOM.CodePromoEnEdition = CodePromo.listPreCharge[dropdownCodePromo.value];
        SceneControllerLauncher.loadByName("OM_EditerCodePromo");
    }
    public void clicNouveauCodePromo()
    {
        InfoOM.CodePromoEnEdition = new CodePromo();
        SceneControllerLauncher.loadByName("OM_EditerCodePromo");
    }
    public void clicRetour()
    {
        SceneControllerLauncher.loadByName("AccueilAdmin");
    }

   

}
