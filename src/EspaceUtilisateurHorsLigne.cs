using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Copie hors ligne de l'espace de l'utilisateur connecté (InfoEU.espaceUtilisateur), enregistrée
/// chiffrée dans repertoireGeneral/espaceUtilisateur.txt (JsonUtility + Cryptage) pour que le mode
/// hors ligne retrouve l'utilisateur, son établissement et ses droits.
/// </summary>
[Serializable]
public class EspaceUtilisateurHorsLigne
{
    public Utilisateur utilisateurActuel;
    public Etablissement etablissementActuel;

    // droits d'accès, tirés de la facturation de l'établissement (AccesAppli)
    public int niveauUtilisateur;
    public bool accesAnimation;
    public bool accesJukeBox;
    public bool accesRemueMeninge;
    public bool accesGazette;
    public bool accesGazetteEditable;
    public bool compteEssaiActif;

    // mot de passe mémorisé : le hash envoyé au serveur et autant d'étoiles que de caractères
    public string motDePasseHache;
    public string affichageEtoile;

    public string proxyUsed;
    public string portUsed;

    public DateFiltre dateDerniereConnexion;
    public int derniereVersionLogicielEnregistree;
    public List<int> listIdCommunicationDejaLu;

    public EspaceUtilisateurHorsLigne()
    {
        utilisateurActuel = new Utilisateur();
        etablissementActuel = new Etablissement();
        niveauUtilisateur = AccesAppli.libre;
        accesAnimation = false;
        accesJukeBox = false;
        accesRemueMeninge = false;
        accesGazette = false;
        accesGazetteEditable = false;
        compteEssaiActif = false;
        motDePasseHache = "";
        affichageEtoile = "";
        proxyUsed = "";
        portUsed = "";
        // jamais connecté : date plus ancienne que toute limite, le mode hors ligne reste fermé
        // jusqu'à une première connexion
        dateDerniereConnexion = new DateFiltre(1, 1, 1);
        derniereVersionLogicielEnregistree = 0;
        listIdCommunicationDejaLu = new List<int>();
    }

    /// <summary>
    /// Reprend le niveau et les accès de l'établissement (sa facturation, et le niveau de son
    /// groupement) : ils remplacent ceux de l'espace.
    /// </summary>
    public void majEspaceUtilisateurAvecEtablissement(Etablissement inEtablissement)
    {
        etablissementActuel = inEtablissement;
        niveauUtilisateur = inEtablissement.niveauUtilisateur();
        accesAnimation = inEtablissement.facturation.accesAnimation;
        accesJukeBox = inEtablissement.facturation.accesJukeBox;
        accesRemueMeninge = inEtablissement.facturation.accesRemueMeninge;
        accesGazette = inEtablissement.facturation.accesGazette;
        accesGazetteEditable = inEtablissement.facturation.accesGazetteEditable;
    }

    /// <summary>
    /// Comme majEspaceUtilisateurAvecEtablissement, mais ne fait que monter : le niveau garde le
    /// plus haut des deux et un accès déjà ouvert le reste (droits d'un groupement ajoutés).
    /// </summary>
    public void rehausseEspaceUtilisateurAvecEtablissement(Etablissement inEtablissement)
    {
        if (niveauUtilisateur < inEtablissement.niveauUtilisateur())
        {
            niveauUtilisateur = inEtablissement.niveauUtilisateur();
        }
        accesAnimation = accesAnimation || inEtablissement.facturation.accesAnimation;
        accesJukeBox = accesJukeBox || inEtablissement.facturation.accesJukeBox;
        accesRemueMeninge = accesRemueMeninge || inEtablissement.facturation.accesRemueMeninge;
        accesGazette = accesGazette || inEtablissement.facturation.accesGazette;
        accesGazetteEditable = accesGazetteEditable || inEtablissement.facturation.accesGazetteEditable;
    }
}
