using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Theme chip that can be read back or removed from its list.
/// </summary>
public class OM_AfficheurThemeUniversel : MonoBehaviour
{
    public Text nomTheme;
    ThemeEnLigne localTheme;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void init(ThemeEnLigne inTheme)
    {
        localTheme = inTheme;
        nomTheme.text = localTheme.nom;
    }

    public void clicSupprimerTheme()
    {
        Destroy(gameObject);
    }

    public ThemeEnLigne recupTheme()
    {
        return localTheme;
    }
}
