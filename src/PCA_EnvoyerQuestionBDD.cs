/*
 * Saves the question being edited to the server as a chain of coroutine stages that share the
 * erreurChargement flag. For an active question, the stages are: uploading attached images and
 * sounds, creating themes that have no ID yet, writing the question, linking it to themes, and
 * updating usage types. Each stage is tried up to three times. A later stage runs only if the
 * previous one ended without error, and a stage that fails on every try shows a dialog that can
 * restart the whole chain. In moderation, an inactive question is instead unlinked from its themes
 * and usage types before being written. After success, local caches are updated and a scene is
 * loaded according to the current moderation mode.
 */
using System.IO;                                    //Pour lire e ecrire les fichiers
using System.Collections;							//Pour pouvoir utiliser IEnumerator
using System.Collections.Generic;					//Pourr pouvoir utiliser la liste
using UnityEngine.SceneManagement;					//Pour charge les scenes
using UnityEngine;
using System;
using UnityEngine.Events;

public class PCA_EnvoyerQuestionBDD : MonoBehaviour
{
    /// <summary>
    /// These helper components are added to this GameObject in Awake and reused across every
    /// attempt.
    /// </summary>
    private UploadImageToServer uploadImageToServer;
    private UploadFileToServer uploadFileToServeur;
    private AjouterRetirerQuestionDeTheme ajouterRetirerQuestionDeTheme;
    private AjouterNiveauExperienceUtilisateur ajouterNiveauExperienceUtilisateur;
    private DialogueModaleLauncher dialog;

    /// <summary>
    /// Reset to false at the start of each attempt and set to true by any stage step that fails. It
    /// is read after each retry loop to choose between the next stage and the failure dialog.
    /// </summary>
    public bool erreurChargement;
    /// <summary>
    /// Counts attempts from 1 to 3 within the current stage, and the stage coroutines also read it
    /// to label the popup with the attempt number.
    /// </summary>
    private int nbTentativeChargement;

    void Awake()
    {
        ajouterRetirerQuestionDeTheme = gameObject.AddComponent<AjouterRetirerQuestionDeTheme>();
        ajouterNiveauExperienceUtilisateur = gameObject.AddComponent<AjouterNiveauExperienceUtilisateur>();
        uploadImageToServer = gameObject.AddComponent<UploadImageToServer>();
        uploadFileToServeur = gameObject.AddComponent<UploadFileToServer>();
        // A GameObject tagged "DialogModale" must exist when this component wakes. Otherwise
        // FindGameObjectWithTag returns null and GetComponent throws.
        dialog = GameObject.FindGameObjectWithTag("DialogModale").GetComponent<DialogueModaleLauncher>();
    }

