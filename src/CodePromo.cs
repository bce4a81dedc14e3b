/*
 * Holds one promotional code as a serializable record and keeps a static list of preloaded codes
 * that can be searched by ID or by name. Codes enter that list only through
 * ajoutCodePromoPrecharge, which refuses a second entry whose ID is already present.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CodePromo
{
    public int ID;
    public string nom;
    public string description;
    public string lienIcone;
    public int reductionOffertePct; //prendre si le cpde promo est superieur a celui d'orgine
    public DateFiltre dateEcheance;

    public bool actif;
    public bool isPublic;

    public int version;
    public int niveauUtilisateur;
    public int niveauExperience;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    /// <summary>
    /// ID -1 marks a code with no stored identifier. dateEcheance gets its own DateFiltre, so it is
    /// never null on a fresh instance. New codes start active and public.
    /// </summary>
    public CodePromo()
    {
        ID = -1;
        nom = "";
        description = "";
        lienIcone = "";

        reductionOffertePct = 0;

        dateEcheance = new DateFiltre();

        actif = true;
        isPublic = true;

        version = 0;
        niveauUtilisateur = 0;
        niveauExperience = 0;
    }

    public static List<CodePromo> listPreCharge = new List<CodePromo>();

    public static void ajoutCodePromoPrecharge(CodePromo inCodePromo)
    {
        // The first code added for an ID wins. Adding another with the same ID, including two
        // fresh codes that both have ID -1, leaves the list unchanged.
        if (recupCodePromoPrecharge(inCodePromo.ID) == null)
        {
            listPreCharge.Add(inCodePromo);
        }
    }

    public static CodePromo recupCodePromoPrecharge(int inIdCodePromo)
    {
        for (int i = 0; i < listPreCharge.Count; i++)
        {
            if (listPreCharge[i].ID == inIdCodePromo)
            {
                return listPreCharge[i];
            }
        }

        return null;
    }

    public static CodePromo recupCodePromoVsNom(string inNomPromo)
    {
        for (int i = 0; i < listPreCharge.Count; i++)
        {
            // Both names pass through FonctionGeneral.minusculeSansAccents before comparison, so
            // any two names that are equal after that conversion match. The first match in list
            // order is returned, or null if there is none.
            if (FonctionGeneral.minusculeSansAccents(listPreCharge[i].nom) == FonctionGeneral.minusculeSansAccents(inNomPromo))
            {
                return listPreCharge[i];
            }
        }

        return null;
    }
}
