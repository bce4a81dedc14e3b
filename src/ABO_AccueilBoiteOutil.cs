/*
 * Sets up the toolbox home screen. Awake resets static flags and preloaded lists left by other
 * scenes, then Start runs the init coroutine. Init loads group, messaging, usage, challenge,
 * brain-teaser and communication data from the database, or reads files on disk in an offline
 * session. Most of this data lives in static members of other classes, so it survives scene
 * changes; premierChargementDejaFait and the emptiness checks on those lists keep later visits
 * from reading it again. Once the data is in, init configures each tool tile, sizes the tile grid
 * to the visible buttons and hands off to the planning, sponsorship and renewal components.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ABO_AccueilBoiteOutil : MonoBehaviour
{
    /// <summary>
    /// Tool tiles, addressed by the INDEX constants below. Init also counts every active entry of
    /// this array to size the grid, so a tile added here takes part in the layout even without a
    /// constant.
    /// </summary>
    public GameObject[] afficheurOutil;

    private const int INDEX_AFFICHEUR_OUTIL_ANIMATION = 0;
    private const int INDEX_AFFICHEUR_OUTIL_JUKEBOX = 1;
    private const int INDEX_AFFICHEUR_OUTIL_REMUE_MENINGE = 2;
    private const int INDEX_AFFICHEUR_OUTIL_GAZETTE = 3;
    private const int INDEX_AFFICHEUR_OUTIL_MODE_RESIDENT = 4;
    public GameObject bandeauNouveauteRemueMeninge;
    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;
    public GameObject notificationMessageNonLu;
    public Text nbrMessageNonLu;
    public GameObject boutonModerationGroupement;
    public Text nomDuGroupement;
    public Image imageDuGroupement;
    public ABO_AfficheurDefi afficheurDefi;
    public ABO_BandeauCommunication bandeauCommunication;
    public ABO_AffichagePlanning3mois planning3mois;
    public RectTransform rectTransformOutils;
    public GridLayoutGroup gridLayoutGroupOutils;
    public ABO_OperationHistorique operationHistorique;
    public ABO_Renouvellement renouvellement;
    public ABO_Parrainage scriptParrainage;
    public Text textStatusConnexion;
    private LectureListBDD lireGroupement;
    private LectureListBDD lireListEtablissement;
    private LectureBDD lectureBDD;
    private ChargementImage scriptChargementImage;
    /// <summary>
    /// Static, so it stays true across returns to this scene for the rest of the app run. It is set
    /// only at the end of init's online branch; after that, the messaging, usage and challenge
    /// reads are skipped.
    /// </summary>
    public static bool premierChargementDejaFait = false;

    private void Awake()
    {
        // These preload lists are static and outlive the previous scene; clearing them here makes
        // the next scene that needs them read them again.
        FormulaireJeu.listPreCharge.Clear();
        ModuleJeu.listPreCharge.Clear();
        VersionGraphique.listPreCharge.Clear();
        TypeUsage.listPrecharge.Clear();
        notificationMessageNonLu.SetActive(false);

        // The test flags are static too, so a game left in test mode by an earlier scene runs
        // normally when opened from here.
        QuestionMotsCaches.enTest = false;
        QuestionCasseTeteChiffre.enTest = false;
        Sudoku.enTest = false;


        JB_NewCatalogue.enTest = false;

        PCA_AjoutQuestionSimplifieAvecChatGPT.resetDonnees();
        ReponseDonnee.resetTempData();

        // Only non-WebGL builds look for the offline brain-teaser file. When an offline brain
        // teaser is known, its tile is shown without the novelty banner; init may switch that
        // banner on later if a different one is found online.
        if (!PlateformeUtilise.isWebGL())
        {
            if (File.Exists(InfoGeneral.repertoireLauncher + "/repertoireRemueMenigne/remueMeningeHorsLigne.txt"))
            {
                RemueMeninge.recupRemueMeningeHorsLigne();
            }

            // Also true when the offline brain teaser was loaded on an earlier visit, since
            // remueMeningeHorsLigne is static and is checked even when the file is absent.
            if (RemueMeninge.remueMeningeHorsLigne.ID != -1)
            {
                afficheurOutil[INDEX_AFFICHEUR_OUTIL_REMUE_MENINGE].SetActive(true);
                bandeauNouveauteRemueMeninge.SetActive(false);
            }
        }
        else
        {//webGL pas de remue méninge hors ligne
            afficheurOutil[INDEX_AFFICHEUR_OUTIL_REMUE_MENINGE].SetActive(true);
            bandeauNouveauteRemueMeninge.SetActive(false);
        }


        DW_EspaceAnimation.enCoursDutilisation = false;
        PCA_AfficheurJeuPermanent.enCreationAnimationAleatoire = false;
        InfoRM.remueMeningeEnCours = false;
        AffichageEspaceCultureGenerale.afficherAnimationCultureGenerale = false;
        boutonModerationGroupement.SetActive(false);
        // This popup stays up through the whole of init, which closes it at its very end.
        popupChargement.Open();
        nomDuGroupement.text = "";

        EspaceAnimationHorsLigne.listAnimationDejaTelechargee.Clear();
        TelechargementAnimation.effacerToutesDemandesDeTelechargement();
        ChargementEnJeu.utilisationAnimation = null;

        //par défaut ce n'est pas ce qu'on veut afficher
        if (!InfoMC.sessionHorsLigne)
            EspaceAnimationHorsLigne.afficherAnimationDejaTelechargee = false;
    }
    // Start is called before the first frame update
    void Start()
    {
        InfoCA.dansHistorique = false;
        // Init runs as a coroutine because it waits on several database reads; everything set in
        // Awake, including the open popup, is in place before it starts.
        StartCoroutine(init());
    }

    // Update is called once per frame
    void Update()
    {
    }

    IEnumerator notificationMessagerie()
    {

        LectureListTicketBDD lectureTicket = this.gameObject.AddComponent<LectureListTicketBDD>();
        yield return null;//attente awake pour init
        // With no current establishment the tickets are read by the user's ID, otherwise by the
        // establishment's ID.
        if (Etablissement.etablissementActuel == null)
        {
            yield return StartCoroutine(lectureTicket.lancerLecture("tickets", Utilisateur.utilisateurActuel.ID, -1, -1, -1, -1, -1, ModeSuppressionTicket.NonSupprime));
        }
        else
        {
            yield return StartCoroutine(lectureTicket.lancerLecture("tickets", -1, Etablissement.etablissementActuel.ID, -1, -1, -1, -1, ModeSuppressionTicket.NonSupprime));
        }

        try
        {
            // A ticket counts as unread only when it is not null, has a list of users who have not
            // read it, is not flagged privePelradex, and that list holds the current user's ID.
            // For example, three tickets where one is private and one lists only another user give
            // a badge of 1.
            List<Ticket> listTicket = FonctionGeneral.recupListObjetApartirJson<Ticket>(lectureTicket.recupTableauJson());
            int nonLu = 0;
            for (int cpt = 0; cpt < listTicket.Count; cpt++)
            {
                if (listTicket[cpt] != null)
                {
                    if (listTicket[cpt].listUtilisateurPasLu != null)
                    {
                        if (listTicket[cpt].privePelradex == false)
                        {
                            if (listTicket[cpt].listUtilisateurPasLu.Contains(Utilisateur.utilisateurActuel.ID))
                                nonLu++;
                        }
                    }
                }
            }
            // Zero hides the badge instead of showing 0.
            if (nonLu > 0)
            {
                notificationMessageNonLu.SetActive(true);
                nbrMessageNonLu.text = nonLu.ToString();
            }
            else
                notificationMessageNonLu.SetActive(false);
        }
        catch (Exception ex)//impossible de metre un listTicket.Count == 0 car quand on supprime le yield break ne passe plus dans le try				
        {
            // A failed read or parse hides the badge and shows an error; the coroutine still ends
            // normally, so init carries on.
            notificationMessageNonLu.SetActive(false);
            dialog.Open("Problème dans le chargement des tickets.", ()=> {});
        }
    }

    void afficheOutil()
    {
        // Each tile gets a display name and the first scene it opens, plus the shared dialog and
        // loading popup. The animation, jukebox and brain-teaser tiles are set up in every
        // session.
        OutilPelradex animation = new OutilPelradex();
        animation.nom = "Les animations de Pelradex";
        animation.nomPremiereSceneOutil = "Ca_Catalogue";
        afficheurOutil[INDEX_AFFICHEUR_OUTIL_ANIMATION].GetComponent<ABO_AfficheurOutil>().init(animation, dialog, popupChargement);

        OutilPelradex jukebox = new OutilPelradex();
        jukebox.nom = "Le jukebox de Pelradex";
        jukebox.nomPremiereSceneOutil = "JB_NewCatalogue";
        afficheurOutil[INDEX_AFFICHEUR_OUTIL_JUKEBOX].GetComponent<ABO_AfficheurOutil>().init(jukebox, dialog, popupChargement);

        OutilPelradex remueMeninge = new OutilPelradex();
        remueMeninge.nom = "Les remues méninge de Pelradex";
        remueMeninge.nomPremiereSceneOutil = "RM_Accueil";
        afficheurOutil[INDEX_AFFICHEUR_OUTIL_REMUE_MENINGE].GetComponent<ABO_AfficheurOutil>().init(remueMeninge, dialog, popupChargement);

        // In an offline session the gazette tile is hidden instead of set up.
        if (!InfoMC.sessionHorsLigne)
        {
            OutilPelradex gazette = new OutilPelradex();
            gazette.nom = "Les gazettes de Pelradex";
            gazette.nomPremiereSceneOutil = "Gz_Catalogue";
            afficheurOutil[INDEX_AFFICHEUR_OUTIL_GAZETTE].GetComponent<ABO_AfficheurOutil>().init(gazette, dialog, popupChargement);
        }
        else
        {
            afficheurOutil[INDEX_AFFICHEUR_OUTIL_GAZETTE].SetActive(false);
        }


        if (!InfoMC.sessionHorsLigne)
        {

            // The resident mode tile is set up only online, and only for a full-package client on
            // iOS or for a team member; every other case hides it.
            if ((AccesAppli.estClientFullPackage() && PlateformeUtilise.actuelle == eType.iOS) || AccesAppli.membreEquipePelradex())
            {

                OutilPelradex modeResident = new OutilPelradex();
                modeResident.nom = "Le mode résident de Pelradex";
                modeResident.nomPremiereSceneOutil = "MR_AccueilJeu";
                afficheurOutil[INDEX_AFFICHEUR_OUTIL_MODE_RESIDENT].GetComponent<ABO_AfficheurOutil>().init(modeResident, dialog, popupChargement);
            }
            else
            {
                afficheurOutil[INDEX_AFFICHEUR_OUTIL_MODE_RESIDENT].SetActive(false);
            }
        }
        else
        {
            afficheurOutil[INDEX_AFFICHEUR_OUTIL_MODE_RESIDENT].SetActive(false);
        }
    }

    public void clicMessagerie()
    {
        // Offline, messaging is refused with a Yes/No dialog whose Yes loads the login scene; only
        // an online session opens the ticket scene.
        if (InfoMC.sessionHorsLigne)
        {
            dialog.Open("Impossible d'accéder à cette fonctionnalité hors-ligne. Souhaitez-vous vous connecter ?",
                () => { SceneControllerLauncher.loadByName("Mc_Login"); },
                "Oui",
                () => {},
                "Non"
                );
            return;
        }
        StartCoroutine(lancerSceneApresChargement("Ti_VoirTicketCompte"));
    }

    public void clicParametre()
    {
        StartCoroutine(lancerSceneApresChargement("Mc_espacepersonnel"));
    }

    /// <summary>
    /// Opens the loading popup and waits one frame so it is drawn before the scene load starts.
    /// </summary>
    IEnumerator lancerSceneApresChargement(string inNomScene)
    {
        popupChargement.Open();
        yield return 0;
        SceneControllerLauncher.loadByName(inNomScene);
    }

    public void clicQuitterPelradex()
    {
        Application.Quit();
    }

    public void clicModerationGroupement()
    {
        // Acts only when a group is loaded and its admin ID matches the current establishment's
        // ID, the same test init uses to show the moderation button.
        if (Groupement.groupementActuel != null)
        {
            if (Groupement.groupementActuel.idAdmin == Etablissement.etablissementActuel.ID)
            {
                Utilisateur.listPreCharge.Clear();

                StartCoroutine( recupEtablissementGroupementGoAdmin() );
            }
        }
    }

    /// <summary>
    /// Loads every establishment of the current group into Etablissement.listPreCharge. The group
    /// admin scene opens only if that worked. An empty ID list, a failed read or an empty result
    /// shows a dialog whose Retry runs this coroutine again.
    /// </summary>
    IEnumerator recupEtablissementGroupementGoAdmin()
    {
        bool problemeLectureEtablissement = false;

        Etablissement.listPreCharge.Clear();

        if (Groupement.groupementActuel.listIdEtablissement.Count > 0)
        {
            lireListEtablissement = this.gameObject.AddComponent<LectureListBDD>();
            yield return null;
            yield return StartCoroutine(lireListEtablissement.lancerLecture("etablissement", FonctionGeneral.convertirListIntEnListString( Groupement.groupementActuel.listIdEtablissement ), true, ""));
            try
            {
                Etablissement.listPreCharge = FonctionGeneral.recupListObjetApartirJson<Etablissement>(lireListEtablissement.recupTableauJson());

                // Reading the first element throws on an empty result, which sends that case into
                // the catch as a failure.
                string test = Etablissement.listPreCharge[0].raisonSocial;
            }
            catch (Exception ex)
            {
                FonctionDebug.Log(ex.ToString());
                problemeLectureEtablissement = true;
                // After a failure the static list is emptied, so no partial result stays
                // preloaded.
                Etablissement.listPreCharge.Clear();
            }
        }            
        else
        {
            problemeLectureEtablissement = true;
        }

        if (problemeLectureEtablissement ==false)
        {
            SceneControllerLauncher.loadByName("AG_AccueilAdminGroupement");
        }
        else
        {
            dialog.Open("Impossible de charger les établissements du groupement...", 
                    () => { StartCoroutine(recupEtablissementGroupementGoAdmin()); },
					"Réessayer",
					() => { },
					"Annuler"
            );
        }        
    }

    /// <summary>
    /// Builds the screen in a fixed order. The group comes first, because access rights and the
    /// moderation button depend on it. Then come tile setup, the online server reads or offline
    /// file reads, the challenge display, grid sizing, the brain-teaser pick and the last
    /// components. Each popupChargement.Open followed by yield return null lets the new popup text
    /// show before the next step.
    /// </summary>
    IEnumerator init()
    {

        popupChargement.Open("Chargement groupement...");
        yield return null;
        if (!InfoMC.sessionHorsLigne)
        {
            if (Etablissement.etablissementActuel != null)
            {
                // The group is read from the database only online, only for an establishment whose
                // legal group ID is above 0, and only if no group is loaded yet.
                // Groupement.groupementActuel is static, so later visits reuse it.
                if (Etablissement.etablissementActuel.idGroupementJuridique > 0 && Groupement.groupementActuel == null)
                {
                    yield return StartCoroutine(chargementGroupement());
                }
            }
        }

        // Also runs offline when a group was loaded earlier in the app run. The establishment's
        // access is adjusted to the group, and the raised user space is written to
        // espaceUtilisateur.txt.
        if (Groupement.groupementActuel != null)
        {
            Etablissement.etablissementActuel.ajusterAccesAppliAvecGroupement( Groupement.groupementActuel );
            InfoEU.espaceUtilisateur.rehausseEspaceUtilisateurAvecEtablissement(Etablissement.etablissementActuel);
            
            saveOnDisk.saveJson(InfoGeneral.repertoireLauncher + "/repertoireGeneral/espaceUtilisateur.txt", JsonUtility.ToJson(InfoEU.espaceUtilisateur));

            if (!InfoMC.sessionHorsLigne)
            {
                if (Groupement.groupementActuel.idAdmin == Etablissement.etablissementActuel.ID)
                {
                    boutonModerationGroupement.SetActive(true);
                }
            }


            // The group image is downloaded only when the group has an image link and no sprite is
            // cached in the static InfoMC.imageGroupementActuel. The reader component is created
            // once and reused.
            if (Groupement.groupementActuel.lienImage != "")
            {
                if (InfoMC.imageGroupementActuel == null)
                {

                    if (scriptChargementImage == null)
                        scriptChargementImage = this.gameObject.AddComponent<ChargementImage>();


                    popupChargement.Open("Chargement image groupement...");
                    yield return null;
                    InfoMC.imageGroupementActuel = null;
                    yield return StartCoroutine(scriptChargementImage.chargementImageDansRepertoire(Groupement.groupementActuel.lienImage, "upload/Image/Groupement/", null, sauvegardeImageDansResource: true) );

                    InfoMC.imageGroupementActuel = scriptChargementImage.spriteRecuperee;
                }
            }

            // When a sprite is available it replaces the group name; otherwise the name is shown
            // and the image hidden, which also covers a download that gives no sprite.
            if (InfoMC.imageGroupementActuel != null)
            {
                popupChargement.Open("Affichage image groupement...");
                yield return null;
                imageDuGroupement.sprite = InfoMC.imageGroupementActuel;

                nomDuGroupement.gameObject.SetActive(false);

            }
            else
            {
                nomDuGroupement.text = Groupement.groupementActuel.nom;

                imageDuGroupement.gameObject.SetActive(false);
            }
        }


        // Comes after the group is applied, since afficheOutil checks AccesAppli for the resident
        // mode tile.
        popupChargement.Open("Affichage outils...");
        afficheOutil();


        if (InfoMC.sessionHorsLigne == false)
        {

            if (!InfoGeneral.adresseServer.Contains("https"))
            {
                textStatusConnexion.text = "http";
            }
            else
            {
                textStatusConnexion.text = "";
            }

            // Pending usage data is uploaded on every online visit, before anything is read back,
            // except in WebGL builds.
            if (!PlateformeUtilise.isWebGL())
            {
                popupChargement.Open("Remonté utilisations...");
                yield return StartCoroutine(operationHistorique.remonterToutesLesDonneesDutilisation());
            }

            popupChargement.Open("Chargement messagerie...");
            // Messaging, establishment usage and the current challenge are read only on the first
            // visit of the app run. On later visits the badge stays hidden as Awake left it, and
            // the static challenge is reused.
            if (!premierChargementDejaFait)
                yield return StartCoroutine(notificationMessagerie());

            popupChargement.Open("Chargement utilisations...");
            // Usage is read only for an actual establishment: one that is not null and whose ID is
            // not -1.
            if (!premierChargementDejaFait)
                if (Etablissement.etablissementActuel != null)
                    if (Etablissement.etablissementActuel.ID != -1)
                        yield return StartCoroutine(operationHistorique.lireListUtilisationAnimationEtablissementEtEnregistrerSurDevice(true));

            if (!premierChargementDejaFait)
            {
                popupChargement.Open("Chargement défi...");
                // Sets DefiPelradex.defiEnCours, which decides further down whether the challenge
                // display is shown.
                yield return StartCoroutine(recuperationDuDefiPosssiblementEnCours());
            }


            popupChargement.Open("Remonté utilisations défi...");
            // Runs on every online visit, but does something only while challenge data is still
            // waiting to be sent.
            yield return StartCoroutine(remonterDonneesDefi());

            // The brain-teaser list is read only while its static preload is empty. A failed read
            // or an empty table leaves an empty list, so the next visit tries again.
            if (RemueMeninge.listPreCharge.Count == 0)
            {
                //doit etre gameobject.add pour etre dans un scriptableobject
                popupChargement.Open("Chargement remue méninge...");
                lectureBDD = this.gameObject.AddComponent<LectureBDD>();
                yield return StartCoroutine(lectureBDD.lancerLecture("remue_meninge", false, ""));
                try
                {
                    RemueMeninge.listPreCharge = FonctionGeneral.recupListObjetApartirJson<RemueMeninge>(lectureBDD.recupTableauJson());

                    // Touching the first entry's current version name throws on an empty list or a
                    // missing version; either case counts as a failed read.
                    string test = RemueMeninge.listPreCharge[0].versionActuel.nom;
                }
                catch (Exception ex)
                {
                    FonctionDebug.Log(ex.ToString());

                    RemueMeninge.listPreCharge = new List<RemueMeninge>();

                }
            }

            // Mandatory data is loaded by its own component, which drives the same loading popup.
            ABO_RecuperationDonneesObligatoire recupDemande = this.gameObject.AddComponent<ABO_RecuperationDonneesObligatoire>();
            yield return StartCoroutine(recupDemande.chargement(popupChargement));

            // Communications are read and filtered only while the static preload is empty. So
            // listElementCommunicationActif is rebuilt only together with a fresh read; otherwise
            // it is kept from the earlier visit.
            if (ElementCommunication.listPreCharge.Count == 0)
            {
                //doit etre gameobject.add pour etre dans un scriptableobject
                popupChargement.Open("Chargement communication...");
                lectureBDD = this.gameObject.AddComponent<LectureBDD>();
                yield return StartCoroutine(lectureBDD.lancerLecture("element_communication", false, ""));
                try
                {                
                    ElementCommunication.listPreCharge = FonctionGeneral.recupListObjetApartirJson<ElementCommunication>(lectureBDD.recupTableauJson());

                    string test = ElementCommunication.listPreCharge[0].nom;                
                }
                catch (Exception ex)
                {
                    FonctionDebug.Log(ex.ToString());
                    ElementCommunication.listPreCharge = new List<ElementCommunication>();
                }

                ElementCommunication.listElementCommunicationActif.Clear();
                //on garde communication qui sont visible : pas spécifique planning 3mois, pas communication pour un etablissement sans rapport,  et pas communication pour des versions obseletes
                for (int cpt=0; cpt < ElementCommunication.listPreCharge.Count; cpt++)
                {
                    if (ElementCommunication.listPreCharge[cpt].planning3mois == false && ElementCommunication.listPreCharge[cpt].concerneEtablissementActuel() && ElementCommunication.listPreCharge[cpt].concerneVersionLogiciel() )
                    {
                        ElementCommunication.listElementCommunicationActif.Add( ElementCommunication.listPreCharge[cpt] );
                    }
                }

            
                popupChargement.Open("Chargement communication ok !");
                yield return null;
            }

            // The banner receives only the filtered list and is left untouched when that list is
            // empty.
            if (ElementCommunication.listElementCommunicationActif.Count > 0)
            {
                bandeauCommunication.init(ElementCommunication.listElementCommunicationActif, false);
            }

            // Reached only when the online branch has run to the end; an offline session never
            // sets it.
            premierChargementDejaFait = true;
        }
        else
        {
            textStatusConnexion.text = "";

            notificationMessageNonLu.SetActive(false);


            // Offline, usage and challenge history come from files on disk, each read only if its
            // file exists.
            if (File.Exists(InfoGeneral.repertoireLauncher + "/repertoireGeneral/historiqueUtilisation.txt"))
            {
                HistoriqueUtilisation.dernierHistorique = fonctionGeneral.lireObjetFichierTexte<HistoriqueUtilisation>(InfoGeneral.repertoireLauncher + "/repertoireGeneral/historiqueUtilisation.txt");
            }
            if (File.Exists(InfoGeneral.repertoireLauncher + "/repertoireDefi/historiqueUtilisation.txt"))
            {
                HistoriqueUtilisation.historiqueDefi = fonctionGeneral.lireObjetFichierTexte<HistoriqueUtilisation>(InfoGeneral.repertoireLauncher + "/repertoireDefi/historiqueUtilisation.txt");
            }


            // Offline, pending challenge data is not sent; the user is only told to log in.
            if (RemonterUtilisationAnimationServeur.donneeDefiAremonter)
            {                
                dialog.Open("Vous avez participé à un défi, vous devez vous connecter pour que votre score soit pris en compte.",
                                    () => { }
                            );
            }
        }


        // The challenge display needs a current challenge whose ID is not -1. Offline, this
        // depends on DefiPelradex.defiEnCours as left by an earlier visit in the app run.
        if (DefiPelradex.defiEnCours != null && DefiPelradex.defiEnCours.ID != -1)
        {
            afficheurDefi.gameObject.SetActive(true);
            afficheurDefi.init(dialog);
        }
        else
        {
            afficheurDefi.gameObject.SetActive(false);
        }

        popupChargement.Open("Affichage défi ok !");

        yield return null;


        // Counts the visible challenge display and the active tiles, with a floor of 4. More than
        // 4 buttons give a 3-column grid, otherwise 4 columns. For example, the challenge plus 5
        // tiles makes 6 and 3 columns, while 2 tiles alone count as 4 and keep 4 columns.
        int nombreBouton = 0;

        if (afficheurDefi.gameObject.activeSelf)
        {
            nombreBouton++;
        }
        for (int cpt=0; cpt < afficheurOutil.Length; cpt++)
        {
            if (afficheurOutil[cpt].activeSelf)
            {
                nombreBouton++;
            }
        }
        if (nombreBouton < 4)
            nombreBouton = 4;

        if (nombreBouton > 4)
            gridLayoutGroupOutils.constraintCount = 3;
        else
            gridLayoutGroupOutils.constraintCount = 4;

        // Receives the raised count, so a screen with fewer than 4 buttons still sizes its cells
        // for 4.
        gridLayoutGroupOutils.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement( rectTransformOutils, gridLayoutGroupOutils, nombreBouton, true);


        // Reset on each visit; the checks below treat ID -1 as nothing picked yet. Later entries
        // can overwrite earlier picks. Below level 1500, the last Valide entry wins. At 1500 or
        // more, a Valide entry is taken only while nothing is picked; the first PremiumValide
        // entry replaces it and then stays. For example, [Valide A, PremiumValide B, Valide C,
        // PremiumValide D] gives C below 1500 and B at 1500. For an admin, every EnModeration
        // entry replaces the pick.
        RemueMeninge.remueMeningeDernierementTelecharge = new RemueMeninge();
        //recuperation remue meninge ayant le niveau de moderation le plus eleve : 
        // -0 si nv utilisateur < premium
        // -0 ou 1 si nv utilisateur >= premium
        // -3 si administateur pelradex
        for (int cpt= 0;cpt < RemueMeninge.listPreCharge.Count; cpt++)
        {
            //nv utilisateur < premium
            if (RemueMeninge.listPreCharge[cpt].etat_moderation == eEtatModeration.Valide && (InfoEU.espaceUtilisateur.niveauUtilisateur < 1500 || RemueMeninge.remueMeningeDernierementTelecharge.ID == -1 ))
            {
                RemueMeninge.remueMeningeDernierementTelecharge = RemueMeninge.listPreCharge[cpt];
            }
            //nv utilisateur >= premium
            else if ((RemueMeninge.listPreCharge[cpt].etat_moderation == eEtatModeration.PremiumValide && InfoEU.espaceUtilisateur.niveauUtilisateur >= 1500 && (RemueMeninge.remueMeningeDernierementTelecharge.ID == -1 || RemueMeninge.remueMeningeDernierementTelecharge.etat_moderation == eEtatModeration.Valide)) || (AccesAppli.estAdminPelradex() && RemueMeninge.listPreCharge[cpt].etat_moderation == eEtatModeration.EnModeration))
            {
                RemueMeninge.remueMeningeDernierementTelecharge = RemueMeninge.listPreCharge[cpt];
            }
        }
        // The tile is shown when either an offline or an online brain teaser exists. On non-WebGL
        // builds the novelty banner appears only when the picked one differs from the offline one:
        // a picked ID of 12 with an offline ID of 9 shows it, while equal IDs hide it.
        if (RemueMeninge.remueMeningeHorsLigne.ID != -1 || RemueMeninge.remueMeningeDernierementTelecharge.ID != -1)
        {
            afficheurOutil[INDEX_AFFICHEUR_OUTIL_REMUE_MENINGE].SetActive(true);

            if (!PlateformeUtilise.isWebGL())
            {
                if (RemueMeninge.remueMeningeDernierementTelecharge.ID != -1 && (RemueMeninge.remueMeningeHorsLigne.ID != RemueMeninge.remueMeningeDernierementTelecharge.ID))
                {
                    bandeauNouveauteRemueMeninge.SetActive(true);
                }
                else
                {//il n'y a pas de remue meninge ou la derniere version est celle hors ligne, donc pas de bandeau nouveauté
                    bandeauNouveauteRemueMeninge.SetActive(false);
                }
            }
        }//sinon menu inactif
        else
        {
            afficheurOutil[INDEX_AFFICHEUR_OUTIL_REMUE_MENINGE].SetActive(false);
        }
         
        popupChargement.Open("Affichage remue méninge ok !");
        yield return null;



        // On non-WebGL builds, a stored software version below 100 is raised to 100 and saved, so
        // later visits skip this step.
        if (!PlateformeUtilise.isWebGL())
        {
            //update info espace utilisateur
            if (InfoEU.espaceUtilisateur.derniereVersionLogicielEnregistree < 100)//presentation premier donnée
            {
                popupChargement.Open();
                yield return null;
                InfoEU.espaceUtilisateur.derniereVersionLogicielEnregistree = 100;
                saveOnDisk.saveJson(InfoGeneral.repertoireLauncher + "/repertoireGeneral/espaceUtilisateur.txt", JsonUtility.ToJson(InfoEU.espaceUtilisateur));
                popupChargement.ClosePanel();
            }
        }        

        popupChargement.Open("Version logiciel ok !");
        yield return null;

        scriptParrainage.init();
        renouvellement.afficherBandeauRenouvellement();

        FonctionDebug.Log("Niveau utilisateur : " + InfoEU.espaceUtilisateur.niveauUtilisateur);
        FonctionDebug.Log("Animation : " + InfoEU.espaceUtilisateur.accesAnimation);
        FonctionDebug.Log("Jukebox : " + InfoEU.espaceUtilisateur.accesJukeBox);
        FonctionDebug.Log("Remue meninge : " + InfoEU.espaceUtilisateur.accesRemueMeninge);
        FonctionDebug.Log("Gazette : " + InfoEU.espaceUtilisateur.accesGazette);
        FonctionDebug.Log("Compte d'essai : " + InfoEU.espaceUtilisateur.compteEssaiActif);

        yield return null;
        // planning3mois.init reads ElementCommunication.listPreCharge, so it must come after the
        // communication read above. Offline, it works from whatever that static list already
        // holds.
        planning3mois.init();
        // Closes the popup kept open since Awake, only after every step has run.
        popupChargement.ClosePanel();
    }

    /// <summary>
    /// Sends pending challenge data when the static flag is set, then checks the flag again after
    /// verifDonneDefiAenvoyer. If it is still set, the upload failed and a dialog's Retry reruns
    /// only this upload; if it is cleared, a confirmation is shown. Init does not wait for either
    /// dialog.
    /// </summary>
    IEnumerator remonterDonneesDefi()
    {
        if (RemonterUtilisationAnimationServeur.donneeDefiAremonter)
        {
            RemonterUtilisationAnimationServeur remonterUtilisation = this.gameObject.AddComponent<RemonterUtilisationAnimationServeur>();
            yield return StartCoroutine(remonterUtilisation.remonterDonneesDefi());
            remonterUtilisation.verifDonneDefiAenvoyer();

            if (RemonterUtilisationAnimationServeur.donneeDefiAremonter)
            {
                dialog.Open("Echec de l'enregistrement de votre participation au défi...",
                                    () => { StartCoroutine(remonterDonneesDefi()); },
                                    "Réessayer",
					                () => { },
					                "Annuler"
                            );
            }
            else
            {
                dialog.Open("Votre participation au défi a été enregistrée !",
                                    () => { }
                            );
            }
        }
    }

    #region recuperation du groupement
    /// <summary>
    /// Reads the group by the establishment's legal group ID, trying up to 3 times with the attempt
    /// number shown in the popup. On success the name goes into the label. After 3 failures the
    /// group stays null and the dialog's Retry restarts init as a whole, while the init that called
    /// this keeps running without a group.
    /// </summary>
    IEnumerator chargementGroupement()
    {

        lireGroupement = this.gameObject.AddComponent<LectureListBDD>();
        yield return null;//attente awake pour init


        bool erreurChargementBDD = false;
        int nbTentativeLectureBDD = 0;
        do
        {
            erreurChargementBDD = false;
            nbTentativeLectureBDD++;
            popupChargement.Open("Chargement du groupement tentative " + nbTentativeLectureBDD);
            yield return StartCoroutine(lireGroupement.lancerLecture("groupement", Etablissement.etablissementActuel.idGroupementJuridique.ToString() , false ,""));
            try
            {
                // Takes the first row. An empty result throws on [0] and a null row throws on the
                // next line; both count as a failed attempt.
                Groupement.groupementActuel = FonctionGeneral.recupListObjetApartirJson<Groupement>(lireGroupement.recupTableauJson())[0];

                string test = Groupement.groupementActuel.nom;
            }
            catch (Exception ex)
            {
                erreurChargementBDD = true;				
                Groupement.groupementActuel = null;				
            }
            yield return null;
        } while (erreurChargementBDD == true && nbTentativeLectureBDD < 3);

        if (erreurChargementBDD == false)
        {            
            nomDuGroupement.text = Groupement.groupementActuel.nom;
        }
        else
        {            
            FonctionDebug.Log("Impossible de charger le groupement...");

            dialog.Open("Impossible de charger le groupement...", 
                () => { StartCoroutine(init()); }, 
                "Réessayer",
                () => { },
                "Annuler");
        }
    }
    #endregion 




    #region Recuperation Defi en cours
    /// <summary>
    /// Reloads all challenges, picks the current one and saves it to defiHorsLigne.txt. When there
    /// is a current challenge, it appends the establishment's recent usage, read from that
    /// challenge's own table, to the challenge history and saves that as well.
    /// </summary>
    IEnumerator recuperationDuDefiPosssiblementEnCours()
    {
        DefiPelradex.listPreCharge.Clear();

        LectureBDD lireEnsembleDefi = this.gameObject.AddComponent<LectureBDD>();
        yield return 0;
        yield return StartCoroutine( lireEnsembleDefi.lancerLecture("defi_pelradex", false, "") );
        // A false result is only logged; the current challenge is then picked from the list as it
        // stands.
        if (!FonctionGeneral.tentativeEnregistrementJSONDansList<DefiPelradex>("Défis Pelradex", lireEnsembleDefi.recupTableauJson(), DefiPelradex.listPreCharge, dialog, popupChargement))
        {            
            FonctionDebug.Log("erreur chargement des défis Pelradex");			
        }

        popupChargement.Open();
        yield return 0;
      
        DefiPelradex.defiEnCours = DefiPelradex.recuperationDuDefiEnCours(DefiPelradex.listPreCharge);


        // Written even when no challenge is current.
        saveOnDisk.saveJson(InfoGeneral.repertoireLauncher + "/repertoireDefi/defiHorsLigne.txt", JsonUtility.ToJson(DefiPelradex.defiEnCours));


        //affichage histiorique de l'etablissement du defi
        if (DefiPelradex.defiEnCours != null)
        {
            ListDerniereUtilisation listUtilisationBDD = new ListDerniereUtilisation();

            LectureListBDD lireListUtilisationEtablissement = this.gameObject.AddComponent<LectureListBDD>();
            // The table name comes from the challenge itself, and the read is filtered by the
            // user's establishment ID.
            yield return StartCoroutine(lireListUtilisationEtablissement.lancerLecture(DefiPelradex.defiEnCours.nomTableBDD, Utilisateur.utilisateurActuel.idEtablissement.ToString(), false, ""));

            try
            {
                listUtilisationBDD = FonctionGeneral.recupListObjetApartirJson<ListDerniereUtilisation>(lireListUtilisationEtablissement.recupTableauJson())[0];

                // Throws when the result or its usage list is empty, which falls back to a new
                // ListDerniereUtilisation.
                string test = listUtilisationBDD.list50derniereUtilisation[0].idAnimation.ToString();
            }
            catch (Exception ex)
            {
                listUtilisationBDD = new ListDerniereUtilisation();
            }

            for (int cpt2=0; cpt2 < listUtilisationBDD.list50derniereUtilisation.Count; cpt2++)
            {
                // Usages are appended to the existing challenge history rather than replacing it;
                // this step runs only on the first visit of the app run.
                HistoriqueUtilisation.historiqueDefi.listUtilisations.Add( listUtilisationBDD.list50derniereUtilisation[cpt2] );
            }
            saveOnDisk.saveJson(InfoGeneral.repertoireLauncher + "/repertoireDefi/historiqueUtilisation.txt", JsonUtility.ToJson(HistoriqueUtilisation.historiqueDefi));
        }
        else
        {
            FonctionDebug.Log("Aucun defi recupere dans BDD");
        }
    }
	#endregion
}
