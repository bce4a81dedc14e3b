/*
 * Computes used and remaining paid hours for establishments and groupings from usage histories
 * held in static lists, and loads those histories from the database. The calculators read only
 * listHistoriqueAncienEtablissement, so their results depend on
 * lectureDataNecessairePourCalculHeure having filled it first; a null or empty history counts as
 * zero hours. Each static list is read only while it is empty, so once it is filled, later calls
 * skip that read. Loading merges recent usages and gazette data into the archived histories, which
 * makes the archive list the one source for every calculation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

public class OM_LectureNBHeureUilisation: MonoBehaviour {

    /// <summary>
    /// Forces the load even in moderation mode. When this is false and InfoGeneral.enModeration is
    /// true, the loader does nothing.
    /// </summary>
    public static bool chargerToutesLesStatsUtilisations = false;
    /// <summary>
    /// One usage history per establishment, holding archived rows plus the merged recent ones;
    /// every hour calculation searches this list.
    /// </summary>
    public static List<ListAncienneUtilisation> listHistoriqueAncienEtablissement = new List<ListAncienneUtilisation>(); 
    static List<ListDerniereUtilisation> listHistoriqueRecentEtablissement = new List<ListDerniereUtilisation>(); 
    LectureBDD lireEnsembleUtilisation;

    static List<GazetteEtablissement> listGazetteEtablissement = new List<GazetteEtablissement>();
    static List<StatGazettePelradex> listStatGazette = new List<StatGazettePelradex>();


    PopupChargement popupChargement;
    DialogueModaleLauncher dialog;
    // Use this for initialization
    void Start () {
        
    }

    // Update is called once per frame
    void Update () {
		
	}


    /// <summary>
    /// An establishment without an hour package reports 0 remaining hours instead of a computed
    /// balance.
    /// </summary>
    public static float recupTempsRestantForfaitHeureEtablissement(Etablissement inEtablissement) {
        if (inEtablissement.facturation.forfaitHeure) {
            return recupTempsRestantForfaitHeure(inEtablissement.ID, inEtablissement.facturation.dateDebutContratForfaitHeure, inEtablissement.facturation.nbHeureTotalPayee);
        } else {
            return 0;
        }
    }

    /// <summary>
    /// Paid hours minus the hours used from the start date through today; the result goes negative
    /// once usage exceeds the package. For example, 20 paid hours with 135 minutes used give 20 -
    /// 2.25 = 17.75.
    /// </summary>
    public static float recupTempsRestantForfaitHeure(int inIdEtablissement, DateFiltre inDateDebutForfait, int inNbHeuresPayees) {
        float nbHeuresUtilisees = recupNbHeureUtilisationEtablissement(inIdEtablissement, inDateDebutForfait);
        return inNbHeuresPayees - nbHeuresUtilisees;
    }
    public static float recupNbHeureUtilisationEtablissement(int inIdEtablissement, DateFiltre inDateDebutInclus) {
        return recupNbHeureUtilisationEtablissement(inIdEtablissement, inDateDebutInclus, DateFiltre.dateAujourdhui);
    }

    public static float recupNbHeureRestanteGroupement(Groupement inGroupement) {
        return recupNbHeureRestanteGroupement(inGroupement, inGroupement.facturation.nbHeureTotalPayee, inGroupement.facturation.dateDebutContratForfaitHeure, DateFiltre.dateAujourdhui);
    }


    /// <summary>
    /// The same subtraction as for a single establishment, but usage is summed over the grouping's
    /// members and the end date is chosen by the caller.
    /// </summary>
    public static float recupNbHeureRestanteGroupement(Groupement inGroupement, int inTempsTotalPaye, DateFiltre inDateDebutInclus, DateFiltre inDateFinInclus) {

        return inTempsTotalPaye - recupNbHeureUtilisationGroupement(inGroupement, inDateDebutInclus, inDateFinInclus);
    }


    public static float recupNbHeureUtilisationGroupement(Groupement inGroupement, DateFiltre inDateDebutInclus, DateFiltre inDateFinInclus) {

        float timeUtilisation =0;

        // Members with no history entry add nothing to the total.
        for (int i = 0; i < inGroupement.listIdEtablissement.Count; i++) {
            ListAncienneUtilisation listUtilisation = ListAncienneUtilisation.recupListAncienneUtilisationVsIdEtablissement(inGroupement.listIdEtablissement[i], listHistoriqueAncienEtablissement);
            if (listUtilisation != null) {
                timeUtilisation += recupNbHeureUtilisationEtablissement(listUtilisation, inDateDebutInclus, inDateFinInclus);
            }

        }

        return timeUtilisation;
    }


    public static float recupNbHeureUtilisationEtablissement(int inIdEtablissement, DateFiltre inDateDebutInclus, DateFiltre inDateFinInclus) {
        
        return recupNbHeureUtilisationEtablissement(ListAncienneUtilisation.recupListAncienneUtilisationVsIdEtablissement(inIdEtablissement, listHistoriqueAncienEtablissement), inDateDebutInclus, inDateFinInclus);
    }


    
    /// <summary>
    /// Sums the minutes of every non-null usage dated within both bounds, inclusive, then converts
    /// the total to hours with a float division. For example, usages of 90 and 45 minutes in range
    /// give 135 / 60 = 2.25.
    /// </summary>
    public static float recupNbHeureUtilisationEtablissement(ListAncienneUtilisation inListAncienneUtilisation, DateFiltre inDateDebutInclus, DateFiltre inDateFinInclus) {

        if (inListAncienneUtilisation != null && inListAncienneUtilisation.listAncienneUtilisationAnimation.Count > 0) {

            int timeUtilisation = 0;

            for (int i = 0; i < inListAncienneUtilisation.listAncienneUtilisationAnimation.Count; i++) {

                AncienneUtilisation utilisation = inListAncienneUtilisation.listAncienneUtilisationAnimation[i];
                if (utilisation != null && DateFiltre.date1PlusAncienneOuEgal(inDateDebutInclus, utilisation.dateAnimation) && DateFiltre.date1PlusAncienneOuEgal(utilisation.dateAnimation, inDateFinInclus)) {
                    timeUtilisation += utilisation.nbMinuteAnimation;
                }
            }
            return timeUtilisation / 60f;
        } else {
            return 0f;
        }
    }




    /// <summary>
    /// Reads and merges every list the hour calculations need. The archive is loaded first because
    /// recent usages and gazette data are merged into its entries. The dialog and popup are stored
    /// in fields for the loaders that report progress.
    /// </summary>
    public IEnumerator lectureDataNecessairePourCalculHeure(DialogueModaleLauncher inDialog, PopupChargement inPopup) {
        popupChargement =inPopup;
        dialog= inDialog;
        // A single reader component serves all the later reads. Each read is awaited before its
        // JSON is taken, so the reads never overlap.
        lireEnsembleUtilisation = gameObject.AddComponent<LectureBDD>();

        if (chargerToutesLesStatsUtilisations || !InfoGeneral.enModeration) {



            if (listHistoriqueAncienEtablissement.Count == 0) {

                LectureGrosseTableBDD lectureParLigneEtablissement = gameObject.AddComponent<LectureGrosseTableBDD>();
                // Archived histories come through the large-table reader, which fills the static
                // list directly.
                yield return StartCoroutine(lectureParLigneEtablissement.recupListObjetJSONDansGrosseTableBDD<ListAncienneUtilisation>("list_utilisations_anciennes_new_legere", listHistoriqueAncienEtablissement, 200, "utilisations archivées", popupChargement));


                // If the archive is still empty after the read, the loader closes the popup and
                // stops, leaving the recent, gazette and statistics lists unloaded.
                if (listHistoriqueAncienEtablissement.Count == 0) {
                    listHistoriqueAncienEtablissement.Clear();

                    FonctionDebug.Log("erreur chargement des historiques anciens");

                    popupChargement.ClosePanel();
                    yield break;
                }
            }
            if (listHistoriqueRecentEtablissement.Count == 0) {

                popupChargement.Open();
                yield return null;

                yield return StartCoroutine(lireEnsembleUtilisation.lancerLecture("list_utilisations_recentes", false, ""));

                    if (!FonctionGeneral.tentativeEnregistrementJSONDansList<ListDerniereUtilisation>("Historique recent", lireEnsembleUtilisation.recupTableauJson(), listHistoriqueRecentEtablissement, dialog, popupChargement)) {

                        FonctionDebug.Log("erreur chargement des historiques recents");
                    }
                    // Adds each establishment's recent usages to its archived history. An
                    // establishment missing from the archive first gets a new entry there, so
                    // later lookups by id find it.
                    for (int i = 0; i < listHistoriqueRecentEtablissement.Count; i++) {

                        ListAncienneUtilisation listUtilisationEtablissement = ListAncienneUtilisation.recupListAncienneUtilisationVsIdEtablissement(listHistoriqueRecentEtablissement[i].idEtablissement, listHistoriqueAncienEtablissement);
                        if (listUtilisationEtablissement == null) {
                            listUtilisationEtablissement = new ListAncienneUtilisation();
                            listUtilisationEtablissement.idEtablissement = listHistoriqueRecentEtablissement[i].idEtablissement;
                            listHistoriqueAncienEtablissement.Add(listUtilisationEtablissement);
                        }
                        ListAncienneUtilisation.ajoutListUtilisationRecentAListUtilisationAncienne(listUtilisationEtablissement, listHistoriqueRecentEtablissement[i].list50derniereUtilisation);
                    }
            }
            if (listGazetteEtablissement.Count == 0) {
                yield return StartCoroutine(lireEnsembleUtilisation.lancerLecture("gazette_etablissement", false, ""));
                if (!FonctionGeneral.tentativeEnregistrementJSONDansList<GazetteEtablissement>("gazette editable", lireEnsembleUtilisation.recupTableauJson(), listGazetteEtablissement, dialog, popupChargement)) {
                    listGazetteEtablissement.Clear();
                }
                // The gazette catalogue is loaded, if empty, before the per-history update below
                // runs.
                if (Gazette.listPreCharge.Count == 0) {
                    Gazette.listPreCharge.Clear();
                    yield return StartCoroutine(lireEnsembleUtilisation.lancerLecture("gazette", false, ""));
                    Gazette.listPreCharge = FonctionGeneral.recupListObjetApartirJson<Gazette>(lireEnsembleUtilisation.recupTableauJson());
                }

                // Every non-null history is updated with the editable gazette rows.
                for (int i = 0; i < listHistoriqueAncienEtablissement.Count; i++) {
                    if (listHistoriqueAncienEtablissement[i] != null) {
                        listHistoriqueAncienEtablissement[i].majAvecGazetteEditable(listGazetteEtablissement);
                    }

                }
            }
            if (listStatGazette.Count == 0) {
                yield return StartCoroutine(lireEnsembleUtilisation.lancerLecture("utilisation_gazette", false, ""));
                if (!FonctionGeneral.tentativeEnregistrementJSONDansList<StatGazettePelradex>("stat gazette", lireEnsembleUtilisation.recupTableauJson(), listStatGazette, dialog, popupChargement)) {
                    listStatGazette.Clear();
                }
                // Every non-null history is likewise updated with the gazette usage statistics.
                for (int i = 0; i < listHistoriqueAncienEtablissement.Count; i++) {
                    if (listHistoriqueAncienEtablissement[i] != null) {
                        listHistoriqueAncienEtablissement[i].majAvecGazettePelradex(listStatGazette);
                    }
                }
            }

        }
    }
}
