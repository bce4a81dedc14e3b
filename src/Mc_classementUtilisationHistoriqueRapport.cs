/*
 * Reorders the rows of an activity history report by animation name, date, start hour, end hour or
 * duration. Each click handler collects the active Mc_afficheurUtilisationHistorique rows under
 * supportAfficheurUtilisation, stores the chosen column in filtreUtilise and calls
 * reorganiserDansBonneOrdre. That method insertion-sorts the rows into a new list, then recreates
 * them from the afficheurUtilisation prefab in that order, filling each one from its row's
 * localUtilisationAnimation. Finally it destroys the original rows.
 */
using System.Collections.Generic;
using UnityEngine;

public class Mc_classementUtilisationHistoriqueRapport : MonoBehaviour
{
    public GameObject supportAfficheurUtilisation, afficheurUtilisation;
    private List<Mc_afficheurUtilisationHistorique> listAfficheurUtilisation = new List<Mc_afficheurUtilisationHistorique>();
    private bool ordrCroissant = true;

    /// <summary>
    /// Column identifiers that the comparison in reorganiserDansBonneOrdre tests against
    /// filtreUtilise.
    /// </summary>
    private const int filtreNomAnimaton = 0, filtreDateAnimation = 1, filtreHeureDebut = 2, filtreHeureFin = 3, filtreDuree = 4;
    private int filtreUtilise;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void recuperationAfficheurUtilisation()
    {
        listAfficheurUtilisation.Clear();

        foreach (Transform fille in supportAfficheurUtilisation.transform)
        {
            // Only active children take part; inactive ones are left in place and untouched.
            if (fille.gameObject.activeSelf)
            {
                listAfficheurUtilisation.Add(fille.GetComponent<Mc_afficheurUtilisationHistorique>());
            }
        }

    }

    public void clicOrdreNomAnimation()
    {
        recuperationAfficheurUtilisation();

        filtreUtilise = filtreNomAnimaton;

        reorganiserDansBonneOrdre();
    }

    public void clicOrdreDateAnimation()
    {
        recuperationAfficheurUtilisation();

        filtreUtilise = filtreDateAnimation;

        reorganiserDansBonneOrdre();
    }

    public void clicOrdreHeureDebut()
    {
        recuperationAfficheurUtilisation();

        filtreUtilise = filtreHeureDebut;

        reorganiserDansBonneOrdre();
    }

    public void clicOrdreHeureFin()
    {
        recuperationAfficheurUtilisation();

        filtreUtilise = filtreHeureFin;

        reorganiserDansBonneOrdre();
    }

    public void clicOrdreDuree()
    {
        recuperationAfficheurUtilisation();

        filtreUtilise = filtreDuree;

        reorganiserDansBonneOrdre();
    }

    void reorganiserDansBonneOrdre()
    {
        // An empty panel is left as it is, since the read of index 0 below needs at least one row.
        if (listAfficheurUtilisation.Count == 0)
        {
            return;
        }

        int val = 0;
        List<Mc_afficheurUtilisationHistorique> newList = new List<Mc_afficheurUtilisationHistorique>();
        //la premiere arrive en premiere
        newList.Add(listAfficheurUtilisation[0]);

        //on copie tous les element dans une autre liste dans le bon ordre
        for (int i = 1; i < listAfficheurUtilisation.Count; i++)
        {
            val = 0;

            for (; val < newList.Count; val++)
            {

                // The row is inserted before the first kept row that the active test accepts.
                // Name, start hour, end hour and duration are all compared as displayed text
                // through FonctionGeneral.superieurAlphabetique, so times are ordered as strings.
                // The date column instead passes the stored dates to
                // DateFiltre.date1StrictementPlusAncienne.
                if (((filtreUtilise == filtreNomAnimaton) && !FonctionGeneral.superieurAlphabetique(newList[val].nomDuJeu.text, listAfficheurUtilisation[i].nomDuJeu.text))
                    || ((filtreUtilise == filtreDateAnimation) && (DateFiltre.date1StrictementPlusAncienne(newList[val].localUtilisationAnimation.dateAnimation, listAfficheurUtilisation[i].localUtilisationAnimation.dateAnimation)))
                    || ((filtreUtilise == filtreHeureDebut) && !FonctionGeneral.superieurAlphabetique(newList[val].heureDebut.text, listAfficheurUtilisation[i].heureDebut.text))
                    || ((filtreUtilise == filtreHeureFin) && !FonctionGeneral.superieurAlphabetique(newList[val].heureFin.text, listAfficheurUtilisation[i].heureFin.text))
                    || ((filtreUtilise == filtreDuree) && !FonctionGeneral.superieurAlphabetique(newList[val].duree.text, listAfficheurUtilisation[i].duree.text))
                    )
                {
                    newList.Insert(val, listAfficheurUtilisation[i]);
                    break;
                }

            }

            // val reaches the count only when no test passed, so in that case the row goes last.
            if (val >= newList.Count)
            {
                newList.Add(listAfficheurUtilisation[i]);
            }

        }


        //on instantiate les nouveaux GameObjet dans le bon ordre
        for (int i = 0; i < newList.Count; i++)
        {
            // Each copy is appended as the parent's last child, which puts the rows in newList
            // order.
            GameObject element = Instantiate(afficheurUtilisation, supportAfficheurUtilisation.transform);

            element.SetActive(true);
            // The new row is filled from the animation record itself, not from the old row's text.
            element.GetComponent<Mc_afficheurUtilisationHistorique>().affichageUtilisationComplete(newList[i].localUtilisationAnimation);


            Mc_GenererRapportDactivite.listObjetAreset.Add(element);
        }

        //on destroy les ancien elements une fois que les nouveaux sont cree
        for (int i = 0; i < listAfficheurUtilisation.Count; i++)
        {
            // Originals are destroyed only after the copies have read their data through newList.
            Destroy(listAfficheurUtilisation[i].gameObject);
        }

        // Both lists are emptied, so the next click gathers the rows again.
        listAfficheurUtilisation.Clear();
        newList.Clear();
    }
}
