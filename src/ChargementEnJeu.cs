/*
 * Keeps the static state of a running game session and picks the next scene to load. An animation
 * is launched through lancerAnimationApresVerif, which warns while downloads run, records the
 * scene to return to and opens AccueilJeu. Questions are then chosen by
 * chargementQuestionSuivante, chargementQuestionPrecedante or reprendrePartieOuOnSestArrete inside
 * the sequence at AnimationAutomate.pointerSequenceActuelle. lancerQuestion routes each question
 * to a scene by its form or its first usage type. Progress lives in utilisationAnimation and is
 * written as JSON, to a directory chosen by navigation mode, each time a content is recorded or
 * the time is updated.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LukeWaffel.AndroidGallery;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ChargementEnJeu : MonoBehaviour
{
    public static bool chargementTermine = false;
    public const string debutNomFichierHorsLigne = "DHL";
    public const string debutNomFichierSignalerProbleme = "Sprobleme";
    public const string nomSceneChargementDLP = "DLPdansJukeBox";

    /// <summary>
    /// Usage record of the animation in progress: played content ids and their count, the last
    /// content and its answer, end time, difficulty and teams. It is the object serialized by
    /// majHeureEtEnregistrementStat.
    /// </summary>
    public static UtilisationAnimation utilisationAnimation = new UtilisationAnimation();
    public static UtilisationAnimation derniereUtilisationAnimation = null;

    public static string nomRepertoirePJ = "PJ";
    /// <summary>
    /// The file name is joined to one of the three directories below with a slash. An empty name or
    /// directory stops the save, except in navigation mode 3.
    /// </summary>
    public static string nomFichierStatHorsLigne = "";
    public static string repertoireEnregistrementStatHorsLigne = "";
    public static string repertoireEnregistrementParticipationDefi = "";
    public static string repertoireEnregistrementStatRemueMeninge = "";

    public static bool premierAccesAuMenuJeu = true;
    /// <summary>
    /// Scene names captured by lancerQuestion and lancerAnimation. nomSceneRetourApresQuestion is
    /// loaded when no animation is running.
    /// </summary>
    public static string nomSceneRetourApresQuestion = "";
    public static string nomSceneRetourApresAnimation = "";

    /// <summary>
    /// Set by lancerQuestionOneShot. While true, lancerQuestion loads its scene additively, and
    /// leaving the question flow closes the second scene instead of loading
    /// nomSceneRetourApresQuestion.
    /// </summary>
    public static bool playOneShot = false;

    /// <summary>
    /// Questions not yet played in the current sequence, refreshed by the resume and next-question
    /// logic and read by toutesQuestionsRestantesMemeTypeUsage.
    /// </summary>
    public static List<QuestionEnLigne> listQuestionRestanteSequenceEnCours = new List<QuestionEnLigne>();
    /// <summary>
    /// Counts each content id once: recording id 12 twice leaves nbContenuJoue at 1. Both calls
    /// still refresh the end time and save the stats.
    /// </summary>
    public static void enregistrementContenusJoues(int inIdContenu)
    {
        if (utilisationAnimation != null)
        {
            if (!utilisationAnimation.listContenuJoue.Contains(inIdContenu))
            {
                utilisationAnimation.nbContenuJoue++;
                utilisationAnimation.listContenuJoue.Add(inIdContenu);
            }
            majHeureEtEnregistrementStat();
        }
    }

    public static bool isContenusDejaJoue(int inIdContenu)
    {
        return utilisationAnimation.listContenuJoue.Contains(inIdContenu);
    }

    /// <summary>
    /// Stamps the current time, the chosen difficulty and the team list on the usage record, then
    /// writes it as JSON. Nothing happens when there is no record.
    /// </summary>
    public static void majHeureEtEnregistrementStat()
    {
        if (utilisationAnimation != null)
        {
            DateTime dt = DateTime.Now;
            utilisationAnimation.heureFinAnimation = new HeureFiltre(DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
            FonctionDebug.Log("Enregistrement heure : " + utilisationAnimation.heureFinAnimation.recupEnTexte());
            utilisationAnimation.difficulteChoisie = Difficulte.difficulteChoisie;
            utilisationAnimation.listEquipe = Equipe.listEquipe;
            // Navigation mode 3 writes under repertoireEnregistrementParticipationDefi with no
            // emptiness check. Mode 4 uses repertoireEnregistrementStatRemueMeninge only when it
            // and the file name are set; otherwise it falls to the hors-ligne branch, which also
            // needs both values. When no branch applies, nothing is written, though the log line
            // still runs.
            if (ModeApplication.isNavigation(3))
            {
                saveOnDisk.saveJson(repertoireEnregistrementParticipationDefi + "/" + nomFichierStatHorsLigne, JsonUtility.ToJson(utilisationAnimation));
            }
            else if (ModeApplication.isNavigation(4) && repertoireEnregistrementStatRemueMeninge != "" && nomFichierStatHorsLigne != "")
            {
                saveOnDisk.saveJson(repertoireEnregistrementStatRemueMeninge + "/" + nomFichierStatHorsLigne, JsonUtility.ToJson(utilisationAnimation));
            }
            else if (repertoireEnregistrementStatHorsLigne != "" && nomFichierStatHorsLigne != "")
            {
                saveOnDisk.saveJson(repertoireEnregistrementStatHorsLigne + "/" + nomFichierStatHorsLigne, JsonUtility.ToJson(utilisationAnimation));
            }
            FonctionDebug.Log("Enregistrement stat HL ");
        }
    }
    /// <summary>
    /// True as soon as one of these holds: an offline session, navigation mode 4 or 3, or the
    /// current animation already downloaded. The download check runs last, only when the others are
    /// false.
    /// </summary>
    public static bool doitUtiliserAnimationCommeHorsLigne()
    {
        return InfoMC.sessionHorsLigne || ModeApplication.isNavigation(4) || ModeApplication.isNavigation(3) || EspaceAnimationHorsLigne.isAnimationDejaTelechargee(utilisationAnimation.idAnimation);
    }

    /// <summary>
    /// Whether a download is in progress is passed as the condition for the warning.
    /// lancerAnimation is handed over as the continuation, not called here.
    /// </summary>
    public static void lancerAnimationApresVerif(AnimationAutomate inAnimation, DialogueModaleLauncher inDialog)
    {
        inDialog.demandeConfirmationSiCondition(TelechargementAnimation.isTelechargementEnCours(), "Le ou les téléchargements en cours vont être suspendus.", () => { lancerAnimation(inAnimation); });
    }

    private static void lancerAnimation(AnimationAutomate inAnimation)
    {
        // The previous valid usage is fetched from history before initUtilisationActuelle sets up
        // the new one. The active scene is saved before AccueilJeu replaces it.
        derniereUtilisationAnimation = UtilisationAnimation.recupereDerniereUtilisationValable(HistoriqueUtilisation.dernierHistorique.listUtilisations, inAnimation.ID);
        if (derniereUtilisationAnimation != null)
        {
            FonctionDebug.Log("Recup utilisation : " + derniereUtilisationAnimation.dateAnimation.recupDateTexte());
        }
        nomSceneRetourApresAnimation = SceneManager.GetActiveScene().name;
        UtilisationAnimation.initUtilisationActuelle(inAnimation);
        AnimationAutomate.definirDossierAnimationSurDevice();
        Score.scorePossible = Score.calculScorePossibleApartirDeAnimation(inAnimation);
        SceneControllerLauncher.loadByName("AccueilJeu");
    }

    /// <summary>
    /// Clears the return scenes, the current animation and its folder name, and calls
    /// Option.resetTousLesModesJeuEnCours.
    /// </summary>
    public static void resetDesDonneesJeux()
    {
        nomSceneRetourApresAnimation = "";
        nomSceneRetourApresQuestion = "";
        AnimationAutomate.animationActuellementUtilisee = null;
        AnimationAutomate.nomDossierAnimationEnCours = "";
        Option.resetTousLesModesJeuEnCours();
    }

    /// <summary>
    /// Sets the sequence pointer back to -1 and clears the per-game state of each question kind.
    /// With more than one sequence, the next chargementQuestionSuivante then sends the player to
    /// ChoixSequence.
    /// </summary>
    public static void resetDonneesPrecedantePartieOuSequence()
    {
        AnimationAutomate.pointerSequenceActuelle = -1;

        QuestionEnLigne.questionActuel = null;
        TypeUsage.typeUsageActuel = null;
        AfficheurLeaderBoardGeneral.initLeaderBoard();
        LetterListViewMCroise.dejaDessine = false;
        QuestionMotsCroises.indexEnCours = "";

        QuestionSyllabe.listIdContenusDispo.Clear();

        QuestionMemory.resetData();
        ChoixModeJukeBox.modeJeuActuel = -1;

        infoLotoLotoClas.reset();
        QuestionAvantApres.listQuestionsAafficherSurTuileFrise.Clear();
        QuestionAvantApres.pointerDebutZone5050affichee = -1;
        QuestionAvantApres.modeJeu = -1;

        SceneKaraoke.resetMode();
    }

    /// <summary>
    /// Resumes at utilisationAnimation.dernierContenu. It falls back to a normal next question when
    /// there is no record, no last content (-1), or the preloaded question can't be found.
    /// </summary>
    public static void reprendrePartieOuOnSestArrete()
    {
        resetDonneePrecedanteQuestion();
        if (utilisationAnimation == null || utilisationAnimation.dernierContenu == -1)
        {
            chargementQuestionSuivante(false);
        }
        else
        {
            QuestionEnLigne.questionActuel = QuestionEnLigne.recupQuestionPreCharge(utilisationAnimation.dernierContenu);
            if (QuestionEnLigne.questionActuel != null)
            {
                // A last content already played is reopened in review mode, with the stored
                // answer, correctness and answer index restored into Score.
                if (utilisationAnimation.listContenuJoue.Contains(utilisationAnimation.dernierContenu))
                {
                    Score.revoirLaQuestion = true;
                    Score.bonneReponse = utilisationAnimation.bonneReponse;
                    Score.reponsePointer = utilisationAnimation.indexReponse;
                    Score.reponseTexte = utilisationAnimation.reponseText;
                }
                Score.scorePossible = Score.calculScorePossibleApartirDeAnimation(AnimationAutomate.animationActuellementUtilisee);
                int indexSequenceActuel = 0;
                // break only leaves the inner loop, so the scan goes on over later sequences and
                // the last one holding the question id wins. If none holds it, indexSequenceActuel
                // stays 0 and the pointer keeps its value.
                for (int i = 0; i < AnimationAutomate.animationActuellementUtilisee.listSequences.Count; i++)
                {
                    for (int y = 0; y < AnimationAutomate.animationActuellementUtilisee.listSequences[i].listQuestions.Count; y++)
                    {
                        if (AnimationAutomate.animationActuellementUtilisee.listSequences[i].listQuestions[y] == QuestionEnLigne.questionActuel.ID)
                        {
                            indexSequenceActuel = i;
                            AnimationAutomate.pointerSequenceActuelle = i;
                            break;
                        }
                    }
                }
                listQuestionRestanteSequenceEnCours = AnimationAutomate.animationActuellementUtilisee.listSequences[indexSequenceActuel].recupQuestionRestanteDeLaSequence();
                // With several teams and an already played question, the team pointer steps back
                // one team before relaunching.
                if (Equipe.listEquipe != null && Equipe.listEquipe.Count > 1 && utilisationAnimation.listContenuJoue.Contains(utilisationAnimation.dernierContenu))
                {
                    Equipe.pointerEquipePrecedante();
                }
                lancerQuestionActuelle();
            }
            else
            {
                chargementQuestionSuivante(false);
            }
        }
    }

    /// <summary>
    /// Moves on to the next question. In question rework or text moderation mode, the head of
    /// listQuestionAgerer is dropped and the new head is launched, or AccueilAdmin opens when the
    /// list is empty. Without a valid animation (null or ID -1), the flow goes back to
    /// nomSceneRetourApresQuestion, or closes the second scene in one-shot mode.
    /// </summary>
    public static void chargementQuestionSuivante(bool inPasserEquipeSuivante, bool inIgnorerHistorique = false)
    {
        resetDonneePrecedanteQuestion();
        if (inPasserEquipeSuivante)
        {
            Equipe.pointerEquipeSuivante();
        }
        if (OM_RefonteQuestion.refonteQuestionEnCours || OM_RefonteQuestion.moderationTexteEnCours)
        {
            OM_RefonteQuestion.listQuestionAgerer.RemoveAt(0);
            if (OM_RefonteQuestion.listQuestionAgerer.Count > 0)
            {
                lancerQuestion(OM_RefonteQuestion.listQuestionAgerer[0]);
            }
            else
            {
                SceneControllerLauncher.loadByName("AccueilAdmin");
            }
        }
        else if (AnimationAutomate.animationActuellementUtilisee != null && AnimationAutomate.animationActuellementUtilisee.ID != -1)
        {
            // The id of the question being left is kept so the ordered mode can find its
            // successor.
            int idQuestionEnCours = -1;
            if (QuestionEnLigne.questionActuel != null)
            {
                idQuestionEnCours = QuestionEnLigne.questionActuel.ID;
            }
            QuestionEnLigne.questionActuel = null;

            // A single-sequence animation selects sequence 0 by itself. With several sequences and
            // none chosen, ChoixSequence opens instead of a question.
            if (AnimationAutomate.pointerSequenceActuelle == -1 && AnimationAutomate.animationActuellementUtilisee.listSequences.Count <= 1)
            {
                AnimationAutomate.pointerSequenceActuelle = 0;
            }
            if (AnimationAutomate.pointerSequenceActuelle == -1)
            {
                SceneControllerLauncher.loadByName("ChoixSequence");
            }
            else
            {
                // modeSelectionQuestion 0 draws at random among the remaining questions and 1
                // follows order. Any other value leaves no question, which lancerQuestionActuelle
                // treats as the end of the sequence.
                if (AnimationAutomate.animationActuellementUtilisee.modeSelectionQuestion == 0)
                {
                    listQuestionRestanteSequenceEnCours = AnimationAutomate.animationActuellementUtilisee.listSequences[AnimationAutomate.pointerSequenceActuelle].recupQuestionRestanteDeLaSequence();
                    FonctionDebug.Log("Questions restantes dans la sequence = " + listQuestionRestanteSequenceEnCours.Count);
                    // The loop stops at the first non-null pick or when the list is empty. On an
                    // exception, the drawn entry is removed so the draw does not land on it again.
                    while (QuestionEnLigne.questionActuel == null && listQuestionRestanteSequenceEnCours.Count > 0)
                    {
                        int indexRandom = UnityEngine.Random.Range(0, listQuestionRestanteSequenceEnCours.Count);
                        try
                        {
                            QuestionEnLigne.questionActuel = listQuestionRestanteSequenceEnCours[indexRandom];
                        }
                        catch (Exception)
                        {
                            QuestionEnLigne.questionActuel = null;
                            if (indexRandom < listQuestionRestanteSequenceEnCours.Count)
                            {
                                listQuestionRestanteSequenceEnCours.RemoveAt(indexRandom);
                            }
                        }
                    }
                }
                else if (AnimationAutomate.animationActuellementUtilisee.modeSelectionQuestion == 1)
                {
                    // With inIgnorerHistorique, or with form 57 or 15, the sequence's list order
                    // is followed regardless of what was played. When there is no current
                    // question, the first id is taken.
                    if (inIgnorerHistorique || AnimationAutomate.animationActuellementUtilisee.idFormulaire == 57 || AnimationAutomate.animationActuellementUtilisee.idFormulaire == 15)
                    {
                        QuestionEnLigne.questionActuel = null;
                        if (idQuestionEnCours == -1)
                        {
                            QuestionEnLigne.questionActuel = QuestionEnLigne.recupQuestionPreCharge(AnimationAutomate.animationActuellementUtilisee.listSequences[AnimationAutomate.pointerSequenceActuelle].listQuestions[0]);
                        }
                        else
                        {
                            // The loop stops before the last position, so the successor index
                            // stays in range. For ids [4, 9, 7], leaving 9 finds i = 1 and loads
                            // 7, while leaving 7 finds nothing and leaves the question null.
                            for (int i = 0; i < AnimationAutomate.animationActuellementUtilisee.listSequences[AnimationAutomate.pointerSequenceActuelle].listQuestions.Count - 1; i++)
                            {
                                if (idQuestionEnCours == AnimationAutomate.animationActuellementUtilisee.listSequences[AnimationAutomate.pointerSequenceActuelle].listQuestions[i])
                                {
                                    QuestionEnLigne.questionActuel = QuestionEnLigne.recupQuestionPreCharge(AnimationAutomate.animationActuellementUtilisee.listSequences[AnimationAutomate.pointerSequenceActuelle].listQuestions[i + 1]);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Otherwise the first of the remaining questions is taken, in the order
                        // recupQuestionRestanteDeLaSequence returns them.
                        listQuestionRestanteSequenceEnCours = AnimationAutomate.animationActuellementUtilisee.listSequences[AnimationAutomate.pointerSequenceActuelle].recupQuestionRestanteDeLaSequence();
                        for (int i = 0; QuestionEnLigne.questionActuel == null && i < listQuestionRestanteSequenceEnCours.Count; i++)
                        {
                            QuestionEnLigne.questionActuel = listQuestionRestanteSequenceEnCours[i];
                        }
                    }
                }
                lancerQuestionActuelle();
            }
        }
        else
        {
            if (!playOneShot)
            {
                SceneControllerLauncher.loadByName(nomSceneRetourApresQuestion);
            }
            else
            {
                SceneControllerLauncher.fermerDeuxiemeScene();
            }
        }
    }
    /// <summary>
    /// Sets one-shot mode and makes a Clone of the given question current before launching it.
    /// </summary>
    public static void lancerQuestionOneShot(QuestionEnLigne inQuestion)
    {
        playOneShot = true;
        QuestionEnLigne.questionActuel = fonctionGeneral.Clone<QuestionEnLigne>(inQuestion);
        lancerQuestionActuelle();
    }

    /// <summary>
    /// Needs a valid pointerSequenceActuelle, since it indexes listSequences with it. A question
    /// goes to AnnonceEquipe first when there are several teams and the sequence doesn't skip that
    /// scene. No question means ChoixSequence if other sequences still have questions, else
    /// FinDuJeu.
    /// </summary>
    private static void lancerQuestionActuelle()
    {
        if (QuestionEnLigne.questionActuel != null)
        {
            if (QuestionEnLigne.questionActuel.listTypeUsage != null && QuestionEnLigne.questionActuel.listTypeUsage.Count > 0)
            {
                TypeUsage.typeUsageActuel = TypeUsage.recupTypeUsageAvecId(QuestionEnLigne.questionActuel.listTypeUsage[0], TypeUsage.listPrecharge);
            }

            if (Equipe.listEquipe.Count > 1 && !AnimationAutomate.animationActuellementUtilisee.listSequences[AnimationAutomate.pointerSequenceActuelle].listSceneAzapper.Contains("AnnonceEquipe"))
            {
                SceneControllerLauncher.loadByName("AnnonceEquipe");
            }
            else
            {
                lancerQuestion(QuestionEnLigne.questionActuel);
            }
        }
        else
        {
            if (AnimationAutomate.animationActuellementUtilisee.listSequences.Count > 1 && AnimationAutomate.animationActuellementUtilisee.recupTotalQuestionRestantes() > 0)
            {
                SceneControllerLauncher.loadByName("ChoixSequence");
            }
            else
            {
                SceneControllerLauncher.loadByName("FinDuJeu");
            }
        }
    }

    /// <summary>
    /// Mirrors the ordered lookup of chargementQuestionSuivante backwards, without the selection
    /// modes or the team change. The loop starts at 1 and takes i - 1, so for [4, 9, 7] leaving 9
    /// loads 4, while on 4 no question is set and no scene loads.
    /// </summary>
    public static void chargementQuestionPrecedante()
    {
        resetDonneePrecedanteQuestion();
        if (AnimationAutomate.animationActuellementUtilisee != null && AnimationAutomate.animationActuellementUtilisee.ID != -1)
        {
            int idQuestionEnCours = -1;
            if (QuestionEnLigne.questionActuel != null)
            {
                idQuestionEnCours = QuestionEnLigne.questionActuel.ID;
            }
            QuestionEnLigne.questionActuel = null;

            if (AnimationAutomate.pointerSequenceActuelle == -1 && AnimationAutomate.animationActuellementUtilisee.listSequences.Count <= 1)
            {
                AnimationAutomate.pointerSequenceActuelle = 0;
            }
            if (AnimationAutomate.pointerSequenceActuelle == -1)
            {
                SceneControllerLauncher.loadByName("ChoixSequence");
            }
            else
            {
                QuestionEnLigne.questionActuel = null;
                for (int i = 1; i < AnimationAutomate.animationActuellementUtilisee.listSequences[AnimationAutomate.pointerSequenceActuelle].listQuestions.Count; i++)
                {
                    if (idQuestionEnCours == AnimationAutomate.animationActuellementUtilisee.listSequences[AnimationAutomate.pointerSequenceActuelle].listQuestions[i])
                    {
                        QuestionEnLigne.questionActuel = QuestionEnLigne.recupQuestionPreCharge(AnimationAutomate.animationActuellementUtilisee.listSequences[AnimationAutomate.pointerSequenceActuelle].listQuestions[i - 1]);
                    }
                }
            }
            if (QuestionEnLigne.questionActuel != null)
            {
                if (QuestionEnLigne.questionActuel.listTypeUsage != null && QuestionEnLigne.questionActuel.listTypeUsage.Count > 0)
                {
                    TypeUsage.typeUsageActuel = TypeUsage.recupTypeUsageAvecId(QuestionEnLigne.questionActuel.listTypeUsage[0], TypeUsage.listPrecharge);
                }
                lancerQuestion(QuestionEnLigne.questionActuel);
            }
        }
        else
        {
            if (!playOneShot)
            {
                SceneControllerLauncher.loadByName(nomSceneRetourApresQuestion);
            }
            else
            {
                SceneControllerLauncher.fermerDeuxiemeScene();
            }
        }
    }

    /// <summary>
    /// Clears the state kept between questions: Score's stored answer, the Roulettre letters used
    /// and discovered, and the displayed graphic extension.
    /// </summary>
    public static void resetDonneePrecedanteQuestion()
    {
        Score.resetMemoReponse();
        QuestionRoulettre.lettreDejaUtilisees.Clear();
        RoueRoulettre.lettreDecouverte = "";
        RoueRoulettre.nbLettreDecouverte = 0;
        ExtensionGraphiqueQuestion.extensionActuellementAffiche = null;
    }
    /// <summary>
    /// Routes a question to its scene. The order is: form 35, or usage type 19 while
    /// InfoPCA.questionEnCreation is set; then the form's override scene; then the usage type's
    /// scene; else only a log line. The return scene is recorded even for a null question, which
    /// otherwise does nothing.
    /// </summary>
    public static void lancerQuestion(QuestionEnLigne inQuestion)
    {
        nomSceneRetourApresQuestion = SceneManager.GetActiveScene().name;
        if (inQuestion != null)
        {
            ReponseDonnee.resetTempData();
            QuestionEnLigne.questionActuel = inQuestion;
            // The usage type is only replaced when the question lists one, so a question without
            // any keeps the previous type.
            if (inQuestion.listTypeUsage != null && inQuestion.listTypeUsage.Count > 0)
            {
                TypeUsage.typeUsageActuel = TypeUsage.recupTypeUsageAvecId(inQuestion.listTypeUsage[0], TypeUsage.listPrecharge);
            }

            FormulaireJeu formActuel = FormulaireJeu.recupFormulaireActuel();
            if ((formActuel != null && formActuel.ID == 35) || (TypeUsage.typeUsageActuel != null && TypeUsage.typeUsageActuel.ID == 19 && InfoPCA.questionEnCreation != null))
            {
                ChoixModeJukeBox.modeJeuActuel = 2;
                // QuestionDLP opens directly when no animation runs or when this is the resumed
                // last content. Otherwise Choix3ChansonJukeBox opens first.
                if (AnimationAutomate.animationActuellementUtilisee == null || (utilisationAnimation != null && utilisationAnimation.dernierContenu != -1 && QuestionEnLigne.questionActuel != null && QuestionEnLigne.questionActuel.ID == utilisationAnimation.dernierContenu))
                {
                    if (!playOneShot)
                    {
                        SceneControllerLauncher.loadByName("QuestionDLP");
                    }
                    else
                    {
                        SceneControllerLauncher.loadByNameAdditive("QuestionDLP", null);
                    }
                }
                else
                {
                    if (!playOneShot)
                    {
                        SceneControllerLauncher.loadByName("Choix3ChansonJukeBox");
                    }
                    else
                    {
                        SceneControllerLauncher.loadByNameAdditive("Choix3ChansonJukeBox", null);
                    }
                }
            }
            else if (formActuel != null && formActuel.sceneAppliALancerOverride != "")
            {
                FonctionDebug.Log("Formulaire : " + formActuel.nomModule + "(" + formActuel.ID + ") / scene : " + formActuel.sceneAppliALancerOverride);
                // Each branch loads with loadByName normally and with loadByNameAdditive in
                // one-shot mode.
                if (!playOneShot)
                {
                    SceneControllerLauncher.loadByName(formActuel.sceneAppliALancerOverride);
                }
                else
                {
                    SceneControllerLauncher.loadByNameAdditive(formActuel.sceneAppliALancerOverride, null);
                }

            }
            else if (TypeUsage.typeUsageActuel != null && TypeUsage.typeUsageActuel.sceneAppliALancer != "")
            {
                FonctionDebug.Log("Type d'usage : " + TypeUsage.typeUsageActuel.nom + "(" + inQuestion.listTypeUsage[0] + ") / scene : " + TypeUsage.typeUsageActuel.sceneAppliALancer);
                if (!playOneShot)
                {
                    SceneControllerLauncher.loadByName(TypeUsage.typeUsageActuel.sceneAppliALancer);
                }
                else
                {
                    SceneControllerLauncher.loadByNameAdditive(TypeUsage.typeUsageActuel.sceneAppliALancer, null);
                }

            }
            else
            {
                if (TypeUsage.typeUsageActuel == null)
                {
                    FonctionDebug.Log("Pas de type d'usage");
                }
                else
                {
                    FonctionDebug.Log("Pas de scene a lancer");
                }

            }
        }
    }

    /// <summary>
    /// Saves the stats and advances to the next team. It then shows AnnonceEquipe with several
    /// teams, or the given scene when playing alone.
    /// </summary>
    public static void resterContinuerSurMemeQuestion(string inSceneAlancerSiSolo)
    {
        majHeureEtEnregistrementStat();
        Equipe.pointerEquipeSuivante();
        if (Equipe.listEquipe.Count > 1)
        {
            SceneControllerLauncher.loadByName("AnnonceEquipe");
        }
        else
        {
            SceneControllerLauncher.loadByName(inSceneAlancerSiSolo);
        }
    }

    public static bool verifSiQuestionAafficher()
    {
        if (QuestionEnLigne.questionActuel != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Compares the first usage type id of each remaining question with the first question's. Fewer
    /// than two questions give false: ids [3, 3] give true, while [3] or [3, 5] give false.
    /// </summary>
    public static bool toutesQuestionsRestantesMemeTypeUsage()
    {
        if (ChargementEnJeu.listQuestionRestanteSequenceEnCours.Count > 1)
        {
            int id = ChargementEnJeu.listQuestionRestanteSequenceEnCours[0].listTypeUsage[0];
            for (int i = 1; i < ChargementEnJeu.listQuestionRestanteSequenceEnCours.Count; i++)
            {
                if (id != ChargementEnJeu.listQuestionRestanteSequenceEnCours[i].listTypeUsage[0])
                {
                    return false;
                }
            }
        }
        else
        {
            return false;
        }
        return true;
    }
}
