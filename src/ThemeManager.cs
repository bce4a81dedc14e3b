using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Choix des thèmes qui filtrent les questions (création d'animation, de playlist, de question,
/// édition de séquence). Les listes de thèmes sont statiques et survivent aux changements de
/// scène ; l'instance affiche un bouton BoutonRetirerTheme par thème utilisé et prévient l'écran
/// (evenementMajQuestionsAffichees, branché dans la scène) quand les questions à afficher changent.
/// </summary>
public class ThemeManager : MonoBehaviour
{
    // thèmes choisis pour filtrer les questions
    public static List<ThemeEnLigne> themesUtilises = new List<ThemeEnLigne>();
    // thèmes encore proposés au choix
    public static List<ThemeEnLigne> listThemeUtilisable = new List<ThemeEnLigne>();
    // indices de listThemeUtilisable, du thème qui a le plus de questions à celui qui en a le moins
    public static List<int> pointerThemeOrdreDecroissantQuestion = new List<int>();
    // passe à vrai quand la liste de tous les thèmes est chargée (FiltrerTheme)
    public static bool filtreThemeOK = false;

    public DialogueModaleLauncher dialog;
    // parent des boutons des thèmes utilisés
    public GameObject supportThemesUtilises;
    public List<BoutonRetirerTheme> listBoutonRetirerTheme = new List<BoutonRetirerTheme>();
    public UnityEvent evenementMajQuestionsAffichees = new UnityEvent();

    //les thèmes proposés deviennent ceux de inListTheme (mêmes objets, liste à part)
    public static void adapterThemeUtilisable(List<ThemeEnLigne> inListTheme)
    {
        listThemeUtilisable = new List<ThemeEnLigne>(inListTheme);
        calculPointerThemeOrdreDecroissantQuestion();
    }

    public static void ResetListes()
    {
        themesUtilises.Clear();
        listThemeUtilisable.Clear();
        pointerThemeOrdreDecroissantQuestion.Clear();
    }

    private static void calculPointerThemeOrdreDecroissantQuestion()
    {
        List<int> listNbQuestion = new List<int>();
        pointerThemeOrdreDecroissantQuestion.Clear();
        for (int i = 0; i < listThemeUtilisable.Count; i++)
        {
            listNbQuestion.Add(FiltrerTheme.nbQuestionDansThemeVsThemeUtilise(listThemeUtilisable[i]));
            pointerThemeOrdreDecroissantQuestion.Add(i);
        }
        // tri stable : à nombre égal, l'ordre de la liste est gardé
        List<int> listTriee = new List<int>(pointerThemeOrdreDecroissantQuestion);
        listTriee.Sort((a, b) => listNbQuestion[b] != listNbQuestion[a] ? listNbQuestion[b].CompareTo(listNbQuestion[a]) : a.CompareTo(b));
        pointerThemeOrdreDecroissantQuestion.Clear();
        pointerThemeOrdreDecroissantQuestion.AddRange(listTriee);
    }

    //un thème vient d'être ajouté à themesUtilises
    public void nouveauThemeSelectionne()
    {
        majThemeAfficheAvecListThemeUtilise();
        calculPointerThemeOrdreDecroissantQuestion();
        mettreAjourQuestionsAffichees();
    }

    //un bouton par thème de themesUtilises
    public void majThemeAfficheAvecListThemeUtilise()
    {
        detruireBoutonsThemes();
        for (int i = 0; i < themesUtilises.Count; i++)
        {
            GameObject bouton = (GameObject)Instantiate(Resources.Load("BoutonRetirerTheme", typeof(GameObject)), supportThemesUtilises.transform);
            BoutonRetirerTheme boutonRetirerTheme = bouton.GetComponent<BoutonRetirerTheme>();
            boutonRetirerTheme.majTheme(themesUtilises[i], this);
            listBoutonRetirerTheme.Add(boutonRetirerTheme);
        }
    }

    //plus aucun thème utilisé
    public void destroyThemesUtilises()
    {
        detruireBoutonsThemes();
        themesUtilises.Clear();
    }

    private void detruireBoutonsThemes()
    {
        for (int i = 0; i < listBoutonRetirerTheme.Count; i++)
        {
            if (listBoutonRetirerTheme[i] != null)
            {
                Destroy(listBoutonRetirerTheme[i].gameObject);
            }
        }
        listBoutonRetirerTheme.Clear();
    }

    public void mettreAjourQuestionsAffichees()
    {
        evenementMajQuestionsAffichees.Invoke();
    }
}
