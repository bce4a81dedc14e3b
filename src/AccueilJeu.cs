/*
 * Home screen of a game animation. Awake resets the previous session and team scores. Start then
 * either resumes a usage from a code in the web page address or fills in the title, form name,
 * document button and sound player. On launch, the navigation mode selects one of three paths:
 * play without teams, resume a challenge, or offer resume or new game followed by team setup.
 * These paths end in apresChoixEquipe. It then either reopens the page with a usage code, or loads
 * the questions and media from device folders or the server and resumes the game. The shared
 * erreurDeChargement string carries failures between these coroutines and triggers a retry dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using System.Text.RegularExpressions;
using UnityEngine.Events;

public class AccueilJeu : MonoBehaviour
{
    public AJ_ConfigurationEquipe configEquipe;
    public GameObject boutonDocument;
    public GameObject popupExplicationScoreDefi;
    public Text affichageNomFormulaire;
    public Text affichageTitreJeu;
    public DiffuseurSonAppli diffuseurSon;
    public GameObject maskRepriseAnimationWebGL;

    public PopupChargement popupChargement;
    public DialogueModaleLauncher dialog;
    /// <summary>
    /// Set by a failed establishment or grouping read. Only Awake clears it, so one failure blocks
    /// the remaining steps of that load.
    /// </summary>
    private bool erreurChargementBDD = false;
    /// <summary>
    /// Added on first need and then reused for the establishment, animation and form reads.
    /// </summary>
    private LectureListBDD lireListeBDD;
    /// <summary>
    /// Added on first need and kept for later history reads.
    /// </summary>
    private ABO_OperationHistorique recupHistorique;

    private void Awake()
    {
        // On WebGL, the server base address is fixed and the iOS and Safari flags are cleared
        // before any later platform checks run.
        if (PlateformeUtilise.isWebGL())
        {
            InfoGeneral.adresseServer = "https://www.pelradex.fr/launcher/";
            PlateformeUtilise.isIos = false;
            PlateformeUtilise.isSafari = false;
        }
        // The resume mask is visible from the start. Start hides it again unless a usage code is
        // being loaded.
        maskRepriseAnimationWebGL.SetActive(PlateformeUtilise.isWebGLMaisPasSafari());
        erreurChargementBDD = false;

        affichageTitreJeu.text = "";
        affichageNomFormulaire.text = "";
        popupExplicationScoreDefi.SetActive(false);
        FonctionGeneral.mettreEcrainEnPeinEcran();

        configEquipe.ensembleVisible.SetActive(false);
        // resetScoreEquipe ends by calling lancer, which rebuilds the team rows from the cleared
        // teams and shows the panel again.
        configEquipe.resetScoreEquipe();

        ChargementEnJeu.resetDonneesPrecedantePartieOuSequence();

        HistoriqueUtilisation.updateDernierHistoriqueAvecNouveauFichierHL();
    }

    // Use this for initialization
    private void Start()
    {
        // Web launch carrying a usage code. The code is what remains of the address after the
        // fixed page prefix is removed. The normal screen setup below is skipped by the return.
        if (PlateformeUtilise.isWebGLMaisPasSafari() && Application.absoluteURL.Contains("?u="))
        {
            affichageTitreJeu.text = Application.absoluteURL;
            popupChargement.Open("Chargement url : " + Application.absoluteURL);
            string inCodeChargementUtilisation = Application.absoluteURL.Replace("https://www.pelradex.fr/webjeu/?u=", "");
            popupChargement.Open("Chargement utilisation animation : " + inCodeChargementUtilisation);
            StartCoroutine(chargementUtilisationAvecCode(inCodeChargementUtilisation));
            return;
        }
        maskRepriseAnimationWebGL.SetActive(false);

        // The document button appears only for a loaded animation that has at least one document.
        if (AnimationAutomate.animationActuellementUtilisee != null
                && AnimationAutomate.animationActuellementUtilisee.listDocuments.Count > 0)
        {
            boutonDocument.SetActive(true);
        }else{
            boutonDocument.SetActive(false);
        }
        if (ModeApplication.isNavigation(ModeApplication.DEFI))
        {
            popupExplicationScoreDefi.SetActive(true);
        }

        // The sound coroutine runs alongside the text setup below and finishes on a later frame.
        StartCoroutine(chargementSonSiDispo());
        if (affichageTitreJeu != null
            && AnimationAutomate.animationActuellementUtilisee != null)
        {
            affichageTitreJeu.text = AnimationAutomate.animationActuellementUtilisee.nom;
        }
        if (affichageNomFormulaire != null
            && AnimationAutomate.animationActuellementUtilisee != null)
        {
            // The form name comes from the preloaded forms, looked up by the animation's form id.
            // It stays empty when no form is found.
            FormulaireJeu inConfigFormulaireAnimationEnCours = FormulaireJeu.recupFormulairePrecharge(AnimationAutomate.animationActuellementUtilisee.idFormulaire);
            if (inConfigFormulaireAnimationEnCours != null)
            {
                affichageNomFormulaire.text = inConfigFormulaireAnimationEnCours.nomModule;
            }
        }
    }
    private IEnumerator chargementUtilisationAvecCode(string inCodeUtilisation)
    {
        // Waits one frame so the loading popup opened in Start is drawn before the reads begin.
        yield return null;
        bool flagEchec = true;
        // The code must contain a dash. The part before the first dash is the establishment id:
        // "42-7" gives 42, "x-7" fails int.Parse, and a code with no dash goes straight to the
        // error below.
        if (inCodeUtilisation.Contains("-"))
        {
            FonctionDebug.Log("tentative recup id etablissement a partir de code utilisation complet");
            string id_etablissement = Regex.Split(inCodeUtilisation, "-")[0];
            int id_etablissement_int = 0;
            try
            {
                id_etablissement_int = int.Parse(id_etablissement);
                flagEchec = false;
            }
            catch (Exception)
            {
                flagEchec = true;
            }
            if (flagEchec)
            {
                dialog.Open("Impossible de recuperer les codes etablissements et utilisations ...");
            }
            else
            {
                FonctionDebug.Log("tentative recup etablissement BDD");
                popupChargement.Open("Chargement de l'établissement");
                if (lireListeBDD == null)
                {
                    lireListeBDD = gameObject.AddComponent<LectureListBDD>();
                }
                yield return StartCoroutine(lireListeBDD.lancerLecture("etablissement", id_etablissement_int.ToString(), true));
                try
                {
                    // If the result is empty, indexing [0] throws, so control moves to the catch.
                    // The catch records the error and installs an empty Etablissement.
                    Etablissement.etablissementActuel = FonctionGeneral.recupListObjetApartirJson<Etablissement>(lireListeBDD.recupTableauJson())[0];
                    // Reading a member here makes a null parsed entry throw inside the try rather
                    // than later.
                    string resultatInutile = Etablissement.etablissementActuel.raisonSocial;
                }
                catch (Exception)
                {
                    erreurChargementBDD = true;
                    Etablissement.etablissementActuel = new Etablissement();
                }
                if (erreurChargementBDD)
                {
                    dialog.Open("Impossible de recuperer l'établissement...");
                }
                else
                {
                    LectureListBDD lireGroupement = gameObject.AddComponent<LectureListBDD>();
                    // The grouping is read using the grouping id stored on the establishment just
                    // loaded.
                    yield return StartCoroutine(lireGroupement.lancerLecture("groupement", Etablissement.etablissementActuel.idGroupementJuridique.ToString(), false));
                    try
                    {
                        Groupement.groupementActuel = FonctionGeneral.recupListObjetApartirJson<Groupement>(lireGroupement.recupTableauJson())[0];
                        string resultatInutile = Groupement.groupementActuel.nom;
                    }
                    catch (Exception)
                    {
                        erreurChargementBDD = true;
                        Groupement.groupementActuel = null;
                    }
                    // A missing grouping only skips the access adjustment. Loading still
                    // continues, even though the error flag was set.
                    if(Groupement.groupementActuel != null)
                    {
                        Etablissement.etablissementActuel.ajusterAccesAppliAvecGroupement(Groupement.groupementActuel);
                    }

                    InfoEU.espaceUtilisateur = new EspaceUtilisateurHorsLigne();
                    // The offline user space takes its access rights, such as jukebox access and
                    // user level, from the establishment.
                    InfoEU.espaceUtilisateur.majEspaceUtilisateurAvecEtablissement(Etablissement.etablissementActuel);

                    FonctionDebug.Log("Acces jukebox = " + InfoEU.espaceUtilisateur.accesJukeBox);
                    FonctionDebug.Log("Niveau utilisateur = " + InfoEU.espaceUtilisateur.niveauUtilisateur);

                    FonctionDebug.Log("tentative recup historique etablissement BDD");

                    if (recupHistorique == null)
                    {
                        recupHistorique = gameObject.AddComponent<ABO_OperationHistorique>();
                    }
                    yield return StartCoroutine(recupHistorique.lireListUtilisationAnimationEtablissementEtEnregistrerSurDevice());

                    // Searches the last history for the usage whose code equals the full code from
                    // the address. The first match is launched, and yield break stops the error
                    // dialog below from showing.
                    for (int i = 0; i < HistoriqueUtilisation.dernierHistorique.listUtilisations.Count; i++)
                    {
                        if (inCodeUtilisation == HistoriqueUtilisation.dernierHistorique.listUtilisations[i].recupCodeUtilisation())
                        {
                            yield return StartCoroutine(lancerUtilisationAnimation(HistoriqueUtilisation.dernierHistorique.listUtilisations[i]));
                            yield break;
                        }
                    }
                    dialog.Open("Impossible de recuperer l'utilisation actuelle...");

                }
            }
        }
        else
        {
            dialog.Open("Impossible de recuperer le code établissement...");
        }
    }
    /// <summary>
    /// Sets the navigation mode from the usage, then reads its animation with lireListeBDD.
    /// lireListeBDD was created earlier in chargementUtilisationAvecCode, the only caller. On
    /// success, the usage is stored as the last one and restored, and loading starts without
    /// showing team setup.
    /// </summary>
    private IEnumerator lancerUtilisationAnimation(UtilisationAnimation inUtilisationAnimation)
    {
        FonctionDebug.Log("Utilisation avec " + inUtilisationAnimation.recupListContenusReellementJouee().Count + " contenus joué");
        FonctionDebug.Log("tentative recup animation BDD");
        ModeApplication.setNavigation(inUtilisationAnimation.modeAppli);
        yield return StartCoroutine(lireListeBDD.lancerLecture("anim_automate", inUtilisationAnimation.idAnimation.ToString(), false));
        try
        {
            AnimationAutomate.animationActuellementUtilisee = FonctionGeneral.recupListObjetApartirJson<AnimationAutomate>(lireListeBDD.recupTableauJson())[0];
            popupChargement.Open("Recuperation animation " + AnimationAutomate.animationActuellementUtilisee.nom + " ok !");
        }
        catch (Exception)
        {
            AnimationAutomate.animationActuellementUtilisee = null;
        }
        if (AnimationAutomate.animationActuellementUtilisee == null)
        {
            dialog.Open("Impossible de recuperer l'animation " + inUtilisationAnimation.idAnimation);
        }
        else
        {
            FonctionDebug.Log("tentative lancer animation");
            ChargementEnJeu.derniereUtilisationAnimation = inUtilisationAnimation;
            UtilisationAnimation.recuperationDePrecedanteUtilisation();
            // Outside Safari on WebGL, the animation's form is also fetched and added to the
            // preloaded forms. A failure there is only logged and the launch goes on.
            if (PlateformeUtilise.isWebGLMaisPasSafari())
            {
                yield return StartCoroutine(lireListeBDD.lancerLecture("formulaire_jeu", AnimationAutomate.animationActuellementUtilisee.idFormulaire.ToString(), false));
                try
                {
                    FormulaireJeu recup = FonctionGeneral.recupListObjetApartirJson<FormulaireJeu>(lireListeBDD.recupTableauJson())[0];
                    popupChargement.Open("Recuperation formulaire " + recup.nomModule + " ok !");
                    FormulaireJeu.ajoutNewFormulaire(recup);
                }
                catch (Exception)
                {
                    FonctionDebug.Log("Echec recuperation formulaire");
                }
            }
            apresChoixEquipe();

        }
    }
    private IEnumerator chargementSonSiDispo()
    {
        // An idSon of -1 means no sound, and the player is hidden. Otherwise the player is shown
        // only when the sound is found and the client has jukebox access.
        if (AnimationAutomate.animationActuellementUtilisee != null && AnimationAutomate.animationActuellementUtilisee.idSon != -1)
        {
            yield return null;
            // In offline mode, the sound list is rebuilt from the animation's device folder before
            // the lookup, so it holds only that animation's sounds.
            if (ChargementEnJeu.doitUtiliserAnimationCommeHorsLigne())
            {
                DonneeSon.listPreCharge.Clear();
                yield return StartCoroutine(recuperationDesObjetsHorsLigneSurDevice(AnimationAutomate.nomDossierAnimationEnCours, DonneeSon.listPreCharge, AnimationAutomate.nomDossierAnimationEnCours + "/DonneeSon"));
            }
            DonneeSon son = DonneeSon.recupDonneeSonPrecharge(AnimationAutomate.animationActuellementUtilisee.idSon);
            if (son != null && AccesAppli.estClientJukeBox())
            {
                diffuseurSon.lancerSon(son, AnimationAutomate.animationActuellementUtilisee.pointerExtraitSon, true, true);
            }else{
                diffuseurSon.ensembleVisible.SetActive(false);
            }
        }
        else
        {
            diffuseurSon.ensembleVisible.SetActive(false);
        }
    }

    private void Update()
    {
    }

    public void clicLancerAnimation()
    {
        // Without a loaded animation, the launch click only logs.
        if (AnimationAutomate.animationActuellementUtilisee != null)
        {
            StartCoroutine(initialisation());
        }
        else
        {
            FonctionDebug.Log("Pas d'animation...");
        }
    }
    private void lancerModeSansEquipe()
    {
        Equipe.initModeSansEquipe();
        apresChoixEquipe();
    }
    #region Utilisation animation

    /// <summary>
    /// ADMISSIBLE and JUKEBOX play without scoring or teams. DEFI resumes the largest usage for
    /// this animation if one exists, otherwise it plays without teams. Every other mode offers to
    /// resume a partly played usage, otherwise it shows the options.
    /// </summary>
    private IEnumerator initialisation()
    {
        if (ModeApplication.isNavigation(ModeApplication.ADMISSIBLE) || ModeApplication.isNavigation(ModeApplication.JUKEBOX))
        {
            Score.scorePossible = false;
            lancerModeSansEquipe();
        }
        else if (ModeApplication.isNavigation(ModeApplication.DEFI))
        {
            ChargementEnJeu.derniereUtilisationAnimation = UtilisationAnimation.recupereLaPlusGrosseUtilisation(HistoriqueUtilisation.historiqueDefi.listUtilisations, AnimationAutomate.animationActuellementUtilisee.ID);
            Score.scorePossible = true;
            if (ChargementEnJeu.derniereUtilisationAnimation != null)
            {
                UtilisationAnimation.recuperationDePrecedanteUtilisation();
                apresChoixEquipe();
            }
            else
            {
                lancerModeSansEquipe();
            }
        }
        else
        {
            ChargementEnJeu.derniereUtilisationAnimation = UtilisationAnimation.recupereDerniereUtilisationValable(HistoriqueUtilisation.dernierHistorique.listUtilisations, AnimationAutomate.animationActuellementUtilisee.ID);
            // The resume dialog appears only for a partly played game. For example, 4 of 10
            // questions played shows the dialog, while 0 or 10 played goes straight to the
            // options.
            if (ChargementEnJeu.derniereUtilisationAnimation != null && ChargementEnJeu.derniereUtilisationAnimation.recupListContenusReellementJouee().Count > 0 && ChargementEnJeu.derniereUtilisationAnimation.recupListContenusReellementJouee().Count < AnimationAutomate.animationActuellementUtilisee.recupNbTotalQuestion())
            {
                dialog.Open(MessageJeu.messageReprendrePartieEnCours(ChargementEnJeu.derniereUtilisationAnimation), delegate ()
                {
                    UtilisationAnimation.recuperationDePrecedanteUtilisation();
                    apresChoixEquipe();
                }, "Continuer la partie", delegate ()
                {
                    afficherLesOptions();
                }, "Nouvelle partie");
            }
            else
            {
                afficherLesOptions();
            }
        }
        // All work is started synchronously above. The coroutine ends at once.
        yield break;
    }
    private void afficherLesOptions()
    {
        // In the default branch of initialisation, scorePossible is not set, so it keeps its
        // previous value. When it is true, team setup opens with up to 6 teams and
        // apresChoixEquipe as its callback.
        if (Score.scorePossible)
        {
            configEquipe.lancer(6, apresChoixEquipe);
        }
        else
        {
            lancerModeSansEquipe();
        }
    }
    #endregion Utilisation animation

    #region chargement jeu

    private void apresChoixEquipe()
    {
        StartCoroutine(chargementDesObjetsHorsLigneEtLancementJeu());
    }
    private IEnumerator chargementDesObjetsHorsLigneEtLancementJeu()
    {
        // The error is cleared at the start so a retry from the dialog begins clean.
        erreurDeChargement = "";
        popupChargement.Open();
        yield return null;

        // Web build without a code in the address. A usage that has not started yet
        // (dernierContenu -1) gets the teams attached and is uploaded. The page is then reopened
        // with the usage code, so the game loads again through Start's code path.
        if(PlateformeUtilise.isWebGLMaisPasSafari() && !Application.absoluteURL.Contains("?u="))
        {
            if(ChargementEnJeu.utilisationAnimation.dernierContenu == -1) {
                ChargementEnJeu.utilisationAnimation.listEquipe = Equipe.listEquipe;
                RemonterUtilisationAnimationServeur remonter = gameObject.AddComponent<RemonterUtilisationAnimationServeur>();
                yield return StartCoroutine(remonter.remonterUtilisationActuelle());
            }
            Application.OpenURL("https://www.pelradex.fr/webjeu/?u=" + ChargementEnJeu.utilisationAnimation.recupCodeUtilisation());
            fonctionGeneral.QuitterJeuEnCours();
            yield break;
        }
        
        // Offline animation: each category is read from the animation folder. Each list is cleared
        // first so repeated launches do not duplicate entries.
        if (ChargementEnJeu.doitUtiliserAnimationCommeHorsLigne())
        {
            QuestionEnLigne.listQuestionPreCharge.Clear();
            yield return StartCoroutine(recuperationDesObjetsHorsLigneSurDevice(AnimationAutomate.nomDossierAnimationEnCours, QuestionEnLigne.listQuestionPreCharge, AnimationAutomate.nomDossierAnimationEnCours + "/Question"));
            // Only a question failure stops here with a retry dialog. Failures from the later
            // folders are caught by the check after the branch.
            if (erreurDeChargement != "")
            {
                dialog.Open(erreurDeChargement, delegate()
                {
                    // Retry reruns the whole loading coroutine. Cancel does nothing.
                    StartCoroutine(chargementDesObjetsHorsLigneEtLancementJeu());
                }, "Réessayer", delegate()
                {
                    
                },"Annuler");
                yield break;
            }
            ExtensionGraphiqueQuestion.listPreCharge.Clear();
            yield return StartCoroutine(recuperationDesObjetsHorsLigneSurDevice(AnimationAutomate.nomDossierAnimationEnCours, ExtensionGraphiqueQuestion.listPreCharge, AnimationAutomate.nomDossierAnimationEnCours + "/ExtensionGraphique"));

            DonneeImage.listPreCharge.Clear();
            yield return StartCoroutine(recuperationDesObjetsHorsLigneSurDevice(AnimationAutomate.nomDossierAnimationEnCours, DonneeImage.listPreCharge, AnimationAutomate.nomDossierAnimationEnCours + "/DonneeImage"));

            DonneeSon.listPreCharge.Clear();
            yield return StartCoroutine(recuperationDesObjetsHorsLigneSurDevice(AnimationAutomate.nomDossierAnimationEnCours, DonneeSon.listPreCharge, AnimationAutomate.nomDossierAnimationEnCours + "/DonneeSon"));

            DonneeVideo.listPreCharge.Clear();
            yield return StartCoroutine(recuperationDesObjetsHorsLigneSurDevice(AnimationAutomate.nomDossierAnimationEnCours, DonneeVideo.listPreCharge, AnimationAutomate.nomDossierAnimationEnCours + "/DonneeVideo"));

        }
        else
        {
            // Online animation: mandatory data is loaded first, then the questions.
            ABO_RecuperationDonneesObligatoire chargement = gameObject.AddComponent<ABO_RecuperationDonneesObligatoire>();
            yield return StartCoroutine(chargement.chargement(popupChargement));
            yield return StartCoroutine(chargementDeQuestionEnLigne());
        }
        if (erreurDeChargement == "")
        {
            // The game resumes only when no step recorded an error.
            ChargementEnJeu.reprendrePartieOuOnSestArrete();
        }
        else
        {
            dialog.Open(erreurDeChargement, delegate ()
            {
                StartCoroutine(chargementDesObjetsHorsLigneEtLancementJeu());
            }, "Réessayer", delegate ()
            {

            },"Annuler");
        }
    }
    /// <summary>
    /// Collects each distinct question id across all sequences and loads the device copies. It
    /// drops ids already found there and fetches the rest from the server in a single read. For
    /// example, sequences [1,2] and [2,3] give 1,2,3, and if 2 is on the device, only 1 and 3 are
    /// requested.
    /// </summary>
    private IEnumerator chargementDeQuestionEnLigne()
    {
        popupChargement.Open();
        yield return null;
        List<int> listIdQuestionsAcharger = new List<int>();

        for (int i = 0; i < AnimationAutomate.animationActuellementUtilisee.listSequences.Count; i++)
        {
            for (int q = 0; q < AnimationAutomate.animationActuellementUtilisee.listSequences[i].listQuestions.Count; q++)
            {
                if (!listIdQuestionsAcharger.Contains(AnimationAutomate.animationActuellementUtilisee.listSequences[i].listQuestions[q]))
                {
                    listIdQuestionsAcharger.Add(AnimationAutomate.animationActuellementUtilisee.listSequences[i].listQuestions[q]);
                }
            }
        }
        QuestionEnLigne.listQuestionPreCharge.Clear();
        yield return StartCoroutine(recuperationDesObjetsHorsLigneSurDevice(AnimationAutomate.nomDossierAnimationEnCours, QuestionEnLigne.listQuestionPreCharge, AnimationAutomate.nomDossierAnimationEnCours + "/Question"));
        // Discards a missing-folder error from the device read. A missing folder only means every
        // question is fetched from the server.
        erreurDeChargement = "";

        for (int q = 0; q < QuestionEnLigne.listQuestionPreCharge.Count; q++)
        {
            if (QuestionEnLigne.listQuestionPreCharge[q] != null)
            {
                if (listIdQuestionsAcharger.Contains(QuestionEnLigne.listQuestionPreCharge[q].ID))
                {
                    listIdQuestionsAcharger.Remove(QuestionEnLigne.listQuestionPreCharge[q].ID);
                }
            }
        }
        if(listIdQuestionsAcharger.Count > 0)
        {
            LectureListBDD lectureQuestion = gameObject.AddComponent<LectureListBDD>();
            yield return null;
            yield return lectureQuestion.lancerLecture("questions", FonctionGeneral.convertirListIntEnListString(listIdQuestionsAcharger), false);
            // The parse into the question list is tried only when the read itself reported no
            // error. Either failure sets the message checked by the caller.
            if (lectureQuestion.flagErreur || !FonctionGeneral.tentativeEnregistrementJSONDansList<QuestionEnLigne>("Question", lectureQuestion.recupTableauJson(), QuestionEnLigne.listQuestionPreCharge, dialog, popupChargement))
            {
                erreurDeChargement = "Erreur de chargement des questions en ligne";
            }
        }
    }
    /// <summary>
    /// Shared by the coroutines in this class: set by the folder reader and the question loader,
    /// read by chargementDesObjetsHorsLigneEtLancementJeu.
    /// </summary>
    private string erreurDeChargement = "";

    /// <summary>
    /// Reads the top-level files of a folder whose normalised path contains inDossierDoitContenir
    /// (empty keeps all). Each file is deserialised and non-null results are appended. For example,
    /// the filter "Anim/Question" keeps "Anim/Question12" and skips "Anim/DonneeImage3". A missing
    /// folder sets the error and leaves the list unchanged. The error is never cleared here.
    /// </summary>
    private IEnumerator recuperationDesObjetsHorsLigneSurDevice<T>(string inNomDossier, List<T> listObjetAremplir, string inDossierDoitContenir = "")
    {
        // The folder, the filter and each file path all pass through the same normaliser, so the
        // Contains test compares paths in one form.
        inNomDossier = saveOnDisk.recupCheminDoubleSlash(inNomDossier);
        inDossierDoitContenir = saveOnDisk.recupCheminDoubleSlash(inDossierDoitContenir);
        if (!System.IO.Directory.Exists(inNomDossier))
        {
            erreurDeChargement = "Dossier " + inNomDossier + " introuvable...";
            yield break;
        }
        string[] listFichierJson = System.IO.Directory.GetFiles(inNomDossier);
        for (int i = 0; i < listFichierJson.Length; i++)
        {
            listFichierJson[i] = saveOnDisk.recupCheminDoubleSlash(listFichierJson[i]);
            if (inDossierDoitContenir == "" || listFichierJson[i].Contains(inDossierDoitContenir))
            {
                T objet = fonctionGeneral.lireObjetFichierTexte<T>(listFichierJson[i]);
                if (objet != null)
                {
                    listObjetAremplir.Add(objet);
                }
                else
                {
                    FonctionDebug.Log("OBJET NULL SUR DEVICE DETECTE");
                }
            }
        }
    }
    #endregion chargement jeu

    public void clicDocument()
    {
        // Opens the current animation's document through the PDF opener, which reports problems
        // through the dialog.
        OuverturePDF.ouvrirPDFanimation(AnimationAutomate.animationActuellementUtilisee, dialog);
    }

}
