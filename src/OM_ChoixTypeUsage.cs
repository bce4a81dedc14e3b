/*
 * Loads every usage type from the type_usage table into InfoOM.listTypeUsage and into a dropdown.
 * The buttons then set the shared InfoOM.typeUsageEnEdition to the selected type, a copy of it or
 * a new one, and open the editor scene. The list and the dropdown options are filled in the same
 * order, so the dropdown value indexes the list directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OM_ChoixTypeUsage : MonoBehaviour
{
    public Dropdown dropdownTypeUsage;

    private LectureBDD lectureBDDTypeUsage;


    void Awake()
    {
        // Cleared on each load so list indices match the freshly built dropdown options.
        InfoOM.listTypeUsage.Clear();
        lectureBDDTypeUsage = gameObject.AddComponent<LectureBDD>();
    }

    void Start()
    {
        StartCoroutine(lectureEnsembleTypeUsage());
    }


    void Update()
    {
    }


    IEnumerator lectureEnsembleTypeUsage()
    {
        yield return StartCoroutine(lectureBDDTypeUsage.lancerLecture("type_usage", false, ""));
        afficherToutTypeUsage(lectureBDDTypeUsage.recupTableauJson());
    }

    private void afficherToutTypeUsage(string[] inTableauJson)
    {
        List<string> listDropadown = new List<string>();
        for (int i = 0; i < inTableauJson.Length; i++)
        {
            afficherTypeUsage(inTableauJson[i], listDropadown);
        }

        dropdownTypeUsage.ClearOptions();
        dropdownTypeUsage.AddOptions(listDropadown);
        // Preselects the type at the current dropdown value so editing works before any change of
        // selection.
        InfoOM.typeUsageEnEdition = InfoOM.listTypeUsage[dropdownTypeUsage.value];
    }

    private void afficherTypeUsage(string inJson, List<string> listOption)
    {
        TypeUsage localTypeUsage = JsonUtility.FromJson<TypeUsage>(inJson);
        InfoOM.listTypeUsage.Add(localTypeUsage);
        listOption.Add(localTypeUsage.nom);
    }

    public void clicEditerTypeUsage()
    {
        InfoOM.typeUsageEnEdition = InfoOM.listTypeUsage[dropdownTypeUsage.value];
        SceneControllerLauncher.loadByName("OM_EditerTypeUsage");
    }

    public void clicDupliquerTypeUsage()
    {
        // The copy gets ID -1 so it no longer carries the source record's ID when the editor saves
        // it.
        InfoOM.typeUsageEnEdition = FonctionGeneral.Clone<TypeUsage>(InfoOM.listTypeUsage[dropdownTypeUsage.value]);
        InfoOM.typeUsageEnEdition.ID = -1;
        SceneControllerLauncher.loadByName("OM_EditerTypeUsage");
    }

    public void clicNouveauTypeUsage()
    {
        InfoOM.typeUsageEnEdition = new TypeUsage();
        SceneControllerLauncher.loadByName("OM_EditerTypeUsage");
    }

    public void clicRetour()
    {
        SceneControllerLauncher.loadByName("AccueilAdmin");
    }
}
