/*
 * Serializable city record, tied to its departement by idDepartement; both IDs default to -1.
 */
using UnityEngine;
using System;

[Serializable]
public class Ville
{
    public int ID;
    public int idDepartement;
    public string nomVille;

    public Ville()
    {
        ID = -1;
        idDepartement = -1;
        nomVille = "";
    }
}
