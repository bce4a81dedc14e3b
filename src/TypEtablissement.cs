/*
 * Serializable establishment type holding its name and the IDs of the groupements and
 * establishments linked to it; a new instance has ID -1 and empty lists.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class TypEtablissement
{
    public int ID;
    public List<int> listIdGroupement;
    public List<int> listIdEtablissement;
    public string typeEtablissement;

    public TypEtablissement()
    {
        ID = -1;
        listIdGroupement = new List<int>();
        listIdEtablissement = new List<int>();
        typeEtablissement = "";
    }
}
