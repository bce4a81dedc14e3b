using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Demande d'inscription d'un prospect (table demande_inscription de la base des inscriptions),
/// enregistrée en JSON (JsonUtility) et suivie par l'équipe depuis OM_GestionInscription.
/// </summary>
[Serializable]
public class DemandeInscription
{
    public int ID;
    public Contact contact;
    public string nomEtablissement;
    public string villeCP;
    public string codeParrain;
    public string autreInformation;

    public string dateDemande;          // "annee/mois/jour"
    public DateFiltre dateTraitement;   // date de rappel prévue, non choisie tant que la demande n'est pas planifiée
    public bool dejaTraite;
    public string notesEquipewivy;

    public int typeAcquisition;         // index de la liste déroulante (1 salon, 2/3/7 réseaux sociaux, 5 SEO...)
    public string autreTypeAcquisition;

    public bool demandeDevis;
    public bool demandeVisio;
    public bool demandeGazetteGratuite;
    public bool essaiBorne;
    public bool participationDefi;

    public DemandeInscription()
    {
        ID = -1;
        contact = new Contact();
        nomEtablissement = "";
        villeCP = "";
        codeParrain = "";
        autreInformation = "";
        dateDemande = "";
        dateTraitement = new DateFiltre();
        dejaTraite = false;
        notesEquipewivy = "";
        typeAcquisition = 0;
        autreTypeAcquisition = "";
        demandeDevis = false;
        demandeVisio = false;
        demandeGazetteGratuite = false;
        essaiBorne = false;
        participationDefi = false;
    }

    /// <summary>
    /// Une demande de qualité laisse de quoi rappeler le prospect dans son établissement : un
    /// téléphone, sa fonction et le nom de l'établissement.
    /// </summary>
    public bool estDeQualite()
    {
        return !string.IsNullOrWhiteSpace(contact.telephone)
            && !string.IsNullOrWhiteSpace(contact.fonction)
            && !string.IsNullOrWhiteSpace(nomEtablissement);
    }
}
