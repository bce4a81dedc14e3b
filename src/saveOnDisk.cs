using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Static helpers for local folders and encrypted JSON files; on WebGL every operation is skipped
/// and the bool helpers report success.
/// </summary>
public class saveOnDisk : MonoBehaviour
{
    public static string cheminRepertoirePJ;
    public const string nomRepertoirePJ = "PJ";
    public const string repertoireSonModeration = "/sonModeration";
    public const string sepNomDossier = "/";

    /// <summary>
    /// Wipes the folder if it exists and creates it empty; returns false only when deletion or
    /// creation throws, and the path is stored in cheminRepertoirePJ even then.
    /// </summary>
    public static bool creerRecreerDossier(string inNomDossier)
    {
        bool ret = false;

        if (PlateformeUtilise.isWebGL())
        {
            return true;
        }
        cheminRepertoirePJ = inNomDossier;

        try
        {
            if (Directory.Exists(inNomDossier))
            {
                // Recursive delete first because Directory.Delete without the recursive flag
                // throws on a non-empty folder.
                supprimerDossier(inNomDossier);
            }
            Directory.CreateDirectory(inNomDossier);
            ret = true;
        }
        catch (Exception e)
        {
            FonctionDebug.Log(e.ToString());
            ret = false;
        }
        return ret;
    }
    ///sauvegarde sous forme de json des modules
    public static bool saveJson(string inCheminFichier, string inJson)
    {
        bool ret = false;

        if (PlateformeUtilise.isWebGL())
        {
            return true;
        }

        //on commence par supprimer le projet a  suavegarder
        if (File.Exists(inCheminFichier))
        {
            File.Delete(inCheminFichier);    //on supprime le fichier json qui était propable
        }

        //on l'ecrit sur le disque dur
        try
        {
            byte[] encryptedBytes = Cryptage.EncryptStringToBytes(inJson, Cryptage.Key, Cryptage.IV);
            File.WriteAllBytes(inCheminFichier, encryptedBytes);
            ret = true;
        }
        catch (Exception)
        {
            ret = false;
        }
        return ret;
    }

    /// <summary>
    /// Supprimer dossier est une fonction récursive (boucle de dossier en dossier), qui supprime d'abord les dossiers internes avant, pour finir par supprrimer le dossier "mére"
    /// </summary>
    /// <param name="inDirPath"></param>
    /// <param name="inSupprSeulementContenu"></param>
    public static void supprimerDossier(string inDirPath, bool inSupprSeulementContenu = false)
    {
        if (!PlateformeUtilise.isWebGL() && Directory.Exists(inDirPath))
        {
            try
            {
                string[] sousDossiers = Directory.GetFiles(inDirPath);
                foreach (string s in sousDossiers)
                {
                    File.Delete(s);
                }

                string[] dossiers = Directory.GetDirectories(inDirPath);
                foreach (string s in dossiers)
                {
                    supprimerDossier(s, false);
                }

                if (!inSupprSeulementContenu)
                {
                    Directory.Delete(inDirPath);
                }

            }
            catch (Exception)
            {
                FonctionDebug.Log("Impossible de supprimer dossier " + inDirPath);
            }
        }

    }

    /// <summary>
    /// Creer le dossier (ici qui servira a stocker les images du projet en dur) s'il n'existe pas deja une première fois
    /// </summary>
    public static void creerDossierSiExistePas(string inChemin)
    {
        // Does nothing if the folder already exists; unlike creerRecreerDossier it never clears
        // existing content.
        if (!PlateformeUtilise.isWebGL() && !Directory.Exists(inChemin))
        {
            Directory.CreateDirectory(inChemin);
        }
    }

    public static string recupCheminDoubleSlash(string inChemin)
    {
        //1er & 2eme convertisse les slash fait a la mais par l'utilisateur en double slash qui fonctionneront a coup sur et 3eme corrige une erreur de double conversion

        if (PlateformeUtilise.actuelle == PlateformeUtilise.typePlateforme.android || PlateformeUtilise.actuelle == PlateformeUtilise.typePlateforme.windows)
        {
            inChemin = inChemin.Replace(@"\", @"\\");
            inChemin = inChemin.Replace("/", @"\\");
            inChemin = inChemin.Replace(@"\\\\", @"\\");
        }
        else
        {
            // Elsewhere backslashes become forward slashes; after the first Replace no backslash
            // remains, so the second has nothing to match.
            inChemin = inChemin.Replace(@"\", "/");
            inChemin = inChemin.Replace(@"\\", "/");
        }

        return inChemin;
    }

}

[Serializable]
public class SequenceHorsLigne
{
    public string nom;
    public string description;
    public string nomImage;
    public List<QuestionHorsLigne> listQuestions;
    public int tempsHestime;
    public DateFiltre dateMin;
    public DateFiltre dateMax;
    public List<string> listThemes;

    public SequenceHorsLigne()
    {
        nom = "Nouvelle sequence";
        description = "Nouvelle sequence";
        nomImage = "";
        listQuestions = new List<QuestionHorsLigne>();
        tempsHestime = 0;
        dateMin = new DateFiltre();
        dateMax = new DateFiltre();
        listThemes = new List<string>();
    }
}
