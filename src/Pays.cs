/*
 * Serializable country record holding its name and the IDs of its regions; -1 marks an unset ID.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class Pays
{
    public int ID;
    public List<int> listIdRegion;
    public string nomPays;

    public Pays()
    {
        ID = -1;
        listIdRegion = new List<int>();
        nomPays = "";
    }
}
