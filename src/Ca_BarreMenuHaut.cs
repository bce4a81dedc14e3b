/*
 * Drives the catalogue's top bar. Awake highlights one tab from two static flags, with the
 * downloaded view taking precedence over culture générale and thematic as the default. The click
 * handlers change those flags before loading a catalogue scene (the jukebox one in navigation mode
 * 2), so the next scene's Awake sees the new choice. Creation builds a new AnimationAutomate in
 * InfoPCA. In jukebox mode it then loads the themes and form 29 before opening the playlist scene;
 * otherwise it opens the project scene. Offline sessions and moderation or group-admin access are
 * stopped with a dialog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Ca_BarreMenuHaut : MonoBehaviour
{
    public PopupChargement popupChargement;
    public DialogueModaleLauncher dialog;
    public GameObject flagAnimationsThematiques;
    public GameObject flagAnimationsCultureGenerale;
    public GameObject flagAnimationsDejaTelechargees;
    public GameObject deuxiemeFlagAnimationsThematiques;
    public GameObject deuxiemeFlagAnimationsCultureGenerale;
    public GameObject deuxiemeFlagAnimationsDejaTelechargees;

    void Awake()
    {
        // The downloaded view is tested first, so it wins when both static flags are set.
        if (EspaceAnimationHorsLigne.afficherAnimationDejaTelechargee)
        {
            flagAnimationsThematiques.SetActive(false);
            // The culture générale flag and every second-row flag are optional and checked for
            // null. The thematic and downloaded first-row flags must be assigned.
            if (flagAnimationsCultureGenerale != null)
            {
                flagAnimationsCultureGenerale.SetActive(false);
            }
            flagAnimationsDejaTelechargees.SetActive(true);


            if (deuxiemeFlagAnimationsThematiques != null)
            {
                deuxiemeFlagAnimationsThematiques.SetActive(false);
            }
            if (deuxiemeFlagAnimationsCultureGenerale != null)
            {
                deuxiemeFlagAnimationsCultureGenerale.SetActive(false);
            }
            if (deuxiemeFlagAnimationsDejaTelechargees != null)
            {
                deuxiemeFlagAnimationsDejaTelechargees.SetActive(true);
            }
        }
        else if (AffichageEspaceCultureGenerale.afficherAnimationCultureGenerale == true)
        {
            flagAnimationsThematiques.SetActive(false);
            if (flagAnimationsCultureGenerale != null)
            {
                flagAnimationsCultureGenerale.SetActive(true);
            }
            flagAnimationsDejaTelechargees.SetActive(false);


            if (deuxiemeFlagAnimationsThematiques != null)
            {
                deuxiemeFlagAnimationsThematiques.SetActive(false);
            }
            if (deuxiemeFlagAnimationsCultureGenerale != null)
            {
                deuxiemeFlagAnimationsCultureGenerale.SetActive(true);
            }
            if (deuxiemeFlagAnimationsDejaTelechargees != null)
            {
                deuxiemeFlagAnimationsDejaTelechargees.SetActive(false);
            }
        }
        else
        {
            // With neither flag set, the thematic catalogue is the active tab.
            flagAnimationsThematiques.SetActive(true);
            if (flagAnimationsCultureGenerale != null)
            {
                flagAnimationsCultureGenerale.SetActive(false);
            }
            flagAnimationsDejaTelechargees.SetActive(false);


            if (deuxiemeFlagAnimationsThematiques != null)
            {
                deuxiemeFlagAnimationsThematiques.SetActive(true);
            }
            if (deuxiemeFlagAnimationsCultureGenerale != null)
            {
                deuxiemeFlagAnimationsCultureGenerale.SetActive(false);
            }
            if (deuxiemeFlagAnimationsDejaTelechargees != null)
            {
                deuxiemeFlagAnimationsDejaTelechargees.SetActive(false);
            }
        }
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public void clicVoirLesAnimationsThematiques()
    {
        if (InfoMC.sessionHorsLigne)
        {
            dialog.messageImpossibleHorsLigneSeConnecter();
        }
        else
        {
            // Both view flags are cleared so that the catalogue scene opens in thematic mode. Only
            // this handler also clears InfoCA.dansHistorique.
            EspaceAnimationHorsLigne.afficherAnimationDejaTelechargee = false;
            AffichageEspaceCultureGenerale.afficherAnimationCultureGenerale = false;
            InfoCA.dansHistorique = false;
            // Navigation mode 2 uses the jukebox catalogue scene instead of the general one.
            if (ModeApplication.isNavigation(2))
            {
                SceneControllerLauncher.loadByName("JB_Catalogue");
            }
            else
            {
                // Catalogue generale animations auto
                SceneControllerLauncher.loadByName("Ca_Catalogue");
            }
        }
    }

    public void clicVoirLesAnimationsCultureGenerale()
    {
        if (InfoMC.sessionHorsLigne)
        {
            dialog.messageImpossibleHorsLigneSeConnecter();
        }
        else
        {
            // This flag also makes Ca_AfficheurJeu hide every banner on the tiles.
            AffichageEspaceCultureGenerale.afficherAnimationCultureGenerale = true;
            EspaceAnimationHorsLigne.afficherAnimationDejaTelechargee = false;
            if (ModeApplication.isNavigation(2))
            {
                SceneControllerLauncher.loadByName("JB_Catalogue");
            }
            else
            {
                // Catalogue generale animations auto
                SceneControllerLauncher.loadByName("Ca_Catalogue");
            }
        }
    }

    public void clicVoirAnimationsDejaTelechargees()
    {
        EspaceAnimationHorsLigne.voirLesAnimationsDejaTelechargees();
    }

    public void clicCreer()
    {
        // Vous avez droit a un accès en mode modération uniquement et on vous empêche de créer un scénario ou de lancer des statistiques
        if (AccesAppli.estEnModerationOuAdminGroupement())
        {
            dialog.Open("Impossible, vous devez choisir une animation...", () => { }, "OK");
        }
        else if (InfoMC.sessionHorsLigne)
        {
            dialog.messageImpossibleHorsLigneSeConnecter();
        }
        else
        {
            // demandeConfirmationSiCondition is given whether any download is running, the warning
            // text and lancerCreation as the action to run.
            dialog.demandeConfirmationSiCondition(TelechargementAnimation.isTelechargementEnCours(), "Le ou les téléchargements en cours vont être suspendus.", () => lancerCreation());
        }
    }

    void lancerCreation()
    {
        // The new animation belongs to the current user. It is tied to the current group only when
        // that group has exclusive contents; otherwise idGroupement is -1, which Ca_AfficheurJeu
        // reads as no group.
        InfoPCA.animationEnCoursDeCreation = new AnimationAutomate();
        InfoPCA.animationEnCoursDeCreation.idEditeur = Utilisateur.utilisateurActuel.ID;


        // Ajout pour lier l'animation au groupement dès sa création
        if (Groupement.groupementActuel != null && Groupement.groupementActuel.exclusiviteContenus == true)
        {
            InfoPCA.animationEnCoursDeCreation.idGroupement = Groupement.groupementActuel.ID;
        }
        else
        {
            InfoPCA.animationEnCoursDeCreation.idGroupement = -1;
        }
        // Fin Ajout pour lier l'animation au groupement dès sa création


        // Jukebox
        if (ModeApplication.isNavigation(2))
        {
            // Jukebox creation requires jukebox access; without it the expiry message is shown.
            if(InfoEU.espaceUtilisateur.accesJukeBox)
            {
                StartCoroutine(lancerCreationPlaylistJukeBox());
            }
            else
            {
                dialog.ouvrirMessageDexpiration();
            }
        }
        // Auto
        else
        {
            SceneControllerLauncher.loadByNameSiEnLigne("PCA_EspaceProjet", dialog);
        }
    }

    // Récup thèmes, création du player jukebox et chargement scène
    IEnumerator lancerCreationPlaylistJukeBox()
    {
        // Yielding one frame lets the popup appear before the theme download starts.
        popupChargement.Open();
        yield return null;

        // Télécharge la liste des thèmes avant d'enchaîner la création des player jukebox. On a besoin des ID des thèmes
        LectureBDD lireToutTheme = gameObject.AddComponent<LectureBDD>();
        // Reads the "themes" table into FiltrerTheme.ListToutThemeBDD, which is needed for the
        // theme IDs.
        yield return lireToutTheme.lancerLecture("themes", false, "");
        if (FonctionGeneral.tentativeEnregistrementJSONDansList<ThemeEnLigne>("Thème", lireToutTheme.recupTableauJson(), FiltrerTheme.ListToutThemeBDD, dialog, popupChargement))
        {
            // Dans la moderation pour optimizer l'affichage on colle son id a son nom dans les Textes, ce qui nous empeche de check ensuite le theme correct
            if (InfoGeneral.enModeration == false)
            {
                for (int q = 0; q < FiltrerTheme.ListToutThemeBDD.Count; q++)
                {
                    if (FiltrerTheme.ListToutThemeBDD[q] != null)
                    {
                        FiltrerTheme.ListToutThemeBDD[q].nom = FiltrerTheme.recuperationVersionEpureeTheme(FiltrerTheme.ListToutThemeBDD[q].nom);
                    }
                }
            }
        }
        else
        {
            popupChargement.ClosePanel();
            dialog.Open("Problème de chargement des thèmes...", () => { }, "OK");
            // On failure the popup is closed and creation stops before any form is assigned.
            yield break;
        }

        // Choix d'office du formulaire jukebox
        InfoPCA.animationEnCoursDeCreation.idFormulaire = 29;
        // Form 29 is the fixed jukebox form, and it must be preloaded because its nomJeuDefaut
        // names the new animation.
        InfoPCA.formulaireChoisi = FormulaireJeu.recupFormulairePrecharge(29);
        InfoPCA.animationEnCoursDeCreation.nom = InfoPCA.formulaireChoisi.nomJeuDefaut;

        // Récup adaptation automate des formulaires
        PCA_InitPostCreationAnimation postCreationAnimation = gameObject.AddComponent<PCA_InitPostCreationAnimation>() as PCA_InitPostCreationAnimation;
        yield return StartCoroutine(postCreationAnimation.recupDonnesFormulaireAdataptionAutomate(dialog, popupChargement));

        // Chargement scene
        popupChargement.Open();
        // The popup is reopened and one frame yielded so it is drawn before the scene load.
        yield return null;
        SceneControllerLauncher.loadByNameSiEnLigne("JB_CreationPlayList", dialog);
    }

    public void clicMaisonAccueil()
    {
        // Same moderation block as clicCreer. Here the warning says running downloads will be
        // cancelled before the home scene loads.
        if (AccesAppli.estEnModerationOuAdminGroupement())
        {
            dialog.Open("Impossible, vous devez choisir une animation...", () => { }, "OK");
        }
        else
        {
            dialog.demandeConfirmationSiCondition(TelechargementAnimation.isTelechargementEnCours(), "Le ou les téléchargements en cours vont être annulés.",
            () =>
            SceneControllerLauncher.loadByName("ABO_AccueilBoiteOutil")
            );
        }
    }

}
