using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Statistique de lecture d'une gazette Pelradex (table utilisation_gazette) : les établissements
/// qui l'ont ouverte, chacun compté une fois.
/// </summary>
[Serializable]
public class StatGazettePelradex
{
    public int ID;
    public int idGazette;
    public List<int> listIdEtablissement;

    public static List<StatGazettePelradex> listPreCharge = new List<StatGazettePelradex>();

    public StatGazettePelradex()
    {
        ID = -1;
        idGazette = -1;
        listIdEtablissement = new List<int>();
    }
}
