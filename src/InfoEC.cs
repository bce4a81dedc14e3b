using System.Collections.Generic;
using UnityEngine;

public class InfoEC : MonoBehaviour
{
    /// <summary>
    /// Static session state: these values survive scene changes, and nothing in this class resets
    /// them between edits.
    /// </summary>
    public static QuestionEnLigne question_en_cours = new QuestionEnLigne(); //QuestionEnLigne à 1 theme, 1 choix juste, 2 choix fausses
    /// <summary>
    /// Stays at -1 until a question is retrieved.
    /// </summary>
    public static int ID_QuestionRecuperee = -1;

    public static List<ThemeEnLigne> ThemesRecuperes = new List<ThemeEnLigne>(); // liste des thèmes récupérés depuis la BDD
    public static List<string> NouveauxThemes = new List<string>(); // liste des nouveaux thèmes pas encore ajoutés à la BDD
    public static FormulaireJeu formulaireEnCours = new FormulaireJeu();
    public static List<Sequence> ListSequencesFormulaireEnCours = new List<Sequence>();

    //Objet pour rediger un theme avec l'assistance d'un formateur
    public static ThemeEnLigne ThemeModere = new ThemeEnLigne();
    public static bool ThemeModereActif = true;

    // instance à récupérer à partir de la scène choix jeu 1-2-3
    public static QuestionEnLigne question_recuperee;

    /// <summary>
    /// Contains non-ASCII characters, so every side that splits on it must use the same text
    /// encoding.
    /// </summary>
    public const string Separateur = "&ù&é&è&";

    //Variable pour gérer le nb réponse Min / Max
    public static int nbReponseMax; //Obtenue depuis le constructeur formulaire
    /// <summary>
    /// Both limits start at 0 until the form constructor supplies them.
    /// </summary>
    public static int nbReponseMin; //Obtenue en fonction de nbReponseMax

    //Obtenue depuis le constructeur formulaire
    public static TypeUsage TypeUsage;

    // localisation des scripts sur le serveur automate
    public const string localisationScriptEspaceClient = "scriptEspaceClient/";
    public const string scriptNiveauExperienceUtilisateur = localisationScriptEspaceClient + "ajouterRetirerExperienceUtilisateurBDD.php";
}
