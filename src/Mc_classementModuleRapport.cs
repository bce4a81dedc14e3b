/*
 * Reorders the module rows of the activity report when a sort button is clicked. Each handler
 * collects the active Mc_afficheurModuleRapport children of the container, sets the sort key and
 * calls reorganiserDansBonneOrdre. That method orders the rows and clones the template once per
 * row in that order with init. It registers each clone in
 * Mc_GenererRapportDactivite.listObjetAreset and destroys the old rows. Numeric keys come from the
 * stat object and animation count each row kept.
 */
using System.Collections.Generic;
using UnityEngine;

public class Mc_classementModuleRapport : MonoBehaviour
{
    public GameObject supportAfficheurModules;
    public GameObject afficheurModule;

    List<Mc_afficheurModuleRapport> listAfficheurModule = new List<Mc_afficheurModuleRapport>();

    const int filtreNomModule = 0;
    const int filtreNbHeure = 1;
    const int filtreNbUtilisation = 2;
    const int filtreTauxParticipation = 3;
    /// <summary>
    /// filtreNbCatalogue compares nbAnimationSortie, the animation count each row kept from init.
    /// </summary>
    const int filtreNbCatalogue = 4;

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
        listAfficheurModule.Clear();

        // Inactive children are skipped, so only displayed rows are sorted and later destroyed.
        foreach (Transform transA in supportAfficheurModules.transform)
        {
            if (transA.transform.gameObject.activeSelf)
            {
                listAfficheurModule.Add(transA.GetComponent<Mc_afficheurModuleRapport>());
            }
        }
    }

    public void clicOrdreNomModule()
    {
        recuperationAfficheurEtablissement();
        filtreUtilise = filtreNomModule;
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

    public void clicOrdreNbCatalogue()
    {
        recuperationAfficheurEtablissement();
        filtreUtilise = filtreNbCatalogue;
        reorganiserDansBonneOrdre();
    }

    void reorganiserDansBonneOrdre()
    {
        if (listAfficheurModule.Count == 0)
        {
            return;
        }

        int i = 0;
        List<Mc_afficheurModuleRapport> listModulesOrganises = new List<Mc_afficheurModuleRapport>();
        listModulesOrganises.Add(listAfficheurModule[0]);
        // Each row, in child order, is inserted before the first placed row for which its test
        // holds; numeric keys give largest first. Example, nbAnimationSortie 3, 3, 7: [3], then
        // [3, 3] since ties fail "less than", then [7, 3, 3].
        for (int j = 1; j < listAfficheurModule.Count; j++)
        {
            i = 0;
            for (; i < listModulesOrganises.Count; i++)
            {
                if (
                    (filtreUtilise == filtreNomModule && !FonctionGeneral.superieurAlphabetique(listModulesOrganises[i].nomDuModule.text, listAfficheurModule[j].nomDuModule.text)) ||
                    (filtreUtilise == filtreNbHeure && listModulesOrganises[i].tripleStat.nbMinuteUtilisation < listAfficheurModule[j].tripleStat.nbMinuteUtilisation) ||
                    (filtreUtilise == filtreNbUtilisation && listModulesOrganises[i].tripleStat.nbUtilisation < listAfficheurModule[j].tripleStat.nbUtilisation) ||
                    (filtreUtilise == filtreTauxParticipation && listModulesOrganises[i].tripleStat.recupTauxParticipation() < listAfficheurModule[j].tripleStat.recupTauxParticipation()) ||
                    (filtreUtilise == filtreNbCatalogue && listModulesOrganises[i].nbAnimationSortie < listAfficheurModule[j].nbAnimationSortie)
                    )
                {
                    listModulesOrganises.Insert(i, listAfficheurModule[j]);
                    break;
                }
            }
            // No placed row met the test, so the row goes last.
            if (i >= listModulesOrganises.Count)
            {
                listModulesOrganises.Add(listAfficheurModule[j]);
            }
        }

        for (int j = 0; j < listModulesOrganises.Count; j++)
        {
            // Clones are appended after the existing children, so after the old rows are destroyed
            // the container lists them in sorted order.
            GameObject afficheurModuleRapport = Instantiate(afficheurModule, supportAfficheurModules.transform);
            afficheurModuleRapport.SetActive(true);
            afficheurModuleRapport.GetComponent<Mc_afficheurModuleRapport>().init(
                listModulesOrganises[j].nomDuModule.text, listModulesOrganises[j].tripleStat, listModulesOrganises[j].nbAnimationSortie);

            Mc_GenererRapportDactivite.listObjetAreset.Add(afficheurModuleRapport);
        }

        for (int j = 0; j < listAfficheurModule.Count; j++)
        {
            // Destroy takes effect at the end of the frame, after the data was copied into the
            // clones.
            Destroy(listAfficheurModule[j].gameObject);
        }
        listAfficheurModule.Clear();
        listModulesOrganises.Clear();
    }
}
