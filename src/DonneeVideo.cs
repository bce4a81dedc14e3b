/*
 * Serializable video library record: metadata, excerpts, theme ids and a type code that indexes
 * nomTypeVideo. Static helpers keep a shared cache searched by ID, look up an ID in a given list,
 * compare two records field by field, and check whether a question's data blocks point at a video
 * id.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DonneeVideo
{
    /// <summary>
    /// Each TYPE_ value is an index into nomTypeVideo, e.g. type 2 reads "Documentaires".
    /// </summary>
    public const int TYPE_ACTUALITE = 0;
    public const int TYPE_MAGAZINE = 1;
    public const int TYPE_DOCUMENTAIRE = 2;
    public const int TYPE_DIVERTISSEMENT = 3;
    public const int TYPE_INTERPRETATION = 4;
    public const int TYPE_PRODUCTION_PELRADEX = 5;
    public const int TYPE_EXTRAIT_FILM = 6;
    public const int TYPE_PUBLICITE = 7;

    public static string[] nomTypeVideo = new string[] { "Actualité","Magazines", "Documentaires", "Divertissement","Interprétation","Production Pelradex","Extrait de film","Publicité" };

    /// <summary>
    /// -1 is also the value that DataBlock.idDonneeVideo uses for "no video".
    /// </summary>
    public int ID = -1;
    public string nom = "";
    public string legende = "";
    public int type = 0;
    public string auteur = "";
    public string editeur = "";
    public DateFiltre dateDeLaVideo = new DateFiltre();
    public bool desactive = false;
    public List<ExtraitVideo> listExtrait = new List<ExtraitVideo>();
    public List<int> listIdTheme = new List<int>();


    /// <summary>
    /// Shared cache filled by DiffuseurVideo after database reads. Additions are not deduplicated,
    /// and the linear search below returns the first match.
    /// </summary>
    public static List<DonneeVideo> listPreCharge = new List<DonneeVideo>();
    public static DonneeVideo recupDonneeVideoPrecharge(int inIdDonneVideo)
    {
        for(int i =0; i<listPreCharge.Count; i++)
        {
            if(listPreCharge[i] != null && listPreCharge[i].ID == inIdDonneVideo)
            {
                return listPreCharge[i];
            }
        }
        return null;
    }


    /// <summary>
    /// Relative folders appended to the server address. The preview folder is passed to image
    /// loading in PCA_AjoutVideo.
    /// </summary>
    public const string repertoireVideoBibliothequeServeur = "upload/Video/BibliothequeVideo/";
    public const string repertoireImagePreviewVideo = "upload/Video/ImagePreview/";

    public static DonneeVideo recupDonneeDansList(int inIdDonnee, List<DonneeVideo> inListDonnee)
    {
        for (int i = 0; i < inListDonnee.Count; i++)
        {
            if (inListDonnee[i] != null && inListDonnee[i].ID == inIdDonnee)
            {
                return inListDonnee[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns true at the first difference it finds, checking ID, legende, nom, date, auteur and
    /// editeur, then the excerpts by index. type, desactive and listIdTheme are not compared, and
    /// the same excerpts in another order count as a difference.
    /// </summary>
    public static bool differenceEntre2DonneePourExportModeFamille(DonneeVideo inDonnee1, DonneeVideo inDonnee2)
    {
        if(inDonnee1.ID != inDonnee2.ID)
        {
            return true;
        }
        if (inDonnee1.legende != inDonnee2.legende)
        {
            return true;
        }
        if (inDonnee1.nom != inDonnee2.nom)
        {
            return true;
        }
        if (DateFiltre.differenceDate(inDonnee1.dateDeLaVideo, inDonnee2.dateDeLaVideo))
        {
            return true;
        }
        if (inDonnee1.auteur != inDonnee2.auteur)
        {
            return true;
        }
        if (inDonnee1.editeur != inDonnee2.editeur)
        {
            return true;
        }

        if(inDonnee1.listExtrait.Count != inDonnee2.listExtrait.Count)
        {
            return true;
        }
        for(int i=0; i<inDonnee1.listExtrait.Count; i++)
        {
            if(ExtraitVideo.differenceEntre2extrait(inDonnee1.listExtrait[i], inDonnee2.listExtrait[i]))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Checks the question, answer, tip and hint blocks in that order, stopping at the first match.
    /// </summary>
    public static bool questionContientDonnee(int inIdDonneeVideo, QuestionEnLigne inQuestion)
    {
        if (listDataBlockContientDonnee(inIdDonneeVideo, inQuestion.question))
        {
            return true;
        }
        if (listDataBlockContientDonnee(inIdDonneeVideo, inQuestion.reponses))
        {
            return true;
        }
        if (listDataBlockContientDonnee(inIdDonneeVideo, inQuestion.astuce))
        {
            return true;
        }
        if (listDataBlockContientDonnee(inIdDonneeVideo, inQuestion.indices))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Every element must be non-null, since each one is dereferenced directly.
    /// </summary>
    public static bool listDataBlockContientDonnee(int inIdDonneeVideo, List<DataBlock> inListDataBlock)
    {
        for (int i = 0; i < inListDataBlock.Count; i++)
        {
            if (inListDataBlock[i].idDonneeVideo == inIdDonneeVideo)
            {
                return true;
            }
        }
        return false;
    }
}
