/*
 * Loads the modules, module icons and forms that the catalogue depends on, then starts the
 * catalogue and later gives it the ordered list of animations to show. Start runs init unless an
 * offline or general-culture display flag is set. init chains three stages, each retried up to
 * three times through a shared error flag, and ends in afficherFiltrePuisCatalogue, which sets the
 * header widgets and calls Ca_Catalogue.affichageDuCatalogue. Every reader skips its query when
 * its static list is already filled. recupListAnimationFiltrees is called back by the catalogue
 * and returns animations sorted newest first, with most inaccessible ones moved to the end.
 */
using System.Collections;
using UnityEngine;

public class Ca_FiltreCatalogue : MonoBehaviour
{
    /// <summary>
    /// Shown only outside history mode.
    /// </summary>
    public GameObject boutonReinit;
    /// <summary>
    /// Shown only in history mode.
    /// </summary>
    public GameObject labelVosCreations;

    public Ca_Catalogue catalogue = null;

    public ABO_ensembleImageModule scriptRecupImageModule = null;

    public PopupChargement popupChargement;

    // pour des requete à la bdd
    // pour recupérer nom module
    private LectureBDD lireEnsembleModule;
    private LectureBDD lireEnsembleFormulaire;
    private LectureBDD lireEnsembleTypeAnimation;
    /// <summary>
    /// After each awaited download, spriteRecuperee holds the result and is read right away.
    /// </summary>
    private ChargementImage localChargementImage = null;

    public DialogueModaleLauncher dialog;

    /// <summary>
    /// Set by the tentativeLecture coroutines and read by the retry loops in init.
    /// </summary>
    private bool erreurChargementBDD = false;
    private int nbTentativeLectureBDD;
    public bool filtreEnCours = false;

    /// <summary>
    /// Static, so the value written by Ca_Catalogue on each load is visible without a reference to
    /// this instance.
    /// </summary>
    public static bool filtreAnimationGroupementPossible = false;

    private int idModuleChoisi = -1;
    private int idTypeAnimChoisi = -1;
    private bool choixEditeurEnCours = true;

    /// <summary>
    /// Each reader gets its own LectureBDD component, so one query's result is not overwritten by
    /// another.
    /// </summary>
    void Awake()
    {
        // creation des variables de lectures
        lireEnsembleModule = gameObject.AddComponent<LectureBDD>();
        lireEnsembleFormulaire = gameObject.AddComponent<LectureBDD>();
        lireEnsembleTypeAnimation = gameObject.AddComponent<LectureBDD>();
        localChargementImage = gameObject.AddComponent<ChargementImage>();


    }

