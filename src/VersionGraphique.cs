/*
 * Serializable description of one graphic version, holding its bundle name and flags. It also owns
 * a static cache of preloaded versions that other code searches by ID.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class VersionGraphique
{
    public int ID = -1;
    public string nom = "";
    public string nomAssetBundleAcharge = "";
    public bool estActif = true;
    public bool estPublic = false;

    public bool pourEhpad = true;
    public bool pourResidenceService = true;

    public const string nomRepertoireServeur = "VersionGraphique/";

    public VersionGraphique()
    {
        ID = -1;
        nom = "";
        nomAssetBundleAcharge = "";
        estActif = true;
        estPublic = false;

        pourEhpad = true;
        pourResidenceService = true;
    }

    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// Adds a version only if none with the same ID is cached, so the first one added for an ID is
    /// kept and later duplicates are ignored.
    /// </summary>
    public static void ajoutVersionGraphiquePrecharge(VersionGraphique inVersionGraphique)
    {
        if(recupVersionGraphiquePrecharge(inVersionGraphique.ID) == null)
        {
            listPreCharge.Add(inVersionGraphique);
        }
    }

    /// <summary>
    /// Linear search that returns the first entry with the ID, or null if none matches.
    /// </summary>
    public static VersionGraphique recupVersionGraphiqueDansList(int inIdVersionGraphique, List<VersionGraphique> inList)
    {
        for(int i = 0; i < inList.Count; i ++)
        {
            if(inList[i].ID == inIdVersionGraphique)
            {
                return inList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Same search on the shared cache. A null result means not preloaded, and
    /// DispacheurVersionGraphique treats that as "try the next source".
    /// </summary>
    public static VersionGraphique recupVersionGraphiquePrecharge(int inIdVersionGraphique)
    {
        for (int i = 0; i < listPreCharge.Count; i++)
        {
            if (listPreCharge[i].ID == inIdVersionGraphique)
            {
                return listPreCharge[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Filled only through ajoutVersionGraphiquePrecharge, which keeps at most one entry per ID.
    /// </summary>
    public static List<VersionGraphique> listPreCharge = new List<VersionGraphique>();
}
