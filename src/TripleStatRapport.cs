/*
 * Accumulates usage for one report cell: total minutes, the number of sessions longer than 5
 * minutes, and which establishments had such a session. That last list is compared with
 * listToutEtablissement to give a participation rate. The other methods format these figures as
 * hours, a percentage or a used/total ratio.
 */
using System;
using System.Collections.Generic;

public class TripleStatRapport
{
    public int nbMinuteUtilisation;
    public int nbUtilisation;
    //permet de savoir quels établissement ont utilise
    public List<int> listEtablissementAyantUtilise = new List<int>();
    //permet de savoir quels établissement ont il y dans le groupement pour savoir le taux de participation
    public List<int> listToutEtablissement = new List<int>();


    public float recupNbHeureUtilisation()
    {
        // 90 minutes give 1.5; ecrireNbHeureUtilisation writes it as 1.50, with two decimals in
        // the current culture.
        return nbMinuteUtilisation / 60f;
    }

    public string ecrireNbHeureUtilisation()
    {
        return (nbMinuteUtilisation / 60f).ToString("F2");
    }

    public string ecrirePctEtablissement()
    {
        // 3 of 12 establishments give "25.0%".
        return ((float)listEtablissementAyantUtilise.Count / (float)listToutEtablissement.Count * 100).ToString("F1")+"%";
    }

    public float recupTauxParticipation()
    {
        return (float)((float)listEtablissementAyantUtilise.Count / listToutEtablissement.Count) * 100 ;
    }

    public string ecrireEtablissementUtilisateur()
    {
        return listEtablissementAyantUtilise.Count+"/"+listToutEtablissement.Count;
    }

    public void ajoutMinuteEtablissement(int inTempsJoue, int inIdEtablissementUtilisateur)
    {
        nbMinuteUtilisation += inTempsJoue;
        // Minutes always add up, but a session counts as a use only above 5 minutes: a 5-minute
        // session adds time only, while a 6-minute one also adds a use and records the
        // establishment once.
        if (inTempsJoue > 5)
        {
            nbUtilisation += 1;
            if (!listEtablissementAyantUtilise.Contains(inIdEtablissementUtilisateur))
            {
                listEtablissementAyantUtilise.Add(inIdEtablissementUtilisateur);
            }
        }
    }
}
