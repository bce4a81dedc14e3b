/*
 * Describes one sound of the library, with a type given by the three constants, plus credits,
 * excerpts, themes and karaoke lyrics, and keeps a static list of preloaded sounds. Lookups by ID
 * scan a list in order, skip nulls and return the first match. Additions drop records whose ID is
 * already listed. A field-by-field comparison decides whether two records differ for export, and
 * helpers test whether a question uses a sound in any of its data blocks.
 */
using System.Collections.Generic;

using UnityEngine;

[System.Serializable]
public class DonneeSon
{
    public int ID = -1;
    public const int TYPE_CHANSON   = 0;
    public const int TYPE_MUSIQUE   = 1;
    public const int TYPE_SON_QUOTIDIEN = 2;
    public int type;

    public string nom = "";
    public string artiste = "";
    public string auteur = "";
    public string compositeur = "";
    public string interprete = "";
    public bool pasDansJukeBox;
    public bool pasDeKaraoke;
    public bool pasDeDLP;
    
    public string nomServeur = "";
    public DateFiltre date = new DateFiltre();

    public List<ExtraitSon> listExtraitSon = new List<ExtraitSon>();

    public List<int> listIdTheme = new List<int>();

    public ParoleKaraoke paroleKaraoke = new ParoleKaraoke();

    public bool desactive;

    //---------------------------
    public static List<DonneeSon> listPreCharge = new List<DonneeSon>();

    //---------------------------
    //Chemin son sur serveur
    public const string repertoireSonBibliothequeServeur = "upload/Sons/BibliothequeSon/";

    public const string repertoireSonBibliothequeServeurMPEG = "upload/Sons/BibliothequeSonMPEG/";

    public static DonneeSon recupDonneeSonPrecharge(int inIdDonneeSon)
    {
        for (int cptSon = 0; cptSon < listPreCharge.Count; cptSon++)
        {
            if (listPreCharge[cptSon] != null && listPreCharge[cptSon].ID == inIdDonneeSon)
            {
                return listPreCharge[cptSon];
            }
        }

        return null;
    }

    /// <summary>
    /// True only when there is a lyrics object that reports itself usable.
    /// </summary>
    public bool isKaraoke()
    {
        return (paroleKaraoke != null && paroleKaraoke.estUtilisable());
    }

    /// <summary>
    /// The match is on ID only, so an existing entry is kept and the new one is dropped.
    /// </summary>
    public static void ajoutDonneeAListePrecharge(DonneeSon inDonneeSon)
    {
        if (inDonneeSon != null)
        {
            DonneeSon localDonnee = recupDonneeSonPrecharge(inDonneeSon.ID);

            if (localDonnee == null)
            {
                listPreCharge.Add(inDonneeSon);
            }
        }        
    }

    public static DonneeSon recupDonneeDansList(int inIdDonneeSon, List<DonneeSon> inListDonneeSon)
    {
        for (int cptSon = 0; cptSon < inListDonneeSon.Count; cptSon++)
        {
            if (inListDonneeSon[cptSon] != null && inListDonneeSon[cptSon].ID == inIdDonneeSon)
            {
                return inListDonneeSon[cptSon];
            }
        }

        return null;
    }

    /// <summary>
    /// Returns true at the first difference found. Type, the three flags, themes and the disabled
    /// flag are not compared.
    /// </summary>
    public static bool differenceEntre2DonneePourExportModeFamille(DonneeSon inDonnee1, DonneeSon inDonnee2)
    {
        if (inDonnee1.ID != inDonnee2.ID)
        {
            return true;
        }

        // Server names are compared without their .ogg, .OGG and .mp3 extensions, so "x.ogg" and
        // "x.mp3" count as the same name. Other spellings of an extension are left in place.
        if (inDonnee1.nomServeur.Replace(".ogg", "").Replace(".OGG", "").Replace(".mp3", "") != inDonnee2.nomServeur.Replace(".ogg", "").Replace(".OGG", "").Replace(".mp3", ""))
        {
            return true;
        }

        if (DateFiltre.differenceDate (inDonnee1.date, inDonnee2.date))
        {
            return true;
        }

        if (inDonnee1.nom != inDonnee2.nom)
        {
            return true;
        }

        if (inDonnee1.artiste != inDonnee2.artiste)
        {
            return true;
        }

        if (inDonnee1.auteur != inDonnee2.auteur)
        {
            return true;
        }

        if (inDonnee1.compositeur != inDonnee2.compositeur)
        {
            return true;
        }

        if (inDonnee1.interprete != inDonnee2.interprete)
        {
            return true;
        }

        // The counts are compared first, so the loop below can index both lists at the same
        // position.
        if (inDonnee1.listExtraitSon.Count != inDonnee2.listExtraitSon.Count)
        {
            return true;
        }

        // Excerpts are matched by position, so the same excerpts in a different order count as a
        // difference.
        for (int cptExSon = 0; cptExSon < inDonnee1.listExtraitSon.Count; cptExSon++)
        {
            if (ExtraitSon.difference2extraits(inDonnee1.listExtraitSon[cptExSon], inDonnee2.listExtraitSon[cptExSon]))
            {
                return true;
            }
        }

        if (ParoleKaraoke.differenceEntre2ParoleKaraoke (inDonnee1.paroleKaraoke, inDonnee2.paroleKaraoke))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Checks the same order as for images: question, answers, tip, then hints. Any block with this
    /// sound ID makes the result true.
    /// </summary>
    public static bool questionContientDonneeSon(int inIdDonneeSon, QuestionEnLigne inQuestion)
    {
        if (listDataBlockContientDonneeSon(inIdDonneeSon, inQuestion.question))
        {
            return true;
        }

        if (listDataBlockContientDonneeSon(inIdDonneeSon, inQuestion.reponses))
        {
            return true;
        }

        if (listDataBlockContientDonneeSon(inIdDonneeSon, inQuestion.astuce))
        {
            return true;
        }

        if (listDataBlockContientDonneeSon(inIdDonneeSon, inQuestion.indices))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Each block must be non-null, since its sound ID is read directly.
    /// </summary>
    public static bool listDataBlockContientDonneeSon(int inIdDonneeSon, List<DataBlock> inListDataBlock)
    {
        for (int cptBlock = 0; cptBlock < inListDataBlock.Count; cptBlock++)
        {
            if (inListDataBlock[cptBlock].idDonneeSon == inIdDonneeSon)
            {
                return true;
            }
        }

        return false;
    }
}
