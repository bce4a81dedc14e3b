using UnityEngine;

/// <summary>
/// The stored index is never used; every button triggers the same add action.
/// </summary>
public class EGE_BoutonAjouterArticle : MonoBehaviour
{
    private int indexBoutonArticle;

    private EGE_VueEnsemble scriptVueDensemble;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void init(int inIndex, EGE_VueEnsemble inEGE_VueEnsemble)
    {
        indexBoutonArticle = inIndex;
        scriptVueDensemble = inEGE_VueEnsemble;
    }

    public void clicAjouterArticle()
    {
        scriptVueDensemble.clicAjouterPageArticle();
    }
}
