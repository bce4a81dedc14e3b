using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Élément de communication (table element_communication) : message affiché aux clients dans le
/// bandeau de l'accueil, ou dans le planning 3 mois, pendant sa période d'apparition.
/// </summary>
[Serializable]
public class ElementCommunication
{
    public int ID;
    public string nom;
    public string description;
    public string urlExterne;
    public string nomURL;
    public int idImage;
    public string lienImage;

    public DateFiltre dateApparation;
    public DateFiltre dateDisparition;   // non choisie : pas de fin

    // -1 pour ignorer la borne
    public int versionLogicielMinimumInclus;
    public int versionLogicielMaximumInclus;

    public bool pourEhpad;
    public bool pourResidenceService;
    public List<int> listIdEtablissementCible;   // vide : tous les établissements du bon type

    public bool actif;
    public bool planning3mois;

    public static List<ElementCommunication> listPreCharge = new List<ElementCommunication>();
    public static List<ElementCommunication> listElementCommunicationActif = new List<ElementCommunication>();
    public static ElementCommunication elementCommEnEdition;

    public ElementCommunication()
    {
        ID = -1;
        nom = "";
        description = "";
        urlExterne = "";
        nomURL = "";
        idImage = -1;
        lienImage = "";
        dateApparation = new DateFiltre();
        dateDisparition = new DateFiltre();
        versionLogicielMinimumInclus = -1;
        versionLogicielMaximumInclus = -1;
        pourEhpad = true;
        pourResidenceService = true;
        listIdEtablissementCible = new List<int>();
        actif = false;
        planning3mois = false;
    }

    /// <summary>
    /// Vrai si l'élément est visible aujourd'hui pour l'établissement connecté : actif, entre ses
    /// dates d'apparition et de disparition (comme le statut de Co_AfficheurElementCommunication),
    /// et destiné à cet établissement (dans la liste ciblée, ou à son type si la liste est vide).
    /// </summary>
    public bool concerneEtablissementActuel()
    {
        if (!actif)
        {
            return false;
        }
        if (DateFiltre.date1StrictementPlusAncienne(DateFiltre.dateAujourdhui, dateApparation) || DateFiltre.date1StrictementPlusAncienne(dateDisparition, DateFiltre.dateAujourdhui))
        {
            return false;
        }

        if (listIdEtablissementCible.Count > 0)
        {
            return listIdEtablissementCible.Contains(Etablissement.etablissementActuel.ID);
        }
        if (Etablissement.etablissementActuel.typeEtablissement == Etablissement.TYPE_ETABLISSEMENT_RESIDENCE_SERVICE)
        {
            return pourResidenceService;
        }
        return pourEhpad;
    }

    /// <summary>
    /// Vrai si la version du logiciel (InfoMC.versionLogiciel) est entre les bornes incluses.
    /// </summary>
    public bool concerneVersionLogiciel()
    {
        if (versionLogicielMinimumInclus != -1 && InfoMC.versionLogiciel < versionLogicielMinimumInclus)
        {
            return false;
        }
        if (versionLogicielMaximumInclus != -1 && InfoMC.versionLogiciel > versionLogicielMaximumInclus)
        {
            return false;
        }
        return true;
    }
}
