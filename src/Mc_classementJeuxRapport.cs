/*
 * Reorders the game rows of the activity report when a sort button is clicked. Each handler
 * collects the active Mc_afficheurJeuRapport children, sets the sort key and calls
 * reorganiserDansBonneOrdre. That method orders the rows by insertion and clones the template once
 * per row in that order. It copies each row's hidden fondCreation child, adds each clone to
 * Mc_GenererRapportDactivite.listObjetAreset and destroys the old rows.
 */
using System.Collections.Generic;
using UnityEngine;

public class Mc_classementJeuxRapport : MonoBehaviour
{
    public GameObject supportAfficheurJeux;
    public GameObject afficheurJeu;

    List<Mc_afficheurJeuRapport> listAfficheurJeux = new List<Mc_afficheurJeuRapport>();

    const int filtreNomJeu = 0;
    const int filtreNbHeure = 1;
    const int filtreNbUtilisation = 2;
    const int filtreTauxParticipation = 3;
    /// <summary>
    /// filtreTypeJeu sorts by the module name shown on each row; clicOrdreNomModule selects it.
    /// </summary>
    const int filtreTypeJeu = 4;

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
        listAfficheurJeux.Clear();

        // Inactive children are skipped, so only displayed rows are sorted and later destroyed.
        foreach (Transform transA in supportAfficheurJeux.transform)
        {
            if (transA.transform.gameObject.activeSelf)
            {
                listAfficheurJeux.Add(transA.GetComponent<Mc_afficheurJeuRapport>());
            }
        }
    }

    public void clicOrdreNomJeu()
    {
        recuperationAfficheurEtablissement();
        filtreUtilise = filtreNomJeu;
        reorganiserDansBonneOrdre();
    }

    public void clicOrdreNbHeure()
    {
        recuperationAfficheurEtablissement();
        filtreUtilise = filtreNbHeure;
        reorganiserDansBonneOrdre();
    }

    public void clicOrdreNbUtilisation()
    {
        recuperationAfficheurEtablissement();
        filtreUtilise = filtreNbUtilisation;
        reorganiserDansBonneOrdre();
    }

    public void clicOrdreTauxParticipation()
    {
        recuperationAfficheurEtablissement();
        filtreUtilise = filtreTauxParticipation;
        reorganiserDansBonneOrdre();
    }

    public void clicOrdreNomModule()
    {
        recuperationAfficheurEtablissement();
        filtreUtilise = filtreTypeJeu;
        reorganiserDansBonneOrdre();
    }

    void reorganiserDansBonneOrdre()
    {
        if (listAfficheurJeux.Count == 0)
        {
            return;
        }

        int i = 0;
        List<Mc_afficheurJeuRapport> listJeuOrganises = new List<Mc_afficheurJeuRapport>();
        listJeuOrganises.Add(listAfficheurJeux[0]);
        // Each row goes before the first placed row meeting the test; numeric keys end up largest
        // first. Example, nbUtilisation 5, 2, 8: [5], then [5, 2], then [8, 5, 2]. Ties keep their
        // child order.
        for (int j = 1; j < listAfficheurJeux.Count; j++)
        {
            i = 0;
            for (; i < listJeuOrganises.Count; i++)
            {
                if (
                    (filtreUtilise == filtreNomJeu && !FonctionGeneral.superieurAlphabetique(listJeuOrganises[i].nomDuJeu.text, listAfficheurJeux[j].nomDuJeu.text)) ||
                    (filtreUtilise == filtreNbHeure && listJeuOrganises[i].tripleStat.nbMinuteUtilisation < listAfficheurJeux[j].tripleStat.nbMinuteUtilisation) ||
                    (filtreUtilise == filtreNbUtilisation && listJeuOrganises[i].tripleStat.nbUtilisation < listAfficheurJeux[j].tripleStat.nbUtilisation) ||
                    (filtreUtilise == filtreTauxParticipation && listJeuOrganises[i].tripleStat.recupTauxParticipation() < listAfficheurJeux[j].tripleStat.recupTauxParticipation()) ||
                    (filtreUtilise == filtreTypeJeu && !FonctionGeneral.superieurAlphabetique(listJeuOrganises[i].nomDuModule.text, listAfficheurJeux[j].nomDuModule.text))
                    )
                {
                    listJeuOrganises.Insert(i, listAfficheurJeux[j]);
                    break;
                }
            }
            // Reached only when no placed row met the test, so the row goes last.
            if (i >= listJeuOrganises.Count)
            {
                listJeuOrganises.Add(listAfficheurJeux[j]);
            }
        }

        for (int j = 0; j < listJeuOrganises.Count; j++)
        {
            GameObject afficheurJeuRapport = Instantiate(afficheurJeu, supportAfficheurJeux.transform);
            afficheurJeuRapport.SetActive(true);
            // The new row is built from the old row's label texts and stat object, so game and
            // module names come from what was displayed.
            afficheurJeuRapport.GetComponent<Mc_afficheurJeuRapport>().init(listJeuOrganises[j].nomDuJeu.text,
                listJeuOrganises[j].nomDuModule.text, listJeuOrganises[j].tripleStat);

            // fondCreation is hidden on the clone only when it was hidden on the old row;
            // otherwise the clone keeps the template's state.
            if (!listJeuOrganises[j].transform.Find("fondCreation").gameObject.activeSelf)
            {
                afficheurJeuRapport.transform.Find("fondCreation").gameObject.SetActive(false);
            }

            Mc_GenererRapportDactivite.listObjetAreset.Add(afficheurJeuRapport);
        }

        for (int j = 0; j < listAfficheurJeux.Count; j++)
        {
            // Old rows are destroyed after being copied; Destroy takes effect at the end of the
            // frame.
            Destroy(listAfficheurJeux[j].gameObject);
        }
        listAfficheurJeux.Clear();
        listJeuOrganises.Clear();
    }
}
