/*
 * Reorders the establishment rows of the activity report when a sort button is clicked. Each click
 * handler collects the active Mc_afficheurEtablissementRapport children of the container and sets
 * the sort key. reorganiserDansBonneOrdre then builds a sorted list and creates fresh rows from
 * the template in that order. It registers them in Mc_GenererRapportDactivite.listObjetAreset and
 * destroys the old rows. Numeric sorts use the raw values each row kept in init; the name sort
 * uses the displayed text.
 */
using System.Collections.Generic;
using UnityEngine;

public class Mc_classementEtablissementRapport : MonoBehaviour
{
    public GameObject supportAfficheurEtablissement;
    public GameObject afficheurEtablissement;

    List<Mc_afficheurEtablissementRapport> listAfficheurEtablissement = new List<Mc_afficheurEtablissementRapport>();

    /// <summary>
    /// Sort keys; filtreUtilise holds one of them and selects the single comparison active in
    /// reorganiserDansBonneOrdre.
    /// </summary>
    const int filtreNomEtablissement = 0;
    const int filtreCreationAnimation = 1;
    const int filtreCreationQuestion = 2;
    const int filtreNbHeureUtilisation = 3;
    const int filtreNbHeureWeekend = 4;

    int filtreUtilise = 0;
    bool ordrCroissant = true;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void recuperationAfficheurEtablissement()
    {
        listAfficheurEtablissement.Clear();

        // Only active children are collected, so inactive objects under the container are neither
        // sorted nor destroyed.
        foreach (Transform transA in supportAfficheurEtablissement.transform)
        {
            if (transA.transform.gameObject.activeSelf)
            {
                listAfficheurEtablissement.Add(transA.GetComponent<Mc_afficheurEtablissementRapport>());
            }
        }
    }

    public void clicOrdreNomEtablissement()
    {
        recuperationAfficheurEtablissement();
        filtreUtilise = filtreNomEtablissement;
        reorganiserDansBonneOrdre();
    }

    public void clicOrdreNbCreationAnimation()
    {
        recuperationAfficheurEtablissement();
        filtreUtilise = filtreCreationAnimation;
        reorganiserDansBonneOrdre();
    }
    public void clicOrdreCreationQuestion()
    {
        recuperationAfficheurEtablissement();
        filtreUtilise = filtreCreationQuestion;
        reorganiserDansBonneOrdre();
    }

    public void clicOrdreNbHeureUtilisation()
    {
        recuperationAfficheurEtablissement();
        filtreUtilise = filtreNbHeureUtilisation;
        reorganiserDansBonneOrdre();
    }

    public void clicOrdreNbHeureWeekend()
    {
        recuperationAfficheurEtablissement();
        filtreUtilise = filtreNbHeureWeekend;
        reorganiserDansBonneOrdre();
    }

    void reorganiserDansBonneOrdre()
    {
        if (listAfficheurEtablissement.Count == 0)
        {
            return;
        }

        int i = 0;
        List<Mc_afficheurEtablissementRapport> listEtablissementOrganise = new List<Mc_afficheurEtablissementRapport>();
        listEtablissementOrganise.Add(listAfficheurEtablissement[0]);
        // Insertion sort: each row, taken in child order, goes before the first placed row for
        // which the test holds, or at the end if none does. Numeric keys put larger values first:
        // minutes 30, 90, 60 give [30], then [90, 30], then [90, 60, 30]. Equal values keep their
        // original order because "less than" is false for ties.
        for (int j = 1; j < listAfficheurEtablissement.Count; j++)
        {
            i = 0;
            for (; i < listEtablissementOrganise.Count; i++)
            {
                if (
                    (filtreUtilise == filtreNomEtablissement && !FonctionGeneral.superieurAlphabetique(listEtablissementOrganise[i].nomEtablissement.text, listAfficheurEtablissement[j].nomEtablissement.text)) ||
                    (filtreUtilise == filtreCreationAnimation && listEtablissementOrganise[i].localNbCreationAnimation < listAfficheurEtablissement[j].localNbCreationAnimation) ||
                    (filtreUtilise == filtreCreationQuestion && listEtablissementOrganise[i].localNbCreationQuestion < listAfficheurEtablissement[j].localNbCreationQuestion) ||
                    (filtreUtilise == filtreNbHeureUtilisation && listEtablissementOrganise[i].localTripleStatRapportTotal.nbMinuteUtilisation < listAfficheurEtablissement[j].localTripleStatRapportTotal.nbMinuteUtilisation) ||
                    (filtreUtilise == filtreNbHeureWeekend && listEtablissementOrganise[i].localTripleStatRapportWeekend.nbMinuteUtilisation < listAfficheurEtablissement[j].localTripleStatRapportWeekend.nbMinuteUtilisation)
                    )
                {
                    listEtablissementOrganise.Insert(i, listAfficheurEtablissement[j]);
                    break;
                }
            }
            // i reaches the count only when the inner loop finished without inserting.
            if (i >= listEtablissementOrganise.Count)
            {
                listEtablissementOrganise.Add(listAfficheurEtablissement[j]);
            }
        }

        for (int j = 0; j < listEtablissementOrganise.Count; j++)
        {
            // New rows are appended after the existing children, so once the old rows are
            // destroyed the container shows them in sorted order.
            GameObject afficheurEtablissementRapport = Instantiate(afficheurEtablissement, supportAfficheurEtablissement.transform);
            afficheurEtablissementRapport.SetActive(true);
            afficheurEtablissementRapport.GetComponent<Mc_afficheurEtablissementRapport>().init(
                listEtablissementOrganise[j].localEtablissement, listEtablissementOrganise[j].localNbCreationAnimation,
                listEtablissementOrganise[j].localNbCreationQuestion,
                listEtablissementOrganise[j].localTripleStatRapportWeekend, listEtablissementOrganise[j].localTripleStatRapportTotal);

            Mc_GenererRapportDactivite.listObjetAreset.Add(afficheurEtablissementRapport);
        }

        for (int j = 0; j < listAfficheurEtablissement.Count; j++)
        {
            // Old rows are destroyed only after their data was copied into the new ones; Unity's
            // Destroy takes effect at the end of the frame.
            Destroy(listAfficheurEtablissement[j].gameObject);
        }
        listAfficheurEtablissement.Clear();
        listEtablissementOrganise.Clear();
    }
}