    // Use this for initialization
    void Start()
    {
        // When either offline or general-culture display is requested, nothing is loaded and the
        // catalogue is not started from here.
        if (!EspaceAnimationHorsLigne.afficherAnimationDejaTelechargee && !AffichageEspaceCultureGenerale.afficherAnimationCultureGenerale)
        {
            catalogue.popupChargement.Open("Chargement en cours...");
            StartCoroutine(init());
        }

    }
    public IEnumerator init()
    {
        // Waits one frame so the popup opened in Start is drawn first.
        yield return null;
        nbTentativeLectureBDD = 0;
        // Up to three module attempts. If all fail, the dialog below offers a retry that restarts
        // init from the beginning.
        do
        {
            nbTentativeLectureBDD++;
            erreurChargementBDD = false;
            if (nbTentativeLectureBDD < 2)
            {
                popupChargement.Open("Chargement des modules...");
            }
            else
            {
                popupChargement.Open("Chargement des modules (" + nbTentativeLectureBDD.ToString() + "ième tentative)");
            }
            yield return StartCoroutine(tentativeLectureModule());
        }
        while (erreurChargementBDD && nbTentativeLectureBDD < 3);
        if (erreurChargementBDD)
        {
            dialog.Open("Impossible de charger les modules",
                    () =>
                    {
                        StartCoroutine(init());
                    },
                    "Réessayer",
                    () =>
                    {
                        dialog.fermetureAppli();
                    },
                    "Fermer Pelradex");
        }
        else
        {
            // Icon stage, which runs only after the modules have loaded.
            yield return null;
            nbTentativeLectureBDD = 0;
            do
            {
                nbTentativeLectureBDD++;
                erreurChargementBDD = false;
                if (nbTentativeLectureBDD < 2)
                {
                    popupChargement.Open("Chargement des images modules...");
                }
                else
                {
                    popupChargement.Open("Chargement des images modules (" + nbTentativeLectureBDD.ToString() + "ième tentative)");
                }
                // on recupere les images poour les modules
                scriptRecupImageModule.recuperationImageModule();

                // si une image n'est pas déjà presente dans les piecjointe local, on l'ajoute
                for (int i = 0; i < ModuleJeu.listPreCharge.Count; i++)
                {
                    // Only icons missing from PieceJointeLocal are fetched.
                    if (PieceJointeLocal.recupImageAvecNom(ModuleJeu.listPreCharge[i].lienIcone) == null)
                    {
                        Sprite tempSprite = null;
                        if (!PlateformeUtilise.isWebGL())
                        {
                            // On platforms other than WebGL, the Resources folder is tried first
                            // with the file name minus its extension, so "icons/quiz.png" becomes
                            // "ImageModule/quiz".
                            tempSprite = Resources.Load<Sprite>("ImageModule/" + System.IO.Path.GetFileNameWithoutExtension(ModuleJeu.listPreCharge[i].lienIcone));
                        }


                        // alors soit chargement depuis ressources n'a pas fonctionné, soit on est sur un navigateur
                        if (tempSprite == null)
                        {
                            // Download fallback, used on WebGL or when no resource exists. The
                            // sprite is stored only when the download produced one, with the flag
                            // true here and false for resource sprites.
                            yield return StartCoroutine(localChargementImage.chargementImageEnLigne("upload/Image/Formulaire/", ModuleJeu.listPreCharge[i].lienIcone, null, null));
                            if (localChargementImage.spriteRecuperee != null)
                            {
                                PieceJointeLocal.ajouterPieceJointe(ModuleJeu.listPreCharge[i].lienIcone, localChargementImage.spriteRecuperee, true);
                            }

                        }
                        else // on est sur une plateforme différente de setup, alors, on utilise la ressource
                        {
                            PieceJointeLocal.ajouterPieceJointe(ModuleJeu.listPreCharge[i].lienIcone, tempSprite, false);
                        }
                    }
                }
            }
            while (erreurChargementBDD && nbTentativeLectureBDD < 3);

            if (erreurChargementBDD)
            {
                dialog.Open("Impossible de charger les modules",
                    () =>
                    {
                        StartCoroutine(init());
                    },
                    "Réessayer",
                    () =>
                    {
                        dialog.fermetureAppli();
                    },
                    "Fermer Pelradex");
            }
            else
            {
                // Form stage. Unlike the module stages, when all three attempts fail no dialog
                // opens and the catalogue is shown anyway.
                nbTentativeLectureBDD = 0;
                do
                {
                    nbTentativeLectureBDD++;
                    erreurChargementBDD = false;
                    if (nbTentativeLectureBDD < 2)
                    {
                        popupChargement.Open("Chargement des formulaires...");
                    }
                    else
                    {
                        popupChargement.Open("Chargement des formulaires (" + nbTentativeLectureBDD.ToString() + "ième tentative)");
                    }
                    yield return StartCoroutine(tentativeLectureFormulaire());
                }
                while (erreurChargementBDD && nbTentativeLectureBDD < 3);
                afficherFiltrePuisCatalogue();
            }

        }
    }

    /// <summary>
    /// Queries only when the module cache is empty, so the establishment filter below applies to
    /// fresh loads only.
    /// </summary>
    IEnumerator tentativeLectureModule()
    {
        if (ModuleJeu.listPreCharge.Count == 0)
        {
            yield return StartCoroutine(lireEnsembleModule.lancerLecture("module_jeu", false, ""));
            if (!FonctionGeneral.tentativeEnregistrementJSONDansList<ModuleJeu>("Module", lireEnsembleModule.recupTableauJson(), ModuleJeu.listPreCharge, dialog, popupChargement))
            {
                erreurChargementBDD = true;
            }
            else
            {
                // il faut eliminer les module ehpad en residence service et vis-à-vis (idEtablissementUtilisant)
                for (int i = 0; i < ModuleJeu.listPreCharge.Count; i++)
                {
                    if (Etablissement.etablissementActuel != null)
                    {
                        // A module is dropped in an EHPAD when pourEhpad is false, and in a
                        // service residence when pourResidenceService is false. Without a current
                        // establishment all modules stay.
                        if (Etablissement.etablissementActuel.typeEtablissement == (int)Etablissement.typeEtablissementEnum.typeEhpad && !ModuleJeu.listPreCharge[i].pourEhpad ||
                                Etablissement.etablissementActuel.typeEtablissement == (int)Etablissement.typeEtablissementEnum.typeResidenceService && !ModuleJeu.listPreCharge[i].pourResidenceService)
                        {
                            ModuleJeu.listPreCharge.RemoveAt(i);
                            // After RemoveAt the next module shifts into slot i; stepping back
                            // makes i++ revisit that slot instead of skipping it.
                            i--;
                        }
                    }

                }
            }
        }
    }

