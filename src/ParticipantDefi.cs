/*
 * Serializable record of one establishment's part in a challenge: its ID, display name, total
 * score and counted usages. modifParticipantAvecHistorique rebuilds the score from history. For
 * each animation of the challenge it keeps the usage that recupereLaPlusGrosseUtilisation picks
 * among the latest usages, and calculScoreParticipant then sums the team scores. Static helpers
 * test membership and order participants by decreasing score.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ParticipantDefi
{
    public int idEtablissement = -1;
    public string nomParticipant = "";
    public int scoreTotal;
    public List<UtilisationAnimation> listParticipation = new List<UtilisationAnimation>();
    public bool aCommenceDefi;

    public ParticipantDefi(int inIdEtablissement)
    {
        idEtablissement = inIdEtablissement;
        listParticipation = new List<UtilisationAnimation>();
        aCommenceDefi = false;
    }
    /// <summary>
    /// Copy constructor: each non-null usage is copied through FonctionGeneral.Clone, so null
    /// entries are dropped.
    /// </summary>
    public ParticipantDefi(ParticipantDefi inParticipant)
    {
        idEtablissement = inParticipant.idEtablissement;
        nomParticipant = inParticipant.nomParticipant;
        scoreTotal = inParticipant.scoreTotal;
        listParticipation = new List<UtilisationAnimation>();
        for(int p = 0; p < inParticipant.listParticipation.Count; p++)
        {
            if(inParticipant.listParticipation[p] != null)
            {
                listParticipation.Add(FonctionGeneral.Clone<UtilisationAnimation>(inParticipant.listParticipation[p]));
            }
        }
        aCommenceDefi = inParticipant.aCommenceDefi;
    }

    public void modifParticipantAvecHistorique(ListDerniereUtilisation inListDerniereUtilisation, DefiPelradex inDefi)
    {
        // Earlier usages are discarded; animations with no usage in the history add nothing.
        listParticipation.Clear();
        for(int a =0; a < inDefi.listIdAnimation.Count; a++)
        {
            UtilisationAnimation localUtilisation = UtilisationAnimation.recupereLaPlusGrosseUtilisation(inListDerniereUtilisation.list50derniereUtilisation, inDefi.listIdAnimation[a]);
            if (localUtilisation!=null)
            {
                listParticipation.Add(localUtilisation);
            }
            
        }
        calculScoreParticipant();
    }

    public void calculScoreParticipant()
    {
        // Example: one usage with team scores 10 and 5 and another with 7 give 22. A usage whose
        // listEquipe is null adds 0.
        scoreTotal = 0;
        for(int p =0; p < listParticipation.Count; p++)
        {
            if (listParticipation[p].listEquipe != null)
            {
                for (int e = 0; e < listParticipation[p].listEquipe.Count; e++)
                {
                    scoreTotal += listParticipation[p].listEquipe[e].score;
                }
            }
        }
    }

    /// <summary>
    /// Linear scan that returns true at the first matching ID.
    /// </summary>
    public static bool etablissementParticipe(int inIdEtablissement, DefiPelradex inDefiWiy)
    {
        
        for (int p = 0; p < inDefiWiy.listParticipant.Count; p++)
        {
            if (inDefiWiy.listParticipant[p].idEtablissement == inIdEtablissement)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Insertion sort into a new list of the same objects. Each participant goes before the first
    /// entry with a strictly lower score, so equal scores keep their input order. Example: input
    /// 5a, 8, 5b gives [5a], then [8, 5a], then 5b is not above 8 or 5a, so [8, 5a, 5b].
    /// </summary>
    public static List<ParticipantDefi> recupListParticipantOrdreDecroissant(List<ParticipantDefi> inListParticipants)
    {
        bool follDeParticipant = false;
        List<ParticipantDefi> localList = new List<ParticipantDefi>();
        for (int p = 0; p < inListParticipants.Count; p++)
        {
            follDeParticipant = false;
            // The flag stops the scan after an insert, since the list has just grown.
            for (int e = 0; e < localList.Count && !follDeParticipant; e++)
            {
                if (inListParticipants[p].scoreTotal > localList[e].scoreTotal)
                {
                    localList.Insert(e, inListParticipants[p]);
                    follDeParticipant = true;
                }
            }
            if (!follDeParticipant)
            {
                localList.Add(inListParticipants[p]);
            }
        }
        return localList;
    }


}
