/*
 * Serializable pathology record listing linked animation IDs, plus a static cache of records
 * looked up by ID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Pathologie
{
    public int ID;
    public string nom;
    public string description;
    public string lienIcone;
    public List<int> liensAnimation;
    public bool actif;
    public bool isPublic;

    public int version = 0;

    public int niveauUtilisateur = 0;
    public int niveauExperience = 0;

    /// <summary>
    /// Shared by all callers; ajoutPathologiePrecharge ignores an ID already present, so the first
    /// copy added stays and later copies are dropped.
    /// </summary>
    public static List<Pathologie> listPreCharge = new List<Pathologie>();


    public Pathologie()
    {
        ID = -1;
        nom = "";
        description = "";
        lienIcone = "";
        // A new instance starts with an empty list rather than null.
        liensAnimation = new List<int>();
        actif = true;
        isPublic = true;

        version = 0;
        niveauUtilisateur = 0;
        niveauExperience = 0;
    }

    public static void ajoutPathologiePrecharge(Pathologie inPathologie)
    {
        if (recupPathologiePrecharge(inPathologie.ID) == null) // pas deja present, alors on l'Ajoute
        {
            listPreCharge.Add(inPathologie);
        }
    }

    /// <summary>
    /// Linear scan returning the first record with the ID, or null when none matches.
    /// </summary>
    public static Pathologie recupPathologiePrecharge(int inIdPathologie)
    {
        for (int i = 0; i < listPreCharge.Count; i++)
        {
            if (listPreCharge[i].ID == inIdPathologie)
            {
                return listPreCharge[i];
            }
        }
        return null;
    }
}
