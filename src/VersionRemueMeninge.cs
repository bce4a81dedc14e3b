/*
 * Serializable name-and-date pair for one remue-méninge version, starting with an empty name and a
 * new DateFiltre.
 */
using UnityEngine;


[System.Serializable]
public class VersionRemueMeninge
{
    public DateFiltre date;
    public string nom = "";

    public VersionRemueMeninge()
    {
        date = new DateFiltre();
        nom = "";
    }
}
