/*
 * Loads the graphic versions, the sequences of the chosen form and the usage types from the
 * database before the creation scene opens, one stage after another. Each stage gets up to three
 * attempts. The public coroutine drives the three private loaders, which report failure only by
 * setting the shared erreurChargementBDD field; the driver clears that field before every attempt
 * and reads it afterwards. When a stage still fails after three attempts, a dialog offers to
 * restart the whole chain or to close the application. On success a scene is chosen from the
 * creation state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PCA_InitPostCreationAnimation : MonoBehaviour {
    /// <summary>
    /// The reader components are added in Awake, so they exist before any stage runs.
    /// </summary>
    LectureBDD lectureListVgraphique;
    LectureListBDD lectureListSequence;
    LectureBDD lectureTypeUsage;
    /// <summary>
    /// Set to true by a loader that fails. The driver resets it before each attempt and reads it
    /// once the loader finishes.
    /// </summary>
    bool erreurChargementBDD;
    /// <summary>
    /// Counts attempts within the current stage and is reset to 0 when a new stage begins.
    /// </summary>
    int nbTentativeLectureBDD;

    private void Awake() {
        lectureListVgraphique = base.gameObject.AddComponent<LectureBDD>();
        lectureListSequence = base.gameObject.AddComponent<LectureListBDD>();
        lectureTypeUsage = base.gameObject.AddComponent<LectureBDD>();

    }

    private void Start() { }

    private void Update() {}

    public IEnumerator recupDonnesFormulaireAdataptionAutomate(DialogueModaleLauncher inDialog, PopupChargement inPopupChargement) {
        FonctionDebug.Log("recup donnees avant creation");

        //______________________________________________________________ recuperation version graphique
        nbTentativeLectureBDD = 0;
        // A loader that succeeds leaves the flag false, which ends the loop. With repeated
        // failures, attempts 1, 2 and 3 run, and the loop stops once the count reaches 3.
        do {
            nbTentativeLectureBDD = nbTentativeLectureBDD + 1;
            erreurChargementBDD = false;

            // The first attempt shows the plain message. From the second attempt on, the attempt
            // number is added, for example "(2ième tentative)".
            if (nbTentativeLectureBDD < 2) {
                inPopupChargement.Open("Chargement des versions graphiques...");
            } else {
                inPopupChargement.Open("Chargement des versions graphiques (" + nbTentativeLectureBDD.ToString() + "ième tentative)");
            }

            yield return StartCoroutine(recupVgraphiqueAdaptee(inDialog, inPopupChargement));
        } while (erreurChargementBDD && nbTentativeLectureBDD < 3);

        if (erreurChargementBDD) {
            // "Réessayer" restarts the coroutine from the first stage. If the graphic versions
            // were already loaded, that stage skips its read because listPreCharge is no longer
            // empty.
            inDialog.Open("Impossible de charger les versions graphiques", () => { StartCoroutine(recupDonnesFormulaireAdataptionAutomate(inDialog, inPopupChargement)); }, "Réessayer", () => { inDialog.fermetureAppli(); }, "Fermer Pelradex");
            yield break;
        }

        //______________________________________________________________ recuperation sequence
        nbTentativeLectureBDD = 0;
        do {
            nbTentativeLectureBDD = nbTentativeLectureBDD + 1;
            erreurChargementBDD = false;

            if (nbTentativeLectureBDD < 2) {
                inPopupChargement.Open("Chargement des séquences...");
            } else {
                inPopupChargement.Open("Chargement des séquences (" + nbTentativeLectureBDD.ToString() + "ième tentative)");
            }
            yield return StartCoroutine(recupSequenceAdaptee(inDialog, inPopupChargement));

        } while (erreurChargementBDD && nbTentativeLectureBDD < 3);

        if (erreurChargementBDD) {
            inDialog.Open("Impossible de charger les séquences", () => { StartCoroutine(recupDonnesFormulaireAdataptionAutomate(inDialog, inPopupChargement)); }, "Réessayer", () => { inDialog.fermetureAppli(); }, "Fermer Pelradex");
            yield break;
        }

        //______________________________________________________________ recuperation type usage
        nbTentativeLectureBDD = 0;
        do {
            nbTentativeLectureBDD = nbTentativeLectureBDD + 1;
            erreurChargementBDD = false;

            if (nbTentativeLectureBDD < 2) {
                inPopupChargement.Open("Chargement des types d'usages...");
            } else {
                inPopupChargement.Open("Chargement des types d'usages (" + nbTentativeLectureBDD.ToString() + "ième tentative)");
            }

            yield return StartCoroutine(recupTypeUsageAdapte(inDialog, inPopupChargement));

        } while (erreurChargementBDD && nbTentativeLectureBDD < 3);

        if (erreurChargementBDD) {
            inDialog.Open("Impossible de charger les types d'usages", () => { StartCoroutine(recupDonnesFormulaireAdataptionAutomate(inDialog, inPopupChargement)); }, "Réessayer", () => { inDialog.fermetureAppli(); }, "Fermer Pelradex");
            yield break;
        }

        //______________________________________________________________ réussite ==> lancement de la scene

        inPopupChargement.Open();
        yield return null;

        // In random creation mode this method only logs. A form with idFormulaire 29 opens the
        // playlist scene, and every other form opens PCA_CreationAnimation.
        if (PCA_AfficheurJeuPermanent.enCreationAnimationAleatoire) {
            FonctionDebug.Log("EN CREATION ALEATOIRE");

        } else if (InfoPCA.animationEnCoursDeCreation.idFormulaire == 29) {
            SceneControllerLauncher.loadByName("JB_CreationPlayList");
        } else {
            SceneControllerLauncher.loadByName("PCA_CreationAnimation");

        }
    }

    /// <summary>
    /// récupère la liste des vgraphique dispo (avec les ids de la liste des vgraphique disponibles)
    /// </summary>
    IEnumerator recupVgraphiqueAdaptee(DialogueModaleLauncher inDialog, PopupChargement inPopupChargement) {
        // The read runs only while the cache is empty. Later calls, including retries of the whole
        // chain, reuse what it holds.
        if (VersionGraphique.listPreCharge.Count == 0) {
            yield return StartCoroutine(lectureListVgraphique.lancerLecture("nouvelle_version_graphique", false, ""));
            if (!FonctionGeneral.tentativeEnregistrementJSONDansList<VersionGraphique>("Version graphique", lectureListVgraphique.recupTableauJson(), VersionGraphique.listPreCharge, inDialog, inPopupChargement)) {
                erreurChargementBDD = true;
            }
            // Non-members lose non-public entries. This runs even when the save into the list
            // reported failure, and because the whole block depends on the list being empty, the
            // purge runs only on the call that fills it.
            if (!AccesAppli.membreEquipePelradex()) {
                purgerVgraphiqueDispo();
            }
        }
    }

    /// <summary>
    /// pour les joueurs lambda, on enleve les vgraphiques non visibles aux publics des listes displonibles
    /// </summary>
    void purgerVgraphiqueDispo() {
        // The i-- after RemoveAt rechecks the element that moved into slot i. For example, with
        // public, private, private, public, index 1 is removed twice, and the loop then moves on
        // to the last entry.
        for (int i = 0; i <  VersionGraphique.listPreCharge.Count; i++) {
            if (!VersionGraphique.listPreCharge[i].estPublic) {
                VersionGraphique.listPreCharge.RemoveAt(i);
                i--;
            }
        }
    }

    IEnumerator recupSequenceAdaptee(DialogueModaleLauncher inDialog, PopupChargement inPopupChargement) {
        //_________________ il ne faut charger que les sequences appartenant au formulaire utilisé
        yield return StartCoroutine(lectureListSequence.lancerLecture("sequences", FonctionGeneral.convertirListIntEnListString(InfoPCA.formulaireChoisi.listSequence), false, ""));
        List<Sequence> l_sequenceCharge = new List<Sequence>();
        if (FonctionGeneral.tentativeEnregistrementJSONDansList<Sequence>("Sequence", lectureListSequence.recupTableauJson(), l_sequenceCharge, inDialog, inPopupChargement)) {
            // The list is rebuilt in the form's own order by looking up each id among the loaded
            // sequences, not in the order they were read.
            InfoPCA.listSequenceFormChoisi.Clear();
            for (int i = 0; i < InfoPCA.formulaireChoisi.listSequence.Count; i++) {
                InfoPCA.listSequenceFormChoisi.Add(Sequence.recupSequenceAvecId(InfoPCA.formulaireChoisi.listSequence[i], l_sequenceCharge));
            }
            InfoPCA.sequenceChoisi = 0;
            // This step assumes that the form lists at least one sequence, because index 0 is read
            // directly.
            InfoPCA.sequenceUtilisee = InfoPCA.listSequenceFormChoisi[0];
        } else {
            erreurChargementBDD = true;
        }
    }

    IEnumerator recupTypeUsageAdapte(DialogueModaleLauncher inDialog, PopupChargement inPopupChargement) {
        yield return StartCoroutine(lectureTypeUsage.lancerLecture("type_usage", false, ""));
        // Usage types go straight into InfoPCA.listTypeUsage. Unlike the graphic versions, there
        // is no emptiness check, so every attempt reads again.
        if (!FonctionGeneral.tentativeEnregistrementJSONDansList<TypeUsage>("Type d'usage", lectureTypeUsage.recupTableauJson(), InfoPCA.listTypeUsage, inDialog, inPopupChargement)) {
            erreurChargementBDD = true;
        }
    }
}
