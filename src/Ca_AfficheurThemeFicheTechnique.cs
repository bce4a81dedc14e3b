using UnityEngine;
using UnityEngine.UI;

//------------------------------------------------------
// Affichage d'un bouton theme pour la fiche technique
//------------------------------------------------------
public class Ca_AfficheurThemeFicheTechnique : MonoBehaviour
{
    public Text affichageNomTheme;                    // Afficheur du nom du theme
    private Ca_AfficheurDetailAnimation affichageFicheTechnique;                // Scipt d'affichage des details d'une animation
    private ThemeEnLigne localTheme;                    // Theme de cet afficheur

    //---------------------------------------------------
    // Start is called before the first frame update
    //---------------------------------------------------
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    //----------------------------------------------------------------------
    // Fonction d'initialisation.
    // 1 -> Recuperation du script d'affichage global
    // 2 -> Enregistrement du theme
    // 3 -> Affichage du nom du theme
    //----------------------------------------------------------------------
    public void init(Ca_AfficheurDetailAnimation inAffichageFicheTechnique, ThemeEnLigne inTheme)
    {   // 1 -> Recuperation du script d'affichage global
        // init must run before clicSurTheme, which calls back into this script.
        affichageFicheTechnique = inAffichageFicheTechnique;

        // 2 -> Enregistrement du theme
        localTheme = inTheme;

        // A null theme is stored as it is and shows an empty label.
        if (inTheme != null)
        {   // 3 -> Affichage du nom du theme
            affichageNomTheme.text = localTheme.recupNomTheme();
        }
        else
        {
            affichageNomTheme.text = "";
        }
    }

    //----------------------------------------------------------------------
    // Fonction de clic sur le theme
    //----------------------------------------------------------------------
    public void clicSurTheme()
    {
        // Passes the stored theme back; it is null when init received none.
        affichageFicheTechnique.clicTheme(localTheme);
    }
}
