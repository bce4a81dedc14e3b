/*
 * Serializable user record with static helpers over a cache of preloaded users. Users are added to
 * the cache once per ID and replaced in place by ID. Lookups by ID, email or establishment scan
 * linearly and return the first match, null, or a new list. One helper gathers users either from
 * the establishments selected by the establishment cache or, when that cache is empty, from the
 * user cache by two fixed establishment IDs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Utilisateur
{
    public int ID;
    public int idEtablissement;
    public List<int> listIdRecompense;
    public List<int> listIdAnimationsTelechargees;
    public List<int> listAnimationEnProjet = new List<int>(); 
    public List<int> listAnimationEspaceClient;
    public Contact contact;
    public string autreInformation;

    public string dateCreation;
    public string dateDerniereConnexion;
    /// <summary>
    /// Unlike the two other dates, the constructor does not reassign this one, so it keeps its
    /// initializer value.
    /// </summary>
    public DateFiltre dateFiltreDerniereConnexion = new DateFiltre();
    public DateFiltre dateEcheanceCompteGratuit = new DateFiltre();
    public DateFiltre dateDebutCompteGratuit = new DateFiltre();

    public string codeConnexionRapide;
    public int niveauExperience;
    public int niveauCreativite;
    public bool motsDePasseAmodifier;

    public int versionCgsSigne;
    public bool propoComPelradex;
    public bool propoComPartenaire;

    /// <summary>
    /// Holds the same four IDs as the constants below.
    /// </summary>
    public static int[] toutIdContactPelradex = { 8, 23, 56,4 };

    public const int idContactTechnique = 4; 
    public const int idContactCommercialLoic = 8;
    public const int idContactCommercialThomas = 23;
    public const int idContactCommercialAurelie = 56; 


    public static Utilisateur utilisateurActuel;
    public static List<Utilisateur> listPreCharge = new List<Utilisateur>();

    /// <summary>
    /// ID and establishment start at -1, while lists and strings start empty.
    /// </summary>
    public Utilisateur()
    {
        ID = -1;
        idEtablissement = -1;
        listIdRecompense = new List<int>();
        listIdAnimationsTelechargees = new List<int>();
        listAnimationEnProjet = new List<int>();
        listAnimationEspaceClient = new List<int>();
        contact = new Contact();
        autreInformation = "";
        dateCreation = "";
        dateDerniereConnexion = "";
        dateEcheanceCompteGratuit = new DateFiltre();
        dateDebutCompteGratuit = new DateFiltre();
        codeConnexionRapide = "";
        niveauExperience = 0;
        niveauCreativite = 0;
        motsDePasseAmodifier = false;
        versionCgsSigne = 0;

        propoComPelradex = false;
        propoComPartenaire = false;
}

    /// <summary>
    /// Adds only when no cached user has that ID. A duplicate is ignored rather than merged, so
    /// changes to a cached user go through updateUtilisateurPrecharge.
    /// </summary>
    public static void ajoutNewUtilisateur(Utilisateur inUtilisateur)
    {
        if (recupUtilisateurPrecharge(inUtilisateur.ID) == null)
            listPreCharge.Add(inUtilisateur);
    }

    public static Utilisateur recupUtilisateurPrecharge(int inIdUtilisateur)
    {
        return recupUtilisateurAvecId(inIdUtilisateur, listPreCharge);
    }

    /// <summary>
    /// Compares emails exactly and case-sensitively, returning the first match in the given list.
    /// recupUtilisateurAvecEmail does the same over the cache.
    /// </summary>
    public static Utilisateur obtenirUtilisateurAvecEmail(string inEmail, List<Utilisateur> inListUtilisateur)
    {
        for (int ii = 0; ii < inListUtilisateur.Count; ii++)
        {
            if (inListUtilisateur[ii].contact.email == inEmail)
                return inListUtilisateur[ii];
        }
        return null;
    }

    public static Utilisateur recupUtilisateurAvecId(int inId, List<Utilisateur> inListUtilisateur)
    {
        for (int ii = 0; ii < inListUtilisateur.Count; ii++)
        {
            if (inListUtilisateur[ii].ID == inId)
                return inListUtilisateur[ii];
        }
        return null;
    }
    
    public static Utilisateur recupUtilisateurAvecEmail(string inEmail)
    {
        for (int ii=0;ii<listPreCharge.Count;ii++)
        {
            if (listPreCharge[ii].contact.email == inEmail)
                return listPreCharge[ii];
        }
        return null;
    }

    /// <summary>
    /// Replaces the first cached user with the same ID. When none exists, nothing is added.
    /// </summary>
    public static void updateUtilisateurPrecharge(Utilisateur inUtilisateur)
    {
        for(int ii = 0; ii< listPreCharge.Count; ii++)
        {
            if (listPreCharge[ii].ID == inUtilisateur.ID)
            {
                listPreCharge[ii] = inUtilisateur;
                return;
            }
        }
    }

    /// <summary>
    /// Returns a new list, empty when no user matches, so changing it does not change the cache.
    /// </summary>
    public static List<Utilisateur> recupListUtilisateurEtablissement(int inIdEtablissement)
    {
        List<Utilisateur> listUtilisateur = new List<Utilisateur>();
        for (int ii = 0; ii < listPreCharge.Count; ii++)
        {
            if(listPreCharge[ii].idEtablissement == inIdEtablissement)
                listUtilisateur.Add(listPreCharge[ii]);
        }
        return listUtilisateur;
    }


    /// <summary>
    /// The source depends on whether the establishment cache holds entries. If it does, users
    /// listed by the selected establishments are resolved through the user cache, skipping unknown
    /// IDs. Otherwise the result is the cached users whose establishment is one of two fixed IDs. A
    /// user listed by two selected establishments appears twice.
    /// </summary>
    public static List<Utilisateur> recupModerateurPelradex()
    {
        List<Utilisateur> listUtilisateur = new List<Utilisateur>();
        if (Etablissement.listPreCharge.Count > 0)
        {
            List<Etablissement> listEtablissement = Etablissement.recupEtablissementsPelradex();
            for (int ii = 0; ii < listEtablissement.Count; ii++)
            {
                for(int jj= 0; jj < listEtablissement[ii].listIdUtilisateur.Count; jj++)
                {
                    Utilisateur utilisateurEtablissement = Utilisateur.recupUtilisateurPrecharge(listEtablissement[ii].listIdUtilisateur[jj]);
                    if (utilisateurEtablissement != null)
                        listUtilisateur.Add(utilisateurEtablissement);
                }
            }
        }
        else if (listPreCharge.Count > 0)
        {
            for(int i = 0; i < listPreCharge.Count; i++)
            {
                // Null cache entries are skipped here.
                if (listPreCharge[i] != null && (listPreCharge[i].idEtablissement == 20888 || listPreCharge[i].idEtablissement == 20887))
                {
                    listUtilisateur.Add(listPreCharge[i]);
                }
            }
        }
        
        return listUtilisateur;
    }
}
