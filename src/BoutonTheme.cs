/*
 * A button for a theme that can be chosen. majTheme stores the theme, its index in
 * ThemeManager.listThemeUtilisable and the manager, then shows the name with the theme's question
 * count from FiltrerTheme in brackets. A click on utiliserTheme moves the theme into the used
 * themes and then notifies the manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoutonTheme : MonoBehaviour {

    /// <summary>
    /// Index into ThemeManager.listThemeUtilisable, or -1 when the theme is not taken from that
    /// list.
    /// </summary>
    int pointerThemeUtilisable;
    public Text afficheurNomTheme;
    public ThemeManager themeManagerActuelle;
    ThemeEnLigne localTheme;

    // Use this for initialization
    void Awake () {
        
    }

    // Use this for initialization
    void Start () {
        
    }
	
    // Update is called once per frame
    void Update () {
        
    }

    public void majTheme(int inPointerTheme, ThemeEnLigne inTheme, ThemeManager inThemeManager)
    {
        pointerThemeUtilisable = inPointerTheme;
        localTheme = inTheme;
        themeManagerActuelle = inThemeManager;
        
        if (inTheme.nomAvecMajEtAccent != "")
        {
            // For example, a theme named "Histoire" with a count of 12 is shown as "Histoire
            // (12)".
            afficheurNomTheme.text = inTheme.nomAvecMajEtAccent + " ("+FiltrerTheme.nbQuestionDansThemeVsThemeUtilise(inTheme).ToString()+")";
        }
        else {
            afficheurNomTheme.text = inTheme.nom + " (" + FiltrerTheme.nbQuestionDansThemeVsThemeUtilise(inTheme).ToString() + ")";
        }
        
    }

    public void utiliserTheme(){

        if (pointerThemeUtilisable != -1)
        {
            // With an index, the entry at that index is added to the used themes if it is absent,
            // then removed from the usable list, so the index must still point into that list when
            // clicked.
            if(! ThemeManager.themesUtilises.Contains(ThemeManager.listThemeUtilisable[pointerThemeUtilisable]) )
                ThemeManager.themesUtilises.Add(ThemeManager.listThemeUtilisable[pointerThemeUtilisable]);
            ThemeManager.listThemeUtilisable.RemoveAt(pointerThemeUtilisable);
        }
        else {
            if( ! ThemeManager.themesUtilises.Contains(localTheme) )
                ThemeManager.themesUtilises.Add(localTheme);
        }

        // The manager is notified only after both static lists have been updated.
        themeManagerActuelle.nouveauThemeSelectionne();
    }
}
