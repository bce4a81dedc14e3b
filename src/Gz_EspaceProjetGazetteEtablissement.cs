/*
 * Lists the current establishment's customised gazette projects in a panel and starts editing one
 * of them. The panel and the tile template stay hidden until the catalogue calls
 * affichageProjetGazette. That method rebuilds the tiles from the static GazetteEtablissement list
 * that the catalogue loaded. Editing a new or existing project stores it in static fields read by
 * the personalisation scene, then loads that scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class Gz_EspaceProjetGazetteEtablissement : MonoBehaviour
{
    public GameObject ensembleVisible;
    public GameObject afficheurProjetGazette;
    public GameObject supportAfficheurProjet;
    public RectTransform rectTransformScroll;
    public GridLayoutGroup gridLayoutScroll;

    private List<GameObject> listAfficheurProjet = new List<GameObject>();

    public DialogueModaleLauncher dialog;


    private void Awake()
    {
        ensembleVisible.SetActive(false);
        afficheurProjetGazette.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void affichageProjetGazette()
    {

        ensembleVisible.SetActive(true);

        //on detruit les afficheurs actuels
        for (int i = 0; i < listAfficheurProjet.Count; i++)
        {
            Destroy(listAfficheurProjet[i]);
        }



        // Walking the list backwards adds tiles in reverse list order, and null entries and
        // projects of other establishments are skipped.
        for (int i = GazetteEtablissement.listPreCharge.Count - 1; i >= 0; i--)
        {
            if (GazetteEtablissement.listPreCharge[i] != null && GazetteEtablissement.listPreCharge[i].IDetablissement == Etablissement.etablissementActuel.ID)
            {
                affichageProjet(GazetteEtablissement.listPreCharge[i]);
            }
        }

        // Cell size is computed after the tiles are added, from the scroll view and the grid.
        gridLayoutScroll.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScroll, gridLayoutScroll, 3, true);

    }

    private void affichageProjet(GazetteEtablissement inGazetteEtablissement)
    {
        GameObject localAfficheur = Instantiate(afficheurProjetGazette, supportAfficheurProjet.transform);
        localAfficheur.SetActive(true);
        localAfficheur.GetComponent<Gz_AfficheurProjetGazette>().init(inGazetteEtablissement, this);
        listAfficheurProjet.Add(localAfficheur);
    }

    public void clicNouvelleGazetteEtablissement()
    {
        GazetteEtablissement localGazetteEtablissement = new GazetteEtablissement();
        // A new project gets only the establishment ID before editing starts.
        localGazetteEtablissement.IDetablissement = Etablissement.etablissementActuel.ID;
        clicLancerPeronnalisationGazette(localGazetteEtablissement);
    }

    public void clicLancerPeronnalisationGazette(GazetteEtablissement inGazetteEtablissement)
    {
        if (Etablissement.etablissementActuel != null)
        {
            GazetteEtablissement.gazetteEnEdition = inGazetteEtablissement;
            // The matching gazette is looked up in the preloaded list, and the scene gets whatever
            // this returns, null included.
            GazetteEditable.gazettePelradexEnEdition = Gazette.recupDansListePreCharge(inGazetteEtablissement.IDgazettePelradex);

            SceneControllerLauncher.loadByName("EGE_ChoixLogoEtNomEtablissement");
        }
        else
        {
            dialog.Open("Impossible de recuperer l'établissement...", delegate { return; });
        }
    }



}
