/*
 * Runs the remue-méninge home screen, which shows one tile per animation and compares the offline
 * record with the most recently fetched one. On desktop, Start shows the offline record, loads
 * animations and general data from the device, and makes tiles for them; when the session is
 * online, it then calls affichage to compare versions. On WebGL, it fetches the animations listed
 * by remueMeningeDernierementTelecharge and makes tiles for them. Updating deletes the local
 * folders of animations absent from the new list, saves the new record to disk, reloads the
 * module, form, usage-type and graphic-version caches, then queues the missing animations with
 * TelechargementAnimation. State is shared through static fields on RemueMeninge and
 * EspaceAnimationHorsLigne.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RM_Accueil : MonoBehaviour
{
    public Text nomVersionActuel;
    public Button boutonMettreAjour;
    public Text nomProchaineVersion;
    public GameObject afficheurTuileJeu;

    public GameObject supportTuilesJeux;

    /// <summary>
    /// Tiles made by afficherAnimationRemueMeninge; the update dialog searches this list for the
    /// tiles of deleted animations.
    /// </summary>
    private List<RM_AfficheurTuileJeu> listAfficheurJeuTemporaire = new List<RM_AfficheurTuileJeu>();

    private DownloadFileFromServer downloadFileFromServer;

    public TelechargementAnimation telechargementAnimation;

    public ChargementEspaceHorsLigne chargementEspaceHorsLigne;

    public RectTransform rectTransformScrollCatalogue;
    public GridLayoutGroup gridLayoutGroupCatalogue;

    public RM_AfficheurTuileJeuPermanent[] tableauTuileJeuPermanent;

    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;

    /// <summary>
    /// Created the first time a download runs and reused by later updates.
    /// </summary>
    private LectureListBDD lectureListBDD;

    /// <summary>
    /// Set once lancerTelechargementJeuRemueMeninge has reloaded its caches and before it queues
    /// downloads; nothing in this class reads it.
    /// </summary>
    public bool affichageTermine = false;

    /// <summary>
    /// Resets game-session data and test flags, opens the loading popup and hides the tile
    /// template, so only clones appear in the grid.
    /// </summary>
    private void Awake()
    {
        //sert à initialiser toutes les caractéristiques générales d'une séance de jeu
        Score.resetMemoReponse();//on initialise tout ce qui est mémoire
        InfoBonMot.resetDonnee();
        ChargementEnJeu.resetDesDonneesJeux();
        Score.revoirLaQuestion = false;
        QuestionMotsCaches.enTest = false;
        QuestionCasseTeteChiffre.enTest = false;
        FonctionGeneral.mettreEcranEnFenetre();//sinon le problème du retour environnement classique

        popupChargement.Open();
        ModeApplication.setNavigation(4);

        afficheurTuileJeu.SetActive(false);

        InfoRM.remueMeningeEnCours = true;

        FonctionGeneral.mettreEcranEnFenetre();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Grid cells are sized from the scroll view's rect before any tile is created.
        gridLayoutGroupCatalogue.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbLigneEtNbColonne(rectTransformScrollCatalogue, gridLayoutGroupCatalogue, 2, 5, true);

        if (!PlateformeUtilise.isWebGL()) //si on est en desktop, application
        {
            StartCoroutine(afficherVersionHorsLignePuisEssaiDeChargerEnLigne());
        }
        else//sinon on est en webgl, session en ligne
        {
            StartCoroutine(afficherRemueMeningeEnLigne());
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator afficherRemueMeningeEnLigne()
    {
        LectureListAnimationBDD lectureListAnimationBDD = this.gameObject.AddComponent<LectureListAnimationBDD>();
        // Requests the animations listed by the last fetched record; the popup closes only after a
        // tile has been attempted for each of them.
        yield return StartCoroutine(lectureListAnimationBDD.chargementListAnimationBDD(RemueMeninge.remueMeningeDernierementTelecharge.listIdAnimation));
        List<AnimationAutomate> localListAnimationAProduire = lectureListAnimationBDD.listAnimationeRecuperees;

        for (int i = 0; i < localListAnimationAProduire.Count; i++)
        {
            afficherAnimationRemueMeninge(localListAnimationAProduire[i]);
        }

        popupChargement.ClosePanel();
    }

    /// <summary>
    /// Finishes within one call, because there is no yield before yield break; it runs affichage
    /// between opening and closing the loading popup.
    /// </summary>
    IEnumerator chargementDeNouvelleVersionRemueMeningePuisAffichage()
    {
        popupChargement.Open();

        affichage();

        popupChargement.ClosePanel();
        yield break;
    }

    public void affichage()
    {
        // A fetched record with a real ID that differs from the offline one, or with no offline
        // one, opens the update dialog at once. With equal IDs, the fetched record replaces the
        // offline one, picking up any change other than the ID.
        if(RemueMeninge.remueMeningeDernierementTelecharge != null && RemueMeninge.remueMeningeDernierementTelecharge.ID != -1
            && (RemueMeninge.remueMeningeHorsLigne == null || RemueMeninge.remueMeningeHorsLigne.ID != RemueMeninge.remueMeningeDernierementTelecharge.ID))
        {
            clicLancerChargementNouvelleVersionRemueMeninge(true);
        }else if( RemueMeninge.remueMeningeHorsLigne != null && RemueMeninge.remueMeningeDernierementTelecharge != null && RemueMeninge.remueMeningeHorsLigne.ID == RemueMeninge.remueMeningeDernierementTelecharge.ID)
        {
            RemueMeninge.remueMeningeHorsLigne = RemueMeninge.remueMeningeDernierementTelecharge;
        }


        // Status cases, checked in order: nothing downloaded and no ids; a fetched ID that
        // differs; fewer downloaded animations than listed ids; otherwise up to date. For the
        // partial case, 3 downloaded against 5 ids shows "Partiellement chargée" and a
        // finish-download button.
        if (EspaceAnimationHorsLigne.listAnimationDejaTelechargee.Count == 0 && RemueMeninge.remueMeningeHorsLigne.listIdAnimation.Count == 0)
        {
            nomVersionActuel.text = "Aucun remue méninge téléchargé...";
            if (RemueMeninge.remueMeningeDernierementTelecharge != null && RemueMeninge.remueMeningeDernierementTelecharge.ID != -1) {
                boutonMettreAjour.gameObject.SetActive(true);
                nomProchaineVersion.text = "Télécharger la version " + RemueMeninge.remueMeningeDernierementTelecharge.versionActuel.nom;
            }
            else
            {
                boutonMettreAjour.gameObject.SetActive(false);
                nomProchaineVersion.text = "Aucune version du remue méninge à télécharger.";
            }
        }
        else if(RemueMeninge.remueMeningeDernierementTelecharge != null && RemueMeninge.remueMeningeDernierementTelecharge.ID != -1 
             && RemueMeninge.remueMeningeDernierementTelecharge.ID != RemueMeninge.remueMeningeHorsLigne.ID)
        {
            nomVersionActuel.text = "Version " + RemueMeninge.remueMeningeHorsLigne.versionActuel.nom;
            boutonMettreAjour.gameObject.SetActive(true);
            nomProchaineVersion.text = "Télécharger la version " + RemueMeninge.remueMeningeDernierementTelecharge.versionActuel.nom;
        }
        else if(EspaceAnimationHorsLigne.listAnimationDejaTelechargee.Count < RemueMeninge.remueMeningeHorsLigne.listIdAnimation.Count)
        {
            nomVersionActuel.text = "Version " + RemueMeninge.remueMeningeHorsLigne.versionActuel.nom + "(Partiellement chargée)";
            boutonMettreAjour.gameObject.SetActive(true);
            nomProchaineVersion.text = "Finir le téléchargement";
        }
        else
        {
            nomVersionActuel.text = "Version " + RemueMeninge.remueMeningeHorsLigne.versionActuel.nom;
            boutonMettreAjour.gameObject.SetActive(false);
            nomProchaineVersion.text = "Prochainement : La version " + RemueMeninge.remueMeningeHorsLigne.prochaineVersion.nom;
        }
    }

    /// <summary>
    /// Offline sessions only get a message. Otherwise the confirm callback removes each downloaded
    /// animation missing from the new id list: its folder under repertoireRemueMenigne/ensemblePJ,
    /// its tile and its list entry. It steps i back after RemoveAt so the next entry is not
    /// skipped, then stores the new record as the offline one, saves it to
    /// remueMeningeHorsLigne.txt and starts the download.
    /// </summary>
    public void clicLancerChargementNouvelleVersionRemueMeninge(bool inEffacerAncienContenus)
    {
        if (InfoMC.sessionHorsLigne)
        {
            dialog.Open("Vous devez vous connecter pour télécharger les animations du remue méninge.", delegate {
                //rien
            });
        }
        else
        {
            // The count is the raw list length, so duplicates and animations already downloaded
            // are included.
            int nbFichierATelecharger = RemueMeninge.remueMeningeDernierementTelecharge.listIdAnimation.Count;
            dialog.Open("Vous allez télécharger " + nbFichierATelecharger.ToString() + " animations. Cela peut prendre un certain temps.", delegate {
                //on efface les fichiers dont on a plus beosin
                for (int i = 0; i < EspaceAnimationHorsLigne.listAnimationDejaTelechargee.Count; i++)
                {
                    if (!RemueMeninge.remueMeningeDernierementTelecharge.listIdAnimation.Contains(EspaceAnimationHorsLigne.listAnimationDejaTelechargee[i].ID))
                    {
                        saveOnDisk.supprimerDossier(InfoGeneral.repertoireLauncher + "/repertoireRemueMenigne/ensemblePJ/Animation" + EspaceAnimationHorsLigne.listAnimationDejaTelechargee[i].ID.ToString(), false);

                        // Only the first tile with that ID is destroyed; setting j to Count ends
                        // the loop.
                        for (int j = 0; j < listAfficheurJeuTemporaire.Count; j++)
                        {
                            if (listAfficheurJeuTemporaire[j].animationLocal.ID == EspaceAnimationHorsLigne.listAnimationDejaTelechargee[i].ID)
                            {
                                Destroy(listAfficheurJeuTemporaire[j].gameObject);
                                j = listAfficheurJeuTemporaire.Count;//on sort de la boucle
                            }
                        }

                        EspaceAnimationHorsLigne.listAnimationDejaTelechargee.RemoveAt(i);
                        i--;
                    }
                }

                RemueMeninge.remueMeningeHorsLigne = FonctionGeneral.Clone(RemueMeninge.remueMeningeDernierementTelecharge);
                saveOnDisk.saveJson(InfoGeneral.repertoireLauncher + "/repertoireRemueMenigne/remueMeningeHorsLigne.txt", JsonUtility.ToJson(RemueMeninge.remueMeningeHorsLigne));

                StartCoroutine(lancerTelechargementJeuRemueMeninge());
            },
            "Commencer le téléchargement",
            delegate {
                //rien
            },
            "Annuler");
        }
    }

    //telecharge un ensemble de module et de formulaire de jeu nécessaire
    IEnumerator lancerTelechargementJeuRemueMeninge()
    {
        // The four caches are reloaded in turn; when a step fails, its cache is cleared and the
        // next step still runs.
        LectureBDD lireEnsembleModule = this.gameObject.AddComponent<LectureBDD>();
        yield return StartCoroutine(lireEnsembleModule.lancerLecture("module_jeu", false, ""));
        if (!FonctionGeneral.tentativeEnregistrementJSONDansList("Module", lireEnsembleModule.recupTableauJson(), ModuleJeu.listPreCharge, dialog, popupChargement))
        {
            FonctionDebug.Log("problème chargement module...");
            ModuleJeu.listPreCharge.Clear();
        }

        popupChargement.Open();
        LectureBDD lireEnsembleFormulaire = this.gameObject.AddComponent<LectureBDD>();
        yield return StartCoroutine(lireEnsembleFormulaire.lancerLecture("formulaire_jeu", false, ""));
        if (!FonctionGeneral.tentativeEnregistrementJSONDansList("Formulaire", lireEnsembleFormulaire.recupTableauJson(), FormulaireJeu.listPreCharge, dialog, popupChargement))
        {
            FonctionDebug.Log("problème chargement formulaire...");
            FormulaireJeu.listPreCharge.Clear();
        }

        LectureBDD lireEnsembleTypeUsage = this.gameObject.AddComponent<LectureBDD>();
        yield return StartCoroutine(lireEnsembleTypeUsage.lancerLecture("type_usage", false, ""));
        if (!FonctionGeneral.tentativeEnregistrementJSONDansList("TypeUsage", lireEnsembleTypeUsage.recupTableauJson(), TypeUsage.listPrecharge, dialog, popupChargement))
        {
            FonctionDebug.Log("problème chargement TypeUsage...");
            TypeUsage.listPrecharge.Clear();
        }

        LectureBDD lireEnsemblVersionGraphique = this.gameObject.AddComponent<LectureBDD>();
        yield return StartCoroutine(lireEnsemblVersionGraphique.lancerLecture("nouvelle_version_graphique", false, ""));
        if (!FonctionGeneral.tentativeEnregistrementJSONDansList("Version graphique", lireEnsemblVersionGraphique.recupTableauJson(), VersionGraphique.listPreCharge, dialog, popupChargement))
        {
            FonctionDebug.Log("problème chargement version graphique...");
            VersionGraphique.listPreCharge.Clear();
        }

        affichageTermine = true;

        // Builds the ids to request: each id in the fetched record that is not already on disk,
        // taken once. For [4, 9, 4] with 9 downloaded, the request is [4].
        List<int> listIdAnimationDejaAfficher = new List<int>();
        for (int i = 0; i < RemueMeninge.remueMeningeDernierementTelecharge.listIdAnimation.Count; i++)
        {
            if (!EspaceAnimationHorsLigne.isAnimationDejaTelechargee(RemueMeninge.remueMeningeDernierementTelecharge.listIdAnimation[i])
                && !listIdAnimationDejaAfficher.Contains(RemueMeninge.remueMeningeDernierementTelecharge.listIdAnimation[i]))
            {
                listIdAnimationDejaAfficher.Add(RemueMeninge.remueMeningeDernierementTelecharge.listIdAnimation[i]);
                
            }
        }
        if(lectureListBDD == null)
        {
            lectureListBDD = this.gameObject.AddComponent<LectureListBDD>();
        }
        // A single list read fetches all requested animation rows; null entries from the JSON
        // conversion are skipped before queuing.
        yield return StartCoroutine(lectureListBDD.lancerLecture("anim_automate", FonctionGeneral.convertirListIntEnListString(listIdAnimationDejaAfficher), false, ""));
        List<AnimationAutomate> localListAnimationAProduire = FonctionGeneral.recupListObjetApartirJson<AnimationAutomate>(lectureListBDD.recupTableauJson());

        for (int i = 0; i < localListAnimationAProduire.Count; i++)
        {
            if(localListAnimationAProduire[i] != null)
            {
                telechargementAnimation.ajouterUneAnimationAtelecharger(localListAnimationAProduire[i], false);
            }
        }

        // The status reads as up to date as soon as the downloads are queued, not when they
        // finish.
        nomVersionActuel.text = "Version " + RemueMeninge.remueMeningeHorsLigne.versionActuel.nom ;
        boutonMettreAjour.gameObject.SetActive(false);
        nomProchaineVersion.text = "Prochainement : La version " + RemueMeninge.remueMeningeHorsLigne.prochaineVersion.nom;
    }

    /// <summary>
    /// On desktop, the status first shows the offline version, or a prompt to connect when its ID
    /// is -1. It shows "Hors ligne" and hides the update button until device data is loaded.
    /// </summary>
    IEnumerator afficherVersionHorsLignePuisEssaiDeChargerEnLigne()
    {
        popupChargement.Open();
        boutonMettreAjour.gameObject.SetActive(false);
        nomProchaineVersion.text = "Hors ligne";
        if(RemueMeninge.remueMeningeHorsLigne.ID != -1)
        {
            nomVersionActuel.text = "Version " + RemueMeninge.remueMeningeHorsLigne.versionActuel.nom;
        }
        else
        {
            nomVersionActuel.text = "Aucun (connectez-vous pour télécharger)";
        }


        // Waits one frame after setting the status texts before the device reads start.
        yield return 0;

        yield return StartCoroutine(chargementEspaceHorsLigne.recuperationDesAnimationsHorsLigneSurDevice());
        yield return StartCoroutine(chargementEspaceHorsLigne.recuperationPartieGeneralSurDevice());


        // One tile is attempted for every animation found on the device.
        for (int i = 0; i < EspaceAnimationHorsLigne.listAnimationDejaTelechargee.Count; i++)
        {
            afficherAnimationRemueMeninge(EspaceAnimationHorsLigne.listAnimationDejaTelechargee[i]);
        }

        // Only online sessions compare versions; the started coroutine has no wait, so affichage
        // has finished before the popup closes below.
        if (!InfoMC.sessionHorsLigne)
        {
            StartCoroutine(chargementDeNouvelleVersionRemueMeningePuisAffichage());
        }
        popupChargement.ClosePanel();
    }

    /// <summary>
    /// Animations whose form is choixlettre or tripy get no tile but still update the status. On
    /// desktop, once the downloaded count reaches the listed id count (for example 5 of 5), the
    /// status switches to up to date, so completion shows as tiles arrive.
    /// </summary>
    public void afficherAnimationRemueMeninge(AnimationAutomate inAnimation)
    {
        if(inAnimation.idFormulaire != (int)IdModule.choixlettre && inAnimation.idFormulaire != (int)IdModule.tripy)
        {

            GameObject localAfficheurAnimation = Instantiate(afficheurTuileJeu, supportTuilesJeux.transform);
            localAfficheurAnimation.SetActive(true);

            listAfficheurJeuTemporaire.Add(localAfficheurAnimation.GetComponent<RM_AfficheurTuileJeu>());
            listAfficheurJeuTemporaire[listAfficheurJeuTemporaire.Count - 1].initAnimation(inAnimation);
        }

        if (!PlateformeUtilise.isWebGL() && EspaceAnimationHorsLigne.listAnimationDejaTelechargee.Count >= RemueMeninge.remueMeningeHorsLigne.listIdAnimation.Count)
        {
            nomVersionActuel.text = "Version " + RemueMeninge.remueMeningeHorsLigne.versionActuel.nom;
            boutonMettreAjour.gameObject.SetActive(false);
            nomProchaineVersion.text = "Prochainement : La version " + RemueMeninge.remueMeningeHorsLigne.prochaineVersion.nom;
        }
    }

    public void clicQuitter()
    {
        // Confirmation is asked only while a download is running; leaving goes to
        // ABO_AccueilBoiteOutil.
        dialog.demandeConfirmationSiCondition(TelechargementAnimation.isTelechargementEnCours(), "Le ou les téléchargements en cours vont être annulés.", delegate {
            SceneControllerLauncher.loadByName("ABO_AccueilBoiteOutil");
        });
    }
}
