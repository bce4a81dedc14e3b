/*
 * Loads and displays the gazette catalogue scene. Awake shows the loading popup and hides the tile
 * template. Start sizes the grid and runs afficherCatalogueGazette, which refills the static
 * Gazette and GazetteEtablissement preloaded lists from the database. It creates a tile for each
 * shown gazette, then loads tile images one by one before closing the popup. The project tiles and
 * the personalisation scene read those static lists afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;



public class Gz_Catalogue : MonoBehaviour
{
    public GameObject afficheurTuileGazette;
    public GameObject supportTuilesGazette;
    public RectTransform rectTransformScrollCatalogue;
    public GridLayoutGroup gridLayoutGroupCatalogue;
    public Gz_EspaceProjetGazetteEtablissement scriptEspaceProjetGE;
    private List<Gz_AfficheurGazetteCatalogue> listAfficheurGazetteCatalogue = new List<Gz_AfficheurGazetteCatalogue>();
    public DialogueModaleLauncher dialog;

    public PopupChargement popupChargement;

    void Awake()
    {  
        popupChargement.Open();

        ModeApplication.setNavigation(5);
        // The template stays inactive so that only its clones appear in the grid.
        afficheurTuileGazette.SetActive(false);
    }



    void Start()
    {
        gridLayoutGroupCatalogue.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbLigneEtNbColonne(rectTransformScrollCatalogue, gridLayoutGroupCatalogue, 1, 3, true);

        StartCoroutine(afficherCatalogueGazette());
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator afficherCatalogueGazette()
    {

        popupChargement.Open();
        // Yielding one frame lets the popup render before the database read.
        yield return null;

        Gazette.listPreCharge.Clear();
        LectureBDD ecritureTableGazette = gameObject.AddComponent<LectureBDD>();
        yield return StartCoroutine(ecritureTableGazette.lancerLecture("gazette", false, ""));

        Gazette.listPreCharge = FonctionGeneral.recupListObjetApartirJson<Gazette>(ecritureTableGazette.recupTableauJson());

        Gazette.classerPlusAuMoinsRecent(Gazette.listPreCharge);

        yield return null;

        GazetteEtablissement.listPreCharge.Clear();
        LectureListVsNiveauUtilisateurBDD scriptLectureAffichageGazette = gameObject.AddComponent<LectureListVsNiveauUtilisateurBDD>();
        yield return StartCoroutine(scriptLectureAffichageGazette.lancerLecture("gazette_etablissement", Etablissement.etablissementActuel.ID.ToString()));
        GazetteEtablissement.listPreCharge = FonctionGeneral.recupListObjetApartirJson<GazetteEtablissement>(scriptLectureAffichageGazette.recupTableauJson());

        // The flag stays true until the first tile is created, so after the sort only that first
        // shown gazette counts as the last one. For example, if entry 0 is inactive and entry 1 is
        // active and public, entry 1 gets true and every later tile gets false.
        bool localPremiereGazette = true;
        for (int i = 0; i < Gazette.listPreCharge.Count; i++)
        {
            //on recupere uniquement les gazettes et en actif
            if (Gazette.listPreCharge[i].estActif)
            {
                // Gazettes that are not public are still shown to admins, and their tiles then
                // carry the suffix set in initTexte.
                if (Gazette.listPreCharge[i].estPublic || AccesAppli.estAdminPelradex())
                {



                    GameObject localAfficheur = Instantiate(afficheurTuileGazette, supportTuilesGazette.transform);
                    localAfficheur.SetActive(true);
                    listAfficheurGazetteCatalogue.Add(localAfficheur.GetComponent<Gz_AfficheurGazetteCatalogue>());
                    listAfficheurGazetteCatalogue[listAfficheurGazetteCatalogue.Count - 1].initTexte(Gazette.listPreCharge[i], localPremiereGazette);
                    localPremiereGazette = false;
                }
            }
        }
        yield return null;
        // Either the establishment or the group may carry the hourly plan, and each is
        // null-checked before its billing is read.
        if ((Etablissement.etablissementActuel != null && Etablissement.etablissementActuel.facturation.forfaitHeure == true) ||
            (Groupement.groupementActuel != null && Groupement.groupementActuel.facturation.forfaitHeure == true)
            )
        {
            dialog.Open("Vous avez un forfait heure.\nUn clique sur une gazette sera comptabilisé comme 1 heure d'utilisation. Vous pouvez cliquer plusieurs fois sur la même gazette, aucun temps supplémentaire ne vous sera décompté.", delegate { return; }, "OK");
        }
        

        // Images load one after another once all tiles exist, so names appear before icons and the
        // popup closes only after the last image.
        for (int i = 0; i < listAfficheurGazetteCatalogue.Count; i++)
        {
            yield return StartCoroutine(listAfficheurGazetteCatalogue[i].afficherImage());
        }

        popupChargement.ClosePanel();
    }


    public void clicQuitter()
    {
        SceneControllerLauncher.loadByName("ABO_AccueilBoiteOutil");
    }


    public void clicPersonnaliseGazette()
    {
        // Without an editable-gazette subscription, the dialog offers to open the ticket scene
        // with its question flag set, or to cancel.
        if (AccesAppli.estClientGazetteEditable())
        {
            scriptEspaceProjetGE.affichageProjetGazette();
        }
        else
        {
            dialog.Open("La gazette personnalisable ne fait pas partie de votre abonnement.",
                delegate {
                    Ti_VoirTicketCompte.poserQuestionAwivy = true;
                    SceneControllerLauncher.loadByName("Ti_VoirTicketCompte");
                    return; },
                "Nous contacter",
                 delegate { return; },
               "Annuler");
        }
    }
}
