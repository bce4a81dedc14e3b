/*
 * A button for a theme already in use: it shows the theme's name and, when clicked, either opens
 * moderation for the theme or takes the theme out of use. majTheme must run first, because it sets
 * localTheme and themeManager, which both click handlers read. Taking a theme out puts it back in
 * ThemeManager's static list of usable themes and removes this button from the manager's list. It
 * then has the manager refresh the displayed questions and destroys the button's game object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class BoutonRetirerTheme : MonoBehaviour
{

    public Text afficheurNomTheme;
    public ThemeEnLigne localTheme;
    private ThemeManager themeManager;

    // Use this for initialization
    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void majTheme(ThemeEnLigne inTheme, ThemeManager inThemeManager)
    {
        if (inTheme.nomAvecMajEtAccent != "")
        {
            afficheurNomTheme.text = inTheme.nomAvecMajEtAccent;
        }
        else {
            afficheurNomTheme.text = inTheme.nom;
        }
        localTheme = inTheme;
        themeManager = inThemeManager;
    }

    public void clicRetirerTheme(){
        supprimerLeTheme();
    }

    /// <summary>
    /// In moderation mode a click asks for confirmation through the manager's dialog when one
    /// exists, and otherwise starts moderation at once; outside moderation it removes the theme, as
    /// clicRetirerTheme does.
    /// </summary>
    public void clicSurTheme(){

        if (InfoGeneral.enModeration){
            if (themeManager.dialog != null)
            {
                themeManager.dialog.Open("Modérer le thème ? (penser à sauvegarder avant)", delegate(){
                    OM_ModerationTheme.lancerModerationTheme(localTheme);
                },delegate(){
                    
                });
            }else{
                OM_ModerationTheme.lancerModerationTheme(localTheme);
            }
        }else{
            supprimerLeTheme();
        }
    }

    private void supprimerLeTheme(){
        // A theme with ID -1 is not put back in the usable list, and Contains keeps a theme from
        // being added twice.
        if (localTheme.ID != -1 && ! ThemeManager.listThemeUtilisable.Contains(localTheme))
        {
            ThemeManager.listThemeUtilisable.Add(localTheme);
        }
        // The lookup goes by ID rather than by reference, so an instance with the same ID in
        // themesUtilises is still removed.
        ThemeEnLigne supressionTheme = ThemeEnLigne.recupThemeAvecId(localTheme.ID, ThemeManager.themesUtilises);
        if (supressionTheme!=null)
            ThemeManager.themesUtilises.Remove(supressionTheme);
        FonctionDebug.Log("List theme utilise: " + ThemeManager.themesUtilises.Count.ToString());
        // Only the first button holding a theme with this ID is dropped, so the refresh below no
        // longer counts this button.
        for (int i = 0; i < themeManager.listBoutonRetirerTheme.Count; i++)
        {
            if (themeManager.listBoutonRetirerTheme[i].localTheme.ID == localTheme.ID)
            {
                themeManager.listBoutonRetirerTheme.RemoveAt(i);
                break;
            }
        }
        themeManager.mettreAjourQuestionsAffichees();
        Destroy(gameObject);
    }
}
