using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Outils sur les textes : nombres et durées en texte, découpage en mots, caractères interdits,
/// comptage de caractères avec sauts de ligne, taille commune d'une liste de textes.
/// </summary>
public class FonctionTexte : MonoBehaviour
{
    ///INFO: nombre avec 2 chiffres après la virgule, par exemple 12.5 donne "12.50"
    public static string recupFloat2ChiffresApresVirgule(float inNombre)
    {
        return inNombre.ToString("0.00");
    }

    ///INFO: durée en minutes et secondes, par exemple 125 donne "2'05"
    public static string recupTempsTexteVsNbSeconde(int inNbSeconde)
    {
        return fonctionGeneral.recupTempsMinuteApartirSeconde(inNbSeconde);
    }

    ///INFO: vrai si le texte est null, vide ou fait seulement d'espaces
    public static bool isTexteVide(string inTexte)
    {
        return string.IsNullOrWhiteSpace(inTexte);
    }

    ///INFO: vrai si le nom de fichier contient autre chose que des lettres sans accent, des chiffres, '.', '-' ou '_' (espaces compris)
    public static bool verifCharInterditNomFichier(string inNomFichier)
    {
        foreach (char c in inNomFichier)
        {
            if (!estCharSimple(c) && c != '.' && c != '-' && c != '_')
            {
                return true;
            }
        }
        return false;
    }

    ///INFO: vrai si l'email contient autre chose que des lettres sans accent, des chiffres, '@', '.', '-', '_' ou '+'
    public static bool verifCharInterditEmail(string inEmail)
    {
        foreach (char c in inEmail)
        {
            if (!estCharSimple(c) && c != '@' && c != '.' && c != '-' && c != '_' && c != '+')
            {
                return true;
            }
        }
        return false;
    }

    private static bool estCharSimple(char c)
    {
        return (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9');
    }

    ///INFO: les espaces avant ? ! : ; » et après « deviennent insécables pour ne pas être séparés du mot
    public static string recupTexteAvecEspaceInsecable(string inTexte)
    {
        return inTexte.Replace(" ?", "\u00A0?").Replace(" !", "\u00A0!").Replace(" :", "\u00A0:")
            .Replace(" ;", "\u00A0;").Replace(" »", "\u00A0»").Replace("« ", "«\u00A0");
    }

    ///INFO: nombre de caractères où chaque saut de ligne compte pour la fin de sa ligne de inNbCharParLigne caractères
    public static int calculNbCharAvecSautLigne(string inTexte, int inNbCharParLigne)
    {
        if (inNbCharParLigne <= 0)
        {
            return inTexte.Length;
        }
        string[] lignes = inTexte.Split('\n');
        int nbChar = 0;
        for (int i = 0; i < lignes.Length - 1; i++)
        {
            int nbLigneAffichee = (lignes[i].Length + inNbCharParLigne - 1) / inNbCharParLigne;
            if (nbLigneAffichee < 1)
            {
                nbLigneAffichee = 1;
            }
            nbChar += nbLigneAffichee * inNbCharParLigne;
        }
        nbChar += lignes[lignes.Length - 1].Length;
        return nbChar;
    }

    ///INFO: donne à tous les textes la plus petite taille de police de la liste, sans descendre sous inTailleMinimum
    public static void mettreListeTextAlaMemeTaille(List<Text> inListText, int inTailleMinimum)
    {
        int tailleCommune = int.MaxValue;
        for (int i = 0; i < inListText.Count; i++)
        {
            if (inListText[i] != null && inListText[i].fontSize < tailleCommune)
            {
                tailleCommune = inListText[i].fontSize;
            }
        }
        if (tailleCommune == int.MaxValue)
        {
            return;
        }
        if (tailleCommune < inTailleMinimum)
        {
            tailleCommune = inTailleMinimum;
        }
        for (int i = 0; i < inListText.Count; i++)
        {
            if (inListText[i] != null)
            {
                inListText[i].fontSize = tailleCommune;
                inListText[i].resizeTextMaxSize = tailleCommune;
            }
        }
    }

    ///INFO: les mots du texte séparés par les espaces ; en les rejoignant avec " " on retrouve le texte
    public static List<string> decomposerTexteEnListMots(string inTexte)
    {
        return new List<string>(inTexte.Split(' '));
    }

    ///INFO: chaque caractère suivi de son code, pour voir les caractères invisibles dans les logs
    public static string recupTexteAvecDecompositionChar(string inTexte)
    {
        StringBuilder res = new StringBuilder();
        foreach (char c in inTexte)
        {
            res.Append(c).Append('(').Append((int)c).Append(") ");
        }
        return res.ToString();
    }

    ///INFO: le texte sans les espaces de fin
    public static string recupTexteSansEspaceALaFin(string inTexte)
    {
        return inTexte.TrimEnd();
    }

    ///INFO: retire la dernière occurence de inARetirer dans inTexte
    public static string retirerDerniereOccurence(string inTexte, string inARetirer)
    {
        int index = inTexte.LastIndexOf(inARetirer);
        if (index < 0)
        {
            return inTexte;
        }
        return inTexte.Remove(index, inARetirer.Length);
    }

    ///INFO: les éléments de la liste en texte, séparés par inSeparateur
    public static string convertirListeElementEnString<T>(List<T> inList, string inSeparateur)
    {
        return string.Join(inSeparateur, inList);
    }
}
