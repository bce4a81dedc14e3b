/*
 * Holds one content block of a question (text, image path, sound path and links to library
 * entries) in a form Unity can serialize for the Json save. The idDonnee fields point to library
 * records, and -1 means none is linked; the path fields name a file directly. The instance checks
 * report whether a sound or image is available, whether a path exists without a library link, and
 * whether the block points at the most recently preloaded library entry. The static helpers
 * compare two blocks or scan a list using these checks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//sauvegarde des informations de la création d'un datablock
//information sur le datablock actif, la description des datablocks
//pour recharger les donnée lors de la sauvegarde dans le document Json
[System.Serializable]
public class DataBlock
{
    //Texteblock description 
    public bool selectionne;
    public string texte;
    public string cheminImage;
    public string cheminSon;
    public int type;
    public int pointeurExtraitSon;
    public int pointeurExtraitVideo;

    //suivi data BDD
    public int idDonneeSon = -1;
    /// <summary>
    /// -1 is the unset value that every check below tests for, so a new block starts with no image,
    /// sound or video linked.
    /// </summary>
    public int idDonneeImage= -1;
    public int idDonneeVideo= -1;


    /// <summary>
    /// Starts with empty strings rather than null, so the path comparisons and Replace calls below
    /// can run on a fresh block; the extract pointers stay at 0.
    /// </summary>
    public DataBlock()
    {
        selectionne = false;
        texte = "";
        cheminImage = "";
        cheminSon = "";
        type = 0;
        pointeurExtraitVideo = 0;
    }

    public DataBlock(string inTexte)
    {
        selectionne = false;
        texte = inTexte;
        cheminImage = "";
        cheminSon = "";
        type = 0;
        pointeurExtraitVideo = 0;
    }

    /// <summary>
    /// Replace swaps every occurrence of the three listed spellings, not only a trailing extension:
    /// "a.OGG" becomes "a.mp3", while "a.oGg" is left unchanged.
    /// </summary>
    public void mettreLeSonEnMP3()
    {
        this.cheminSon = this.cheminSon.Replace(".ogg", ".mp3").Replace(".OGG", ".mp3").Replace(".Ogg", ".mp3");
    }

    /// <summary>
    /// Compares each set library id with the ID of the last element of the matching static preload
    /// list, checking image first, then sound, then video, and returns true on the first match; the
    /// Count check keeps an empty list from being indexed at -1.
    /// </summary>
    public bool estCeQueNouveauContenusBibliotheque()
    {
        if (this.idDonneeImage != -1 &&
            DonneeImage.listPreCharge.Count != 0 &&
            DonneeImage.listPreCharge[DonneeImage.listPreCharge.Count - 1].ID == this.idDonneeImage)
        {
            return true;
        }
        else if (this.idDonneeSon != -1 &&
            DonneeSon.listPreCharge.Count != 0 &&
            DonneeSon.listPreCharge[DonneeSon.listPreCharge.Count - 1].ID == this.idDonneeSon)
        {
            return true;
        }
        else if (this.idDonneeVideo != -1 &&
            DonneeVideo.listPreCharge.Count != 0 &&
            DonneeVideo.listPreCharge[DonneeVideo.listPreCharge.Count - 1].ID == this.idDonneeVideo)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns true at the first field that differs. Image paths are compared with the small-image
    /// extension removed, and sound paths with .ogg spellings turned into .mp3, so a block whose
    /// files were only optimised or converted is not seen as changed; the extract pointers are not
    /// compared.
    /// </summary>
    public static bool differenceDataBloc(DataBlock inDatablocBase, DataBlock inNouveauDatabloc)
    {
        if (inDatablocBase.selectionne != inNouveauDatabloc.selectionne)
        {
            return true;
        }
        if (inDatablocBase.texte != inNouveauDatabloc.texte)
        {
            return true;
        }
        if (inDatablocBase.cheminImage.Replace(OptimisationImage.extensionImagePetite,"") != inNouveauDatabloc.cheminImage.Replace(OptimisationImage.extensionImagePetite, ""))
        {
            return true;
        }
        if (inDatablocBase.cheminSon.Replace(".ogg", ".mp3").Replace(".OGG", ".mp3").Replace(".Ogg", ".mp3") != inNouveauDatabloc.cheminSon.Replace(".ogg", ".mp3").Replace(".OGG", ".mp3").Replace(".Ogg", ".mp3"))
        {
            return true;
        }
        if (inDatablocBase.type != inNouveauDatabloc.type)
        {
            return true;
        }
        if (inDatablocBase.idDonneeImage != inNouveauDatabloc.idDonneeImage)
        {
            return true;
        }
        if (inDatablocBase.idDonneeSon != inNouveauDatabloc.idDonneeSon)
        {
            return true;
        }
        if (inDatablocBase.idDonneeVideo != inNouveauDatabloc.idDonneeVideo)
        {
            return true;
        }
        return false;
    }


    public bool sonDispo()
    {
        if(this.idDonneeSon != -1 || this.cheminSon != "")
        {
            return true;
        }
        return false;

    }

    /// <summary>
    /// Flags an image given only as a path, with no library record behind it.
    /// </summary>
    public bool problemeImageSansBibliotheque()
    {
        if(this.cheminImage != "" && this.idDonneeImage == -1)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Stops at the first flagged block; an empty list gives false.
    /// </summary>
    public static bool problemeImageListDataBlocSansBibliotheque(List<DataBlock> inListDataBloc)
    {
        for (int i = 0; i < inListDataBloc.Count; i++)
        {
            if (inListDataBloc[i].problemeImageSansBibliotheque() == true)
            {
                return true;
            }
        }
        return false;
    }


    public bool problemeSonSansBibliotheque()
    {
        if (this.cheminSon != "" && this.idDonneeSon == -1)
        {
            return true;
        }
        return false;
    }
    public static bool problemeSonListDataBlocSansBibliotheque(List<DataBlock> inListDataBloc)
    {
        for (int i = 0; i < inListDataBloc.Count; i++)
        {
            if (inListDataBloc[i].problemeSonSansBibliotheque() == true)
            {
                return true;
            }
        }
        return false;
    }


    public bool imageDispo()
    {
        if (this.idDonneeImage != -1 || this.cheminImage != "")
        {
            return true;
        }
        return false;
    }
}
