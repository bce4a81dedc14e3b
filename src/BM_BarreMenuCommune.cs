/*
 * Builds the in-game top bar. On start it loads the general menu prefab from Resources under the
 * modal dialog's transform, then turns on one button set and one background size, chosen by
 * resident mode, active scoring, in-game question editing or navigation mode. Escape toggles the
 * general menu outside resident mode. The rules button loads the rules prefab from an asset bundle
 * on first use and keeps the instance in regleDuJeu, so later clicks only reactivate it. The score
 * and edit buttons hand off to the leaderboard scene or to BM_EditeurInGameBarreMenu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BM_BarreMenuCommune : MonoBehaviour
{

    public GameObject ensembleBoutonScore;
    public GameObject ensembleBoutonEditionInGame;
    public GameObject ensembleBoutonRegle;
    public GameObject fondPetit;
    public GameObject fondMoyen;
    public GameObject fondGrand;
    public GameObject boutonQuitterModeResident;
    /// <summary>
    /// Only enables the score set when scoring is also active and at least one team exists.
    /// </summary>
    public bool afficherBoutonScore;

    public DialogueModaleLauncher dialogAppli;
    public BM_EditeurInGameBarreMenu editeurInGame;

    /// <summary>
    /// Set by init only when the prefab loads; while null, Update, clicMenu and
    /// clicSignalerProbleme do nothing.
    /// </summary>
    private MenuGeneralJeuAppli menuGeneral;

    /// <summary>
    /// Either assigned in the inspector or filled in by chargementRegleDuJeu on the first rules
    /// click.
    /// </summary>
    public GameObject regleDuJeu;

    // Use this for initialization
    void Awake()
    {
        // Hidden at start so a rules panel assigned in the inspector only appears through
        // clicRegle.
        if (regleDuJeu != null)
        {
            regleDuJeu.SetActive(false);
        }
    }
    void Start()
    {
        init();
    }


    // Update is called once per frame
    void Update()
    {
        if (menuGeneral != null)
        {
            // In resident mode Escape is ignored; otherwise each press flips the menu's
            // ensembleVisible on or off.
            if (!ModeApplication.isNavigation(ModeApplication.residentJeu) && Input.GetKeyDown(KeyCode.Escape))
            {
        
                menuGeneral.ensembleVisible.SetActive(!menuGeneral.ensembleVisible.activeSelf);
            }
        }
    }

    public void init()
    {
        // Without a dialog the whole bar is deactivated, but execution still continues to the
        // resets below.
        if (dialogAppli == null)
        {
            gameObject.SetActive(false);
        }
        else if (dialogAppli != null)
        {
            GameObject menuPrefab = (GameObject)Resources.Load("BM_MenuGeneralJeuAppliNouveau", typeof(GameObject));
            if (menuPrefab != null)
            {
                GameObject menu = Instantiate(menuPrefab, dialogAppli.gameObject.transform);
                // Placed as the dialog's first child, so the dialog's other children are drawn
                // after it, on top.
                menu.transform.SetAsFirstSibling();
                menuGeneral = menu.GetComponent<MenuGeneralJeuAppli>();
                menuGeneral.dialogAppli = dialogAppli;
            }
            else
            {
                dialogAppli.Open("Impossible de trouver le menu...", delegate () { });
            }



        }


        // Everything is hidden first so that only the one branch below decides what is visible.
        ensembleBoutonScore.SetActive(false);
        ensembleBoutonEditionInGame.SetActive(false);
        ensembleBoutonRegle.SetActive(false);
        fondPetit.SetActive(false);
        fondMoyen.SetActive(false);
        fondGrand.SetActive(false);
        boutonQuitterModeResident.SetActive(false);


        // Resident mode shows the quit button alone, with no background, and skips the other
        // cases.
        if (ModeApplication.isNavigation(ModeApplication.residentJeu))
        {
            boutonQuitterModeResident.SetActive(true);
            return;
        }


        // Cases are tried in priority order: score, then in-game editing, then rules only, then
        // the small background. With scoring active but an empty team list, this case fails and
        // the editing check runs next.
        if (Score.isScoreActif() && afficherBoutonScore && Equipe.listEquipe != null && Equipe.listEquipe.Count > 0)
        {
            ensembleBoutonScore.SetActive(true);
            ensembleBoutonRegle.SetActive(true);

            fondGrand.SetActive(true);

        }
        else if (editeurInGame != null && InfoPCA.creationQuestionEnCours() && AccesAppli.membreEquipePelradex())
        {
            ensembleBoutonEditionInGame.SetActive(true);
            ensembleBoutonRegle.SetActive(true);

            fondGrand.SetActive(true);
        }
        else if (!ModeApplication.isNavigation(2) || ChoixModeJukeBox.modeJeuActuel == 2)
        {
            ensembleBoutonRegle.SetActive(true);

            fondMoyen.SetActive(true);

        }
        else
        {
            fondPetit.SetActive(true);
            
        }




    }


    public void clicQuitterModeResident()
    {

        // "Quitter" loads the MR_AccueilJeu scene; "Rester" only closes the dialog.
        dialogAppli.Open("Êtes-vous sûr de vouloir quitter ce jeu \u00A0?", delegate () { SceneControllerLauncher.loadByName("MR_AccueilJeu"); }
            , "Quitter", delegate () { }, "Rester");
    }

    public void clicMenu()
    {
        if (menuGeneral != null)
        {
            menuGeneral.ensembleVisible.SetActive(true);

        }
    }

    public void clicRegle()
    {
        // The first click with no panel yet starts the asynchronous load, which shows the panel
        // itself once it is built.
        if (regleDuJeu == null && dialogAppli != null)
        {
            StartCoroutine(chargementRegleDuJeu());
            return;
        }
        regleDuJeu.SetActive(true);
    }

    public void clicScore()
    {

        // With no team the click is ignored.
        if (Equipe.listEquipe != null && Equipe.listEquipe.Count > 0)
        {
            SceneControllerLauncher.loadByName("LeaderBoardGeneral");
        }


    }

    public void clicEditerInGame()
    {
        // Editing needs a saved question (ID not -1) that either has never been moderated or is
        // opened in moderation mode.
        if (editeurInGame != null && InfoPCA.questionEnCreation.ID != -1 && (InfoGeneral.enModeration || !InfoPCA.questionEnCreation.a_ete_moderee))
        {
            editeurInGame.clicLancementModeInGame();
        }
        else
        {
            dialogAppli.Open("Edition in game impossible sur une question qui n'existe pas ou une question public moderée (visible par les clients)", delegate () { });
        }

    }

    IEnumerator chargementRegleDuJeu()
    {
        // An empty name means "not found yet"; the form is only consulted when the question's
        // usage type gave nothing.
        string nomRegleJeu = "";
        if (QuestionEnLigne.questionActuel != null && QuestionEnLigne.questionActuel.ID != -1 && QuestionEnLigne.questionActuel.listTypeUsage != null && QuestionEnLigne.questionActuel.listTypeUsage.Count > 0)
        {
            // Only the first usage type of the question is looked up.
            TypeUsage tu = TypeUsage.recupTypeUsageAvecId(QuestionEnLigne.questionActuel.listTypeUsage[0], TypeUsage.listPrecharge);
            if (tu != null)
            {
                nomRegleJeu = tu.nomRegleJeu;
                FonctionDebug.Log("Lecture regle jeu type usage " + tu.nom + "\nnom regle : " + tu.nomRegleJeu);
            }
        }
        if (nomRegleJeu == "" && AnimationAutomate.animationActuellementUtilisee != null && AnimationAutomate.animationActuellementUtilisee.ID != -1 && AnimationAutomate.animationActuellementUtilisee.idFormulaire != -1)
        {
            FormulaireJeu form = FormulaireJeu.recupFormulairePrecharge(AnimationAutomate.animationActuellementUtilisee.idFormulaire);
            if (form != null)
            {
                nomRegleJeu = form.nomRegleJeu;
                FonctionDebug.Log("Lecture regle jeu formulaire " + form.nomModule + "\nnom regle : " + form.nomRegleJeu);

            }
        }

        if (nomRegleJeu != "")
        {
            // A new loader component is added for each load; the coroutine waits for the download
            // before checking the bundle.
            RecuperationAssetBundle assetbundle = gameObject.AddComponent<RecuperationAssetBundle>();

            yield return StartCoroutine(assetbundle.telechargementRegleDuJeu(nomRegleJeu));
            if (assetbundle.verifAssetBundleCharge())
            {

                GameObject regleDuJeuPrefab = assetbundle.recupGameObjectFromAssetBundle("regledujeu");
                if (regleDuJeuPrefab != null)
                {
                    // Kept in regleDuJeu so the next clicRegle reactivates it instead of
                    // downloading again.
                    regleDuJeu = Instantiate(regleDuJeuPrefab, dialogAppli.gameObject.transform);
                    regleDuJeu.SetActive(true);
                }
                else
                {
                    FonctionDebug.Log("Pas de regle du jeu dans assetbundle");
                    // Hiding the rules button stops further load attempts for a bundle that has no
                    // rules prefab.
                    ensembleBoutonRegle.SetActive(false);


                }

            }
            // The bundle is unloaded after instantiation, and also when it failed to load.
            assetbundle.unloadAssetBundle();

        }
        else
        {
            FonctionDebug.Log("Pas de regle du jeu dans type usage et formulaire");
            ensembleBoutonRegle.SetActive(false);
        }



    }

    public void clicSignalerProbleme()
    {
        if (menuGeneral != null)
        {
            // Delegates to the general menu's problem-report window.
            menuGeneral.clicOuvrirFenetreEnvoiProbleme();

        }
    }



}
