/*
 * Stores a name with start and end values, and compares two such records field by field to tell
 * whether they differ.
 */
using System;
using UnityEngine.UI;
using TMPro;
using UnityEngine;

[System.Serializable]
public class ExtraitSon
{
    public float nbSecondDebut = 0;
    public float nbSecondFin = 0;
    public string nom = "";


    /// <summary>
    /// Returns true at the first field that differs, with floats compared exactly; a null argument
    /// throws NullReferenceException.
    /// </summary>
    public static bool difference2extraits(ExtraitSon inExtrait1, ExtraitSon inExtrait2)
    {
        if (inExtrait1.nom != inExtrait2.nom) { return true; }
        if (inExtrait1.nbSecondDebut != inExtrait2.nbSecondDebut) { return true; }
        if (inExtrait1.nbSecondFin != inExtrait2.nbSecondFin) { return true; }
        return false;
    }
}
