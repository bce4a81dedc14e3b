using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

// script d'un afficheur de theme
public class Ca_AfficheurTheme : MonoBehaviour
{

} // fin de la class Ca_AfficheurTheme

// script d'un afficheur de theme de nuage
public class Ca_AfficheurThemeNuage : MonoBehaviour
{
    public Text affichageNomTheme;
    public Text afficheNombreAnimation;
    // theme affiche
    private ThemeEnLigne localTheme;
    // nombre d'animation liee a ce theme
    private int nbAnimationUilisantTheme;

    // reference au script de gestion des recherches par theme
    private Ca_NuageDeTheme rechercheParTheme;

    

    void Start()
    {
        
    } // fin de la fonction Start()

    // Update is called once per frame
    void Update()
    {
        
    } // fin de la fonction Update()

    // fonction d'initiation du bouton
    public void init(ThemeEnLigne inTheme, int inNbAnimationUilisantTheme, Ca_NuageDeTheme inRechercheParTheme)
    {
        rechercheParTheme = inRechercheParTheme;
        nbAnimationUilisantTheme = inNbAnimationUilisantTheme;

        // The accented display name is used when set. A null or empty value falls back to nom.
        if (inTheme.nomAvecMajEtAccent != null && inTheme.nomAvecMajEtAccent != "")
        {
            affichageNomTheme.text = inTheme.nomAvecMajEtAccent;
        }
        else
        {
            affichageNomTheme.text = inTheme.nom;
        }


        // One gets the singular, more than one the plural. Zero or a negative count shows nothing.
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

        // clicSurTheme and recupIdTheme read localTheme, so init must run before either.
        localTheme = inTheme;
    } // fin de la fonction init


    public void clicSurTheme()
    {
        print("Theme " + localTheme.nom + " selectionne");
        
        // The cloud adds the theme name as a chosen tag and then hides itself.
        rechercheParTheme.setThemeAnimation(localTheme);
    } // fin de la fonction clicSurTheme

    // permet de recuperer l'id du theme
    public int recupIdTheme()
    {
        return localTheme.ID;
    } // fin de la fonction recupIdTheme

} // fin de la class Ca_AfficheurThemeNuage
