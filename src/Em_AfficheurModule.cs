/*
 * Row for one game module showing its name and flags. Clicking modify makes this module the one in
 * InfoOM.moduleEnEdition and opens the module editor.
 */
using UnityEngine;
using UnityEngine.UI;

public class Em_AfficheurModule : MonoBehaviour
{
    //Public
    public Text nom;
    public Text isPublic;
    public Text actif;


    //Privé
    ModuleJeu module;


    void Awake()
    {
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public void init(ModuleJeu inModule)
    {
        module = inModule;
        nom.text = inModule.nom;
        isPublic.text = inModule.isPublic.ToString();
        actif.text = inModule.actif.ToString();
    }

    public void clicModifierModule()
    {
        // init must have run first.
        InfoOM.moduleEnEdition = module;
        SceneControllerLauncher.loadByName("Em_EditModule");
    }
}
