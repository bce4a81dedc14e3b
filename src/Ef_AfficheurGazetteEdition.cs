using UnityEngine;
using UnityEngine.UI;

public class Ef_AfficheurGazetteEdition : MonoBehaviour
{
    private Gazette gazette;

    public Text nomGazette;

    void Awake()
    {
        
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void maj(Gazette inGazette)
    {
        this.gazette = inGazette;
        this.nomGazette.text = inGazette.nom;
    }

    public void clicEditer()
    {
        // The edit screen reads the static slot, so it is filled with the result of
        // FonctionGeneral.Clone before the scene loads, not with this.gazette itself.
        Ef_EditerGazette.gazetteEnEdition = FonctionGeneral.Clone(this.gazette);
        // envoie sur l'écran Ef_EditerGazette
        SceneControllerLauncher.loadByName("Ef_EditerGazette");
    }
}