    /// <summary>
    /// Same pattern as the module read, for animation types; a failed parse sets the shared error
    /// flag.
    /// </summary>
    IEnumerator tentativeLectureTypeAnimation()
    {
        if (TypeAnimation.listPreCharge.Count == 0)
        {
            yield return StartCoroutine(lireEnsembleTypeAnimation.lancerLecture("type_animation", false, ""));
            if (!FonctionGeneral.tentativeEnregistrementJSONDansList<TypeAnimation>("TypeAnimation", lireEnsembleTypeAnimation.recupTableauJson(), TypeAnimation.listPreCharge, dialog, popupChargement))
            {
                erreurChargementBDD = true;
            }
        }
    }

    /// <summary>
    /// Queries forms only when their cache is empty; a failed parse sets the shared error flag for
    /// the form loop in init.
    /// </summary>
    IEnumerator tentativeLectureFormulaire()
    {
        if (FormulaireJeu.listPreCharge.Count == 0)
        {
            yield return StartCoroutine(lireEnsembleFormulaire.lancerLecture("formulaire_jeu", false, ""));
            if (!FonctionGeneral.tentativeEnregistrementJSONDansList<FormulaireJeu>("Formulaire", lireEnsembleFormulaire.recupTableauJson(), FormulaireJeu.listPreCharge, dialog, popupChargement))
            {
                erreurChargementBDD = true;
            }
        }
    }

    /// <summary>
    /// Last step of init: the header widgets are set for the current mode before the catalogue load
    /// starts.
    /// </summary>
    void afficherFiltrePuisCatalogue()
    {
        if (InfoCA.dansHistorique)
        {
            boutonReinit.SetActive(false);
            labelVosCreations.SetActive(true);
        }
        else
        {
            boutonReinit.SetActive(true);
            labelVosCreations.SetActive(false);
        }
        choixEditeurEnCours = false;
        catalogue.affichageDuCatalogue();
    }

    void Update()
    {
    }

    /// <summary>
    /// In history mode the source is every precharged animation except those with idFormulaire 29.
    /// Otherwise it is the themed list for the currently chosen tag. Both are sorted newest first
    /// and then reordered by mettreAnimationAccessiblePremier.
    /// </summary>
    public System.Collections.Generic.List<AnimationAutomate> recupListAnimationFiltrees()
    {
        System.Collections.Generic.List<AnimationAutomate> returnList;
        if (InfoCA.dansHistorique)
        {
            returnList = new System.Collections.Generic.List<AnimationAutomate>();
            for (int i = 0; i < AnimationAutomate.listPreCharge.Count; i++)
            {
                // on ne rajoute pas les test image
                if (AnimationAutomate.listPreCharge[i].idFormulaire != 29)
                {
                    returnList.Add(AnimationAutomate.listPreCharge[i]);
                }
            }
        }
        else
        {
            returnList = AnimationAvecTheme.recupListAnimationVsTagRecherche(Ca_RechercheAnimationParTheme.tagActuellementChoisi);
        }
        FonctionDebug.Log("Nombre animation apres maj tag recherche : " + returnList.Count);

        // on met les animations accessibles en premier, en gardant au plus deux animations non accessibles a leur place
        AnimationAutomate.classerPlusAuMoinsRecent(returnList);
        mettreAnimationAccessiblePremier(returnList);
        filtreEnCours = false;
        return returnList;
    }

    /// <summary>
    /// Collects the animations inaccessible at the user's level, in list order. When at least one
    /// accessible animation exists, the third and later inaccessible ones are moved to the end,
    /// keeping their order. Example: [A, x1, B, x2, x3, C, x4] becomes [A, x1, B, x2, C, x3, x4].
    /// When none is accessible, nothing moves.
    /// </summary>
    void mettreAnimationAccessiblePremier(System.Collections.Generic.List<AnimationAutomate> inListAnimation)
    {
        System.Collections.Generic.List<AnimationAutomate> inListAnimationAMettreAPremier = new System.Collections.Generic.List<AnimationAutomate>();
        for (int i = 0; i < inListAnimation.Count; i++)
        {
            if (!inListAnimation[i].isAccessible(InfoEU.espaceUtilisateur.niveauUtilisateur))
            {
                inListAnimationAMettreAPremier.Add(inListAnimation[i]);
            }
        }
        if (inListAnimationAMettreAPremier.Count != inListAnimation.Count)
        {
            for (int i = 2; i < inListAnimationAMettreAPremier.Count; i++)
            {
                inListAnimation.Remove(inListAnimationAMettreAPremier[i]);
                inListAnimation.Add(inListAnimationAMettreAPremier[i]);

            }
        }
    }
}
