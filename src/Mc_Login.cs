/*
 * Runs the login screen. Awake resets session statics. On non-WebGL builds it also checks that the
 * launcher directory is writable, reloads the saved user space and any pending challenge file,
 * creates the working folders and pre-fills the email and masked password. A click or Enter starts
 * logUtilisateur, which reloads update info if missing and sends the credentials. It retries a
 * rejected password once in hashed form, loads the establishment with up to five tries and hands
 * over to finDeLogin. finDeLogin loads the server date and the active terms, saves the user space
 * to disk and picks the next scene. Offline login reuses the saved user space if the last
 * connection was no more than 31 days ago.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Mc_Login : MonoBehaviour
{
    public InputField email;
    public InputField mdp;
    public Text labErrEmail;
    public Text labErrPwd;
    public Text labAutresErreur;
    public Toggle choixMemoriserMotDePasse;
    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;
    public GameObject maskRepriseAnimationWebGL;
    public Mc_LoginBackground loginBackground;

    private RecupDateServeur recupDateServeur;
    private LectureListBDD lireEtablissement;
    private Mc_ConnecterUtilisateurBDD connecterUtilisateur;

    /// <summary>
    /// Reset on each click; it lets a rejected password be resent once, hashed, and no more.
    /// </summary>
    bool deuxMdpTeste;
    EventSystem system;
    /// <summary>
    /// Never reset in this class, so the protocol-switch retry in modificationServeur resubmits
    /// only once for this scene instance.
    /// </summary>
    bool deuxiemeTentativeDeConnexion;

    private void Awake()
    {

        Application.targetFrameRate = (30);


        if (PlateformeUtilise.isWebGL())
        {
            InfoGeneral.adresseServer = "https://www.launcher.example/launcher/";
            maskRepriseAnimationWebGL.SetActive(true);
        }
        else maskRepriseAnimationWebGL.SetActive(false);


        // Clears state left by an earlier session so none of it carries into this login.
        Groupement.groupementActuel = null;
        Etablissement.etablissementActuel = null;
        ABO_AccueilBoiteOutil.premierChargementDejaFait = false;
        ModuleJeu.listPreCharge.Clear();

        //Bricolage historique aucun contact
        InfoCA.dansHistorique = false;


        // Stays true unless the write test below throws.
        bool okEcriture = true;
        FonctionGeneral.mettreEcranEnFenetre();

        // Platform codes 3 and 4 are locked to landscape, allowed to turn either way.
        if (PlateformeUtilise.actuelle == 3 || PlateformeUtilise.actuelle == 4)
        {
            Screen.autorotateToLandscapeLeft = true;
            Screen.autorotateToLandscapeRight = true;
            Screen.autorotateToPortrait = false;
            Screen.autorotateToPortraitUpsideDown = false;
            Screen.orientation = ScreenOrientation.LandscapeLeft;

        }

        //------------------------------------------------------------------------------------------------
        lireEtablissement = gameObject.AddComponent<LectureListBDD>();
        recupDateServeur = gameObject.AddComponent<RecupDateServeur>();

        if (!PlateformeUtilise.isWebGL())
        {

            //Vérification si l'appli a le droit d'écrire aux endroits où il faut
            try
            {
                // Write test: any leftover TestAdmin folder is removed, then the folder is created
                // and deleted again. Any exception marks the launcher directory as not writable.
                if (System.IO.Directory.Exists(InfoGeneral.repertoireLauncher + "/TestAdmin"))
                {
                    saveOnDisk.supprimerDossier(InfoGeneral.repertoireLauncher + "/TestAdmin");
                }

                System.IO.Directory.CreateDirectory(InfoGeneral.repertoireLauncher + "/TestAdmin");

                System.IO.Directory.Delete(InfoGeneral.repertoireLauncher + "/TestAdmin");
            }
            catch (Exception e)
            {
                okEcriture = false;
                Debug.Log(e);
            }
            if (okEcriture)
            {
                //on récup le fichier avec les info
                if (System.IO.File.Exists(InfoGeneral.repertoireLauncher + "/repertoireGeneral/espaceUtilisateur.txt"))
                {
                    try
                    {
                        // A file that cannot be read or cast goes to the catch, which warns the
                        // user and falls back to an empty user space. On success the saved proxy
                        // and port are restored too.
                        InfoEU.espaceUtilisateur = (EspaceUtilisateurHorsLigne)fonctionGeneral.lireObjetFichierTexte<EspaceUtilisateurHorsLigne>(InfoGeneral.repertoireLauncher + "/repertoireGeneral/espaceUtilisateur.txt");

                        //On remet le bon proxy
                        FonctionServeur.proxyChoisi = InfoEU.espaceUtilisateur.proxyUsed;
                        FonctionServeur.portChoisi = InfoEU.espaceUtilisateur.portUsed;
                    }
                    catch (Exception)
                    {
                        dialog.Open("ATTENTION : Erreur sur le fichier utilisateur ! Si le problème persiste, Veuillez contacter le support de Pelradex par mail sur support@launcher.example ou par téléphone au 01.00.00.00.00. ", () => { });

                        InfoEU.espaceUtilisateur = new EspaceUtilisateurHorsLigne();
                    }
                }
                else InfoEU.espaceUtilisateur = new EspaceUtilisateurHorsLigne();


                //gestion des fichiers en cours d'utilisation pour participer à un défi pelradex
                if (System.IO.File.Exists(InfoGeneral.repertoireLauncher + "/repertoireDefi/defiHorsLigne.txt"))
                {
                    // A challenge file left on disk is reloaded so the challenge can go on;
                    // otherwise any challenge left in memory is cleared.
                    DefiPelradex.defiEnCours = fonctionGeneral.lireObjetFichierTexte<DefiPelradex>(InfoGeneral.repertoireLauncher + "/repertoireDefi/defiHorsLigne.txt");
                }
                else
                {
                    DefiPelradex.defiEnCours = null;
                }

                //Création des répertoire animation, ensemble, ensembleFormulaire, repertoire defi
                saveOnDisk.creerDossierSiExistePas(InfoGeneral.repertoireLauncher + "/repertoireAnimation");
                // Folders are created only when absent, so repeated starts keep their existing
                // content.
                saveOnDisk.creerDossierSiExistePas(InfoGeneral.repertoireLauncher + "/repertoireAnimation/ensemblePJanimation");
                saveOnDisk.creerDossierSiExistePas(InfoGeneral.repertoireLauncher + "/repertoireJukeBox/ensemblePJjukebox");

                saveOnDisk.creerDossierSiExistePas(InfoGeneral.repertoireLauncher + "/sonModeration");
                saveOnDisk.creerDossierSiExistePas(InfoGeneral.repertoireLauncher + "/repertoireGeneral/ensembleFormulaire");

                saveOnDisk.creerDossierSiExistePas(InfoGeneral.repertoireLauncher + "/repertoireGeneral/ensembleModule");
                saveOnDisk.creerDossierSiExistePas(InfoGeneral.repertoireLauncher + "/repertoireGeneral/ensembleTypeUsage");
                saveOnDisk.creerDossierSiExistePas(InfoGeneral.repertoireLauncher + "/repertoireGeneral/ensembleRegleDuJeu");
                saveOnDisk.creerDossierSiExistePas(InfoGeneral.repertoireLauncher + "/repertoireGeneral/ensembleVersionGraphique");

                saveOnDisk.creerDossierSiExistePas(InfoGeneral.repertoireLauncher + "/repertoireGeneral/ensemblePDF");

                DefiPelradex.creationDossierDefiSiExistePas();

                RemueMeninge.creationDossierRemueMeningeSiExistePas();

                //----------------------------------------------------------------
                email.text = InfoEU.espaceUtilisateur.utilisateurActuel.contact.email;
                // The field receives only the stored row of asterisks, never the password itself.
                // btnSeConnecter_Click recognises that exact text and sends the stored hash
                // instead.
                mdp.text = InfoEU.espaceUtilisateur.affichageEtoile;
                // A non-empty mask means the password was remembered last time, so the checkbox is
                // ticked again.
                if (InfoEU.espaceUtilisateur.affichageEtoile != "")
                {
                    choixMemoriserMotDePasse.isOn = true;
                }
                else choixMemoriserMotDePasse.isOn = false;
            }
            else
            {
                // Without write access nothing can be kept on disk, so a major error is raised
                // instead of filling the form.
                sceneBug.lancerErreurMajeur("Impossible de créer un dossier sur votre machine (" + InfoGeneral.repertoireLauncher + "). \n\nVeuillez contacter votre service informatique pour qu'il réinstalle Pelradex à un endroit où l'application peut créer un dossier (ce dossier permet à l'application d'enregistrer les animations pour y jouer hors ligne).");
            }
        }
        else
        {

            // WebGL reads nothing from disk and starts from an empty user space.
            InfoEU.espaceUtilisateur = new EspaceUtilisateurHorsLigne();
        }

    }

    // Use this for initialization
    void Start()
    {

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Cached for tabulation, which moves the selection through this EventSystem.
        system = EventSystem.current;
        labErrEmail.text = "";
        labErrPwd.text = "";
        labAutresErreur.text = "";

        connecterUtilisateur = gameObject.AddComponent<Mc_ConnecterUtilisateurBDD>();

        if (PlateformeUtilise.isWebGL())
        {
            //On regarde si dans l'url il y a pas de quoi aller vers le mode jeu
            if (Application.absoluteURL.Contains("?u="))
            {
                // A "?u=" in the page address sends WebGL straight to the game home scene with the
                // resume mask still showing; otherwise the mask is hidden.
                SceneControllerLauncher.loadByName("AccueilJeu");
            }
            else
            {
                maskRepriseAnimationWebGL.SetActive(false);
            }

            PlateformeUtilise.isIos = false;
            PlateformeUtilise.isSafari = false;
        }
        else
        {
            if (PlateformeUtilise.actuelle == 0 || PlateformeUtilise.actuelle == 1 || PlateformeUtilise.actuelle == 2)
            {
                email.ActivateInputField();
            }
            if (!PlateformeUtilise.isWebGL())
            {
                // Below 900 MB of system memory only a warning is shown; the user can still
                // continue.
                if (SystemInfo.systemMemorySize < 900)
                {
                    dialog.Open("Votre appareil n'a pas la configuration minimale requise pour utiliser l'application Pelradex", () => { }, "Continuer");
                }
            }
        }

    }

    // Update is called once per frame
    void Update()
    {
        tabulation();
        // Enter on either keyboard submits, so a login can start from any field.
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
            btnSeConnecter_Click();
    }

    public void btnSeConnecter_Click()
    {
        // Both fields must be non-empty; otherwise only the general error label changes and
        // nothing is sent.
        if (email.text != "" && mdp.text != "")
        {
            popupChargement.Open();
            deuxMdpTeste = false;


            // Example: a remembered 8-character password shows as 8 asterisks. Leaving them
            // unchanged sends motDePasseHache; any other text is sent as typed.
            if (mdp.text == InfoEU.espaceUtilisateur.affichageEtoile)
            {
                StartCoroutine(logUtilisateur(InfoEU.espaceUtilisateur.motDePasseHache));
            }
            else
            {
                StartCoroutine(logUtilisateur(mdp.text));
            }
        }
        else
        {
            labAutresErreur.text = "Veuillez entrer votre email et mot de passe";
        }
    }

    IEnumerator logUtilisateur(string inMDP)
    {
        // Waits one frame so the popup opened by the caller can appear before the connection check
        // runs.
        yield return null;
        if (fonctionGeneral.CheckForInternetConnection())
        {


            // An ID of -1 is treated as update info not loaded yet, so it is fetched again,
            // because finDeLogin reads its version.
            if (InfoMC.miseAjourTelechargee.ID == -1)
            {
                yield return StartCoroutine(loginBackground.recuperationMiseAjour());
            }


            labErrEmail.text = "";
            labErrPwd.text = "";
            labAutresErreur.text = "";
            Mc_ObjetLogin objLogin = new Mc_ObjetLogin(email.text, inMDP, "");

            yield return StartCoroutine(connecterUtilisateur.envoyerIdentifiantUtilisateur(objLogin, "utilisateur"));

            // InfoMC.retourServer holds the server's answer; its exact text picks the branch
            // below.
            if (InfoMC.retourServer == null)
            {
                labAutresErreur.text = "Aucune suite à votre demande.";
                popupChargement.ClosePanel();
                modificationServeur();

            }
            else if (InfoMC.retourServer == "Mot de passe incorrect.")
            {
                // The first rejection resends the input hashed by Cryptage.hashMDP. deuxMdpTeste
                // stops a further recursion, so a second rejection is shown under the password
                // field.
                if (!deuxMdpTeste)
                {
                    deuxMdpTeste = true;
                    yield return StartCoroutine(logUtilisateur(Cryptage.hashMDP(inMDP)));
                }
                else
                {
                    labErrPwd.text = InfoMC.retourServer;
                    popupChargement.ClosePanel();
                }
            }
            else if (InfoMC.retourServer == "Email non reconnu.")
            {
                labErrEmail.text = InfoMC.retourServer;
                popupChargement.ClosePanel();
            }
            else if (InfoMC.retourServer.IndexOf("ID") == 2)
            {
                bool erreurChargementBDD = false;

                Utilisateur.utilisateurActuel = JsonUtility.FromJson<Utilisateur>(InfoMC.retourServer);

                // A password of 20 characters or fewer forces a change, even when the server did
                // not ask for one.
                if (Utilisateur.utilisateurActuel.motsDePasseAmodifier == false && Utilisateur.utilisateurActuel.contact.motDePasse.Length <= 20)
                    Utilisateur.utilisateurActuel.motsDePasseAmodifier = true;

                InfoMC.sessionHorsLigne = false;

                EspaceAnimationHorsLigne.afficherAnimationDejaTelechargee = false;


                // An idEtablissement of -1 means no establishment, so an empty Etablissement is
                // used and no database read happens.
                if (Utilisateur.utilisateurActuel.idEtablissement == -1)
                {

                    Etablissement.etablissementActuel = new Etablissement();
                    FonctionDebug.Log("Aucun Etablissement...");
                }
                else
                {

                    int nbTentativeLectureBDD = 0;

                    // Up to five reads. Each parse failure resets the establishment to an empty
                    // one and tries again; a success ends the loop.
                    do
                    {
                        erreurChargementBDD = false;

                        nbTentativeLectureBDD++;
                        popupChargement.Open("Chargement établissement tentative " + nbTentativeLectureBDD);

                        yield return StartCoroutine(lireEtablissement.lancerLecture("etablissement", Utilisateur.utilisateurActuel.idEtablissement.ToString(), true));

                        try
                        {
                            Etablissement.etablissementActuel = FonctionGeneral.recupListObjetApartirJson<Etablissement>(lireEtablissement.recupTableauJson())[0];
                            // Reading raisonSocial makes a null element throw here, so it counts
                            // as a failed read, just like an empty list failing on [0].
                            if (Etablissement.etablissementActuel.raisonSocial == null) { }
                        }
                        catch (Exception)
                        {

                            erreurChargementBDD = true;
                            Etablissement.etablissementActuel = new Etablissement();

                        }
                    } while (erreurChargementBDD && nbTentativeLectureBDD < 5);
                    // The user's id is replaced by the loaded establishment's ID, which after five
                    // failures is that of an empty Etablissement.
                    Utilisateur.utilisateurActuel.idEtablissement = Etablissement.etablissementActuel.ID;

                }
                if (!erreurChargementBDD)
                {
                    yield return StartCoroutine(finDeLogin());
                }
                else
                {
                    // After five failures the user can retry the whole login with the same
                    // password, continue to finDeLogin with the empty establishment, or cancel and
                    // close the popup.
                    dialog.Open("Impossible de charger l'établissement...", () => { StartCoroutine(logUtilisateur(inMDP)); }, "Réessayer", () => { StartCoroutine(finDeLogin()); }, "Continuer quand même", () => { popupChargement.ClosePanel(); }, "Annuler");


                }
            }
            else
            {
                modificationServeur();
                labAutresErreur.text = "Nous avons rencontré un problème lors du traitement de votre demande.";
                popupChargement.ClosePanel();
            }

        }
        else
        {
            popupChargement.ClosePanel();
            labAutresErreur.text = "Pas de connexion internet...";
            modificationServeur();
        }
    }

    /// <summary>
    /// Switches the server address between https and http. Example: an address containing "https"
    /// has it replaced by "http", and the next call turns "http" back into "https". On the first
    /// call only, the form is also resubmitted. That resubmission starts a coroutine that yields
    /// before doing any work, so the flag is set before the retry can come back here.
    /// </summary>
    void modificationServeur()
    {

        if (InfoGeneral.adresseServer.Contains("https"))
        {
            InfoGeneral.adresseServer = InfoGeneral.adresseServer.Replace("https", "http");
        }
        else
        {
            InfoGeneral.adresseServer = InfoGeneral.adresseServer.Replace("http", "https");
        }
        if (!deuxiemeTentativeDeConnexion)
        {
            btnSeConnecter_Click();
            deuxiemeTentativeDeConnexion = true;
        }
    }

    IEnumerator finDeLogin()
    {

        // Today's date is rebuilt before the server date is read.
        DateFiltre.dateAujourdhui = new DateFiltre();
        DateFiltre.dateAujourdhui.mettreAaujourdhui(0);

        yield return StartCoroutine(recupDateServeur.lancerLecture());

        // Loads the active terms here, since the scene choice below compares against
        // CGS.dernierActif.version.
        yield return StartCoroutine(chargementCGSactif());

        popupChargement.Open();



        //Sauvegarde des infos utilisateurs 
        InfoEU.espaceUtilisateur.utilisateurActuel = Utilisateur.utilisateurActuel;
        InfoEU.espaceUtilisateur.dateDerniereConnexion = DateFiltre.copierDate(DateFiltre.dateAujourdhui);
        // A newly typed password with remembering on replaces the mask with one asterisk per
        // character and stores its hash. An unchanged mask keeps the saved pair, and remembering
        // off erases both.
        if (choixMemoriserMotDePasse.isOn && mdp.text != InfoEU.espaceUtilisateur.affichageEtoile)
        {
            InfoEU.espaceUtilisateur.affichageEtoile = "";
            InfoEU.espaceUtilisateur.motDePasseHache = "";
            for (int i = 0; i < mdp.text.Length; i++)
                InfoEU.espaceUtilisateur.affichageEtoile += "*";

            InfoEU.espaceUtilisateur.motDePasseHache = Cryptage.hashMDP(mdp.text);
        }
        else if (!choixMemoriserMotDePasse.isOn)
        {
            InfoEU.espaceUtilisateur.affichageEtoile = "";
            InfoEU.espaceUtilisateur.motDePasseHache = "";
        }

        // With no current establishment, the saved user space gets an empty one and all five
        // access flags turned off.
        if (Etablissement.etablissementActuel != null)
        {
            InfoEU.espaceUtilisateur.etablissementActuel = Etablissement.etablissementActuel;


            Etablissement.etablissementActuel.ajusterAccesAppliAvecAncienIndicateur();

            InfoEU.espaceUtilisateur.majEspaceUtilisateurAvecEtablissement(Etablissement.etablissementActuel);

            InfoEU.espaceUtilisateur.compteEssaiActif = false;
        }
        else
        {
            InfoEU.espaceUtilisateur.etablissementActuel = new Etablissement();
            InfoEU.espaceUtilisateur.niveauUtilisateur = 0;
            InfoEU.espaceUtilisateur.accesAnimation = false;
            InfoEU.espaceUtilisateur.accesRemueMeninge = false;
            InfoEU.espaceUtilisateur.accesJukeBox = false;
            InfoEU.espaceUtilisateur.accesGazette = false;
            InfoEU.espaceUtilisateur.accesGazetteEditable = false;

        }


        // A user level of zero or less leads AccesAppli to set rights from the user's free-account
        // start and end dates.
        if (Etablissement.etablissementActuel.facturation.nouveauNiveauUtilisateur <= 0)
        { //si c'est offert pendant un certain temps

            AccesAppli accesAppli = gameObject.AddComponent<AccesAppli>();
            yield return StartCoroutine(accesAppli.setupDroitAcces(Utilisateur.utilisateurActuel.dateDebutCompteGratuit, Utilisateur.utilisateurActuel.dateEcheanceCompteGratuit, dialog));
        }

        //------------------------------------------------------
        string jsonString = JsonUtility.ToJson(InfoEU.espaceUtilisateur);
        // Written after all the changes above, so the next Awake reloads this user space, mask and
        // hash included.
        saveOnDisk.saveJson(InfoGeneral.repertoireLauncher + "/repertoireGeneral/espaceUtilisateur.txt", jsonString);

        // Scene choice in order of priority: an update version above 100, then a required password
        // change, then newer unsigned terms, else the home scene.
        if (InfoMC.miseAjourTelechargee.version > 100)
        {
            
            SceneControllerLauncher.loadByName("MC_GestionMaj");

        }
        else if (Utilisateur.utilisateurActuel.motsDePasseAmodifier)
        {
            SceneControllerLauncher.loadByName("Mc_ModifierMDP");
        }
        else if (Utilisateur.utilisateurActuel.versionCgsSigne < CGS.dernierActif.version)
        {
            SceneControllerLauncher.loadByName("Mc_SignerCGS");
        }
        else
        {
            SceneControllerLauncher.loadByName("ABO_AccueilBoiteOutil");
        }
    }

    public void btnPwdOublier_Click()
    {
        SceneControllerLauncher.loadByName("Mc_MdpUtilisateurOublier");
    }

    public void btnInscription_Click()
    {
        if (fonctionGeneral.CheckForInternetConnection())
        {
            //Controle de la maj
            if (InfoMC.miseAjourTelechargee != null && InfoMC.miseAjourTelechargee.ID != -1 && InfoMC.miseAjourTelechargee.version > 100)
            {
                SceneControllerLauncher.loadByName("MC_GestionMaj");
            } else
            {
                // Clears the current user and InfoMC.ETABLISSEMENT so nothing from an earlier
                // login reaches the sign-up form.
                Utilisateur.utilisateurActuel = null;
                InfoMC.ETABLISSEMENT = null;
                SceneControllerLauncher.loadByName("Mc_frmInscription");
            }

        }
        else
        {
            dialog.Open("Pelradex n'a pas l'accès à internet", () => { });
        }
    }




    public void tabulation() 
    {
        // Tab moves to the selectable below the current one. If nothing is selected or nothing
        // lies below, focus goes back to the email field.
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            GameObject selectionActuelle = system.currentSelectedGameObject;
            Selectable selectableActuel = selectionActuelle != null ? selectionActuelle.GetComponent<Selectable>() : null;
            Selectable next = selectableActuel != null ? selectableActuel.FindSelectableOnDown() : null;

            if (next != null)
            {

                InputField inputfield = next.GetComponent<InputField>();
                if (inputfield != null)
                    inputfield.OnPointerClick(new PointerEventData(system));  //if it's an input field, also set the text caret

                system.SetSelectedGameObject(next.gameObject, new BaseEventData(system));
            }
            else
            {
                email.ActivateInputField();
            }
        }
    }

    //-------------------Gestion du mode hors ligne---------------------------------

    public void clicConnexionHorsLigne()
    {
        if (PlateformeUtilise.isWebGL())
        {
            dialog.Open("Le mode hors ligne ne fonctionne pas sur la version Web de Pelradex. Veuillez télécahrger notre application pour profiter du mode hors ligne.", () => { });
        }
        else
        {
            //on regarde si ça fait moins d'un mois qu'il s'est connecté la dernière fois,
            if (DateFiltre.date1StrictementPlusAncienne(InfoEU.espaceUtilisateur.dateDerniereConnexion, DateFiltre.definirDateVsDeltaJour(-31)))
            { //si il ne s'est pas connecté depuis 31j
                dialog.Open("Vous ne vous êtes pas connecté depuis plus d'un mois. Merci de vous reconnecter avec votre email et mot de passe.", () => { });
            }
            else
            {//si il s'est connecté
                StartCoroutine(envoyerLeModeHorsLigne());


            }
        }


    }

    IEnumerator envoyerLeModeHorsLigne()
    {
        popupChargement.Open();
        yield return 0;
        // Marks the session offline before restoring the user and establishment saved at the last
        // online login.
        InfoMC.sessionHorsLigne = true;
        // Today's date is built here only if no online login has set it earlier in this run.
        if (DateFiltre.dateAujourdhui == null)
        {
            DateFiltre.dateAujourdhui = new DateFiltre();
            DateFiltre.dateAujourdhui.mettreAaujourdhui(0);
            FonctionDebug.Log("date aujourd'hui : " + DateFiltre.dateAujourdhui.recupDateTexte());
        }

        //On restore les info utilisateurs 
        Utilisateur.utilisateurActuel = InfoEU.espaceUtilisateur.utilisateurActuel;
        Etablissement.etablissementActuel = InfoEU.espaceUtilisateur.etablissementActuel;
        EspaceAnimationHorsLigne.afficherAnimationDejaTelechargee = true;
        SceneControllerLauncher.loadByName("ABO_AccueilBoiteOutil");

    }

    //--------------------------Gestion CGS ------------------------------------------


    public void clicVoirCgsPDF()
    {
        StartCoroutine(chargeEtAfficheCGS());
    }

    IEnumerator chargeEtAfficheCGS()
    {

        yield return StartCoroutine(chargementCGSactif());



        // dernierActif is null when no active terms were loaded, and the user is asked to restart.
        if (CGS.dernierActif != null)
        {
            Application.OpenURL(CGS.dernierActif.lienPDF);
            dialog.OpenMessageOuvertureNavigateur();
        }
        else
        {
            dialog.Open("Problème de récupération des CGS. Veuillez redémarrer Pelradex.", () => { });
        }

    }

    IEnumerator chargementCGSactif()
    {
        // Cleared first, so a failed read leaves an empty list and dernierActif ends up null.
        CGS.listPreCharge.Clear();
        LectureBDD lireEnsembleCGS = gameObject.AddComponent<LectureBDD>();
        yield return null;
        //On charge les cgs
        yield return StartCoroutine(lireEnsembleCGS.lancerLecture("cgs_pelradex", false));
        if (!FonctionGeneral.tentativeEnregistrementJSONDansList<CGS>("CGS Pelradex", lireEnsembleCGS.recupTableauJson(), CGS.listPreCharge, dialog, popupChargement))
        {
            FonctionDebug.Log("erreur chargement des CGS Pelradex");
        }
        CGS.dernierActif = null;
        // Keeps the active entry with the highest version, skipping null entries and those with ID
        // -1. Example: active versions 2 and 3 plus an inactive 4 give version 3.
        for (int i = 0; i < CGS.listPreCharge.Count; i++)
        {
            if (CGS.listPreCharge[i] != null && CGS.listPreCharge[i].ID != -1 && CGS.listPreCharge[i].actif==true)
            {
                if (CGS.dernierActif == null || CGS.dernierActif.version < CGS.listPreCharge[i].version)
                {
                    CGS.dernierActif = CGS.listPreCharge[i];
                }
            }
        }
    }
}
