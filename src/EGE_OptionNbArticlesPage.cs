using UnityEngine;

/// <summary>
/// Per-page article-count option; init takes the page but does nothing with it yet.
/// </summary>
public class EGE_OptionNbArticlesPage : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void init(PageGE inPage)
    {

    }
}
