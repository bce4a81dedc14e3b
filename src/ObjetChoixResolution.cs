/*
 * A single resolution choice. The menu's init links it back to the menu and greys out its button
 * if its size matches the screen; a click asks the menu to apply the size.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjetChoixResolution : MonoBehaviour
{
    public int largeurResolution;
    public int hauteurResolution;

    public Button boutonResolution;

    MenuGeneralJeuAppli menuAppli;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void init(MenuGeneralJeuAppli inMenuAppli)
    {
        menuAppli = inMenuAppli;

        resetBoutonResolution();

        // Both dimensions must match; for example, on a 1920×1080 screen only a 1920×1080 button
        // is disabled.
        if(Screen.width == largeurResolution && Screen.height == hauteurResolution)
        {
            boutonResolution.interactable = false;
        }
    }

    public void clicChoixResolution()
    {
        menuAppli.choixResolution(largeurResolution, hauteurResolution);
        // This runs after the menu has re-enabled every button.
        boutonResolution.interactable = false;
    }

    public void resetBoutonResolution()
    {
        boutonResolution.interactable = true;
    }
}
