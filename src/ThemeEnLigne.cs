/*
 * Describes a theme record: name, icon, linked question and child theme ids, moderation and
 * visibility flags, and a type among thematic, title and artist. The static constructor fills two
 * parallel lists with the ids and names of the predefined general themes, so index i of one
 * matches index i of the other. Static helpers look up a theme by id or name in a given list, test
 * text against the names behind a list of ids through FiltrerTheme.ListToutThemeBDD, sort a list
 * by name and detect artist themes. recupNomTheme picks the name to display.
 */
using System.Collections.Generic;

[System.Serializable]
public class ThemeEnLigne
{

    public string nom;
    public string description;
    public string lienIcone;
    /// <summary>
    /// ID is -1 in a new theme, and the lookups below match on it exactly.
    /// </summary>
    public int ID;

    public List<int> lienQuestion = new List<int>();
    public List<int> lienThemesEnfants = new List<int>();
    public int nbUtilisation;
    public int ID_Utilisateur;
    public int ID_Moderateur;
    public bool a_ete_modere;
    public bool est_publique;
    public bool est_actif;
    public bool themeDuMoment;
    public int version;

    public const int TYPE_THEMATIQUE = 0;
    public const int TYPE_TITRE = 1;
    public const int TYPE_ARTISTE = 2;
    /// <summary>
    /// Holds one of the TYPE_ constants; listThemeAvecArtiste tests it against TYPE_ARTISTE.
    /// </summary>
    public int type;


    //valeur prédéfini
    public const int ID_THEME_FETE_RELIGION = 6501;
    public const string NOM_THEME_FETE_RELIGION = "Fêtes et religions";
    public const int ID_THEME_MUSIQUE = 3210;
    public const string NOM_THEME_MUSIQUE = "Musique";
    public const int ID_THEME_GEOGRAPHIE = 2;
    public const string NOM_THEME_GEOGRAPHIE = "Géographie";
    public const int ID_THEME_CELEBRITES = 2934;
    public const string NOM_THEME_CELEBRITES = "Célébrités";
    public const int ID_THEME_HISTOIRE = 43;
    public const string NOM_THEME_HISTOIRE = "Histoire";
    public const int ID_THEME_ART_LITTERATURE = 6502;
    public const string NOM_THEME_ART_LITTERATURE = "Art et littérature";
    public const int ID_THEME_SCIENCE_NATURE = 6503;
    public const string NOM_THEME_SCIENCE_NATURE = "Science et nature";
    public const int ID_THEME_SPORT = 3101;
    public const string NOM_THEME_SPORT = "Sport";
    public const int ID_THEME_LOISIRS = 6504;
    public const string NOM_THEME_LOISIRS = "Loisirs";
    public const int ID_THEME_HUMOUR_INSOLITE = 6505;
    public const string NOM_THEME_HUMOUR_INSOLITE = "Humour et insolite";
    public const int ID_THEME_GASTRONOMIE = 53;
    public const string NOM_THEME_GASTRONOMIE = "Gastronomie";
    public const int ID_THEME_POLITIQUE_CITOYEN = 6506;
    public const string NOM_THEME_POLITIQUE_CITOYEN = "Politique et citoyenneté";

    /// <summary>
    /// Both lists are built in the same order, so adding a predefined theme means adding its id and
    /// its name at the same position in each.
    /// </summary>
    static ThemeEnLigne()
    {
        //Themes custom General 
        List<int> inListIdTheme = new List<int>();
        inListIdTheme.Add(ID_THEME_FETE_RELIGION);
        inListIdTheme.Add(ID_THEME_MUSIQUE);
        inListIdTheme.Add(ID_THEME_GEOGRAPHIE);
        inListIdTheme.Add(ID_THEME_CELEBRITES);
        inListIdTheme.Add(ID_THEME_HISTOIRE);
        inListIdTheme.Add(ID_THEME_ART_LITTERATURE);
        inListIdTheme.Add(ID_THEME_SCIENCE_NATURE);
        inListIdTheme.Add(ID_THEME_SPORT);
        inListIdTheme.Add(ID_THEME_LOISIRS);
        inListIdTheme.Add(ID_THEME_HUMOUR_INSOLITE);
        inListIdTheme.Add(ID_THEME_GASTRONOMIE);
        inListIdTheme.Add(ID_THEME_POLITIQUE_CITOYEN);

        listIdThemeCGselectionnable = inListIdTheme;

        //Themes custom General 
        List<string> inListNomTheme = new List<string>();
        inListNomTheme.Add(NOM_THEME_FETE_RELIGION);
        inListNomTheme.Add(NOM_THEME_MUSIQUE);
        inListNomTheme.Add(NOM_THEME_GEOGRAPHIE);
        inListNomTheme.Add(NOM_THEME_CELEBRITES);
        inListNomTheme.Add(NOM_THEME_HISTOIRE);
        inListNomTheme.Add(NOM_THEME_ART_LITTERATURE);
        inListNomTheme.Add(NOM_THEME_SCIENCE_NATURE);
        inListNomTheme.Add(NOM_THEME_SPORT);
        inListNomTheme.Add(NOM_THEME_LOISIRS);
        inListNomTheme.Add(NOM_THEME_HUMOUR_INSOLITE);
        inListNomTheme.Add(NOM_THEME_GASTRONOMIE);
        inListNomTheme.Add(NOM_THEME_POLITIQUE_CITOYEN);

        listNomThemeCGselectionnable = inListNomTheme;
    }

