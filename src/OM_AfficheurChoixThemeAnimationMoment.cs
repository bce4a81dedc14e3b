/*
 * Shows one theme's display name and how many animations use it, and passes the theme back to its
 * OM_RechercheThemeAnimationMoment when clicked. init must run before clicSurTheme or
 * recupIdTheme, since both read the theme it stores.
 */
using UnityEngine;
using UnityEngine.UI;

public class OM_AfficheurChoixThemeAnimationMoment : MonoBehaviour
{
    public Text affichageNomTheme;
    public Text afficheNombreAnimation;

    ThemeEnLigne localTheme;
    int nbAnimationUilisantTheme;
    OM_RechercheThemeAnimationMoment rechercheParTheme;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void init( ThemeEnLigne inTheme, int inNbAnimationUilisantTheme, OM_RechercheThemeAnimationMoment inRechercheParTheme)
    {
        rechercheParTheme = inRechercheParTheme;
        nbAnimationUilisantTheme = inNbAnimationUilisantTheme;
        // Prefers the capitalised, accented name and falls back to nom when that field is null or
        // empty.
        if (inTheme.nomAvecMajEtAccent != null && inTheme.nomAvecMajEtAccent != "")
        {
            affichageNomTheme.text = inTheme.nomAvecMajEtAccent;
        }
        else
        {
            affichageNomTheme.text = inTheme.nom;
        }
        // Singular for exactly one, plural above one, blank for zero or a negative count; for
        // example 3 gives "3 animations".
        if (nbAnimationUilisantTheme == 1)
        {
            afficheNombreAnimation.text = "1 animation";
        }
        else if(nbAnimationUilisantTheme > 1)
        {
            afficheNombreAnimation.text = nbAnimationUilisantTheme.ToString() + " animations";
        }
        else
        {
            afficheNombreAnimation.text = "";
        }
        localTheme = inTheme;
    }

    public  void clicSurTheme()
    {
        FonctionDebug.Log("Theme " + localTheme.nom + " selectionne");
        rechercheParTheme.setThemeAnimation(localTheme);
    }

    public int recupIdTheme()
    {
        return localTheme.ID;
    }
}
