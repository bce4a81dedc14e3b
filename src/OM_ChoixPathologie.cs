/*
 * Loads the pathologies from the pathologie table into a dropdown and opens the editing scene for
 * the selected entry or a blank one. The reader component comes from Awake and is awaited by the
 * coroutine started in Start. Each JSON row is parsed into a Pathologie, which is appended to the
 * preloaded list while its name becomes a dropdown option. The selection is handed to the editor
 * through InfoOM.pathologieEnEdition.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OM_ChoixPathologie : MonoBehaviour
{
    public Dropdown dropdownPathologie;

    LectureBDD lectureBDDPathologie;
   
    private void Awake()
    {
        lectureBDDPathologie = this.gameObject.AddComponent<LectureBDD>();
    }

    void Start()
    {
        StartCoroutine(lectureEnsemblePathologie());
    }

    void Update()
    {
        
    }
    IEnumerator lectureEnsemblePathologie()
    {
        yield return StartCoroutine(lectureBDDPathologie.lancerLecture("pathologie", false, ""));
        afficherToutPathologie(lectureBDDPathologie.recupTableauJson());
    }

    void afficherToutPathologie(string[] inTableauJson)
    {
        List<string> listNomPathologie = new List<string>();
        for (int i = 0; i < inTableauJson.Length; i++)
        {
            afficherPathologie(inTableauJson[i], listNomPathologie);
        }
        //on remplie la dropdownlist des pathologies:
        dropdownPathologie.ClearOptions();
        dropdownPathologie.AddOptions(listNomPathologie);

        //on s'initialise sur la premiere pathologie de la liste:
        InfoOM.pathologieEnEdition=Pathologie.recupPathologiePrecharge(dropdownPathologie.value);
    }

    /// <summary>
    /// Called once per JSON row; the parsed object and its option label are appended together,
    /// which keeps the preloaded list and the dropdown aligned by index.
    /// </summary>
    void afficherPathologie(string inJson, List<string> listOption)
    {
        Pathologie localPathologie = JsonUtility.FromJson<Pathologie>(inJson);
        Pathologie.ajoutPathologiePrecharge(localPathologie);
        listOption.Add(localPathologie.nom);
    }

    

    public void clicEditerPathologie()
    {
        // Picks from Pathologie.listPreCharge by dropdown index, relying on the alignment kept by
        // afficherPathologie.
        InfoOM.pathologieEnEdition = Pathologie.listPreCharge[dropdownPathologie.value];
        SceneControllerLauncher.loadByName("OM_EditerPathologie");
    }
    public void clicNouveauPathologie()
    {
        // A fresh Pathologie is put in InfoOM before the scene loads, so the editor opens on
        // default field values.
        InfoOM.pathologieEnEdition = new Pathologie();
        SceneControllerLauncher.loadByName("OM_EditerPathologie");
    }
    public void clicRetour()
    {
        SceneControllerLauncher.loadByName("AccueilAdmin");
    }

   

}
