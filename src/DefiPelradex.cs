using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using VideoPlayer = UnityEngine.Video.VideoPlayer;
#if UNITY_ANDROID
using UnityEngine.Android;
#endif
[Serializable]
public class DefiPelradex
{

    public int ID = -1;
    public string nom = "";
    public string messageVignette = "";
    public string nomOrganisteur = "";
    public string nomTableBDD = "";
    public int idGroupe = -1; // link groupement
    public int idEtablissement = -1; // link etablissement
    public int idUtilisateur = -1; // link utilisateur
    public List<int> listIdAnimation = new List<int>();
    public List<ParticipantDefi> listParticipant = new List<ParticipantDefi>();
    public DateFiltre dateApparition;
    public DateFiltre dateDebut;
    public DateFiltre dateFin;
    public bool enCoursDedition = true;
    public bool actif = true;

    public bool termine = false;


    public string titreParrainage = "";
    public string messageParrainage = "";
    public string textBoutonParrainage = "";

    public const string repertoireDefi = "/repertoireDefi";
    public const string repertoireUtilisationDefi = repertoireDefi + "/utilisations";
    public const string fichierDefiHorsLigne = repertoireDefi + "/defiHorsLigne.txt";
    public const string repertoireLocalPJ = repertoireDefi + "/ensemblePJ";





    public DefiPelradex()
    {

    }

    public static List<DefiPelradex> listPreCharge = new List<DefiPelradex>();
    public static DefiPelradex defiEnCours = null;


    public bool estCompatibleAvecMonStatus()
    {
        if (idGroupe != -1 && Groupement.groupementActuel != null && Groupement.groupementActuel.ID == idGroupe)
        {
            if (AG_AccueilAdminGroupement.adminGroupementEnCours)
            {
                return true;
            }
            else if (actif && !enCoursDedition && !DateFiltre.date1StrictementPlusAncienne(DateFiltre.dateAujourdhui, dateApparition))
            {
                for (int i = 0; i < listParticipant.Count; i++)
                {
                    if (listParticipant[i].idEtablissement == Etablissement.etablissementActuel.ID)
                    {
                        return true;
                    }
                }
            }
        }
        else if (idGroupe == -1)
        {
            if (InfoGeneral.enModeration)
            {
                return true;
            }
            else if (actif && !enCoursDedition && !DateFiltre.date1StrictementPlusAncienne(DateFiltre.dateAujourdhui, dateApparition))
            {
                for (int i = 0; i < listParticipant.Count; i++)
                {
                    if (listParticipant[i].idEtablissement == Etablissement.etablissementActuel.ID)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }


    /// <summary>
    /// Met a jour la participation en prenant en compte l'établissement et l'id de l'animation
    /// </summary>
    /// <param name="inUtilisation"></param>
    public void updateParticipation(UtilisationAnimation inUtilisation)
    {
        bool trouve = false;
        for (int n = 0; n < listParticipant.Count; n++)
        {
            if (listParticipant[n].idEtablissement == inUtilisation.idEtablissement)
            {
                trouve = false;
                for (int i = 0; i < listParticipant[n].listParticipation.Count; i++)
                {

                    if (listParticipant[n].listParticipation[i] != null && listParticipant[n].listParticipation[i].idAnimation == inUtilisation.idAnimation)
                    {
                        if (listParticipant[n].listParticipation[i].recupListContenusReellementJouee().Count < inUtilisation.recupListContenusReellementJouee().Count)
                        {
                            listParticipant[n].listParticipation[i] = inUtilisation;
                        }


                        trouve = true;
                        break;
                    }


                }
                if (trouve)
                {
                    break;
                }
                else
                {
                    listParticipant[n].listParticipation.Add(inUtilisation);
                }
                return;

            }
        }
    }

    public void updateToutLesScoresParticipant()
    {
        for (int i = 0; i < listParticipant.Count;i++)
        {
            listParticipant[i].calculScoreParticipant();

            listParticipant[i].nomParticipant = Etablissement.recupEtablissementPrecharge(listParticipant[i].idEtablissement).raisonSocial;
        }
    }

    /// <summary>
    /// Renvoi le defi le plus actuel: celui qui a la date de fin qui n'est pas passée et la date de debut la plus récente
    /// </summary>
    /// <param name="inListDefi"></param>
    /// <returns></returns>
    public static DefiPelradex recuperationDuDefiEnCours(List<DefiPelradex> inListDefi)
    {
        DefiPelradex resultat = null;
        for (int i = 0; i < inListDefi.Count; i++)
        {
            if (inListDefi[i] != null && inListDefi[i].estCompatibleAvecMonStatus())
            {
                if (resultat == null || verifiDefi1plusActuel(inListDefi[i], resultat))
                {
                    resultat = inListDefi[i];
                }
            }
        }
        return resultat;
    }

    /// <summary>
    /// renvois true si le defi1 est plus actuel que le defi 2
    /// </summary>
    /// <param name="inDefi1"></param>
    /// <param name="inDefi2"></param>
    /// <returns></returns>
    private static bool verifiDefi1plusActuel(DefiPelradex inDefi1, DefiPelradex inDefi2)
    {
        if (DateFiltre.date1StrictementPlusAncienne(inDefi1.dateApparition, inDefi2.dateApparition) && DateFiltre.date1StrictementPlusAncienne(DateFiltre.dateAujourdhui, inDefi1.dateFin))
        {
            return true;
        }
        return false;
    }

    public static void creationDossierDefiSiExistePas()
    {
        saveOnDisk.creerDossierSiExistePas(InfoGeneral.repertoireLauncher + repertoireDefi);
        saveOnDisk.creerDossierSiExistePas(InfoGeneral.repertoireLauncher + repertoireUtilisationDefi);
        saveOnDisk.creerDossierSiExistePas(InfoGeneral.repertoireLauncher + repertoireLocalPJ);
    }
}
