/*
 * Row view for one graphic version: maj shows its name and keeps the object, and clicEditer hands
 * that object to the editor scene through InfoEF.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ef_AfficheurVgraphiqueEdition : MonoBehaviour
{
    VersionGraphique vGraphique;
    public Text nomVersionGraphique;

    void Awake()
    {
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public void maj(VersionGraphique inVgraphique)
    {
        vGraphique = inVgraphique;
        nomVersionGraphique.text = inVgraphique.nom;
    }

    public void clicEditer()
    {
        // maj must have run first, because vGraphique is only set there.
        InfoEF.vgraphiqueBase = (VersionGraphique)FonctionGeneral.Clone(vGraphique);
        InfoEF.vgraphiqueEnEdition = (VersionGraphique)FonctionGeneral.Clone(vGraphique);

        SceneControllerLauncher.loadByName("Ef_EditeurVersionGraphique");
    }
}
