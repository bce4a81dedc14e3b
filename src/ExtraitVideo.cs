/*
 * Holds one video extract's serializable fields and compares two extracts field by field to report
 * whether any differ.
 */
using UnityEngine;
using System;

[Serializable]
public class ExtraitVideo
{
    public static DateFiltre dateAchatParDefaut;
    /// <summary>
    /// Returns true at the first field that differs, checked in declaration order, and false only
    /// when all eight match; both arguments must be non-null because their fields are read without
    /// checks.
    /// </summary>
    public static bool differenceEntre2extrait(ExtraitVideo inExtrait1, ExtraitVideo inExtrait2)
    {
        if (inExtrait1.nom != inExtrait2.nom)
        {
            return true;
        }
        if (inExtrait1.lienServeurApercu != inExtrait2.lienServeurApercu)
        {
            return true;
        }
        if (inExtrait1.tailleApercu != inExtrait2.tailleApercu)
        {
            return true;
        }
        if (inExtrait1.idBibliImage != inExtrait2.idBibliImage)
        {
            return true;
        }
        if (inExtrait1.lienServeurVideo != inExtrait2.lienServeurVideo)
        {
            return true;
        }
        if (inExtrait1.tailleVideo != inExtrait2.tailleVideo)
        {
            return true;
        }
        if (DateFiltre.differenceDate(inExtrait1.dateAchatParPelradex, inExtrait2.dateAchatParPelradex))
        {
            return true;
        }
        if (inExtrait1.numeroIdentification != inExtrait2.numeroIdentification)
        {
            return true;
        }
        return false;
    }

    public string nom = "";
    public string lienServeurApercu = "";
    public string tailleApercu = "";
    /// <summary>
    /// Starts at -1, so a fresh extract counts as different from one whose id is 0.
    /// </summary>
    public int idBibliImage = -1;
    public string lienServeurVideo = "";
    public string tailleVideo = "";
    /// <summary>
    /// Each new extract gets its own DateFiltre instance, so extracts never share a date object.
    /// </summary>
    public DateFiltre dateAchatParPelradex = new DateFiltre();
    public string numeroIdentification = "";


}
