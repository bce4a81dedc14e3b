/*
 * Describes one image of the library and keeps a static list of preloaded images looked up by ID.
 * Lookups scan a list in order, skip null entries and return the first match. Additions ignore an
 * image whose ID is already present. Other helpers compare two records for export and test whether
 * a question refers to an image through any of its data blocks.
 */
using System.Collections.Generic;

using UnityEngine;

[System.Serializable]
public class DonneeImage
{
    public int ID = -1;
    public string legende = "";
    public string nomServeur = "";
    public DateFiltre date = new DateFiltre();

    public List<int>    listIdTheme = new List<int>();
    public List<string> listThemeTexte = new List<string>();

    public int    typeDroitImage;
    public string auteur = "";
    public string source = "";

    public bool   desactive;

    //---------------------------
    public static List<DonneeImage> listPreCharge = new List<DonneeImage>();

    public static string[] tabTypeDroitDonneeImage = { "Non défini", "Editer par Pelradex", "Libre de droit", "Contenu acheté", "Autorisation spécifique", "Cas particulier" };

    //Chemin image sur serveur
    public const string repertoireImageBibliothequeServeur              = "upload/Image/BibliothequeImage/";
    public const string repertoireImageBibliothequeSansCompressionServeur         = "upload/Image/BibliothequeImageNonCompresse/";

    public const string repertoireTempApresCompression                  = "upload/Image/TempBibliothequeImage/AvecCompression/";
    public const string repertoireTempAvantCompression                = "upload/Image/TempBibliothequeImage/SansCompression/";
    
    //---------------------------
    public static DonneeImage recupDonneeImagePrecharge(int inIdDonneeImage)
    {
        for (int cptImage = 0; cptImage < listPreCharge.Count; cptImage++)
        {
            if (listPreCharge[cptImage] != null && listPreCharge[cptImage].ID == inIdDonneeImage)
            {
                return listPreCharge[cptImage];
            }
        }

        return null;
    }

    public static void ajoutDonneeImageAListePrecharge(DonneeImage inDonneeImage)
    {
        if (inDonneeImage != null)
        {
            // The match is on ID only, so a second record with the same ID is dropped even when
            // its other fields differ, and the first one stays.
            DonneeImage localDonnee = recupDonneeImagePrecharge(inDonneeImage.ID);

            if (localDonnee == null)
            {
                listPreCharge.Add(inDonneeImage);
            }
        }        
    }

    /// <summary>
    /// Same search as the preloaded lookup, but over any given list, which must not be null.
    /// </summary>
    public static DonneeImage recupDonneeImageDansList(int inIdDonneeImage, List<DonneeImage> inListDonneeImage)
    {
        for (int cptImage = 0; cptImage < inListDonneeImage.Count; cptImage++)
        {
            if (inListDonneeImage[cptImage] != null && inListDonneeImage[cptImage].ID == inIdDonneeImage)
            {
                return inListDonneeImage[cptImage];
            }
        }

        return null;
    }

    /// <summary>
    /// Only ID, caption, server name and date count as a difference. Themes, rights, author, source
    /// and the disabled flag are ignored. Both arguments must be non-null.
    /// </summary>
    public static bool differenceEntre2DonneePourExportModeFamille(DonneeImage inDonnee1, DonneeImage inDonnee2)
    {
        if (inDonnee1.ID != inDonnee2.ID)
        {
            return true;
        }

        if (inDonnee1.legende != inDonnee2.legende)
        {
            return true;
        }

        if (inDonnee1.nomServeur != inDonnee2.nomServeur)
        {
            return true;
        }

        if (DateFiltre.differenceDate(inDonnee1.date, inDonnee2.date))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Checks the question, answer, tip and hint block lists in that order, and stops at the first
    /// list holding a block with this image ID.
    /// </summary>
    public static bool questionContientDonnee (int inIdDonneeImage, QuestionEnLigne inQuestion)
    {
        if (listDataBlockContientDonnee(inIdDonneeImage, inQuestion.question))
        {
            return true;
        }

        if (listDataBlockContientDonnee(inIdDonneeImage, inQuestion.reponses))
        {
            return true;
        }

        if (listDataBlockContientDonnee(inIdDonneeImage, inQuestion.astuce))
        {
            return true;
        }

        if (listDataBlockContientDonnee(inIdDonneeImage, inQuestion.indices))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Each entry is read without a null check, so the list must hold no null blocks.
    /// </summary>
    public static bool listDataBlockContientDonnee (int inIdDonneeImage, List<DataBlock> inListDataBlock)
    {
        for (int cptBlock = 0; cptBlock < inListDataBlock.Count; cptBlock++)
        {
            if (inListDataBlock[cptBlock].idDonneeImage == inIdDonneeImage)
            {
                return true;
            }
        }

        return false;
    }
}
