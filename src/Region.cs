/*
 * Serializable region record linked to its country by idPays and to its departements by ID; -1
 * marks unset IDs.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class Region
{
    public int ID;
    public int idPays;
    public List<int> listIdDepartement;
    public string nomRegion;

    public Region()
    {
        ID = -1;
        idPays = -1;
        listIdDepartement = new List<int>();
        nomRegion = "";
    }
}