    public static List<int> listIdThemeCGselectionnable;
    public static List<string> listNomThemeCGselectionnable;

    public string nomAvecMajEtAccent = "";

    /// <summary>
    /// New themes are public, active, unmoderated and of thematic type, with an empty question
    /// list; lienThemesEnfants keeps the list from its initializer.
    /// </summary>
    public ThemeEnLigne()
    {
        nom = "";
        nomAvecMajEtAccent = "";
        description = "";
        lienIcone = "";
        ID = -1;
        lienQuestion = new List<int>();
        nbUtilisation = 0;
        ID_Utilisateur = 0;
        ID_Moderateur = 0;
        a_ete_modere = false;
        est_publique = true;
        est_actif = true;
        themeDuMoment = false;
        version = 0;
        type = ThemeEnLigne.TYPE_THEMATIQUE; //Thematique
    }
    /// <summary>
    /// Linear scan returning the first theme with that ID, or null when none matches, so callers
    /// must test the result.
    /// </summary>
    public static ThemeEnLigne recupThemeAvecId(int inId, List<ThemeEnLigne> inListTheme)
    {
        for (int t = 0; t < inListTheme.Count; t++)
        {
            if (inListTheme[t].ID == inId)
            {
                return inListTheme[t];
            }
        }
        return null;
    }

    /// <summary>
    /// Matches on nom, not on nomAvecMajEtAccent, using ordinary case-sensitive string equality.
    /// </summary>
    public static ThemeEnLigne recupThemeAvecNom(string inNom, List<ThemeEnLigne> inListTheme)
    {
        for (int t = 0; t < inListTheme.Count; t++)
        {
            if (inListTheme[t].nom == inNom)
            {
                return inListTheme[t];
            }
        }
        return null;
    }
    

    /// <summary>
    /// For each id, fetches the theme from the full database list and returns true as soon as one
    /// found theme's nom contains the text as a case-sensitive substring; ids with no theme are
    /// skipped, and an empty id list gives false.
    /// </summary>
    public static bool texteComptabibleListIdTheme(List<int> inListIdTheme, string inEntreeTexteMinuscule)
    {
        ThemeEnLigne inThemeEnLigne;
        for (int i = 0; i < inListIdTheme.Count; i++)
        {
            inThemeEnLigne = recupThemeAvecId(inListIdTheme[i], FiltrerTheme.ListToutThemeBDD);
            if (inThemeEnLigne != null &&  inThemeEnLigne.nom.Contains(inEntreeTexteMinuscule))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Insertion sort into a new list, leaving the input untouched: each non-null theme moves past
    /// the placed themes while FonctionGeneral.superieurAlphabetique(its name, placed name) is
    /// false, then is inserted at that index, or appended if it reached the end. Null entries are
    /// dropped. Each insertion scans the list, so the cost grows with the square of the count.
    /// </summary>
    public static List<ThemeEnLigne> organiserListThemeDansOrdreAlphabetique(List<ThemeEnLigne> inListTheme)
    {

        List<ThemeEnLigne> inNouvelleListThemeOrganise = new List<ThemeEnLigne>();

        int i = 0;
        for (int a = 0; a < inListTheme.Count; a++)
        {
            i = 0;
            if (inListTheme[a] != null)
            {
                while (i < inNouvelleListThemeOrganise.Count && FonctionGeneral.superieurAlphabetique(inListTheme[a].nom, inNouvelleListThemeOrganise[i].nom) == false)
                {
                    i++;
                }
                if (i == inNouvelleListThemeOrganise.Count)
                {
                    inNouvelleListThemeOrganise.Add(inListTheme[a]);
                }
                else
                {
                    inNouvelleListThemeOrganise.Insert(i , inListTheme[a]);
                }
            }
        }
        return inNouvelleListThemeOrganise;

    }

    /// <summary>
    /// True at the first theme of artist type; false for an empty list.
    /// </summary>
    public static bool listThemeAvecArtiste(List<ThemeEnLigne> inListTheme)
    {
        for (int t = 0; t < inListTheme.Count; t++)
        {
            if(inListTheme[t].type == TYPE_ARTISTE)
            {
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// Prefers the capitalised, accented name when it has been filled in, and otherwise falls back
    /// to nom.
    /// </summary>
    public string recupNomTheme()
    {
        if(nomAvecMajEtAccent != "")
        {
            return nomAvecMajEtAccent;
        }
        return nom;
    }

}
