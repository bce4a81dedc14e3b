/*
 * Serializable category type holding its name and the IDs of linked establishments; a new instance
 * has ID -1.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class TypeCategorie
{
    public int ID;
    public List<int> listIdEtablissement;
    public string typeCategorie;


    public TypeCategorie()
    {
        ID = -1;
        listIdEtablissement = new List<int>();
        typeCategorie = "";
    }
}
