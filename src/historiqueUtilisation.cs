/*
 * Keeps two static usage histories of animations, one general and one for challenges, as lists of
 * UtilisationAnimation records. updateDernierHistoriqueAvecNouveauFichierHL reads usage records
 * from files in two directories, sorts them by folder into the two histories and writes both as
 * JSON. The challenge history then feeds a progress percentage, and the general one feeds a
 * last-used date text. majHistoriqueAvecUtilisation replaces a record with the same ID or appends
 * a new one.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Classe permetant de concerver les deux derniers historique des utilisations d'animation
/// </summary>
[Serializable]
public class HistoriqueUtilisation
{
    public const string nomFichierHistoriqueDefi = "/historiqueUtilisation.txt";
    public DateFiltre dateDerniereMaj = new DateFiltre();
    /// <summary>
    /// Filled from the launcher's animation directory and queried by
    /// recupereDateDerniereUtilisation.
    /// </summary>
    public static HistoriqueUtilisation dernierHistorique = new HistoriqueUtilisation();
    /// <summary>
    /// Filled from the challenge recording directory and used by pctProgressionTotalDefi.
    /// </summary>
    public static HistoriqueUtilisation historiqueDefi = new HistoriqueUtilisation();
    public List<UtilisationAnimation> listUtilisations = new List<UtilisationAnimation>();
    public int idUtilisateur;
    public int idEtablissement;
    public int idGroupement;

    /// <summary>
    /// Met a jour le dernier historique avec la derniere utilisation dans les fichier envoi-fermerAnimation
    /// </summary>
    public static void updateDernierHistoriqueAvecNouveauFichierHL()
    {
        // The scan and both saves run only on platforms other than WebGL.
        if (!PlateformeUtilise.isWebGL())
        {
            // Both directory listings are merged into one list; the folder is told apart later by
            // the path.
            string[] listHistoriqueHL = System.IO.Directory.GetFiles(InfoGeneral.repertoireLauncher + "/repertoireAnimation");
            string[] listenregistrement = System.IO.Directory.GetFiles(ChargementEnJeu.repertoireEnregistrementParticipationDefi);

            List<string> listFichier = new List<string>();
            for(int i=0;i<listHistoriqueHL.Length;i++)
                listFichier.Add(listHistoriqueHL[i]);
            for (int i = 0; i < listenregistrement.Length; i++)
                listFichier.Add(listenregistrement[i]);

            if (listFichier.Count> 0)
            {
                for (int h1 = 0; h1 < listFichier.Count; h1++)
                {
                    // Only paths containing "DHL" are read; a file that throws while being read is
                    // turned into null and skipped.
                    if (listFichier[h1].Contains("DHL"))
                    {
                        UtilisationAnimation nouvelleUti=null;
                        try
                        {
                            nouvelleUti = fonctionGeneral.lireObjetFichierTexte<UtilisationAnimation>(listFichier[h1]);
                        }
                        catch (Exception ex)
                        {
                            nouvelleUti = null;
                        }

                        if (nouvelleUti!=null)
                        {
                            // A path containing the challenge recording directory goes to the
                            // challenge history, and every other path goes to the general one.
                            if (listFichier[h1].Contains(ChargementEnJeu.repertoireEnregistrementParticipationDefi))
                            {
                                historiqueDefi.listUtilisations.Add(nouvelleUti);
                            }
                            else
                            {
                                dernierHistorique.listUtilisations.Add(nouvelleUti);
                            }
                        }
                    }
                }
            }
            // Both histories are written in full, each to a fixed file under the launcher
            // directory.
            saveOnDisk.saveJson(InfoGeneral.repertoireLauncher + "/repertoireGeneral/historiqueUtilisation.txt", JsonUtility.ToJson(dernierHistorique));
            saveOnDisk.saveJson(InfoGeneral.repertoireLauncher + "/repertoireDefi/historiqueUtilisation.txt", JsonUtility.ToJson(historiqueDefi));
        }
    }

    /// <summary>
    /// Calcul le pourcentage de progression du défi en question
    /// </summary>
    /// <param name="inDefiEnCours">le défi en question</param>
    /// <returns>Le pourcentage</returns>
    public int pctProgressionTotalDefi(DefiPelradex inDefiEnCours)
    {
        // Counts questions succeeded and questions available over every animation of the
        // challenge.
        int qReussi = 0;
        int qDisponible = 0;

        if(inDefiEnCours != null)
        {
            for (int i = 0; i < inDefiEnCours.listIdAnimation.Count; i++)
            {
                // The preloaded animation is used when there is one; otherwise it is read from the
                // challenge's attached files folder.
                AnimationAutomate anim = AnimationAutomate.recupAnimationAutomatePrecharge(inDefiEnCours.listIdAnimation[i]);
                if (anim == null)
                    anim = fonctionGeneral.lireObjetFichierTexte<AnimationAutomate>(InfoGeneral.repertoireLauncher + "/repertoireDefi/ensemblePJ/Animation" + inDefiEnCours.listIdAnimation[i].ToString() + "/Animation");
                if (anim!=null)
                {
                    qDisponible += anim.recupNbTotalQuestion();
                    // For each animation, one usage record is taken from the challenge history by
                    // its ID, and its really played contents count as succeeded.
                    UtilisationAnimation utilisationAnimTrouve = UtilisationAnimation.recupereLaPlusGrosseUtilisation(historiqueDefi.listUtilisations, anim.ID);
                    if (utilisationAnimTrouve != null)
                    {
                        qReussi += utilisationAnimTrouve.recupListContenusReellementJouee().Count;
                    }
                }
                else
                {
                    // An animation that can be neither found nor read counts as 10 available
                    // questions.
                    qDisponible += 10;
                    FonctionDebug.Log( "Pas d'animation " + InfoGeneral.repertoireLauncher + "/repertoireDefi/ensemblePJ/Animation" + inDefiEnCours.listIdAnimation[i].ToString() + "/Animation dans le defi");
                }
            }
        }
        // Integer division truncates: 7 out of 30 gives 700 / 30 = 23; with no challenge or no
        // questions available the result is 0.
        if(qDisponible>0)
            return qReussi * 100 / qDisponible;
        return 0;
    }
    /// <summary>
    /// Retourne le texte de la date de la derniere utilisation de l'animation
    /// String vide en version simple si jamais utilisé
    /// </summary>
    /// <param name="inIdAnimation">idanimation</param>
    /// <returns>date dernier utilisation</returns>
    public static string recupereDateDerniereUtilisation(int inIdAnimation, bool inVersionSimple= false)
    {
        UtilisationAnimation dateSpecifie = null;
        for (int i = 0; i < dernierHistorique.listUtilisations.Count; i++)
        {
            // A record matches through either of its two animation IDs.
            if (dernierHistorique.listUtilisations[i].idAnimation == inIdAnimation || (dernierHistorique.listUtilisations[i].idAnimationCultureGeneral == inIdAnimation))
            {
                // The kept record is replaced only by a strictly more recent date, so on equal
                // dates the first match stays.
                if (dateSpecifie == null || DateFiltre.date1StrictementPlusAncienne(dateSpecifie.dateAnimation, dernierHistorique.listUtilisations[i].dateAnimation))
                    dateSpecifie = dernierHistorique.listUtilisations[i];
            }
        }
        if(dateSpecifie!=null)
        {
            if(inVersionSimple)
                return "Jouée le " + dateSpecifie.dateAnimation.recupDateTexte();
            else
                return "Vous l'avez utilisée le " + dateSpecifie.dateAnimation.recupDateTexte();
        }
            

        // Without a record, the simple version returns an empty string and the other a sentence.
        if(inVersionSimple)
            return "";
        return "Vous n'avez pas utilisé cette animation";
    }

    /// <summary>
    /// Met à jour l'utilisation dans l'historique
    /// </summary>
    /// <param name="inUtilisation"></param>
    public void majHistoriqueAvecUtilisation(UtilisationAnimation inUtilisation)
    {
        int pointer = -1;
        // ID −1 never matches, so such records are always appended.
        if (inUtilisation.ID != -1)
        {
            // Keeps the last index whose ID matches, and that entry is the one replaced.
            for(int i = 0; i < listUtilisations.Count; i++)
                if (inUtilisation.ID == listUtilisations[i].ID)
                    pointer = i;
        }

        if (pointer >= 0)
        {
            listUtilisations[pointer] = inUtilisation;
            FonctionDebug.Log("Update utilisation " + inUtilisation.ID.ToString() + " / " + inUtilisation.listContenuJoue.Count.ToString()+ " q jouees");
        }
        else
        {
            // Appends when no entry with the same ID exists.
            listUtilisations.Add(inUtilisation);
        }
    }
}