    /// <summary>
    /// A caller must run this as a coroutine on this component, because the stages and the retry
    /// callbacks use StartCoroutine on it.
    /// </summary>
    public IEnumerator envoyerQuestionEtTheme(PopupChargement inPopChargement)
    {
        if (InfoPCA.questionEnCreation.est_active)
        {
            nbTentativeChargement = 0;

            do
            {
                nbTentativeChargement++;
                erreurChargement = false;
                if (nbTentativeChargement < 2)
                {
                    inPopChargement.Open("Chargement des fichiers joints...");
                }
                else
                {
                    inPopChargement.Open("Chargement des fichiers joints (" + nbTentativeChargement.ToString() + "ième tentative)");
                }
                // UploadAllFiles does not stop at the first failed file, so one attempt tries
                // every attachment and a retry resends only files still on a local path.
                yield return StartCoroutine(UploadAllFiles(inPopChargement));
            }
            while (erreurChargement && nbTentativeChargement < 3);

            if (!erreurChargement)
            {
                nbTentativeChargement = 0;
                do
                {
                    nbTentativeChargement++;
                    erreurChargement = false;
                    if (nbTentativeChargement < 2)
                    {
                        inPopChargement.Open("Chargement des nouveaux thèmes...");
                    }
                    else
                    {
                        inPopChargement.Open("Chargement des nouveaux thèmes (" + nbTentativeChargement.ToString() + "ième tentative)");
                    }

                    // Each attempt rebuilds the question's theme ID list. Themes created on an
                    // earlier attempt already carry their new ID, so they are not created twice.
                    yield return StartCoroutine(creationNouveauThemeBDD());

                }
                while (erreurChargement && nbTentativeChargement < 3);

                if (!erreurChargement)
                {
                    nbTentativeChargement = 0;
                    do
                    {
                        nbTentativeChargement++;
                        erreurChargement = false;
                        if (nbTentativeChargement < 2)
                        {
                            inPopChargement.Open("Enregistrement de la question...");
                        }
                        else
                        {
                            inPopChargement.Open("Enregistrement de la question (" + nbTentativeChargement.ToString() + "ième tentative)");
                        }
                        yield return StartCoroutine(phpEnvoyerQuestionBDD());

                    }
                    while (erreurChargement && nbTentativeChargement < 3);

                    if (!erreurChargement)
                    {
                        nbTentativeChargement = 0;
                        do
                        {
                            nbTentativeChargement++;
                            erreurChargement = false;
                            if (nbTentativeChargement < 2)
                            {
                                inPopChargement.Open("Modification des thèmes...");
                            }
                            else
                            {
                                inPopChargement.Open("Modification des thèmes (" + nbTentativeChargement.ToString() + "ième tentative)");
                            }
                            // Themes linked on an earlier attempt are already in their local link
                            // list, so a retry only sends the links that are still missing.
                            yield return StartCoroutine(modificationDesThemes(inPopChargement));
                        }
                        while (erreurChargement && nbTentativeChargement < 3);


                        if (!erreurChargement)
                        {
                            nbTentativeChargement = 0;
                            do
                            {
                                nbTentativeChargement++;
                                erreurChargement = false;
                                if (nbTentativeChargement < 2)
                                {
                                    inPopChargement.Open("Modification des types d'usage...");
                                }
                                else
                                {
                                    inPopChargement.Open("Modification des types d'usage (" + nbTentativeChargement.ToString() + "ième tentative)");
                                }
                                yield return StartCoroutine(modificationDesTypeDusage(inPopChargement));
                            }
                            while (erreurChargement && nbTentativeChargement < 3);

                            // All five stages succeeded, so the local caches now receive the saved
                            // question.
                            if (!erreurChargement)
                            {
                                if (InfoPCA.animationEnCoursDeCreation != null)
                                {
                                    // The pointer is bounds-checked before indexing the sequence
                                    // list, and the Contains test keeps the question from being
                                    // added twice to the same sequence.
                                    if (InfoPCA.pointerSequenceEnEdition < InfoPCA.animationEnCoursDeCreation.listSequences.Count)
                                    {
                                        if (!InfoPCA.animationEnCoursDeCreation.listSequences[InfoPCA.pointerSequenceEnEdition].listQuestions.Contains(InfoPCA.questionEnCreation.ID))
                                        {
                                            // In navigation mode 1 the question joins the
                                            // animation's full question list, and otherwise it
                                            // joins the jukebox track list.
                                            if (ModeApplication.isNavigation(1))
                                            {
                                                PCA_AffichageAnimationEnCreation.toutesLesQuestions.Add(InfoPCA.questionEnCreation);
                                            }
                                            else
                                            {
                                                JB_AffichageJukeBoxEnCreation.toutesLesMusiques.Add(InfoPCA.questionEnCreation);
                                            }
                                            InfoPCA.animationEnCoursDeCreation.listSequences[InfoPCA.pointerSequenceEnEdition].listQuestions.Add(InfoPCA.questionEnCreation.ID);
                                        }
                                    }
                                }
                                // Outside moderation, the saved question is recorded as one of the
                                // user's private questions.
                                if (!InfoGeneral.enModeration)
                                {
                                    InfoPCA.listQuestionPrivee.Add(InfoPCA.questionEnCreation);
                                    InfoPCA.listIDQuestionsPrivees.Add(InfoPCA.questionEnCreation.ID);
                                }

                                // The global cache is only extended when it has already been
                                // loaded, meaning it is non-empty, and only when no question with
                                // this ID is in it yet.
                                if (QuestionEnLigne.listToutesLesQuestionsBDD.Count > 0) {
                                    if (QuestionEnLigne.recupQuestionDansListVsID(InfoPCA.questionEnCreation.ID, QuestionEnLigne.listToutesLesQuestionsBDD) == null) {
                                        QuestionEnLigne.listToutesLesQuestionsBDD.Add(InfoPCA.questionEnCreation);
                                    }
                                }
                            }
                            else
                            {
                                // This failure pattern repeats for every stage. "Réessayer"
                                // restarts the whole chain from the file upload stage, not from
                                // the failed stage. "Annuler" does nothing, and because
                                // erreurChargement is still true, no scene is loaded below.
                                inPopChargement.ClosePanel();
                                dialog.Open("Problème dans la modification des types d'usage", delegate ()
                                {
                                    StartCoroutine(envoyerQuestionEtTheme(inPopChargement));
                                }, "Réessayer", delegate ()
                                {
                                    return;
                                }, "Annuler");
                            }

                        }
                        else
                        {
                            inPopChargement.ClosePanel();
                            dialog.Open("Problème dans la modification des thèmes", delegate ()
                            {
                                StartCoroutine(envoyerQuestionEtTheme(inPopChargement));
                            }, "Réessayer", delegate ()
                            {
                                return;
                            }, "Annuler");
                        }
                    }
                    else
                    {
                        inPopChargement.ClosePanel();
                        dialog.Open("Problème dans la création de la question", delegate ()
                        {
                            StartCoroutine(envoyerQuestionEtTheme(inPopChargement));
                        }, "Réessayer", delegate ()
                        {
                            return;
                        }, "Annuler");
                    }
                }
                else
                {
                    inPopChargement.ClosePanel();
                    dialog.Open("Problème dans la création des nouveaux thèmes", delegate ()
                    {
                        StartCoroutine(envoyerQuestionEtTheme(inPopChargement));
                    }, "Réessayer", delegate ()
                    {
                        return;
                    }, "Annuler");
                }

            }
            else
            {
                inPopChargement.ClosePanel();
                dialog.Open("Problème de chargement des pièces jointes", delegate ()
                {
                    StartCoroutine(envoyerQuestionEtTheme(inPopChargement));
                }, "Réessayer", delegate ()
                {
                    return;
                }, "Annuler");
            }
        }
        else if (InfoGeneral.enModeration) 
        {
            for (int i = 0; i < InfoPCA.questionEnCreation.Themes.Count; i++) {
                if (InfoPCA.questionEnCreation.Themes[i] != -1)
                {
                    inPopChargement.Open("Retire la question du thème...");
                    yield return StartCoroutine(ajouterRetirerQuestionDeTheme.ecrireDansBDD("themes", InfoPCA.questionEnCreation.Themes[i], InfoPCA.questionEnCreation.ID, false));
                } else {
                    // Entries of -1 are removed in place, and stepping i back revisits the element
                    // that shifted down. For example, with [5, -1, 7], 5 is unlinked, -1 is
                    // removed to give [5, 7], i returns to 0 and then advances to 1, and 7 is
                    // unlinked.
                    InfoPCA.questionEnCreation.Themes.RemoveAt(i);
                    i -= 1;
                }
            }
            for (int i = 0; i < InfoPCA.listTypeUsageUtilise.Count; i++) {
                if (InfoPCA.listTypeUsageUtilise[i].lienQuestion.Contains(InfoPCA.questionEnCreation.ID))
                {
                    inPopChargement.Open("Retire la question du type d'usage...");
                    // The local link is removed before the server call, and the reply is not
                    // checked.
                    InfoPCA.listTypeUsageUtilise[i].lienQuestion.Remove(InfoPCA.questionEnCreation.ID);
                    yield return StartCoroutine(ajouterRetirerQuestionDeTheme.ecrireDansBDD("type_usage", InfoPCA.listTypeUsageUtilise[i].ID, InfoPCA.questionEnCreation.ID, false));
                }
            }
            yield return StartCoroutine(phpEnvoyerQuestionBDD());
        }

        // When the question is inactive and the user is not in moderation, neither branch above
        // runs, so this point is reached with no server call at all.
        if (!erreurChargement) {
            if (!InfoGeneral.enModeration)
            {
                SceneControllerLauncher.loadByName("PCA_CreationAnimation");
            }
            else
            {
                // The branches are checked in order and the first match decides where the
                // moderator goes next.
                if (OM_RefonteQuestion.refonteQuestionEnCours || OM_RefonteQuestion.moderationTexteEnCours)
                {
                    InfoPCA.questionEnCreation = null;
                    ChargementEnJeu.chargementQuestionSuivante(true, false);
                }
                else if (OM_ChoixQuestion.moderationQuestionEnCours)
                {
                    OM_ChoixQuestion.nbQuestionDejaModeree++;
                    // The choice is offered only when several questions were listed and not all
                    // have been moderated yet. For example, with 3 listed questions and a count
                    // now at 2 the dialog opens, and at a count of 3 the list scene loads.
                    if (OM_ChoixQuestion.listQuestionaAffichee.Count > 1 && OM_ChoixQuestion.nbQuestionDejaModeree < OM_ChoixQuestion.listQuestionaAffichee.Count)
                    {
                        dialog.Open("Que voulez vous faire ?", delegate (){
                            int localCpt = -1;
                            for (int i = 0; i < OM_ChoixQuestion.listQuestionaAffichee.Count; i++) {
                                if (InfoPCA.questionEnCreation.ID == OM_ChoixQuestion.listQuestionaAffichee[i].ID) {
                                    localCpt = i;
                                    break;
                                }
                            }
                            // The index wraps to the start of the list. If the current question is
                            // the third of 3, index 2 gives (2 + 1) % 3 = 0. If it is not found,
                            // -1 gives 0.
                            int nextID = (localCpt + 1) % OM_ChoixQuestion.listQuestionaAffichee.Count;
                            InfoPCA.questionEnCreation = OM_ChoixQuestion.listQuestionaAffichee[nextID];
                            SceneControllerLauncher.loadByName("PCA_CreationQuestion");
                        }, "Passer à la question suivante", 
                        delegate () {
                            SceneControllerLauncher.loadByName("OM_ChoixQuestion");
                        }, "Retour à la liste question", 
                        delegate () {
                            SceneControllerLauncher.loadByName("PCA_CreationQuestion");
                        }, "Rester sur la question", false);
                    }
                    else
                    {
                        SceneControllerLauncher.loadByName("OM_ChoixQuestion");
                    }
                }
                else if (SceneControllerLauncher.deuxiemeSceneActive) {
                    if (BibliothequeSon.listIdDonneeSonDejaDansJukeBox.Count > 0)
                    {
                        // A track is added to the open jukebox only if the jukebox list already
                        // has entries, the question's first usage type is 19, it has a sound ID,
                        // and that ID is not there yet.
                        if (InfoPCA.questionEnCreation.listTypeUsage[0] == 19
                            && InfoPCA.questionEnCreation.question[0].idDonneeSon != -1
                            && !BibliothequeSon.listIdDonneeSonDejaDansJukeBox.Contains(InfoPCA.questionEnCreation.question[0].idDonneeSon))
                        {
                            BibliothequeSon.listIdDonneeSonDejaDansJukeBox.Add(InfoPCA.questionEnCreation.question[0].idDonneeSon);
                            BibliothequeSon.listTitreDansJukebox.Add(InfoPCA.questionEnCreation);
                        }
                    }
                    SceneControllerLauncher.fermerDeuxiemeScene();
                }
                else if (InfoGeneral.enModeration && BibliothequeSon.creationPisteJukeBox)
                {
                    BibliothequeSon.creationPisteJukeBox = false;
                    SceneControllerLauncher.loadByName("OM_BibliothequeSons");
                }
                else if (InfoGeneral.enModeration && OM_AfficheurProblemeHorsLigne.problemeEnEdition != null)
                {
                    SceneControllerLauncher.loadByName("OM_StatAnimHL");
                }
                else if (InfoOM.moderationAnimation)
                {
                    // A form ID of 29 returns to the playlist editor, and any other form returns
                    // to the animation editor.
                    if (InfoPCA.animationEnCoursDeCreation.idFormulaire != 29)
                    {
                        SceneControllerLauncher.loadByName("PCA_CreationAnimation");
                    }
                    else
                    {
                        SceneControllerLauncher.loadByName("JB_CreationPlayList");
                    }
                }
                else {
                    SceneControllerLauncher.loadByName("AccueilAdmin");
                }
                // The popup is reopened with a final message after the scene load is requested,
                // and it is not closed here.
                inPopChargement.Open("Chargement terminé...");
            }
        }
    }

