/*
 * Fetches four sources of usage records (current, archived, old history and recent history) and
 * merges them into one static dictionary keyed by establishment ID. Each source is read only while
 * its static list is still empty, so the lists act as a cache shared by every instance of the
 * component. Old-history records hold nested entries that are converted to UtilisationAnimation,
 * and recent-history records hold a list of UtilisationAnimation; the overloads flatten both into
 * the single merge method. When that merge meets an entry with the same animation, start hour and
 * date, it keeps the one with the longer duration.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LectureToutesUtilisations : MonoBehaviour {
    // Start is called before the first frame update
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    public string erreur = "";

    //ne pas passé par du nouvelle model(+ legeres donc meilleure gestion du cache), doit pas avoir 2 questions 
    //de pointeurs sur utilisation. mixer des listes et virer les doublons a l'arrivee
    public IEnumerator lancerLectureToutesUtilisations(DialogueModaleLauncher inDialog, PopupChargement inPopupChargement) {
        // Each call adds a new pair of reader components to this GameObject; the one LectureBDD
        // instance is reused for all three plain-table reads.
        erreur = "";
        LectureBDD lireTableBdd = gameObject.AddComponent<LectureBDD>();//api de lecture bdd
        LectureGrosseTableBDD lectureGrosseTableBdd = gameObject.AddComponent<LectureGrosseTableBDD>();//pour les grosses lectures


        // An empty list means "not yet loaded", so a source that returned nothing is read again on
        // the next call.
        if (listUtilisationActuelle.Count == 0) {
            // The popup is opened and one frame is yielded so it can be drawn before the read
            // starts.
            inPopupChargement.Open();
            yield return null;
            yield return StartCoroutine(lireTableBdd.lancerLecture("utilisations", false, ""));
            // A failed parse is only logged, and the next source is still tried; on success, the
            // records go into the establishment dictionary.
            if (!FonctionGeneral.tentativeEnregistrementJSONDansList<UtilisationAnimation>("Utilisations actuelles", lireTableBdd.recupTableauJson(), listUtilisationActuelle, inDialog, inPopupChargement)) {
                FonctionDebug.Log("erreur chargement des utilisations actuelles (nouveau model)");
            } else {
                ajoutListUtilisationAlistUtilisationVsIdEtablissement(listUtilisationActuelle);
            }
        }
        if (listUtilisationArchive.Count == 0) {
            inPopupChargement.Open();
            yield return null;
            yield return StartCoroutine(lireTableBdd.lancerLecture("archive-utilisation-2024", false, ""));
            if (!FonctionGeneral.tentativeEnregistrementJSONDansList<UtilisationAnimation>("Utilisations archives", lireTableBdd.recupTableauJson(), listUtilisationArchive, inDialog, inPopupChargement)) {
                FonctionDebug.Log("erreur chargement des utilisations archivees (nouveau model)");
            } else {
                ajoutListUtilisationAlistUtilisationVsIdEtablissement(listUtilisationArchive);
            }
        }
        // This source is read through the large-table reader, and no popup is opened or frame
        // yielded before the read.
        if (listHistoriqueAncienEtablissement.Count == 0) {
            yield return StartCoroutine(lectureGrosseTableBdd.recupListObjetJSONDansGrosseTableBDD<ListAncienneUtilisation>("list_utilisations_anciennes_new_legere", listHistoriqueAncienEtablissement, 200, "utilisations archivées", inPopupChargement));
            // An empty result ends the whole coroutine after closing the popup, so the
            // recent-history source is not tried on this call.
            if (listHistoriqueAncienEtablissement.Count == 0) {
                listHistoriqueAncienEtablissement.Clear();
                FonctionDebug.Log("erreur chargement des historiques anciens (ancien model)");
                inPopupChargement.ClosePanel();
                yield break;
            } else {
                ajoutListUtilisationAlistUtilisationVsIdEtablissement(listHistoriqueAncienEtablissement);
            }
        }
        if (listHistoriqueRecentEtablissement.Count == 0) {
            inPopupChargement.Open();
            yield return null;
            yield return StartCoroutine(lireTableBdd.lancerLecture("list_utilisations_recentes", false, ""));
            if (!FonctionGeneral.tentativeEnregistrementJSONDansList<ListDerniereUtilisation>("Historique recent", lireTableBdd.recupTableauJson(), listHistoriqueRecentEtablissement, inDialog, inPopupChargement)) {
                FonctionDebug.Log("erreur chargement des historiques recents (ancien model)");
            } else {
                ajoutListUtilisationAlistUtilisationVsIdEtablissement(listHistoriqueRecentEtablissement);
            }
        }
    }


    /// <summary>
    /// Maps an establishment ID to its merged usages, with at most one entry added per animation,
    /// start hour and date; being static, it outlives any single instance.
    /// </summary>
    private static Dictionary<int, List<UtilisationAnimation>>
        listUtilisationVsIdEtablissement = new Dictionary<int, List<UtilisationAnimation>>(),
        listUtilisationVsIdEtablissementPurge = new Dictionary<int, List<UtilisationAnimation>>();
    /// <summary>
    /// These four lists are filled once and then reused; only an empty list is reloaded.
    /// </summary>
    private static List<ListAncienneUtilisation> listHistoriqueAncienEtablissement = new List<ListAncienneUtilisation>();
    private static List<ListDerniereUtilisation> listHistoriqueRecentEtablissement = new List<ListDerniereUtilisation>();
    private static List<UtilisationAnimation> listUtilisationActuelle = new List<UtilisationAnimation>();
    private static List<UtilisationAnimation> listUtilisationArchive = new List<UtilisationAnimation>();

    /// <summary>
    /// Each non-null old record becomes a fresh list of UtilisationAnimation built from its
    /// non-null nested entries, and that list is merged on its own before the next record.
    /// </summary>
    private static void ajoutListUtilisationAlistUtilisationVsIdEtablissement(List<ListAncienneUtilisation> inListDerniereUtilisation) {
        for (int i = 0; i < inListDerniereUtilisation.Count; i++) {
            if (inListDerniereUtilisation[i] != null) {
                List<UtilisationAnimation> localListUtilisation = new List<UtilisationAnimation>();
                for (int i2 = 0; i2 < inListDerniereUtilisation[i].listAncienneUtilisationAnimation.Count; i2++) {
                    if (inListDerniereUtilisation[i].listAncienneUtilisationAnimation[i2] != null) {
                        localListUtilisation.Add(new UtilisationAnimation(inListDerniereUtilisation[i].listAncienneUtilisationAnimation[i2]));
                    }
                }
                ajoutListUtilisationAlistUtilisationVsIdEtablissement(localListUtilisation);
            }
        }
    }
    /// <summary>
    /// Merges each record's list50derniereUtilisation in turn, skipping null records.
    /// </summary>
    private static void ajoutListUtilisationAlistUtilisationVsIdEtablissement(List<ListDerniereUtilisation> inListDerniereUtilisation) {
        for (int i = 0; i < inListDerniereUtilisation.Count; i++) {
            if (inListDerniereUtilisation[i] != null) {
                ajoutListUtilisationAlistUtilisationVsIdEtablissement(inListDerniereUtilisation[i].list50derniereUtilisation);
            }
        }
    }
    /// <summary>
    /// Entries that are null or have idEtablissement -1 are skipped. For example, if the stored
    /// entry for animation 5 at the same hour and date lasts 60 minutes, an incoming 90-minute
    /// entry replaces it, while a 45-minute one is dropped.
    /// </summary>
    private static void ajoutListUtilisationAlistUtilisationVsIdEtablissement(List<UtilisationAnimation> inListUtilisation) {
        for (int j = 0; j < inListUtilisation.Count; j++) {
            if (inListUtilisation[j] != null && inListUtilisation[j].idEtablissement != -1) {
                if (listUtilisationVsIdEtablissement.ContainsKey(inListUtilisation[j].idEtablissement)) {
                    bool utilisationExistait = false;
                    //verifi que l'utilisation n'existe pas
                    for (int i = 0; i < listUtilisationVsIdEtablissement[inListUtilisation[j].idEtablissement].Count; i++) {
                        if (listUtilisationVsIdEtablissement[inListUtilisation[j].idEtablissement][i].idAnimation == inListUtilisation[j].idAnimation &&
                            HeureFiltre.verifHeureEgale(listUtilisationVsIdEtablissement[inListUtilisation[j].idEtablissement][i].heureDebutAnimation, inListUtilisation[j].heureDebutAnimation) &&
                            DateFiltre.verifDateEgale(listUtilisationVsIdEtablissement[inListUtilisation[j].idEtablissement][i].dateAnimation, inListUtilisation[j].dateAnimation)) {
                            utilisationExistait = true;
                            if (listUtilisationVsIdEtablissement[inListUtilisation[j].idEtablissement][i].recupTempsMinutes() < inListUtilisation[j].recupTempsMinutes()) {
                                listUtilisationVsIdEtablissement[inListUtilisation[j].idEtablissement][i] = inListUtilisation[j];
                            }
                        }
                    }
                    // A new entry is appended only when no stored entry matched on all three keys.
                    if (!utilisationExistait) {
                        listUtilisationVsIdEtablissement[inListUtilisation[j].idEtablissement].Add(inListUtilisation[j]);
                    }
                } else {
                    // The first usage seen for an establishment creates that establishment's list.
                    List<UtilisationAnimation> localList = new List<UtilisationAnimation>();
                    localList.Add(inListUtilisation[j]);
                    listUtilisationVsIdEtablissement.Add(inListUtilisation[j].idEtablissement, localList);
                }
            }
        }
    }
}
