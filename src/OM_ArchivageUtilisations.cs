/*
 * Archives usage records per establishment in two stages, each started by a button. init loads the
 * current usages, two tables of ListAncienneUtilisation (archive and current), and the
 * list_utilisations_recentes entries. It then groups the usages and those entries by
 * idEtablissement into listUtilisationVsIdEtablissement. The first button merges each
 * establishment's current list, its archive and its grouped usages, and writes the result back
 * when something changed. Once a pass ends without error, the second button appears; it copies
 * selected usages into a table named after their year and deletes them from the usages table. Both
 * stages read the dictionary filled by init.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OM_ArchivageUtilisations : MonoBehaviour
    {
    /// <summary>
    /// Hidden in Start and shown by init only after every load succeeds. Hidden again once an
    /// update pass ends with no error.
    /// </summary>
    public GameObject boutonMAJarchiveAncienneUtilisation;
    /// <summary>
    /// Shown only after an update pass with no errors, so moving usages to the archive always comes
    /// after the ListAncienneUtilisation update.
    /// </summary>
    public GameObject boutonDeplacerNouvelleUtilisationVersArchive;
    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;

    // -------------------- INFO GENERALE --------------------
    List<UtilisationAnimation> toutesNouvellesUtilisations = new List<UtilisationAnimation>();
    /// <summary>
    /// Filled by the big-table read in init, and set to null when that read comes back empty.
    /// </summary>
    List<ListAncienneUtilisation> listDeListeAncienneUtilisationArchive = new List<ListAncienneUtilisation>();
    /// <summary>
    /// Current ListAncienneUtilisation entries. The merge starts from these before adding archive
    /// entries and new usages.
    /// </summary>
    List<ListAncienneUtilisation> listDeListeAncienneUtilisation = new List<ListAncienneUtilisation>();
    /// <summary>
    /// Each entry's list50derniereUtilisation is grouped by establishment together with the current
    /// usages.
    /// </summary>
    List<ListDerniereUtilisation> listDeListeObsoleteUtilisationRecente = new List<ListDerniereUtilisation>();
    // FIN ---------------- INFO GENERALE --------------------

    // -------------- VARIABLES MAJ ANCIENNE UTILISATION ARCHIVE AVEC DERNIERE UTILISATION --------------------

    //dictionnaire pour trier les utilisations par id très structuré
    Dictionary<int, List<UtilisationAnimation>> listUtilisationVsIdEtablissement = new Dictionary<int, List<UtilisationAnimation>>();

    /// <summary>
    /// A real usage that brings an establishment's kept list up to this count causes the oldest
    /// kept usage to be moved out, so at most 99 stay.
    /// </summary>
    const int NB_UTILISATION_MAX_AVANT_ARCHIVAGE = 100;
    /// <summary>
    /// Holds establishments whose archive write succeeded. It is never cleared, so a retry skips
    /// them and the final message counts them across all passes.
    /// </summary>
    List<int> listEtablissementMAJarchiveAncienneUtilisation_OK = new List<int>();
    /// <summary>
    /// Cleared at the start of each pass. If it is non-empty at the end, a retry is offered.
    /// </summary>
    List<int> listEtablissementMAJarchiveAncienneUtilisation_ERREUR = new List<int>();
    /// <summary>
    /// Set by majAncienneUtilisationVsNouvelleUtilisation and read by the caller right after it
    /// returns, so nothing may run between those two steps.
    /// </summary>
    int modifListAncienneUtilisation; // pour savoir si le nb de modification est supérieure à 0

    /// <summary>
    /// Created on first need and reused for every establishment.
    /// </summary>
    UpdateArchiveBDD scriptUpdateArchiveBDD;
    // --------------- FIN VARIABLE MAJ ANCIENNE UTILISATION ARCHIVE AVEC DERNIERE UTILISATION -----------------

    //--------------------------- VARIABLES DEPLACEMENT -----------------------------
    AjouterObjetJsonBDD scriptArchivageBDD;
    /// <summary>
    /// Created together with scriptArchivageBDD on first need. Both are created again if either one
    /// is missing.
    /// </summary>
    SupprimerElementBDD scriptSupprimerElementBDD;
    //-------------------------- FIN VARIABLES DEPLACEMENT --------------------------

    // Start is called before the first frame update
    void Start() {
        // Both stages stay unreachable until init has loaded the data.
        boutonMAJarchiveAncienneUtilisation.SetActive(false);
        boutonDeplacerNouvelleUtilisationVersArchive.SetActive(false);

        StartCoroutine(init());
        }

    // Update is called once per frame
    void Update() {
    }
    IEnumerator init() {
        //------ récupération de l'objet utilisation -------
        popupChargement.Open("Chargement nouvelle utilisation");
        // This reader is reused later for list_utilisations_recentes, after its first result has
        // been consumed.
        LectureBDD localScriptLectureToutesUtilisations = gameObject.AddComponent<LectureBDD>();

        yield return null; //pour laisser le temps au message du popupChargement d'apparaître

        yield return StartCoroutine(localScriptLectureToutesUtilisations.lancerLecture("utilisations", false));
        try {
            toutesNouvellesUtilisations = FonctionGeneral.recupListObjetApartirJson<UtilisationAnimation>(localScriptLectureToutesUtilisations.recupTableauJson());
            // Reading the first element throws on an empty list. An empty result therefore also
            // ends in the catch and leaves the list null.
            string temp = toutesNouvellesUtilisations[0].autresInformations;
        }
        catch (System.Exception exception) {
            FonctionDebug.Log(exception.ToString());
            // A null here makes the final check fail, and the user is sent back to AccueilAdmin.
            toutesNouvellesUtilisations = null;
        }
        //-------- FIN récupération de l'objet utilisation ------


        //--------- récupération de la liste d'ancienne utilisation dans la grosse table archive----
        popupChargement.Open("Chargement ancienne utilisation");
        // Each reader is added as a new component on this GameObject. The list passed in is filled
        // by the coroutine and checked once it returns.
        LectureGrosseTableBDD lectureAncienneUtilisationArchive_sousEtapesJSONtoAncienneUtilisation = gameObject.AddComponent<LectureGrosseTableBDD>();
        yield return null;

        yield return StartCoroutine(lectureAncienneUtilisationArchive_sousEtapesJSONtoAncienneUtilisation.recupListObjetJSONDansGrosseTableBDD<ListAncienneUtilisation>(
            "list_utilisations_anciennes",
            listDeListeAncienneUtilisationArchive,
            200,
            "utilisations archivées",
            popupChargement
            ));

        // An empty result counts as a failure: the dialog shows, the popup closes and init stops,
        // so both buttons stay hidden.
        if (listDeListeAncienneUtilisationArchive == null || listDeListeAncienneUtilisationArchive.Count == 0) {
            dialog.Open("Impossible de charger anciennes utilisations archives", () => { }, "OK");
            listDeListeAncienneUtilisationArchive = null;
            popupChargement.ClosePanel();
            yield break;
        }
        //--------- FIN récupération de la liste d'ancienne utilisation dans la grosse table archive----

        //--------- récupération de la liste d'ancienne utilisation dans la grosse table utilisation----
        popupChargement.Open("Chargement ancienne utilisation");
        // Same read pattern as the archive table, this time on the current table of
        // ListAncienneUtilisation.
        LectureGrosseTableBDD lectureAncienneUtilisation = gameObject.AddComponent<LectureGrosseTableBDD>();

        yield return null;

        yield return StartCoroutine(lectureAncienneUtilisation.recupListObjetJSONDansGrosseTableBDD<ListAncienneUtilisation>(
            "list_utilisations_anciennes_new_legere",
            listDeListeAncienneUtilisation,
            200,
            "utilisations archivées",
            popupChargement
            ));

        // Stopping here on failure means the final null check does not need to test this list.
        if (listDeListeAncienneUtilisation == null || listDeListeAncienneUtilisation.Count == 0) {
            dialog.Open("Impossible de charger anciennes utilisations", () => { }, "OK");
            listDeListeAncienneUtilisation = null;
            popupChargement.ClosePanel();
            yield break;
        }
        //--------- FIN récupération de la liste d'ancienne utilisation dans la grosse table utilisation----


        //--------- récupération de la liste de dernière utilisation ----
        popupChargement.Open("Chargement obsolete utilisation recente...");
        yield return null;
        // Reuses the first reader, whose JSON array now holds the recent lists instead of the
        // usages.
        yield return StartCoroutine(localScriptLectureToutesUtilisations.lancerLecture("list_utilisations_recentes", false));

        // A false return marks failure; the list is then set to null and init stops.
        if (!FonctionGeneral.tentativeEnregistrementJSONDansList<ListDerniereUtilisation>("Historique recent", localScriptLectureToutesUtilisations.recupTableauJson(), listDeListeObsoleteUtilisationRecente, dialog, popupChargement)) {
            FonctionDebug.Log("erreur chargement des historiques recents");
            dialog.Open("Impossible de charger obsolete utilisation recente", () => { }, "OK");
            listDeListeObsoleteUtilisationRecente = null;
            popupChargement.ClosePanel();
            yield break;
            }
        
        //--------- FIN récupération de la liste de dernière utilisation ----



        if (toutesNouvellesUtilisations != null && listDeListeAncienneUtilisationArchive != null && listDeListeObsoleteUtilisationRecente != null) {

            // Current usages are grouped first, then each recent list. One establishment can
            // collect entries from both sources, and the same usage appearing in both is kept
            // twice.
            classerUtilisationDansListUtilisationVsEtablissement(toutesNouvellesUtilisations);
            for (int l = 0; l < listDeListeObsoleteUtilisationRecente.Count; l++) {
                classerUtilisationDansListUtilisationVsEtablissement(listDeListeObsoleteUtilisationRecente[l].list50derniereUtilisation);
                }
            // The number shown counts establishments (dictionary keys), not usages.
            dialog.Open("Recuperation "+ listUtilisationVsIdEtablissement.Count.ToString()+" etablissements avec liste utilisation", () => { }, "OK");

            //parametrage interface
            boutonMAJarchiveAncienneUtilisation.SetActive(true);
            }
        else {
            // Reachable only when the usage read failed, because every other failed load has
            // already stopped init.
            dialog.Open("Impossible de charger les utilisations...", () => { SceneControllerLauncher.loadByName("AccueilAdmin"); });
            }
        popupChargement.ClosePanel();
        }
    /// <summary>
    /// Skips null entries. The first usage seen for an establishment creates its list, and later
    /// usages are appended in input order.
    /// </summary>
    void classerUtilisationDansListUtilisationVsEtablissement(List<UtilisationAnimation> inListUtilisation) {
        for (int i = 0; i < inListUtilisation.Count; i++) {
            if (inListUtilisation[i] != null) {
                if (listUtilisationVsIdEtablissement.ContainsKey(inListUtilisation[i].idEtablissement)) {
                    listUtilisationVsIdEtablissement[inListUtilisation[i].idEtablissement].Add(inListUtilisation[i]);
                    }
                else {
                    List<UtilisationAnimation> tempListUtilisation = new List<UtilisationAnimation>();
                    tempListUtilisation.Add(inListUtilisation[i]);
                    listUtilisationVsIdEtablissement.Add(inListUtilisation[i].idEtablissement, tempListUtilisation);
                    FonctionDebug.Log("Creation liste utilisation etablissement " + inListUtilisation[i].idEtablissement.ToString());
                    }
                }
            }
        }
    //---------------------------------------  Mise à jour des archives -------------------------------
    public void clicMAJancienneUtilisationsArchivees() {
        StartCoroutine(majAncienneUtilisationArchive());
        }
    IEnumerator majAncienneUtilisationArchive() {
        listEtablissementMAJarchiveAncienneUtilisation_ERREUR.Clear();
        popupChargement.Open();
        yield return null;


        // Only establishments that appear in the grouped usages are updated. Archive entries of
        // other establishments are left as they are.
        foreach (KeyValuePair<int, List<UtilisationAnimation>> elem in listUtilisationVsIdEtablissement) {
            // Establishments written successfully in an earlier pass are skipped. A retry
            // therefore repeats only failed or unchanged ones.
            if (!listEtablissementMAJarchiveAncienneUtilisation_OK.Contains(elem.Key)) {
                ListAncienneUtilisation archiveAncienneUtilisation = ListAncienneUtilisation.recupListAncienneUtilisationVsIdEtablissement(elem.Key, listDeListeAncienneUtilisationArchive);

                // When this establishment has no archive yet, an empty list carrying the key lets
                // the merge set the output id.
                if (archiveAncienneUtilisation == null) {
                    archiveAncienneUtilisation = new ListAncienneUtilisation();
                    archiveAncienneUtilisation.idEtablissement = elem.Key;
                    }
                // May be null, in which case the merge starts from an empty list.
                ListAncienneUtilisation ancienneUtilisationActuelle = ListAncienneUtilisation.recupListAncienneUtilisationVsIdEtablissement(elem.Key, listDeListeAncienneUtilisation);


                // The merge also sets modifListAncienneUtilisation, which the next step reads.
                ListAncienneUtilisation nouvelleListAncienneUtilisation = majAncienneUtilisationVsNouvelleUtilisation(ancienneUtilisationActuelle, archiveAncienneUtilisation, elem.Value);

                //si on a fait des modif, on met à jour la bdd
                if (modifListAncienneUtilisation > 0) {
                    // With no change there is no write and the establishment enters neither list,
                    // so every retry computes it again.
                    popupChargement.Open("Maj archive anciennes utilisations " + nouvelleListAncienneUtilisation.idEtablissement.ToString());

                    //on instancie le script
                    if (scriptUpdateArchiveBDD == null) {
                        // ecrireDansBDD resets retourPhp on each call, so enregistrementOK
                        // reflects only this write.
                        scriptUpdateArchiveBDD = gameObject.AddComponent<UpdateArchiveBDD>();
                        }

                    yield return null;

                    //appel ecrire
                    yield return StartCoroutine(scriptUpdateArchiveBDD.ecrireDansBDD(nouvelleListAncienneUtilisation));

                    //verif
                    if (scriptUpdateArchiveBDD.enregistrementOK()) {
                        FonctionDebug.Log("Maj ancienne utilisation " + nouvelleListAncienneUtilisation.idEtablissement.ToString() + " ok");
                        // Recording the success is what lets later retries skip this
                        // establishment.
                        listEtablissementMAJarchiveAncienneUtilisation_OK.Add(nouvelleListAncienneUtilisation.idEtablissement);
                        }
                    else {
                        FonctionDebug.Log("ERREUR archive ancienne utilisation " + nouvelleListAncienneUtilisation.idEtablissement.ToString());
                        // A failure is only recorded; the loop moves on to the next establishment.
                        listEtablissementMAJarchiveAncienneUtilisation_ERREUR.Add(nouvelleListAncienneUtilisation.idEtablissement);
                        }
                    }
                }
            }

        //fin de mise à jour
        string texteToAfficher = listEtablissementMAJarchiveAncienneUtilisation_OK.Count.ToString() + " archives anciennes utilisations etablissement effectuées.";
        if (listEtablissementMAJarchiveAncienneUtilisation_ERREUR.Count > 0) {
            texteToAfficher += "\n" + listEtablissementMAJarchiveAncienneUtilisation_ERREUR.Count.ToString() + " erreurs archives.";
            // Retry restarts the whole pass; establishments already in the _OK list are skipped.
            dialog.Open(texteToAfficher, () => { }, "OK", () => { StartCoroutine(majAncienneUtilisationArchive()); }, "Réessayer");
            }
        else {
            dialog.Open(texteToAfficher, () => { }, "OK");
            // Stage two becomes available only here, after a pass without errors.
            boutonMAJarchiveAncienneUtilisation.SetActive(false);
            boutonDeplacerNouvelleUtilisationVersArchive.SetActive(true);
            }

        popupChargement.ClosePanel();
        }
    /// <summary>
    /// Builds a new list from the current entries, then merges in archive entries and new usages,
    /// matched by idAnimation. On a match the newer dateAnimation wins; with no match the entry is
    /// appended. Each replacement or append adds one to modifListAncienneUtilisation. Example: the
    /// current list holds animation 5 with an older date, the archive holds animation 5 with a
    /// newer date, and a new usage of animation 7 arrives. Then 5 is replaced and 7 appended,
    /// giving 2.
    /// </summary>
    ListAncienneUtilisation majAncienneUtilisationVsNouvelleUtilisation(ListAncienneUtilisation inAncienneListActuelle, ListAncienneUtilisation inAncienneListArchive, List<UtilisationAnimation> inListNouvelleUtilisation) {
        // Reset on every call, so it counts changes for one establishment only.
        modifListAncienneUtilisation = 0;

        //on créé la nouvelle liste et on parametre l'id etablissement
        ListAncienneUtilisation output = new ListAncienneUtilisation();
        // The id comes from the archive argument, which the caller always provides, creating one
        // when none was found.
        output.idEtablissement = inAncienneListArchive.idEtablissement;

        // Entries already in the current list are added without counting as changes.
        if (inAncienneListActuelle != null) {
            for (int i = 0; i < inAncienneListActuelle.listAncienneUtilisationAnimation.Count; i++) {
                output.listAncienneUtilisationAnimation.Add(inAncienneListActuelle.listAncienneUtilisationAnimation[i]);
                }
            }

        //on vérifie que la partie archive contient bien que des vraies archives
        for (int i = 0; i < inAncienneListArchive.listAncienneUtilisationAnimation.Count; i++) {
            // Archive entries that fail vraiUtilisation are left out of the result.
            if (inAncienneListArchive.listAncienneUtilisationAnimation[i].vraiUtilisation()) {
                bool bAncienneUtilisationPresente = false;
                for (int j = 0; j < output.listAncienneUtilisationAnimation.Count; j++) {
                    // Only the first entry with the same idAnimation is compared, because of the
                    // break below.
                    if (output.listAncienneUtilisationAnimation[j].idAnimation == inAncienneListArchive.listAncienneUtilisationAnimation[i].idAnimation) {
                        bAncienneUtilisationPresente = true;
                        // Replacing requires the existing date to be strictly older. With equal
                        // dates the existing entry stays and nothing is counted.
                        if (DateFiltre.date1StrictementPlusAncienne(output.listAncienneUtilisationAnimation[j].dateAnimation, inAncienneListArchive.listAncienneUtilisationAnimation[i].dateAnimation)) {
                            //on remplace
                            output.listAncienneUtilisationAnimation[j] = inAncienneListArchive.listAncienneUtilisationAnimation[i];
                            modifListAncienneUtilisation++;
                            }
                        break;
                        }
                    }
                if (!bAncienneUtilisationPresente) {
                    //on ajoute à la fin !
                    output.listAncienneUtilisationAnimation.Add(inAncienneListArchive.listAncienneUtilisationAnimation[i]);
                    modifListAncienneUtilisation++;
                    }                
                }
            }

        //on sort les mises à jour à faire
        for (int i = 0; i < inListNouvelleUtilisation.Count; i++) {
            // Null usages and usages failing vraiUtilisation are ignored. Kept usages are
            // converted to AncienneUtilisation before insertion.
            if (inListNouvelleUtilisation[i] != null && inListNouvelleUtilisation[i].vraiUtilisation()) {
                //on vient remplacer l'ancienne avec la nouvelle
                bool bAncienneUtilisationPresente = false;
                for (int j = 0; j < output.listAncienneUtilisationAnimation.Count; j++) {
                    if (output.listAncienneUtilisationAnimation[j].idAnimation == inListNouvelleUtilisation[i].idAnimation) {
                        bAncienneUtilisationPresente = true;
                        if (DateFiltre.date1StrictementPlusAncienne(output.listAncienneUtilisationAnimation[j].dateAnimation, inListNouvelleUtilisation[i].dateAnimation)) {
                            //on remplace
                            output.listAncienneUtilisationAnimation[j] = new AncienneUtilisation(inListNouvelleUtilisation[i]);
                            modifListAncienneUtilisation++;
                            }
                        break;
                        }
                    }
                if (!bAncienneUtilisationPresente) {
                    //on ajoute à la fin !
                    output.listAncienneUtilisationAnimation.Add(new AncienneUtilisation(inListNouvelleUtilisation[i]));
                    modifListAncienneUtilisation++;
                    }
                }
            }
        return output;
        }
    //---------------------------------------  FIN Mise à jour des archives -------------------------------

    //-------------------------------------------------- DEPLACEMENT DES UTILISATIONS EN ARCHIVES ------------------------
    public void clicSuppressionEtArchivageUtilisation() {
        StartCoroutine(suppressionEtArchivageUtilisation());
        }
    IEnumerator suppressionEtArchivageUtilisation() {
        print("clic suppression / archivage utilisation");

        //parcours par etablissement
        foreach (KeyValuePair<int, List<UtilisationAnimation>> elem in listUtilisationVsIdEtablissement) {
            // Selects which of this establishment's usages leave the usages table.
            List<UtilisationAnimation> listUtilisationArchiver = recupListUtilisationAarchiver(elem.Value);

            //s'il y des utilisations à archiver
            if (listUtilisationArchiver.Count > 0) {
                for (int i=0;i<listUtilisationArchiver.Count;i++) {
                    // Usages without a date are only printed; they are never archived or deleted.
                    if (listUtilisationArchiver[i] != null && listUtilisationArchiver[i].dateAnimation != null) {
                        // Only usages whose year equals the tested value are archived. Others are
                        // printed and stay where they are.
                        if (listUtilisationArchiver[i].dateAnimation.annee==2024) {
                            // The target table name ends with the usage's year.
                            string tempNomTableArchive = "archive-utilisation-" + listUtilisationArchiver[i].dateAnimation.annee.ToString();

                            // Both components are created together on first need, and one frame
                            // passes before they are used.
                            if (scriptArchivageBDD == null || scriptSupprimerElementBDD == null) {
                                scriptArchivageBDD = gameObject.AddComponent<AjouterObjetJsonBDD>();
                                scriptSupprimerElementBDD = gameObject.AddComponent<SupprimerElementBDD>();
                                yield return null;
                                }

                            //archive !
                            yield return StartCoroutine(scriptArchivageBDD.ecrireDansBDD(
                                "scriptUtilisationAnimation/archivageUtilisationBDD.php", //static
                                tempNomTableArchive, //la table ou l'on souhaite ajouter l'utilisation
                                JsonUtility.ToJson(listUtilisationArchiver[i]) //le json de l'utilisation
                                ));

                            //verif
                            if (scriptArchivageBDD.enregistrementOK()) {
                                //suppression !!!
                                yield return StartCoroutine(scriptSupprimerElementBDD.supprimerDansBDD(
                                    "utilisations", //static
                                    listUtilisationArchiver[i].ID
                                    ));

                                // Deletion is attempted only after the archive write succeeded, so
                                // a failed archive leaves the usage in place. Failures of either
                                // step are only printed; this stage shows no dialog or popup.
                                if (!scriptSupprimerElementBDD.enregistrementOK()) {
                                    //parano
                                    print("Echec suppression utilisation " + listUtilisationArchiver[i].ID.ToString());
                                   }
                            }
                            else {
                                //parano
                                print("Echec archivage utilisation " + listUtilisationArchiver[i].ID.ToString()+" dans "+tempNomTableArchive+" : "+scriptArchivageBDD.retourPhp);
                            }
                        }
                        else {
                            print("Utilisation " + listUtilisationArchiver[i].ID.ToString() + " avec annee "+listUtilisationArchiver[i].dateAnimation.annee.ToString());
                            }
                        }
                    else if (listUtilisationArchiver[i] != null) {
                        print("Utilisation "+ listUtilisationArchiver[i].ID.ToString() + " sans date");
                    }
                    else {
                        print("Utilisation null detectee");
                        }
                    }
                }
                
            
            }
    }
    /// <summary>
    /// Returns the usages to move for one establishment. Null entries and entries with ID -1 are
    /// skipped, and entries failing vraiUtilisation are all returned. Real usages go into a working
    /// list, and each time it reaches NB_UTILISATION_MAX_AVANT_ARCHIVAGE its oldest entry is moved
    /// to the output. Example: with 150 real usages the limit is reached at the 100th and at each
    /// later one, so 51 are returned and 99 stay.
    /// </summary>
    List<UtilisationAnimation> recupListUtilisationAarchiver(List<UtilisationAnimation> inListUtilisationEtablissement) {
        List<UtilisationAnimation> output = new List<UtilisationAnimation>();
        List<UtilisationAnimation> utilisationRestanteApresTri = new List<UtilisationAnimation>();

        for (int i = 0; i < inListUtilisationEtablissement.Count; i++) {
            if (inListUtilisationEtablissement[i] != null && inListUtilisationEtablissement[i].ID!=-1) {
                if (inListUtilisationEtablissement[i].vraiUtilisation()) {
                    utilisationRestanteApresTri.Add(inListUtilisationEtablissement[i]);

                    //s'il y a plus de 100 utilisations on va enlever la plus anciennes !
                    if (utilisationRestanteApresTri.Count >= NB_UTILISATION_MAX_AVANT_ARCHIVAGE) {
                        // Since the oldest is removed each time, the 99 usages with the latest
                        // dates are the ones left after the walk.
                        int indexUtilisationPlusAncienne = recupIndexUtilisationPlusAncienne(utilisationRestanteApresTri);
                        output.Add(utilisationRestanteApresTri[indexUtilisationPlusAncienne]);
                        utilisationRestanteApresTri.RemoveAt(indexUtilisationPlusAncienne);
                        }
                    }
                else {
                    //jeton d'essai
                    output.Add(inListUtilisationEtablissement[i]);
                    }
                }
            }
        return output;
        }
    /// <summary>
    /// Linear scan for the strictly oldest dateAnimation, starting with index 0 as the candidate.
    /// Null entries and entries without a date are skipped, and on equal dates the earlier index is
    /// kept.
    /// </summary>
    int recupIndexUtilisationPlusAncienne(List<UtilisationAnimation> inListUtilisation) {
        DateFiltre dateLaPlusAncienne = inListUtilisation[0].dateAnimation;
        int indexDateLaPlusAncienne = 0;

        for (int i=1;i<inListUtilisation.Count;i++) {
            if (inListUtilisation[i] != null && inListUtilisation[i].dateAnimation!=null && DateFiltre.date1StrictementPlusAncienne(inListUtilisation[i].dateAnimation, inListUtilisation[indexDateLaPlusAncienne].dateAnimation)) {
                dateLaPlusAncienne = inListUtilisation[i].dateAnimation;
                indexDateLaPlusAncienne = i;
                }
            }

        return indexDateLaPlusAncienne;
        }
    //--------------------------- FIN DEPLACEMENT DES UTILISATIONS EN ARCHIVES ------------------
    }
