/*
 * Shows the detail panel for one animation and handles every action the panel offers. init stores
 * the animation, then fills the panel either from a technical sheet saved on disk (offline
 * session) or from a sheet built from theme lookups, after which comments are loaded by coroutine.
 * The click handlers all act on the animation stored by init, so init must run before any of them.
 * For animations in state 12 or 13, download and play do not use that animation directly: a new
 * animation is generated in the static InfoPCA.animationEnCoursDeCreation workspace, filled by a
 * random question draw, saved to the database, and then downloaded or launched.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.Events;
using TMPro;
using OpenAI;
using System;

public class Ca_AfficheurDetailAnimation : MonoBehaviour
{
    /// <summary>
    /// Set by init and read by every click handler and display step; null until init has run.
    /// </summary>
    private AnimationAutomate animationAutomate;
    /// <summary>
    /// Replaced on each init, either read from disk or rebuilt from the animation and its themes.
    /// </summary>
    private FicheTechniqueAnimation ficheTechnique;

    /// <summary>
    /// Hidden in Awake, shown once a sheet is displayed, hidden again by clicRetour and by a
    /// successful theme search.
    /// </summary>
    public GameObject ensemble; // root
    public Image affichageModule;
    public Text affichageNomJeu;
    public GameObject boutonReediter;
    public Text affichageEditeurEtDate;
    public Text affichageDescription;
    public Text affichageDerniereUtilisation;
    [Header("Theme")]
    public GameObject ensembleTheme;
    /// <summary>
    /// Theme display clones created during the last display; they are destroyed at the next display
    /// so repeated init calls do not pile up entries.
    /// </summary>
    private List<GameObject> listAfficheurTheme = new List<GameObject>();
    /// <summary>
    /// Template that is deactivated in Awake and never shown itself; only its clones are activated.
    /// </summary>
    public GameObject afficheurTheme;
    public GameObject supportAfficheurTheme;

    public Image affichageIconeDifficulte;
    /// <summary>
    /// Indexed by the animation's difficulte, and its length sets the accepted range for both the
    /// sprite and the difficulty text lookup.
    /// </summary>
    public Sprite[] iconeFacileAdifficile;
    public Text texteDifficulte;
    public Text texteDuree;
    public GameObject boutonListeQuestion;
    public Ca_AfficherToutCommentaires afficheurCommentaires;
    public GameObject boutonSupprimer;
    public Ca_AfficheurListeQuestionAnimation afficheurListeQuestion;
    public Ca_BarreMenuHaut barreMenuHaut;

    public Ca_Catalogue scriptCatalogueEnLigne;
    public JB_Catalogue scriptCatalogueJukeboxEnLigne;
    public Ca_RechercheAnimationParTheme rechercheAnimationParTheme;
    public TelechargementAnimation telechargementAnimation;

    public EditeurCommentaireNote scriptEditerNoteCommentaire;

    public DialogueModaleLauncher Dialog;
    public PopupChargement popupChargement;

    /// <summary>
    /// Added to this GameObject on first need during the random draw and reused for every later
    /// sound fetch.
    /// </summary>
    private RecupDonneeBibliotheque recupDonnee;


    /// <summary>
    /// Added on the first comment load and reused on later loads instead of adding a new component
    /// each time.
    /// </summary>
    private LectureListCommentaireNoteBDD lectureListCommentaireBDD;


    /// <summary>
    /// Hides the theme template and the whole panel, so nothing is visible until init displays a
    /// sheet.
    /// </summary>
    private void Awake()
    {
        if (afficheurTheme != null)
        {
            afficheurTheme.SetActive(false);
        }
        ensemble.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// The loading popup opened here is closed by affichageFicheTechniqueSansCommentaire in both
    /// branches. Offline, the sheet path is the launcher directory plus the downloaded-animations
    /// folder plus "/Animation" + ID + "/FicheTechnique"; for ID 42 it ends in
    /// ".../Animation42/FicheTechnique".
    /// </summary>
    public void init(AnimationAutomate inAnimation, Sprite inImageModule)
    {
        animationAutomate = inAnimation;
        affichageModule.sprite = inImageModule;

        popupChargement.Open("Chargement de la fiche technique...");
        if (InfoMC.sessionHorsLigne)
        {
            ficheTechnique = fonctionGeneral.lireObjetFichierTexte<FicheTechniqueAnimation>(InfoGeneral.repertoireLauncher + EspaceAnimationHorsLigne.recupRepertoireEnsemblePJ() + "/Animation" + animationAutomate.ID.ToString() + "/FicheTechnique");
            // When no sheet could be read, a sheet with empty theme and comment lists and "-" is
            // built, so the panel still shows the animation's own fields.
            if (ficheTechnique == null)
            {
                ficheTechnique = new FicheTechniqueAnimation(animationAutomate, new List<ThemeEnLigne>(), "-", new List<NoteCommentaire>());
            }
            // false because offline no comment load follows, so the comment loading indicator must
            // stay hidden.
            affichageFicheTechniqueSansCommentaire(ficheTechnique, false);
        }
        else
        {
            StartCoroutine(creationEtAffichageFicheTechniqueEnLigne());
        }
    }

    /// <summary>
    /// Resolves each theme ID of the animation against the full theme list, in order; any entry
    /// that comes back null is skipped later by the display loop instead of getting a theme widget.
    /// </summary>
    public IEnumerator creationEtAffichageFicheTechniqueEnLigne()
    {
        List<ThemeEnLigne> listLigne = new List<ThemeEnLigne>();
        for (int iListTheme = 0; iListTheme < animationAutomate.listThemes.Count; iListTheme++)
        {
            ThemeEnLigne theme = ThemeEnLigne.recupThemeAvecId(animationAutomate.listThemes[iListTheme], FiltrerTheme.ListToutThemeBDD);
            listLigne.Add(theme);
        }

        ficheTechnique = new FicheTechniqueAnimation(animationAutomate, listLigne);

        // true so the comment loading indicator is shown until affichageCommentaireAnimation hands
        // the list to the viewer.
        affichageFicheTechniqueSansCommentaire(ficheTechnique, true);

        if (afficheurCommentaires != null)
        {
            yield return StartCoroutine(affichageCommentaireAnimation());
        }
    }
    /// <summary>
    /// Reads the "note_commentaire" rows for this animation ID (third argument -1) and waits for
    /// the read to end before parsing. Any exception while parsing leaves an empty list. An empty
    /// result also ends there, because reading index 0 of an empty list throws, so the viewer
    /// always receives a list, never null.
    /// </summary>
    private IEnumerator affichageCommentaireAnimation()
    {
        List<NoteCommentaire> listNoteCommentaire = new List<NoteCommentaire>();

        if (lectureListCommentaireBDD == null)
        {
            lectureListCommentaireBDD = gameObject.AddComponent<LectureListCommentaireNoteBDD>();
        }
        yield return StartCoroutine(lectureListCommentaireBDD.lancerLecture("note_commentaire", animationAutomate.ID, -1));
        try
        {
            listNoteCommentaire = FonctionGeneral.recupListObjetApartirJson<NoteCommentaire>(lectureListCommentaireBDD.recupTableauJson());
            if (listNoteCommentaire[0].commentaire != null) { /* je n'utilise pas cette variable, ça me met juste un warning */  };
        }
        catch (Exception e)
        {
            listNoteCommentaire.Clear();
        }

        if (afficheurCommentaires != null)
        {
            afficheurCommentaires.affichageDesCommentaires(listNoteCommentaire);
        }
    }



    /// <summary>
    /// Shared by the offline and online paths. The delete button appears only outside WebGL and
    /// only when a downloaded copy of this animation exists.
    /// </summary>
    private void affichageFicheTechniqueSansCommentaire(FicheTechniqueAnimation inFicheTechnique, bool inAffichageCommentairePrevuAlaSuite)
    {
        popupChargement.ClosePanel();
        ensemble.SetActive(true);

        if (boutonSupprimer != null)
        {
            if (!PlateformeUtilise.isWebGL())
            {
                boutonSupprimer.SetActive(EspaceAnimationHorsLigne.isAnimationDejaTelechargee(inFicheTechnique.animationAutomate.ID));
            }
            else
            {
                boutonSupprimer.SetActive(false);
            }
        }

        affichageNomJeu.text = inFicheTechnique.animationAutomate.nom;
        affichageEditeurEtDate.text = "Animation créée le " + inFicheTechnique.animationAutomate.dateCreation.recupDateTexte();
        // Collapses "Objectifs" to "Objectif" first, then expands every "Objectif", so both
        // spellings end as "Objectifs" without becoming "Objectifss": "Objectifs : lire" becomes
        // "Objectif : lire" and then "Objectifs : lire".
        affichageDescription.text = inFicheTechnique.animationAutomate.description.Replace("Objectifs", "Objectif").Replace("Objectif", "Objectifs");


        for (int i = 0; i < listAfficheurTheme.Count; i++)
        {
            Destroy(listAfficheurTheme[i]);
        }
        listAfficheurTheme.Clear();

        // Themes and difficulty are shown only for states other than 12 and 13; this test reads
        // the field animationAutomate, while most other lines read the sheet's animation.
        if (animationAutomate.recupEtat()!=12 && animationAutomate.recupEtat() != 13)
        {
            if (ensembleTheme != null)
            {
                ensembleTheme.SetActive(true);
            }

            if (supportAfficheurTheme != null && afficheurTheme != null)
            {
                for (int i = 0; i < inFicheTechnique.listThemeAnimation.Count; i++)
                {
                    if (inFicheTechnique.listThemeAnimation[i] != null)
                    {
                        GameObject newAfficheurTheme = Instantiate(afficheurTheme, supportAfficheurTheme.transform);
                        newAfficheurTheme.SetActive(true);
                        newAfficheurTheme.GetComponent<Ca_AfficheurThemeFicheTechnique>().init(this, inFicheTechnique.listThemeAnimation[i]);
                        listAfficheurTheme.Add(newAfficheurTheme);
                    }
                }
            }

            // Accepts difficulte from 0 to Length - 1; with three icons, difficulte 3 or -1 gives
            // "-" and no sprite.
            if (0 <= inFicheTechnique.animationAutomate.difficulte && inFicheTechnique.animationAutomate.difficulte < iconeFacileAdifficile.Length)
            {
                texteDifficulte.text = AnimationAutomate.difficultePossible[inFicheTechnique.animationAutomate.difficulte];
                affichageIconeDifficulte.sprite = iconeFacileAdifficile[inFicheTechnique.animationAutomate.difficulte];
            }
            else
            {
                texteDifficulte.text = "-";
                affichageIconeDifficulte.sprite = null;
            }
        }
        else
        {
            if (ensembleTheme != null)
            {
                ensembleTheme.SetActive(false);
            }
            // Hides the parent object of the difficulty text, so the whole difficulty block
            // disappears, not just the label.
            texteDifficulte.gameObject.transform.parent.gameObject.SetActive(false);
        }

        texteDuree.text = inFicheTechnique.animationAutomate.recupHestimationTemps();

        if (boutonListeQuestion!=null)
        {
            if (inFicheTechnique.animationAutomate.recupEtat() != 12 && inFicheTechnique.animationAutomate.recupEtat() != 13)
            {
                boutonListeQuestion.SetActive(true);
            }
            else
            {
                boutonListeQuestion.SetActive(false);
            }
        }

        if (affichageDerniereUtilisation != null)
        {
            // States 12 and 13 get an empty last-use text; any other state shows the date returned
            // for this animation ID.
            if (animationAutomate.isEtat(12) || inFicheTechnique.animationAutomate.recupEtat()==13)
            {
                affichageDerniereUtilisation.text = "";
            }
            else
            {
                affichageDerniereUtilisation.text = HistoriqueUtilisation.recupereDateDerniereUtilisation(animationAutomate.ID);
            }
        }

        // Shown only when all hold: state is not 12 or 13, the session is online, the animation is
        // not both moderated and public, and idAnimationCultureGeneralAleatoire is -1. A moderated
        // but private animation keeps the button; a moderated and public one hides it.
        boutonReediter.SetActive(animationAutomate.recupEtat() != 12 &&
                                 animationAutomate.recupEtat() != 13 &&
                                 !InfoMC.sessionHorsLigne &&
                                 (!animationAutomate.estModeree || !animationAutomate.animPublic) && 
                                 animationAutomate.idAnimationCultureGeneralAleatoire==-1);

        // Old comments are cleared on every display; the loading indicator is turned on only when
        // a comment load will follow.
        if (afficheurCommentaires != null)
        {
            afficheurCommentaires.destructionCommentaireActuellementAffiche();

            if (inAffichageCommentairePrevuAlaSuite)
            {
                afficheurCommentaires.popupChargementCommentaire.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Called by the theme widgets, which receive this component in their init. In the
    /// downloaded-animations view only an information dialog opens. Otherwise, after confirmation,
    /// the tag is looked up by nomAvecMajEtAccent, or by nom when that is empty. The search runs
    /// and the panel closes only if a selectable tag matches; if none matches, nothing happens
    /// after the dialog.
    /// </summary>
    public void clicTheme(ThemeEnLigne inTheme)
    {
        if (rechercheAnimationParTheme != null)
        {
            if (EspaceAnimationHorsLigne.afficherAnimationDejaTelechargee)
            {
                Dialog.Open("Cette fonctionnalité ne fonctionne pas lorsque vous êtes dans votre espace téléchargement.", delegate { });
            }
            else
            {
                Dialog.Open("Voulez vous voir toutes les animations ayant pour thème : " + inTheme.recupNomTheme() + " ?", delegate
                {
                    string nomTag = inTheme.nomAvecMajEtAccent;
                    if (nomTag == "")
                    {
                        nomTag = inTheme.nom;
                    }

                    TagRechercheCatalogue tagChoisi = TagRechercheCatalogue.recupTagRechercheVsNom(nomTag, TagRechercheCatalogue.listTagDispoSelectionnable);
                    if (tagChoisi != null)
                    {
                        rechercheAnimationParTheme.clicChoixTag(tagChoisi);
                        ensemble.SetActive(false);
                    }
                }, "Oui", delegate { }, "Annuler");

            }
        }
    }

    /// <summary>
    /// Makes a copy of the shown animation in the creation workspace, prefixed "Copie de : ", with
    /// ID -1, the current user as editor, moderation and public flags cleared, and marked active.
    /// Theme state and the chosen form are then reset from the copy's form before the post-creation
    /// component is started with the dialog and the popup.
    /// </summary>
    public void clicReediter()
    {
        popupChargement.Open();
        InfoPCA.animationEnCoursDeCreation = fonctionGeneral.Clone(animationAutomate);
        InfoPCA.animationEnCoursDeCreation.nom = "Copie de : " + InfoPCA.animationEnCoursDeCreation.nom;
        InfoPCA.animationEnCoursDeCreation.ID = -1;
        InfoPCA.animationEnCoursDeCreation.idEditeur = Utilisateur.utilisateurActuel.ID;
        InfoPCA.animationEnCoursDeCreation.estModeree = false;
        InfoPCA.animationEnCoursDeCreation.animPublic = false;
        InfoPCA.animationEnCoursDeCreation.actif = true;

        ThemeManager.adapterThemeUtilisable(FiltrerTheme.ListToutThemeBDD);
        ThemeManager.themesUtilises.Clear();
        InfoPCA.formulaireChoisi = FormulaireJeu.recupFormulairePrecharge(InfoPCA.animationEnCoursDeCreation.idFormulaire);

        PCA_InitPostCreationAnimation PCA_InitPostCreationAnimation = gameObject.AddComponent<PCA_InitPostCreationAnimation>();
        StartCoroutine(PCA_InitPostCreationAnimation.recupDonnesFormulaireAdataptionAutomate(Dialog, popupChargement));
    }

    /// <summary>
    /// The local copy is deleted before the views are refreshed. In the downloaded-animations view
    /// the matching catalogue scene is reloaded, because its list still holds the deleted entry;
    /// otherwise each catalogue entry only refreshes its downloaded flag and the delete button is
    /// hidden.
    /// </summary>
    public void clicSupprimerAnimation()
    {
        EspaceAnimationHorsLigne.supprimerAnimationDejaTelechargee(animationAutomate.ID);
        if (scriptCatalogueEnLigne!=null)
        {
            if (EspaceAnimationHorsLigne.afficherAnimationDejaTelechargee)
            {
                SceneControllerLauncher.loadByName("Ca_Catalogue");
            }
            else
            {
                for (int iAfficheur = 0; iAfficheur < scriptCatalogueEnLigne.listAfficheurCatalogue.Count; iAfficheur++)
                {
                    scriptCatalogueEnLigne.listAfficheurCatalogue[iAfficheur].afficherFlagDejaTelecharge();
                }

                if (boutonSupprimer != null)
                {
                    boutonSupprimer.SetActive(false);
                }
            }
        }
        else if (scriptCatalogueJukeboxEnLigne!=null)
        {
            if (EspaceAnimationHorsLigne.afficherAnimationDejaTelechargee)
            {
                SceneControllerLauncher.loadByName("JB_Catalogue");
            }
            else
            {
                for (int iAfficheur = 0; iAfficheur < scriptCatalogueJukeboxEnLigne.listAfficheurCatalogue.Count; iAfficheur++)
                {
                    scriptCatalogueJukeboxEnLigne.listAfficheurCatalogue[iAfficheur].afficherFlagDejaTelecharge();
                }

                if (boutonSupprimer != null)
                {
                    boutonSupprimer.SetActive(false);
                }
            }
        }

        // Online only: the rating prompt starts for the deleted animation, and any waiting
        // download is resumed.
        if (!InfoMC.sessionHorsLigne)
        {
            if (scriptEditerNoteCommentaire != null)
            {
                StartCoroutine(scriptEditerNoteCommentaire.proposerDeMettreNoteSurSuppressionJeu(animationAutomate));
            }

            telechargementAnimation.lancerTelechargementAnimationEnAttente();
        }
    }

    /// <summary>
    /// While a moderator or group admin is editing a challenge, the button instead stores this
    /// animation's ID for that challenge and opens the challenge editor scene. State 12 or 13
    /// generates a new animation and downloads it; any other state downloads this one.
    /// </summary>
    public void clicTelechargerAnimation()
    {
        if (AccesAppli.estEnModerationOuAdminGroupement() && DW_EditionDefi.enCoursDeditionDeDefi)
        {
            DW_EditionDefi.idAnimationAajouter = animationAutomate.ID;
            SceneControllerLauncher.loadByName("DW_EditionDefi");
        }
        else
        {
            if (animationAutomate.recupEtat() == 12 || animationAutomate.recupEtat() == 13)
            {
                StartCoroutine(creationAnimationApartirCultureGeneral(animationAutomate, false));
            }
            else
            {
                telechargementAnimation.clicTelechargerAnimation(animationAutomate, Dialog);
            }
        }

    }

    /// <summary>
    /// Same routing as clicTelechargerAnimation, but ending in a launch: a generated animation is
    /// launched right after creation, and any other animation goes through lancerAnimation.
    /// </summary>
    public void clicJouerAnimationEnLigne()
    {
        if (AccesAppli.estEnModerationOuAdminGroupement() && DW_EditionDefi.enCoursDeditionDeDefi)
        {
            DW_EditionDefi.idAnimationAajouter = animationAutomate.ID;
            SceneControllerLauncher.loadByName("DW_EditionDefi");
        }
        else
        {
            if (animationAutomate.recupEtat() == 12 || animationAutomate.recupEtat() == 13)
            {
                StartCoroutine(creationAnimationApartirCultureGeneral(animationAutomate, true));
            }
            else
            {
                lancerAnimation(animationAutomate);
            }
        }

    }

    /// <summary>
    /// On refused access the expiration message is shown and the loading popup is closed as well.
    /// </summary>
    public void clicVoirLaListeDesQuestions()
    {
        if (accesAnimationOk(animationAutomate))
        {
            afficheurListeQuestion.init(animationAutomate, Dialog, popupChargement);
        }
        else
        {
            Dialog.ouvrirMessageDexpiration();
            popupChargement.ClosePanel();
        }
    }

    /// <summary>
    /// Builds a new animation in the workspace that points back to the source through
    /// idAnimationCultureGeneralAleatoire, named from the form's default game name and today's
    /// date. It takes its duration bounds (both set to the form's default time) and its difficulty
    /// from the form. Once generation and saving end, it is either launched or downloaded, and the
    /// top bar switches to the downloaded view.
    /// </summary>
    private IEnumerator creationAnimationApartirCultureGeneral(AnimationAutomate inAnimationCultureGeneral, bool inLancerDirectement)
    {
        InfoPCA.formulaireChoisi = FormulaireJeu.recupFormulairePrecharge(inAnimationCultureGeneral.idFormulaire);


        InfoPCA.animationEnCoursDeCreation = new AnimationAutomate();
        InfoPCA.animationEnCoursDeCreation.idAnimationCultureGeneralAleatoire = inAnimationCultureGeneral.ID;
        InfoPCA.animationEnCoursDeCreation.nom = InfoPCA.formulaireChoisi.nomJeuDefaut + " de culture générale du " + DateFiltre.dateAujourdhui.recupDateTexte();
        InfoPCA.animationEnCoursDeCreation.idEditeur = Utilisateur.utilisateurActuel.ID;
        InfoPCA.animationEnCoursDeCreation.idGroupement = -1;

        if (InfoPCA.formulaireChoisi != null)
        {
            InfoPCA.animationEnCoursDeCreation.idFormulaire = InfoPCA.formulaireChoisi.ID;
            InfoPCA.animationEnCoursDeCreation.dureeMin = InfoPCA.formulaireChoisi.tempsDefaut;
            InfoPCA.animationEnCoursDeCreation.dureeMax = InfoPCA.formulaireChoisi.tempsDefaut;
            InfoPCA.animationEnCoursDeCreation.difficulte = InfoPCA.formulaireChoisi.difficulteDefaut;

            PCA_AfficheurJeuPermanent.enCreationAnimationAleatoire = true;

            popupChargement.Open();
            yield return StartCoroutine(chargementCreationEnregistrementAnimation());

            if (inLancerDirectement)
            {
                lancerAnimation(InfoPCA.animationEnCoursDeCreation);
            }
            else
            {
                telechargementAnimation.clicTelechargerAnimation(InfoPCA.animationEnCoursDeCreation, Dialog);

                if (barreMenuHaut != null)
                {
                    barreMenuHaut.clicVoirAnimationsDejaTelechargees();
                }
            }
        }
        else
        {
            Dialog.Open("Impossible de charger le formulaire", delegate { });
        }
    }

    /// <summary>
    /// Runs three stages in strict order: form data adaptation, random question draw, then saving
    /// to the database. Each stage needs the workspace state left by the previous one. Each "yield
    /// return null" after opening the popup lets one frame render the popup before the next long
    /// step. New components are added on every call.
    /// </summary>
    private IEnumerator chargementCreationEnregistrementAnimation()
    {
        PCA_InitPostCreationAnimation scriptPCA_InitPostCreationAnimation = gameObject.AddComponent<PCA_InitPostCreationAnimation>();
        yield return null;
        yield return StartCoroutine(scriptPCA_InitPostCreationAnimation.recupDonnesFormulaireAdataptionAutomate(Dialog, popupChargement));


        popupChargement.Open();
        yield return null;
        yield return StartCoroutine(constructionDuJeuAleatoire());

        PCA_EnregistrementAnimation enregistrementAnimation = gameObject.AddComponent<PCA_EnregistrementAnimation>();
        popupChargement.Open();
        yield return null;
        yield return StartCoroutine(enregistrementAnimation.chargerAnimationDansBDD(Dialog, popupChargement));
    }

    /// <summary>
    /// The question pool comes from one of two sources. While DLP editing runs and the jukebox
    /// title cache is empty, the questions of the first usage type are loaded and stored in that
    /// cache, and the DLP list is derived from it if needed. Otherwise the distinct question IDs of
    /// every usage type in the sequence are gathered, in order.
    /// </summary>
    private IEnumerator constructionDuJeuAleatoire()
    {
        List<int> listIdQuestionSelectionnable = new List<int>();

        if (InfoPCA.editionDLPenCours() && QuestionEnLigne.listeTousLesTitresJukebox.Count == 0)
        {
            TypeUsage localTypeUsageDLP = TypeUsage.recupTypeUsageAvecId(InfoPCA.sequenceUtilisee.typesUsages[0], InfoPCA.listTypeUsage);
            popupChargement.Open("Chargement des "+ localTypeUsageDLP.lienQuestion.Count+" questions ");
            yield return null;
            LectureListBDD lectureListQuestion = gameObject.AddComponent<LectureListBDD>();
            yield return lectureListQuestion.lancerLecture("questions", FonctionGeneral.convertirListIntEnListString(localTypeUsageDLP.lienQuestion));
            // A read error or a failed storage of the JSON shows an error dialog and stops the
            // build before any question is drawn.
            if (lectureListQuestion.flagErreur || 
                !FonctionGeneral.tentativeEnregistrementJSONDansList<QuestionEnLigne>("Question", lectureListQuestion.recupTableauJson(), QuestionEnLigne.listeTousLesTitresJukebox, Dialog, popupChargement))
            {
                Dialog.Open("Erreur dans le chargement de question...", delegate { }, "OK");
                yield break;
            }

            if (QuestionEnLigne.listeToutesLesQuestionsDLP.Count == 0)
            {
                QuestionEnLigne.recupListQuestionDLPaPartirTitreJukebox();
            }
        }
        else
        {
            for (int iTypeUsage = 0; iTypeUsage < InfoPCA.sequenceUtilisee.typesUsages.Count; iTypeUsage++)
            {
                TypeUsage localTypeUsage = TypeUsage.recupTypeUsageAvecId(InfoPCA.sequenceUtilisee.typesUsages[iTypeUsage], InfoPCA.listTypeUsage);
                for (int iQuestion = 0; iQuestion < localTypeUsage.lienQuestion.Count; iQuestion++)
                {
                    if (!listIdQuestionSelectionnable.Contains(localTypeUsage.lienQuestion[iQuestion]))
                    {
                        listIdQuestionSelectionnable.Add(localTypeUsage.lienQuestion[iQuestion]);
                    }
                }
            }
        }

        
        
        popupChargement.Open("Création de l'animation...");
        yield return null;
        FonctionDebug.Log("Choix parmis "+listIdQuestionSelectionnable.Count+" questions");
        int randomIndex = 0;
        // One sequence copied from the chosen sequence is added, and the draw below fills only
        // listSequences[0].
        InfoPCA.animationEnCoursDeCreation.listSequences.Add(new SequenceAutomate(InfoPCA.sequenceUtilisee));
        // Draws random indexes and adds an ID only if it is not already present, until nbQuestion
        // IDs are held. With 5 candidates and nbQuestion 3, draws 2, 2, 4, 0 reject the second 2
        // and end with three IDs after four draws. The loop only ends once nbQuestion distinct
        // eligible IDs are found.
        while (InfoPCA.animationEnCoursDeCreation.listSequences[0].listQuestions.Count < InfoPCA.sequenceUtilisee.nbQuestion)
        {
            if (InfoPCA.editionDLPenCours())
            {
                randomIndex = UnityEngine.Random.Range(0, QuestionEnLigne.listeToutesLesQuestionsDLP.Count);

                if (!InfoPCA.animationEnCoursDeCreation.listSequences[0].listQuestions.Contains(QuestionEnLigne.listeToutesLesQuestionsDLP[randomIndex].ID))
                {
                    // Sound data is fetched first when the question's first part has a sound ID
                    // other than -1 with a preloaded entry. The question is then added only if
                    // recupNiveauDevinezParoles returns non-null; otherwise the draw repeats.
                    if (QuestionEnLigne.listeToutesLesQuestionsDLP[randomIndex].question[0].idDonneeSon != -1 && DonneeSon.recupDonneeSonPrecharge(QuestionEnLigne.listeToutesLesQuestionsDLP[randomIndex].question[0].idDonneeSon) != null)
                    {
                        if (recupDonnee == null)
                        {
                            recupDonnee = gameObject.AddComponent<RecupDonneeBibliotheque>();
                        }
                        yield return StartCoroutine(recupDonnee.recupDonneeSon(QuestionEnLigne.listeToutesLesQuestionsDLP[randomIndex].question[0].idDonneeSon));
                    }

                    if (QuestionEnLigne.listeToutesLesQuestionsDLP[randomIndex].recupNiveauDevinezParoles()!=null)
                    {
                        InfoPCA.animationEnCoursDeCreation.listSequences[0].listQuestions.Add(QuestionEnLigne.listeToutesLesQuestionsDLP[randomIndex].ID);
                    }
                }
            }
            else
            {
                randomIndex = UnityEngine.Random.Range(0, listIdQuestionSelectionnable.Count);

                if (!InfoPCA.animationEnCoursDeCreation.listSequences[0].listQuestions.Contains(listIdQuestionSelectionnable[randomIndex]))
                {
                    InfoPCA.animationEnCoursDeCreation.listSequences[0].listQuestions.Add(listIdQuestionSelectionnable[randomIndex]);
                }
            }
        }

        // The moderation state is set only after the draw has finished filling the sequence.
        InfoPCA.animationEnCoursDeCreation.setEtatModeration(2);
    }

    /// <summary>
    /// Access is granted if any one holds: animation access in navigation mode 1, jukebox access in
    /// navigation mode 2, animation state 8, or navigation mode 3.
    /// </summary>
    private bool accesAnimationOk(AnimationAutomate inAnimation)
    {
        return (InfoEU.espaceUtilisateur.accesAnimation && ModeApplication.isNavigation(1)) || // utilisateur avec accès animation en mode Jeu animation
               (InfoEU.espaceUtilisateur.accesJukeBox && ModeApplication.isNavigation(2)) || // utilisateur avec accès jukebox en mode Jeu DLP
               (inAnimation.recupEtat() == 8) || // on est sur une animation interne validée par la modération, on n'a pas besoin de vérifier l'accès
                ModeApplication.isNavigation(3); // mode d'admin
    }

    /// <summary>
    /// A null animation does nothing. With documents attached, a three-way dialog opens: viewing
    /// the PDF does not launch, "Lancer le jeu" continues to the connection check, and cancel does
    /// nothing.
    /// </summary>
    private void lancerAnimation(AnimationAutomate inAnimation)
    {
        if (inAnimation != null)
        {
            if (accesAnimationOk(inAnimation))
            {
                if (inAnimation.listDocuments.Count>0)
                {
                    Dialog.Open("Un document doit être imprimé avant d'utiliser l'animation.", 
                        delegate {
                            OuverturePDF.ouvrirPDFanimation(inAnimation, Dialog);
                        }, "Voir le document",
                        delegate {
                            StartCoroutine(lancerAnimationApresCheckConnexionInternet(inAnimation));
                        }, "Lancer le jeu",
                        delegate { }, "Annuler", false);
                }
                else
                {
                    StartCoroutine(lancerAnimationApresCheckConnexionInternet(inAnimation));
                }
            }
            else
            {
                Dialog.ouvrirMessageDexpiration();
                popupChargement.ClosePanel();
            }
        }
    }

    /// <summary>
    /// Refuses to launch an animation whose download is in progress, matched by ID. On a slow
    /// connection, an online session and no downloaded copy, it offers to launch anyway, download,
    /// or cancel. In every other case it launches directly. The popup is closed here only on the
    /// two dialog paths.
    /// </summary>
    private IEnumerator lancerAnimationApresCheckConnexionInternet(AnimationAutomate inAnimation)
    {
        popupChargement.Open("Vérification de la connexion Internet...");
        yield return null;
        if (TelechargementAnimation.animationEnCoursDeTelechargement != null &&
            TelechargementAnimation.animationEnCoursDeTelechargement.ID == inAnimation.ID)
        {
            Dialog.Open("L'animation que vous voulez lancer est en cours de téléchargement. Veuillez attendre ou annuler le téléchargement en cours.", delegate { });
            popupChargement.ClosePanel();
            yield break;
        }

        if (!EspaceAnimationHorsLigne.isAnimationDejaTelechargee(inAnimation.ID) &&
            !InfoMC.sessionHorsLigne &&
            CheckPing.connexionLente)
        {
            Dialog.Open("La connexion Internet est lente. Nous vous conseillons de télécharger l'animation.",
                delegate {
                    ChargementEnJeu.lancerAnimationApresVerif(inAnimation, Dialog);
                }, "Lancer quand même",
                delegate {
                    // clicTelechargerAnimation acts on the field animationAutomate, not on
                    // inAnimation.
                    clicTelechargerAnimation();
                }, "Télécharger",
                delegate { }, "Annuler", false);
            popupChargement.ClosePanel();
            yield break;
        }

         ChargementEnJeu.lancerAnimationApresVerif(inAnimation, Dialog);
    }

    /// <summary>
    /// Only hides the panel; the stored animation and sheet stay until the next init.
    /// </summary>
    public void clicRetour()
    {
        ensemble.SetActive(false);
    }
    /// <summary>
    /// Offline sessions get a message asking to connect; online, the editor opens for the animation
    /// stored by init, if one is assigned.
    /// </summary>
    public void clicCommenterNoter()
    {
        if (InfoMC.sessionHorsLigne)
        {
            Dialog.messageImpossibleHorsLigneSeConnecter();
        }
        else
        {
            if (scriptEditerNoteCommentaire!=null)
            {
                scriptEditerNoteCommentaire.init(animationAutomate);
            }
        }
    }
}
