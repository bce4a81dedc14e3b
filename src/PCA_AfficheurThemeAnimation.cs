/*
 * Shows one theme button. Its click passes the theme and its question count to the callback given
 * to init, then destroys the button, so init must run before any click.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Events;

public class PCA_AfficheurThemeAnimation : MonoBehaviour
{
    public Text affichageNomTheme;
    ThemeEnLigne localTheme;
    System.Action<ThemeEnLigne, int> methodSurClicTheme;
    int nbQuestionDansTheme;

    void Start()
    {
    }

    void Update()
    {
    }

    public void init (ThemeEnLigne inTheme, int inNbQuestionDansTheme, System.Action<ThemeEnLigne, int> inFonctionSurClicTheme)
    {
        methodSurClicTheme = inFonctionSurClicTheme;
        nbQuestionDansTheme = inNbQuestionDansTheme;

        // A count of 0 shows the bare name; otherwise the count is appended, so 12 questions give
        // "name (12)".
        if (nbQuestionDansTheme == 0)
        {
            affichageNomTheme.text = inTheme.nom;
        }
        else
        {
            affichageNomTheme.text = inTheme.nom + " (" + nbQuestionDansTheme + ")";
        }

        localTheme = inTheme;
    }

    public void clicSurTheme()
    {
        FonctionDebug.Log("clic sur theme");
        methodSurClicTheme(localTheme, nbQuestionDansTheme);
        Destroy(gameObject);
    }

    public int recupIdTheme ()
    {
        return localTheme.ID;
    }
}
