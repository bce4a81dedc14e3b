/*
 * Sorts the OM_afficheurTitre children of supportAfficheurTitre by title, author or listen count
 * by changing their sibling order. Each click stops any running sort, selects the key and starts a
 * coroutine. The coroutine flips the direction, then once per frame swaps adjacent out-of-order
 * children until a pass moves none.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OM_classementTitre : MonoBehaviour
{
    public GameObject supportAfficheurTitre;

    private List<OM_afficheurTitre> listAfficheurTitre = new List<OM_afficheurTitre>();
    /// <summary>
    /// Starts true but is flipped at the start of each sort, so the first click sorts descending
    /// and each later click reverses the previous direction, even when the key changes.
    /// </summary>
    private bool ordrCroissant = true;
    private const int filtreNomTitre = 0;
    private const int filtreNomAuteur = 1;
    private const int filtreNbEcoute = 2;
    private int filtreUtilise;

    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Rebuilds the list from the current child order, so each pass sees the swaps made by the
    /// previous one.
    /// </summary>
    void recuperationAfficheurEtablissement()
    {
        this.listAfficheurTitre.Clear();
        foreach (Transform child in this.supportAfficheurTitre.transform)
        {
            this.listAfficheurTitre.Add(child.GetComponent<OM_afficheurTitre>());
        }
    }
    /// <summary>
    /// Moving the child one sibling index later swaps it with its right neighbour.
    /// </summary>
    void reculerAfficheur(GameObject inAfficheurTitre)
    {
        int position = inAfficheurTitre.transform.GetSiblingIndex();
        inAfficheurTitre.transform.SetSiblingIndex(position + 1);
    }


    public void clicOrdreNomTitre()
    {
        // Stopping the running sort first keeps two coroutines from reordering the same children
        // at once.
        StopAllCoroutines();
        this.filtreUtilise = filtreNomTitre;

        StartCoroutine(this.reorganiserDansBonneOrdre());
    }

    public void clicOrdreNomAuteur()
    {
        StopAllCoroutines();
        this.filtreUtilise = filtreNomAuteur;
        StartCoroutine(this.reorganiserDansBonneOrdre());
    }
    public void clicOrdreNombreEcoute()
    {
        StopAllCoroutines();
        this.filtreUtilise = filtreNbEcoute;
        StartCoroutine(this.reorganiserDansBonneOrdre());
    }



    IEnumerator reorganiserDansBonneOrdre()
    {
        this.ordrCroissant = !this.ordrCroissant;
        bool etablissementBouge;
        do
        {
            etablissementBouge = false;
            // One pass per frame; the loop ends after a pass in which no child moved.
            yield return 0;
            recuperationAfficheurEtablissement();
            for (int i = 0; i < this.listAfficheurTitre.Count - 1; i++)
            {
                if ((this.filtreUtilise == filtreNomTitre && this.texteMalRange(this.listAfficheurTitre[i].nomTitre, this.listAfficheurTitre[i + 1].nomTitre))
                    || (this.filtreUtilise == filtreNomAuteur && this.texteMalRange(this.listAfficheurTitre[i].nomAuteur, this.listAfficheurTitre[i + 1].nomAuteur))
                    || (this.filtreUtilise == filtreNbEcoute && this.codeEntierMalRange(this.listAfficheurTitre[i].nbEcoute, this.listAfficheurTitre[i + 1].nbEcoute)))

                {
                    reculerAfficheur(this.listAfficheurTitre[i].gameObject);
                    // Skips the next index because the snapshot list no longer matches the child
                    // order after the swap; the next pass rereads the order.
                    i++;
                    etablissementBouge = true;
                }
            }
        } while (etablissementBouge);
    }

    bool codeEntierMalRange(int inEntier1, int inEntier2)
    {
        return this.codeEntierMalRange((double)inEntier1, (double)inEntier2);
    }


    bool codeEntierMalRange(double inEntier1, double inEntier2)
    {
        // Ascending treats a pair as misplaced when the first value is larger, descending when it
        // is smaller; equal values never move.
        return (this.ordrCroissant && inEntier1 > inEntier2) || (!this.ordrCroissant && inEntier1 < inEntier2);
    }

    //renvoie si les 2 textes sont mal range par rapport au choix : croissant/decroissant aphabétique
    bool texteMalRange(string inStringEtab1, string inStringEtab2)
    {

        string inStringEtabMin1 = FonctionGeneral.minusculeSansAccents(inStringEtab1);

        string inStringEtabMin2 = FonctionGeneral.minusculeSansAccents(inStringEtab2);


        if (inStringEtabMin1 == "")
        {
            inStringEtabMin1 = " ";
        }

        if (inStringEtabMin2 == "")
        {
            inStringEtabMin2 = " ";
        }

        if (inStringEtabMin1 == "" || inStringEtabMin2 == "")
        {
            return false;
        }

        // Both strings are lower-cased without accents and empty ones become a single space before
        // the alphabetical comparison, so an empty name sorts as a space.
        return (this.ordrCroissant && (inStringEtabMin1 == "" || FonctionGeneral.superieurAlphabetique(inStringEtabMin1, inStringEtabMin2))) || (!this.ordrCroissant && (inStringEtabMin2 == "" || FonctionGeneral.superieurAlphabetique(inStringEtabMin2, inStringEtabMin1)));
    }

    /// <summary>
    /// Applies the same direction rule as the numeric check, using
    /// DateFiltre.date1StrictementPlusAncienne.
    /// </summary>
    bool dateMalRangee(DateFiltre inDate1, DateFiltre inDate2)
    {
        return (this.ordrCroissant && DateFiltre.date1StrictementPlusAncienne(inDate1, inDate2)) || (!this.ordrCroissant && DateFiltre.date1StrictementPlusAncienne(inDate2, inDate1));

    }
}
