/*
 * Reorders the sector rows of an activity report when a column header is clicked. Each public
 * click handler first gathers the active row components under supportAfficheurSecteur, then stores
 * the chosen column in filtreUtilise, then calls reorganiserDansBonneOrdre. That method
 * insertion-sorts the rows into a new list and creates fresh copies of the afficheurSecteur prefab
 * in that order under the same parent. It fills each copy from its old row and then destroys the
 * old rows. The row list is shared state that is filled right before each sort and emptied after
 * it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Mc_classementSecteurRapport : MonoBehaviour
{
    public GameObject supportAfficheurSecteur, afficheurSecteur;
    /// <summary>
    /// Holds the active rows found at the latest click. It is only meaningful between the gather
    /// step and the end of the rebuild, which clears it.
    /// </summary>
    private List<Mc_afficheurSecteurRapport> listAfficheurSecteur = new List<Mc_afficheurSecteurRapport>();
    private bool ordrCroissant = true;

    /// <summary>
    /// Column identifiers. A click handler stores one in filtreUtilise, and the sort tests it in
    /// each branch of its comparison.
    /// </summary>
    private const int filtreNomSecteur = 0, filtreNbHeure = 1, filtreNbHeureWeekend = 2, filtreNbUtilisation = 3, filtreNbUtilisationWeekend = 4, filtreParticipation = 5, filtreParticipationWeekend = 6;
    private int filtreUtilise;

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
        listAfficheurSecteur.Clear();

        foreach (Transform fille in supportAfficheurSecteur.transform)
        {
            // Inactive children are skipped, so the rebuild neither sorts nor destroys them.
            if (fille.gameObject.activeSelf)
            {
                listAfficheurSecteur.Add(fille.GetComponent<Mc_afficheurSecteurRapport>());
            }
        }

    }

    public void clicOrdreNomSecteur()
    {
        recuperationAfficheurEtablissement();

        filtreUtilise = filtreNomSecteur;

        reorganiserDansBonneOrdre();
    }

    public void clicOrdreNbHeure()
    {
        recuperationAfficheurEtablissement();

        filtreUtilise = filtreNbHeure;

        reorganiserDansBonneOrdre();
    }

    public void clicOrdreNbHeureWeekend()
    {
        recuperationAfficheurEtablissement();

        filtreUtilise = filtreNbHeureWeekend;

        reorganiserDansBonneOrdre();
    }

    public void clicOrdreNbUtilisation()
    {
        recuperationAfficheurEtablissement();

        filtreUtilise = filtreNbUtilisation;

        reorganiserDansBonneOrdre();
    }

    public void clicOrdreNbUtilisationWeekend()
    {
        recuperationAfficheurEtablissement();

        filtreUtilise = filtreNbUtilisationWeekend;

        reorganiserDansBonneOrdre();
    }

    public void clicOrdreParticipation()
    {
        recuperationAfficheurEtablissement();

        filtreUtilise = filtreParticipation;

        reorganiserDansBonneOrdre();
    }

    public void clicOrdreParticipationWeekend()
    {
        recuperationAfficheurEtablissement();

        filtreUtilise = filtreParticipationWeekend;

        reorganiserDansBonneOrdre();
    }

    void reorganiserDansBonneOrdre()
    {
        // With no active rows there is nothing to order, and the read of index 0 below would
        // throw.
        if (listAfficheurSecteur.Count == 0)
        {
            return;
        }

        int val = 0;
        List<Mc_afficheurSecteurRapport> newList = new List<Mc_afficheurSecteurRapport>();
        //la premiere arrive en premiere
        newList.Add(listAfficheurSecteur[0]);

        //on copie tous les element dans une autre liste dans le bon ordre
        for (int i = 1; i < listAfficheurSecteur.Count; i++)
        {
            val = 0;

            // Insertion sort: the row goes before the first kept row that the active test accepts.
            // Numeric columns use strict less-than, so rows come out in descending order and equal
            // values keep their gathered order. For example, hours 5, 8, 3 give [5], then [8,5]; 3
            // passes no test and is appended, giving [8,5,3].
            for (; val < newList.Count; val++)
            {
                if(((filtreUtilise == filtreNomSecteur) && !(FonctionGeneral.superieurAlphabetique(newList[val].affichageNomDuSecteur.text, listAfficheurSecteur[i].affichageNomDuSecteur.text)))
                    || ((filtreUtilise == filtreNbHeure) && (newList[val].tripleStat.nbMinuteUtilisation < listAfficheurSecteur[i].tripleStat.nbMinuteUtilisation))
                    || ((filtreUtilise == filtreNbHeureWeekend) && (newList[val].tripleStatWE.nbMinuteUtilisation < listAfficheurSecteur[i].tripleStatWE.nbMinuteUtilisation))
                    || ((filtreUtilise == filtreNbUtilisation) && (newList[val].tripleStat.nbUtilisation < listAfficheurSecteur[i].tripleStat.nbUtilisation))
                    || ((filtreUtilise == filtreNbUtilisationWeekend) && (newList[val].tripleStatWE.nbUtilisation < listAfficheurSecteur[i].tripleStatWE.nbUtilisation))
                    || ((filtreUtilise == filtreParticipation) && (newList[val].tripleStat.recupTauxParticipation() < listAfficheurSecteur[i].tripleStat.recupTauxParticipation()))
                    || ((filtreUtilise == filtreParticipationWeekend) && (newList[val].tripleStatWE.recupTauxParticipation() < listAfficheurSecteur[i].tripleStatWE.recupTauxParticipation()))
                    )
                {
                    newList.Insert(val, listAfficheurSecteur[i]);
                    break;
                }

            }

            // After a break, val points inside the grown list, so this append only runs when the
            // loop ran off the end without inserting.
            if (val >= newList.Count)
            {
                newList.Add(listAfficheurSecteur[i]);
            }

        }


        //on instantiate les nouveaux GameObjet dans le bon ordre
        for (int i = 0; i < newList.Count; i++)
        {
            // Instantiating under the parent adds each copy as its last child, so creation order
            // becomes display order.
            GameObject element = Instantiate(afficheurSecteur, supportAfficheurSecteur.transform);

            element.SetActive(true);
            // The copy takes the displayed name and both stat sets from the old row at this sorted
            // position.
            element.GetComponent<Mc_afficheurSecteurRapport>().init(newList[i].affichageNomDuSecteur.text, newList[i].tripleStat, newList[i].tripleStatWE);


            Mc_GenererRapportDactivite.listObjetAreset.Add(element);
        }

        //on destroy les ancien elements une fois que les nouveaux sont cree
        for (int i = 0; i < listAfficheurSecteur.Count; i++)
        {
            // Old rows are destroyed only after the copies exist, because newList still refers to
            // their components for the name and stats read in the loop above.
            Destroy(listAfficheurSecteur[i].gameObject);
        }

        // Leaves the list empty, so the next click starts from a fresh gather.
        listAfficheurSecteur.Clear();
        newList.Clear();
    }
}