    /// <summary>
    /// For each theme in use that does not yet link this question, the server is asked to add the
    /// link. A reply counts as success only if it parses to that theme's ID, and a non-numeric
    /// reply throws and is caught as a failure. A failure sets the flag but the loop continues, and
    /// a retry skips themes already linked locally.
    /// </summary>
    public IEnumerator modificationDesThemes(PopupChargement inPopChargement) {
        for (int i = 0; i < ThemeManager.themesUtilises.Count; i++) {
            ThemeEnLigne localTheme = ThemeManager.themesUtilises[i];
            if (!localTheme.lienQuestion.Contains(InfoPCA.questionEnCreation.ID))
            {
                if (nbTentativeChargement < 2)
                {
                    inPopChargement.Open("Ajout du thème '" + localTheme.nom + "'...");
                }
                else
                {
                    inPopChargement.Open("Ajout du thème '" + localTheme.nom + "' (" + nbTentativeChargement.ToString() + "ième tentative)");
                }
                yield return StartCoroutine(ajouterRetirerQuestionDeTheme.ecrireDansBDD("themes", localTheme.ID, InfoPCA.questionEnCreation.ID, true));
                try
                {
                    if (int.Parse(ajouterRetirerQuestionDeTheme.recupRetourPhp()) == localTheme.ID) {
                        localTheme.lienQuestion.Add(InfoPCA.questionEnCreation.ID);
                        if (FiltrerTheme.ListToutThemeBDD.Contains(ThemeManager.themesUtilises[i]))
                        {
                            // The shared theme cache receives a clone of the edited theme rather
                            // than the object itself. The clone replaces an equal entry when there
                            // is one and is appended otherwise.
                            FiltrerTheme.ListToutThemeBDD[FiltrerTheme.ListToutThemeBDD.IndexOf(ThemeManager.themesUtilises[i])] = FonctionGeneral.Clone(localTheme);
                        }
                        else
                        {
                            FiltrerTheme.ListToutThemeBDD.Add(FonctionGeneral.Clone(localTheme));
                        }
                    } else {
                        erreurChargement = true;
                    }
                }
                catch (Exception e)
                {
                    FonctionDebug.Log(e.ToString());
                    erreurChargement = true;
                }
            }
        }

        // Only in moderation or group admin mode are themes the question had before editing, but
        // no longer uses, unlinked. The reply is checked the same way.
        if (InfoGeneral.enModeration || AG_AccueilAdminGroupement.adminGroupementEnCours)
        {
            for (int i = 0; i < InfoOM.themeQuestionAvantModeration.Count; i++)
            {
                if (!ThemeManager.themesUtilises.Contains(InfoOM.themeQuestionAvantModeration[i]))
                {
                    if (nbTentativeChargement < 2)
                    {
                        inPopChargement.Open("Retire thème '" + InfoOM.themeQuestionAvantModeration[i].nom + "'...");
                    }
                    else
                    {
                        inPopChargement.Open("Retire thème '" + InfoOM.themeQuestionAvantModeration[i].nom + "' (" + nbTentativeChargement.ToString() + "ième tentative)");
                    }
                    FonctionDebug.Log("Retire question " + InfoPCA.questionEnCreation.ID.ToString() + " dans le theme " + InfoOM.themeQuestionAvantModeration[i].ID.ToString());
                    yield return StartCoroutine(ajouterRetirerQuestionDeTheme.ecrireDansBDD("themes", InfoOM.themeQuestionAvantModeration[i].ID, InfoPCA.questionEnCreation.ID, false));
                    try {
                        if (int.Parse(ajouterRetirerQuestionDeTheme.recupRetourPhp()) == InfoOM.themeQuestionAvantModeration[i].ID)
                        {
                            InfoOM.themeQuestionAvantModeration[i].lienQuestion.Remove(InfoPCA.questionEnCreation.ID);
                        }
                        else
                        {
                            erreurChargement = true;
                        }
                    } catch (Exception e) {
                        FonctionDebug.Log(e.ToString());
                        erreurChargement = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Usage types change only in moderation for an active question. A public question is linked to
    /// every used type it lacks, and a private one is unlinked from every used type it has. In any
    /// other case nothing is sent and the stage succeeds.
    /// </summary>
    private IEnumerator modificationDesTypeDusage(PopupChargement inPopChargement) {
        if (InfoGeneral.enModeration && InfoPCA.questionEnCreation.est_publique && InfoPCA.questionEnCreation.est_active)
        {
            for (int i = 0; i < InfoPCA.listTypeUsageUtilise.Count; i++) {
                FonctionDebug.Log("maj: " + InfoPCA.listTypeUsageUtilise[i].nom);
                if (!InfoPCA.listTypeUsageUtilise[i].lienQuestion.Contains(InfoPCA.questionEnCreation.ID)) {
                    if (nbTentativeChargement < 2)
                    {
                        inPopChargement.Open("Ajout type usage '" + InfoPCA.listTypeUsageUtilise[i].nom + "'...");
                    }
                    else
                    {
                        inPopChargement.Open("Ajout type usage '" + InfoPCA.listTypeUsageUtilise[i].nom + "' (" + nbTentativeChargement.ToString() + "ième tentative)");
                    }
                    yield return StartCoroutine(ajouterRetirerQuestionDeTheme.ecrireDansBDD("type_usage", InfoPCA.listTypeUsageUtilise[i].ID, InfoPCA.questionEnCreation.ID, true));
                    try {
                        if (int.Parse(ajouterRetirerQuestionDeTheme.recupRetourPhp()) == InfoPCA.listTypeUsageUtilise[i].ID) {
                            InfoPCA.listTypeUsageUtilise[i].lienQuestion.Add(InfoPCA.questionEnCreation.ID);
                        }
                        else {
                            erreurChargement = true;
                        }
                    } catch (Exception e) {
                        FonctionDebug.Log(e.ToString());
                        erreurChargement = true;
                    }
                }
            }
            for (int i = 0; i < InfoPCA.listTypeUsageSequenceEnCours.Count; i++) {
                // This handles types attached to the current sequence that are absent from the
                // used list. The question is unlinked from them, the reply is not checked, and a
                // failure here never sets the error flag.
                if (TypeUsage.recupTypeUsageAvecId(InfoPCA.listTypeUsageSequenceEnCours[i].ID, InfoPCA.listTypeUsageUtilise) == null) {
                    if (InfoPCA.listTypeUsageSequenceEnCours[i].lienQuestion.Contains(InfoPCA.questionEnCreation.ID)) {
                        yield return StartCoroutine(ajouterRetirerQuestionDeTheme.ecrireDansBDD("type_usage", InfoPCA.listTypeUsageSequenceEnCours[i].ID, InfoPCA.questionEnCreation.ID, false));
                    }
                }
            }
        }
        else if (InfoGeneral.enModeration && !InfoPCA.questionEnCreation.est_publique && InfoPCA.questionEnCreation.est_active)
        {
            for (int i = 0; i < InfoPCA.listTypeUsageUtilise.Count; i++) {
                if (InfoPCA.listTypeUsageUtilise[i].lienQuestion.Contains(InfoPCA.questionEnCreation.ID))
                {
                    if (nbTentativeChargement < 2)
                    {
                        inPopChargement.Open("Retire type usage '" + InfoPCA.listTypeUsageUtilise[i].nom + "'...");
                    }
                    else
                    {
                        inPopChargement.Open("Retire type usage '" + InfoPCA.listTypeUsageUtilise[i].nom + "' (" + nbTentativeChargement.ToString() + "ième tentative)");
                    }
                    FonctionDebug.Log("Retire la question " + InfoPCA.questionEnCreation.ID.ToString() + " du type d'usage " + InfoPCA.listTypeUsageUtilise[i].ID.ToString());
                    yield return StartCoroutine(ajouterRetirerQuestionDeTheme.ecrireDansBDD("type_usage", InfoPCA.listTypeUsageUtilise[i].ID, InfoPCA.questionEnCreation.ID, false));
                    try {
                        if (int.Parse(ajouterRetirerQuestionDeTheme.recupRetourPhp()) == InfoPCA.listTypeUsageUtilise[i].ID) {
                            InfoPCA.listTypeUsageUtilise[i].lienQuestion.Remove(InfoPCA.questionEnCreation.ID);
                        }
                        else {
                            erreurChargement = true;
                        }
                    } catch (Exception e) {
                        FonctionDebug.Log(e.ToString());
                        erreurChargement = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// A new AjoutModifQuestionBDD component is added on every call, retries included. The
    /// one-frame wait lets its Start run before the write begins.
    /// </summary>
    public IEnumerator phpEnvoyerQuestionBDD() {
        AjoutModifQuestionBDD scriptionAjoutModifQuestion = this.gameObject.AddComponent<AjoutModifQuestionBDD>();
        yield return null;
        yield return StartCoroutine(scriptionAjoutModifQuestion.ecrireQuestionEnCreationDansBDD());
    }

    /// <summary>
    /// Holds the ID parsed from the last successful theme creation, and is -1 until one succeeds.
    /// </summary>
    private int idThemeCree = -1;
    /// <summary>
    /// The question's theme list is cleared and rebuilt. Themes that already have an ID are added
    /// once each, and themes with ID -1 are uploaded, with UploadTheme appending their new ID.
    /// </summary>
    private IEnumerator creationNouveauThemeBDD() {
        InfoPCA.questionEnCreation.Themes.Clear();
        for (int i = 0; i < ThemeManager.themesUtilises.Count; i++) {
            if (ThemeManager.themesUtilises[i].ID != -1) {
                if (!InfoPCA.questionEnCreation.Themes.Contains(ThemeManager.themesUtilises[i].ID)){
                    InfoPCA.questionEnCreation.Themes.Add(ThemeManager.themesUtilises[i].ID);
                }
            } else {
                FonctionDebug.Log("creation du theme" + ThemeManager.themesUtilises[i].nom);
                // The new theme's owner is the moderator in moderation, then the group admin, and
                // otherwise the logged-in user.
                if (InfoGeneral.enModeration)
                {
                    ThemeManager.themesUtilises[i].ID_Utilisateur = InfoOM.moderateurActuel.ID;
                }
                else if (AG_AccueilAdminGroupement.adminGroupementEnCours)
                {
                    ThemeManager.themesUtilises[i].ID_Utilisateur = AG_AccueilAdminGroupement.idAdmin;
                }
                else
                {
                    ThemeManager.themesUtilises[i].ID_Utilisateur = Utilisateur.utilisateurActuel.ID;
                }
                yield return StartCoroutine(UploadTheme(ThemeManager.themesUtilises[i]));
            }
        }
    }

    /// <summary>
    /// Posts the theme as JSON and expects the reply body to be the new integer ID. That ID is both
    /// appended to the question's themes and written back into the theme object.
    /// </summary>
    public IEnumerator UploadTheme(ThemeEnLigne th)
    {
        string stringThemeJson = JsonUtility.ToJson(th);        //enregistre le thème en Json pour l'envoyer dans le Post
        //Debut POST
        WWWForm form = new WWWForm();
        form.AddField("UnityObject", stringThemeJson);
        form.AddField("nomServeur", InfoGeneral.nomServerDb);           //L'envoi en 'POST' du nom du server 
        form.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);        //L'envoi en 'POST' du nom de l'utilisateur de la BDD
        form.AddField("motDePasse", InfoGeneral.mdpBdd);                //L'envoi en 'POST' du mot de passe de la BDD
        form.AddField("nomBdd", InfoGeneral.nomBdd);
        form.AddField("nomTable", "themes");
        form.AddField("ID_EDITEUR", Utilisateur.utilisateurActuel.ID);

        WWW w = new WWW(InfoGeneral.adresseServer + "scriptEditeurContenu/envoieThemeBDD.php", form);
        yield return w;

        try {
            // A non-numeric reply throws, so the flag is set and the theme keeps ID -1, and the
            // next attempt tries to create it again.
            idThemeCree = int.Parse(w.text);
            InfoPCA.questionEnCreation.Themes.Add(idThemeCree);
            th.ID = idThemeCree;
        } catch (Exception e) {
            FonctionDebug.Log(e.ToString());
            erreurChargement = true;
        }

    }

    /// <summary>
    /// Posts a server directory and file name and only logs the reply, so its result never affects
    /// erreurChargement.
    /// </summary>
    IEnumerator DeleteFileFromServer(string path, string filename)
    {
        WWWForm form = new WWWForm();
        form.AddField("Path", path);
        form.AddField("FileName", filename);

        WWW w = new WWW(InfoGeneral.adresseServer + "scriptOutilModeration/DeleteFileFromServer.php", form);
        yield return w;
        FonctionDebug.Log(w.text);
    }

    public IEnumerator UploadFile(string localurl, string filename, string filePath)
    {
        WWW www = new WWW("file:///" + localurl);
        yield return www;

        WWWForm form = new WWWForm();

        form.AddField("filePath", filePath);
        form.AddBinaryData("file", www.bytes, filename);

        WWW w = new WWW(InfoGeneral.adresseServer + "scriptCommun/UploadFileToServer.php", form);
        yield return w;

        FonctionDebug.Log(w.text + " " + filename);
    }


    /// <summary>
    /// The four data block lists are processed one after another. Each failure only sets the flag,
    /// so later lists are still uploaded within the same attempt.
    /// </summary>
    public IEnumerator UploadAllFiles(PopupChargement inPopupChargement)
    {
        yield return StartCoroutine(loadFileDataBloc(InfoPCA.questionEnCreation.question, inPopupChargement));
        yield return StartCoroutine(loadFileDataBloc(InfoPCA.questionEnCreation.reponses, inPopupChargement));
        yield return StartCoroutine(loadFileDataBloc(InfoPCA.questionEnCreation.indices, inPopupChargement));
        yield return StartCoroutine(loadFileDataBloc(InfoPCA.questionEnCreation.astuce, inPopupChargement));
    }

    /// <summary>
    /// A block's image or sound is uploaded only when its path is non-empty and points to an
    /// existing local file. After upload, the path is replaced by the name the server returned, so
    /// later attempts and the question record use that server name.
    /// </summary>
    private IEnumerator loadFileDataBloc(List<DataBlock> inListDataBloc, PopupChargement inPopupChargement)
    {
        string localPath = "";
        for (int i = 0; i < inListDataBloc.Count; i++)
        {
            if (inListDataBloc[i].cheminImage != "" && File.Exists(inListDataBloc[i].cheminImage))
            {
                localPath = inListDataBloc[i].cheminImage;
                inPopupChargement.Open("Enregistrement de l'image: " + localPath);
                FonctionDebug.Log("Enregistrement de l'image: " + localPath);

                yield return StartCoroutine(uploadImageToServer.UploadImageToServerFromLocal("", localPath, "upload/Image/Question/", true, 200000));
                string newNameImage = uploadImageToServer.obtenirNomImageServeur();
                try {
                    // The upload counts as done if either the small image variant or the name as
                    // returned has a non-zero size on the server. A lookup exception is also
                    // treated as failure.
                    if (FonctionServeur.getNbByteURL(InfoGeneral.adresseServer + "upload/Image/Question/" + OptimisationImage.recupNomImageAvecExtension(newNameImage, OptimisationImage.extensionImagePetite)) > 0 || FonctionServeur.getNbByteURL(InfoGeneral.adresseServer + "upload/Image/Question/" + newNameImage) > 0)
                    {
                        inListDataBloc[i].cheminImage = newNameImage;
                    } else {
                        FonctionDebug.Log("ERREUR: retrouve pas image " + InfoGeneral.adresseServer + "upload/Image/Question/" + newNameImage);
                        erreurChargement = true;
                    }
                }catch (Exception)
                {
                    FonctionDebug.Log("ERREUR: chargement de l'image " + inListDataBloc[i].cheminImage);
                    erreurChargement = true;
                }
            }

            if (inListDataBloc[i].cheminSon != "" && File.Exists(inListDataBloc[i].cheminSon))
            {
                localPath = inListDataBloc[i].cheminSon;
                inPopupChargement.Open("Enregistrement du son: " + localPath);
                yield return StartCoroutine(uploadFileToServeur.UploadFileToServerFromLocal("", localPath, "upload/Sons/Question/", false, ""));
                string newNameSon = uploadFileToServeur.obtenirNomFichierServeur();
                try {
                    // Sounds are checked by their returned name alone, because they have no image
                    // variant.
                    if (FonctionServeur.getNbByteURL(InfoGeneral.adresseServer + "upload/Sons/Question/" + newNameSon) > 0)
                    {
                        inListDataBloc[i].cheminSon = newNameSon;
                    }
                    else
                    {
                        FonctionDebug.Log("ERREUR: retrouve pas son " + InfoGeneral.adresseServer + "upload/Sons/Question/" + newNameSon);
                        erreurChargement = true;
                    }
                }
                catch (Exception)
                {
                    FonctionDebug.Log("ERREUR: chargement du son " + inListDataBloc[i].cheminSon);
                    erreurChargement = true;
                }
            }

        }
    }

}
