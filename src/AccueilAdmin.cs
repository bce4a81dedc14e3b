/*
 * Runs the admin home scene of the moderation tool. Awake clears static state left by other
 * editing screens and adds the database readers. Start resets the current establishment and group,
 * starts the data load and shows button groups by role. The load tries the chain of type usages,
 * then users, then animations, up to three times. When not yet in moderation mode, it then reads
 * the sound, image and video libraries, and finally sets InfoGeneral.enModeration. Most navigation
 * buttons first check chargementEnCours, which only a fully successful chain clears; the others
 * load their scene at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class AccueilAdmin : MonoBehaviour
{

    #region variable

    /// <summary>
    /// Each reader is a LectureBDD component added in Awake, one per table.
    /// </summary>
    private LectureBDD lectureToutUtilisateur;
    private LectureBDD lectureTypeUsage;

    private LectureBDD lectureTouteAnimation;
    /// <summary>
    /// Created on the first library load and reused for the sound, image and video tables.
    /// </summary>
    private LectureBDD lectureBibliotheque;

    [Header("/////ELEMENT MODE ADMIN/////")]
    public GameObject ensembleBoutonsAdminPelradex;

    [Header("/////ELEMENT MODE DEV/////")]
    public GameObject ensembleBoutonsDev;
    [Header("/////INTERFACE/////")]
    public PopupChargement popupChargement;
    public DialogueModaleLauncher dialog;
    /// <summary>
    /// Set by an attempt when any step fails, and read by the retry loop.
    /// </summary>
    private bool erreurChargementBDD = false;
    /// <summary>
    /// Attempt counter, reset to 0 each time obtenirToutUtilisateurEtTypeUsage starts.
    /// </summary>
    private int nbTentativeLectureBDD;
    /// <summary>
    /// Its state is copied into OM_LectureNBHeureUilisation by
    /// clicChoixChargementDonneeUtilisation.
    /// </summary>
    public UnityEngine.UI.Toggle choixChargementToutesUtilisations;


    #endregion

    #region initialisation

    /// <summary>
    /// Runs before Start, so the static flags are already cleared when loading begins.
    /// </summary>
    void Awake()
    {
        //Option Globale 
        FonctionGeneral.mettreEcranEnFenetre();

        // Resets static flags of other screens, so arriving here leaves no edit, moderation mode
        // or pending registration request active.
        OM_AfficheurProblemeHorsLigne.problemeEnEdition = null;
        //INTIIALISATION DES INFOS
        BibliothequeSon.numDataBlocSurTotal = -1;
        BibliothequeSon.musiqueAttenteAnimation = false;
        BibliothequeSon.creationPisteJukeBox = false;

        OM_ChoixQuestion.listQuestionaAffichee.Clear();
        OM_ChoixQuestion.moderationQuestionEnCours = false;

        InfoOM.moderationAnimation = false;
        InfoOM.moderationQuestion = false;
        InfoOM.moderationEtablissement = false;
        InfoOM.moderationGroupement = false;
        InfoOM.moderationTheme = false;

        InfoPCA.animationEnCoursDeCreation = null;
        InfoPCA.questionEnCreation = null;

        DW_EditionDefi.enCoursDeditionDeDefi = false;

        OM_GestionInscription.demandeInscriptionEnTraitement = null;

        OM_RefonteQuestion.refonteQuestionEnCours = false;
        OM_RefonteQuestion.moderationTexteEnCours = false;

        PCA_AjoutQuestionSimplifieAvecChatGPT.resetDonnees();
        GPT_ParametrageCreationAnimation.resetDonnees();

        //chargement donnee bdd
        lectureToutUtilisateur = gameObject.AddComponent<LectureBDD>();
        // The readers must exist before Start launches the load coroutine that uses them.
        lectureTouteAnimation = gameObject.AddComponent<LectureBDD>();
        lectureTypeUsage = gameObject.AddComponent<LectureBDD>();

    }

    /// <summary>
    /// Methode démarrant la scène.
    /// </summary>
    void Start()
    {
        // Clears the current establishment, group and scene held in InfoMC.
        InfoMC.ETABLISSEMENT = null;
        InfoMC.GROUPEMENT = null;
        InfoMC.myScene = "";

        // lance la lecture de Toutes les animations, questions, thèmes, etablissements et groupements :
        StartCoroutine(obtenirToutUtilisateurEtTypeUsage());

        // Sets the admin buttons a first time; the role chain further down sets them again.
        if (AccesAppli.estAdminPelradex())
        { // si la personne peut acceder aux outils admins 
            ensembleBoutonsAdminPelradex.SetActive(true);
        }
        else
        {
            ensembleBoutonsAdminPelradex.SetActive(false);
        }
        //ON AFFICHE LE PRENOM DE LA PERSONNE CONNECTE
        dialog.Open("Bienvenue " + InfoOM.moderateurActuel.contact.recupNomTexte(), () => { });


        //verification des acces probleme
        if (AccesAppli.estDevPelradex())
        { //soit c'est un dev

            // Roles are checked from highest down, so a developer gets both button groups and an
            // admin gets only the admin group.
            ensembleBoutonsDev.SetActive(true);
            ensembleBoutonsAdminPelradex.SetActive(true);
        }
        else if (AccesAppli.estAdminPelradex())
        {//soit c'est un admin

            ensembleBoutonsDev.SetActive(false);
            ensembleBoutonsAdminPelradex.SetActive(true);
        }
        else if (AccesAppli.estModerateurPelradex())
        { //soit c'est un modérateur
            ensembleBoutonsAdminPelradex.SetActive(false);
            ensembleBoutonsDev.SetActive(false);
        }
        else
        {//il n'a aucun droit

            // A user with no role only gets this message. The admin group stays hidden from the
            // first check, and the developer group is left as the scene set it.
            dialog.Open("Vous n'avez pas accès à la modération de pelradex");

        }
    }



    /// <summary>
    /// Methode démarrant la lecture des informations de toutes les animations

    ///  
    /// </summary>
    /// <returns> Une coroutine </returns>
    /// 

    public IEnumerator obtenirToutUtilisateurEtTypeUsage()
    {
        // Makes up to three attempts. For example, failures at attempts 1 and 2 then a success at
        // 3 end the loop with erreurChargementBDD false; three failures leave it true with the
        // counter at 3.
        nbTentativeLectureBDD = 0;
        do {
            nbTentativeLectureBDD++;
            // Cleared before each attempt, so an earlier failure cannot end the loop after a later
            // success.
            erreurChargementBDD = false;

            // From the second attempt on, the popup shows the attempt number, for example "(2ième
            // tentative)".
            if (nbTentativeLectureBDD < 2)
            {
                popupChargement.Open("Chargement des utilisateurs et type usage...");
            }
            else
            {
                popupChargement.Open("Chargement des utilisateurs et type usage (" + nbTentativeLectureBDD.ToString() + "ième tentative)");
            }

            yield return StartCoroutine(tentativeObtenirToutUtilisateurEtTypeUsage());
        } while (erreurChargementBDD && nbTentativeLectureBDD < 3);

        if (erreurChargementBDD)
        {
            // "Réessayer" restarts this coroutine with the counter back at 0; the other button
            // closes the application.
            dialog.Open("Impossible de charger les utilisateurs et types d'usage", () =>
            {
                StartCoroutine(obtenirToutUtilisateurEtTypeUsage());
            }, "Réessayer", () =>
            {
                dialog.fermetureAppli();
            }, "Fermer Pelradex");
        }

        // Libraries are read only when not yet in moderation mode. Because the end of this
        // coroutine sets that mode, coming back to this scene later skips them.
        if (!InfoGeneral.enModeration)
        {
            //### 3 ) LECTURE DES BIBLIOTHEQUES ###
            /*
                3.1 ) Bibliothèque de son
                3.2 ) Bibliothèque d'image
                3.3 ) Bibliothèque de vidéo
             */
            //get prefab bibliotheque img
            if (lectureBibliotheque == null)
            {
                // Created on first need and kept for later loads.
                lectureBibliotheque = gameObject.AddComponent<LectureBDD>();
            }


            // 3.1 ) Bibliothèque de son
            popupChargement.Open("Chargement bibliothèque son...");
            // Emptied before reading, so the list holds only this load's entries.
            DonneeSon.listPreCharge.Clear();

            // Yielding a frame lets the new popup text show before the read starts.
            yield return null;
            // lance la lecture des données des sons : //
            yield return (StartCoroutine(lectureBibliotheque.lancerLecture("bibliotheque_son", false, "")));
            // converti les données des sons, en Json, en List d'objets DonneeSon et vérifie qu'il n'y a pas d'erreur :
            if (!FonctionGeneral.tentativeEnregistrementJSONDansList("DonneeSon", lectureBibliotheque.recupTableauJson(), DonneeSon.listPreCharge, dialog, popupChargement))
            {
                // If conversion fails, the list is cleared again, so it ends empty.
                DonneeSon.listPreCharge.Clear();
            }


            // 3.2 ) Bibliothèque d'image
            popupChargement.Open();
            popupChargement.Open("Chargement bibliothèque image...");
            DonneeImage.listPreCharge.Clear();

            yield return null;
            // The same reader serves all three tables, so each result is converted before the next
            // read is started on it.
            yield return (StartCoroutine(lectureBibliotheque.lancerLecture("bibliotheque_image", false, "")));
            if (!FonctionGeneral.tentativeEnregistrementJSONDansList("DonneeImage", lectureBibliotheque.recupTableauJson(), DonneeImage.listPreCharge, dialog, popupChargement))
            {
                DonneeImage.listPreCharge.Clear();
            }


            // 3.3 ) Bibliothèque de vidéo
            popupChargement.Open();
            popupChargement.Open("Chargement bibliothèque vidéo...");
            DonneeVideo.listPreCharge.Clear();

            yield return null;
            yield return (StartCoroutine(lectureBibliotheque.lancerLecture("bibliotheque_video", false, "")));
            if (!FonctionGeneral.tentativeEnregistrementJSONDansList("DonneeVideo", lectureBibliotheque.recupTableauJson(), DonneeVideo.listPreCharge, dialog, popupChargement))
            {
                DonneeVideo.listPreCharge.Clear();
            }
        }

        // Marks the session as in moderation. Later visits skip the library reads, and the invoice
        // rows show their delete buttons.
        InfoGeneral.enModeration = true;
    }


    /// <summary>
    /// Makes one attempt. Each table is read only if the previous one converted, so a failure at
    /// any step sets erreurChargementBDD and stops the chain. Only when all three succeed is
    /// chargementEnCours cleared.
    /// </summary>
    IEnumerator tentativeObtenirToutUtilisateurEtTypeUsage()
    {

        //recupere les types usages
        popupChargement.Open("Chargement type usage...");
        // The type usages are stored in InfoPCA.listTypeUsage.
        yield return StartCoroutine(lectureTypeUsage.lancerLecture("type_usage", false, ""));
        if (FonctionGeneral.tentativeEnregistrementJSONDansList("Type usage", lectureTypeUsage.recupTableauJson(), InfoPCA.listTypeUsage, dialog, popupChargement))
        {

            // lance la lecture de toutes les données des utilisateurs : //
            popupChargement.Open("Chargement utilisateur...");

            // Yielding the IEnumerator directly runs it as a nested coroutine and waits for it,
            // just as StartCoroutine does above.
            yield return (lectureToutUtilisateur.lancerLecture("utilisateur", true, ""));

            // converti les données des utilisateurs, en Json, en List d'objets Utilisateurs
            // puis enregistre la liste ds InfoGeneral et vérifie qu'il n'y a pas d'erreur :
            if (FonctionGeneral.tentativeEnregistrementJSONDansList("Utilisateur", lectureToutUtilisateur.recupTableauJson(), Utilisateur.listPreCharge, dialog, popupChargement))
            {


                // lance la lecture de toutes les données des animations : //
                popupChargement.Open("Chargement animation...");
                yield return (lectureTouteAnimation.lancerLecture("anim_automate", false, ""));
                // converti les données des animations, en Json, en List de AnimationAutomate et vérifie qu'il n'y a pas d'erreur :
                if (FonctionGeneral.tentativeEnregistrementJSONDansList("Animation", lectureTouteAnimation.recupTableauJson(), AnimationAutomate.listPreCharge, dialog, popupChargement))
                {
                    // This is the only place that unlocks the buttons guarded by
                    // verifChargementFini.
                    chargementEnCours = false;
                }
                else
                {
                    erreurChargementBDD = true;
                }
               
			}
			else
			{
                erreurChargementBDD = true;
            }
        }
        else
        {
            erreurChargementBDD = true;
        }
    }

    #endregion

    #region chargement
    /// <summary>
    /// Starts true, so guarded buttons do nothing until the first full load succeeds.
    /// </summary>
    private bool chargementEnCours = true;

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Returns true once chargementEnCours has been cleared.
    /// </summary>
    private bool verifChargementFini()
    {
        return !chargementEnCours;
    }
    #endregion

    #region Methode

    #region navigation
    public void clicChoixChargementDonneeUtilisation()
    {
        // Copies the toggle state into a static flag of OM_LectureNBHeureUilisation.
        OM_LectureNBHeureUilisation.chargerToutesLesStatsUtilisations = choixChargementToutesUtilisations.isOn;
    }


    #region question

    /// <summary>
    /// Guarded buttons ignore clicks until loading is done; after that they open the popup and load
    /// their scene.
    /// </summary>
    public void clicEditerTypeUsage()
    {
        if (verifChargementFini())
        {
            popupChargement.Open();
            SceneControllerLauncher.loadByName("OM_ChoixTypeUsage");
        }
    }


    public void clicEditerTypeAnimation()
    {
        if (verifChargementFini())
        {
            popupChargement.Open();
            SceneControllerLauncher.loadByName("OM_ChoixTypeAnimation");
        }
    }

    public void clicEditerPathologie()
    {
        if (verifChargementFini())
        {
            popupChargement.Open();
            SceneControllerLauncher.loadByName("OM_ChoixPathologie");
        }
    }

    public void clicEditerCodePromo()
    {
        if (verifChargementFini())
        {
            popupChargement.Open();
            SceneControllerLauncher.loadByName("OM_ChoixCodePromo");
        }
    }


    public void clicEditerFormulaire()
    {
        if (verifChargementFini())
        {
            popupChargement.Open();
            SceneControllerLauncher.loadByName("Ef_AccueilEditeurFormulaire");
        }
    }

    public void clicEditerModule()
    {
        if (verifChargementFini())
        {
            popupChargement.Open();
            SceneControllerLauncher.loadByName("Em_ChoixModule");
        }
    }

    public void clicGererModeFamille()
    {
        if (verifChargementFini())
        {

            // Developers choose between the general-knowledge question scene and the family-mode
            // transfer scene; everyone else goes straight to the question scene.
            if (AccesAppli.estDevPelradex())
            {//si c'est un dev -> il choisit s'il veut refondre une question avec la méthode standard ou créer une question pour famille
                dialog.Open("Vous voulez ajouter / modifier les questions de culutre générale ou transferer des questions de culuture générale vers le mode famille ?",
                    () =>
                    {
                        popupChargement.Open();
                        SceneControllerLauncher.loadByName("OM_RefonteQuestion");
                    },
                    "Question Culture G",
                    () =>
                    {
                        popupChargement.Open();
                        SceneControllerLauncher.loadByName("OM_GererPelradexFamille");
                    },
                    "Transfert mode famille",
                    () =>
                    {

                    },

                    "Annuler",
                    false);

            }
            else
            {
                popupChargement.Open();
                SceneControllerLauncher.loadByName("OM_RefonteQuestion");
            }
        }
    }

    public void clicEditerVersionGraphique()
    {
        if (verifChargementFini())
        {
            popupChargement.Open();
            SceneControllerLauncher.loadByName("Ef_ChoixVgraphique");
        }
    }

    public void clicEditerGazette()
    {
        if (verifChargementFini())
        {
            popupChargement.Open();
            SceneControllerLauncher.loadByName("Ef_ChoixGazette");
        }
    }

    public void clicModererQuestion()
    {
        if (verifChargementFini())
        {
            popupChargement.Open();
            // OM_ChoixQuestion is shared with question creation, so this flag is set before
            // loading it.
            OM_ChoixQuestion.moderationQuestionEnCours = true;
            SceneControllerLauncher.loadByName("OM_ChoixQuestion");//meme page que pour la création de question
        }
    }


    #endregion

    #region animation

    public void clicModererThemeAnimationMoment()
    {
        if (verifChargementFini())
        {
            popupChargement.Open();
            SceneControllerLauncher.loadByName("OM_ChoixThemeAnimation");
        }
    }
    #endregion

    #region Thème
    public void clicModererTheme()
    {
        if (verifChargementFini())
        {
            popupChargement.Open();
            // Sorts the static theme list alphabetically before opening the theme scene.
            FiltrerTheme.ListToutThemeBDD = ThemeEnLigne.organiserListThemeDansOrdreAlphabetique(FiltrerTheme.ListToutThemeBDD);
            SceneControllerLauncher.loadByName("OM_ChoixTheme");
        }
    }

    #endregion

    #region aodalité
    public void clicModererAnimation()
    {
        FonctionDebug.Log("clic moderer animation");
        if (verifChargementFini())
        {
            popupChargement.Open();
            OM_AfficheurProblemeHorsLigne.problemeEnEdition = null;//on met la variable comme nulle au cas ou on aurait quitté la page sans passer par le bouton retour

            // Only animation moderation stays on; the other moderation and editing flags are
            // reset.
            InfoOM.moderationAnimation = true;
            InfoOM.moderationQuestion = false;
            InfoOM.moderationEtablissement = false;
            InfoOM.moderationGroupement = false;
            InfoOM.moderationTheme = false;

            DW_EditionDefi.enCoursDeditionDeDefi = false;
            OM_GestionInscription.demandeInscriptionEnTraitement = null;

            RMM_EditionRemueMeninge.enCoursEditionRemueMeninge = false;

            SceneControllerLauncher.loadByName("OM_ChoixAnimation");
        }
    }
    public void clicNouvelleMAJ()
    {
        if (verifChargementFini())
        {
            popupChargement.Open();
            // The loading popup opens before the choice; the dialog then loads either the update
            // editor scene or the CGS scene.
            dialog.Open("Que voulez vous faire ?", () =>
            {
                SceneControllerLauncher.loadByName("MAJ_EditeurMiseAJour");

            }, "MAJ", () =>
            {
                SceneControllerLauncher.loadByName("CGS_ChoixCGS");

            }, "CGS");
        }
    }
    #endregion

    #region modalité
    public void clicModerationDefi()
    {
        if (verifChargementFini())
        {
            popupChargement.Open();
            SceneControllerLauncher.loadByName("DW_ChoixDefiPelradex");
        }
    }

    public void clicRemueMeninge()
    {
        if (verifChargementFini())
        {
            popupChargement.Open();
            SceneControllerLauncher.loadByName("RMM_choixRemueMeninge");

        }
    }

    #endregion

    /// <summary>
    /// Not guarded by verifChargementFini. Clears the establishment marked for deletion and turns
    /// on establishment moderation only.
    /// </summary>
    public void clicModererEtablissement()
    {
        popupChargement.Open();
        InfoOM.etablissementAsupprimer = null;
        InfoOM.moderationEtablissement = true;
        InfoOM.moderationGroupement = false;
        SceneControllerLauncher.loadByName("OM_ChoixEtablissement");

    }

    /// <summary>
    /// Same as clicModererEtablissement but for groups: group moderation is turned on and
    /// establishment moderation off.
    /// </summary>
    public void clicModererGroupement()
    {
        popupChargement.Open();
        InfoOM.etablissementAsupprimer = null;
        InfoOM.moderationGroupement = true;
        InfoOM.moderationEtablissement = false;
        SceneControllerLauncher.loadByName("OM_ChoixGroupement");

    }
    /// <summary>
    /// Clears both establishment and group moderation flags before opening the registration scene.
    /// </summary>
    public void clicGestionInscription()
    {
        popupChargement.Open();

        InfoOM.moderationEtablissement = false;
        InfoOM.moderationGroupement = false;

        SceneControllerLauncher.loadByName("OM_GestionInscription");
    }

    public void clicModererUtilisateur()
    {
        popupChargement.Open();

        InfoOM.moderationEtablissement = false;
        InfoOM.moderationGroupement = false;
        SceneControllerLauncher.loadByName("OM_ChoixUtilisateur");
    }

    public void clicGestionDesTickets()
    {
        popupChargement.Open();
        SceneControllerLauncher.loadByName("Ti_VoirTicketCompte");
    }
    public void clicCommunicationInApp()
    {
        popupChargement.Open();
        SceneControllerLauncher.loadByName("Co_ChoixBandeauCommunication");
    }
    /// <summary>
    /// From here on, the buttons load their scene without opening the loading popup.
    /// </summary>
    public void clicDemandeDevis()
    {
        SceneControllerLauncher.loadByName("OM_GestionDevis");
    }

    public void clicStats()
    {
        SceneControllerLauncher.loadByName("BoardStat");
    }

    public void clicSacem()
    {
        SceneControllerLauncher.loadByName("OM_BoardSACEM");
    }
    public void clicAnimationHL()
    {
        SceneControllerLauncher.loadByName("OM_StatAnimHL");
    }
    public void clicBibliothequeSon()
    {
        SceneControllerLauncher.loadByName("OM_BibliothequeSons");
    }
    public void clicBibliothequeVideo()
    {
        SceneControllerLauncher.loadByName("OM_BibliothequeVideo");
    }
    public void clicBibliothequeImage()
    {
        SceneControllerLauncher.loadByName("OM_BibliothequeImage");
    }
    public void clicStructureCatalogueJukebox()
    {
        SceneControllerLauncher.loadByName("OM_ModifStructureCatalogueJukebox");
    }
    public void clicChatGPT()
    {
        SceneControllerLauncher.loadByName("GPT_ListeProjetCreationAnimation");
    }
    public void clicStatNoteAnimation()
    {
        SceneControllerLauncher.loadByName("BoardStatNoteAnimation");
    }
    #endregion
    #endregion
}
