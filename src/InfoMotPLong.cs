/*
 * Holds the static state of the longest-word game and the two checks run on it. The loader fills
 * dico and listMotMaj with one category per file, cat10 down to cat2, in that order. After ten
 * letters are drawn, definitionDuMotLePlusLong fills longer with the words from the first category
 * that can be built from those letters. foundWordMatch tests a player's word against every
 * normalised list. All fields are static, so every scene shares one copy and the lists persist
 * until cleared.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class DicoMotPLong
{
    public List<CatMotPLong> cats = new List<CatMotPLong>();
}

public class InfoMotPLong : MonoBehaviour
{

    //API
    //module info
    public const string nomModule = "Le Mot Le Plus Long";
    public static string nomDuJeu = nomModule;
    public static Sprite imageJeu = null;
    public static bool modeAfficherScore = true;
    public static bool modeSansEquipe    = false;
    public static bool modePointParLettre = false;
    public static bool finDeJeu = false; 
    public static Vector3 positionPleinEcran = new Vector3(0,0,0);
    
    //variable spécifique au jeu
    public static bool onAstuce = false;

    public static List<CatMotPLong> dico = new List<CatMotPLong>();
    public static List<List<string>> listMotMaj = new List<List<string>>();
    public static List<string> listMotEntree = new List<string>();
    public static EntryMotPLong longerEntered = null;
    public static bool bonneReponse = false;
    public static List<List<string>> entered = new List<List<string>>();
    public static List<string> right = new List<string>();
    public static List<EntryMotPLong> longer = new List<EntryMotPLong>();

    /// <summary>
    /// Returns true when every character of toCheck can be taken from available, each use consuming
    /// one occurrence. For example, available "AABT" with toCheck "BATA" removes B, A, T, A in turn
    /// and succeeds, while "BAAA" fails at the third A. Strings are immutable, so the caller's
    /// letters are not changed.
    /// </summary>
    static bool checkWord(string available, string toCheck)
    {
        foreach (char c in toCheck)
        {
            if (available.Contains(c.ToString()))
                available = available.Remove(available.IndexOf(c), 1);
            else
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// The letters and each word are normalised the same way before comparison. Categories are
    /// scanned in list order, and the scan stops after the first category with at least one
    /// buildable word. So longer holds every match of that one category, or stays empty if nothing
    /// matches anywhere.
    /// </summary>
    public static void definitionDuMotLePlusLong(string inLettreDispo)
    {
        string availableMaj = fonctionGeneral.majusculeSansAccents(inLettreDispo);
        longer.Clear();
        foreach (CatMotPLong cat in InfoMotPLong.dico)
        {
            foreach (EntryMotPLong entree in cat.entries)
            {
                if (checkWord(availableMaj, fonctionGeneral.majusculeSansAccents(entree.word)))
                {
                    longer.Add(entree);
                }
            }

            if (longer.Count > 0)
                break;
        }
    }

    /// <summary>
    /// Matching is exact against the normalised words of every category, so any dictionary word
    /// counts as correct, not only the longest one; the drawn letters are not checked here.
    /// </summary>
    public static bool foundWordMatch(string inMotChoisi)
    {
        string reponseMaj = fonctionGeneral.majusculeSansAccents(inMotChoisi);
        for (int k = 0; k < listMotMaj.Count; k++)
        {
            if (listMotMaj[k].Contains(reponseMaj))
            {
                FonctionDebug.Log(inMotChoisi + " bonne reponse");
                return true;
            }
        }

        FonctionDebug.Log(inMotChoisi + " mauvaise reponse");
        return false;
    }
}
