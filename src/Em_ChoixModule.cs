/*
 * Lists game modules. Start runs a coroutine that reads the module_jeu table, parses each JSON row
 * into a ModuleJeu, and instantiates one Em_AfficheurModule prefab per module under
 * supportFormulaire. Creating a module stores a fresh ModuleJeu in InfoOM before the editor scene
 * opens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Em_ChoixModule : MonoBehaviour
{
    public GameObject supportFormulaire;
    LectureBDD lectureModuleBDD;


    private void Awake()
    {
        // The reader is added in Awake so it exists before Start begins the read.
        lectureModuleBDD = this.gameObject.AddComponent<LectureBDD>();
    }

    private void Start()
    {
        StartCoroutine(LectureModule());
                
    }

    private void Update()
    {

    }

    IEnumerator LectureModule()
    {
        yield return StartCoroutine(lectureModuleBDD.lancerLecture("module_jeu", false, ""));
        List<ModuleJeu> listModule = FonctionGeneral.recupListObjetApartirJson<ModuleJeu>(lectureModuleBDD.recupTableauJson());
        afficherToutModule(listModule);
    }

    public void clicRetour()
    {
        SceneControllerLauncher.loadByName("AccueilAdmin");
    }

    public void clicCreer()
    {
        InfoOM.moduleEnEdition = new ModuleJeu();
        SceneControllerLauncher.loadByName("Em_EditModule");
    }

    void afficherToutModule(List<ModuleJeu> inListModule)
    {
        for (int i = 0; i < inListModule.Count; i++)
        {
            afficherModule(inListModule[i]);
        }
    }

    void afficherModule(ModuleJeu inModule)
    {
        // The prefab is loaded from Resources by name on each call.
        GameObject prefabModule = Instantiate(Resources.Load("Em_AfficheurModule", typeof(GameObject)), supportFormulaire.transform) as GameObject;
        prefabModule.GetComponent<Em_AfficheurModule>().init(inModule);

    }
}
