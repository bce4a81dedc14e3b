/*
 * Serializable departement record linking up to its region and down to its cities by ID; a new
 * instance has IDs of -1 and empty values.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class Departement
{
    public int ID;
    public int idRegion;
    public List<int> listIdVille;
    public string nomDepartement;

    public Departement()
    {
        ID = -1;
        idRegion = -1;
        listIdVille = new List<int>();
        nomDepartement = "";
    }
}
