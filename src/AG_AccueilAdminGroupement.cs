/*
 * Home screen for a group administrator. On start it enables the animation and challenge
 * moderation buttons from the current group's flags and records the admin identity. When no users
 * are preloaded yet, it gathers the distinct user ids of every preloaded establishment plus the
 * contact ids and loads them from the database, making up to five attempts. When the group is
 * billed by hour package, the same coroutine then loads usage data and shows the remaining or
 * overrun hours. The click handlers switch scenes; the moderation button first runs
 * AG_ChargementPostModeration as an added component and only changes scene if that loading reports
 * no error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AG_AccueilAdminGroupement : MonoBehaviour
{
    public Text nomGroupement;
    public Text nomAdminGroupement;
    public Text nombreEtablissement;

    public GameObject ensembleForfaitHeure;
    public Text affichageNbHeuresRestantes;

    /// <summary>
    /// Static, so it survives scene loads; Start sets it to true, and
    /// AG_DesactivationObjetModeration reads it to decide whether the establishment creation button
    /// can appear.
    /// </summary>
    public static bool adminGroupementEnCours = false;
    /// <summary>
    /// Static sentinel where -1 means no admin recorded yet: the first visit stores the current
    /// user, and later returns to this scene keep that id even if Utilisateur.utilisateurActuel has
    /// changed since.
    /// </summary>
    public static int idAdmin = -1;

    public Button boutonModerationAnimation;
    public Button boutonModerationDefi;

    public PopupChargement popupChargement;

    public DialogueModaleLauncher dialog;

    /// <summary>
    /// Distinct user ids to request, rebuilt in Start before each load; establishment users come
    /// first, then contact ids.
    /// </summary>
    private List<int> listIdUtilisateurAcharger = new List<int>();


    private LectureListUtilisateurBDD lireUtilisateur;
    private AG_ChargementPostModeration localChargement;


    void Awake()
    {
        // Hidden by default, and only the hour-package branch of chargementToutUtilisateurs shows
        // it again, so it stays hidden when users were already preloaded and no load runs.
        ensembleForfaitHeure.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {
        OM_AfficheurProblemeHorsLigne.problemeEnEdition = null;

        if (Groupement.groupementActuel.exclusiviteContenus == true)
        {
            boutonModerationAnimation.interactable = true;
        }
        else
        {
            boutonModerationAnimation.interactable = false;
        }


        if (Groupement.groupementActuel.clientDefi == true)
        {
            boutonModerationDefi.interactable = true;
        }
        else
        {
            boutonModerationDefi.interactable = false;
        }

        if(idAdmin == -1)
        {
            idAdmin = Utilisateur.utilisateurActuel.ID;
            InfoOM.moderateurActuel = Utilisateur.utilisateurActuel;
        }

        adminGroupementEnCours = true;

        popupChargement.Open();


        nomGroupement.text = Groupement.groupementActuel.nom;
        nomAdminGroupement.text = Etablissement.etablissementActuel.raisonSocial;
        nombreEtablissement.text = Groupement.groupementActuel.listIdEtablissement.Count.ToString();

        // Users are fetched once per session: a non-empty preloaded list skips the whole load,
        // including the hour-package display, and just closes the popup.
        if (Utilisateur.listPreCharge.Count == 0)
        {
            listIdUtilisateurAcharger.Clear();
            for (int z = 0; z < Etablissement.listPreCharge.Count; z++)
            {
                for (int i = 0; i < Etablissement.listPreCharge[z].listIdUtilisateur.Count; i++)
                {
                    // Unlike the contact ids below, -1 entries are filtered out here; the Contains
                    // check keeps each id once, so an id shared by two establishments is requested
                    // only once.
                    if (Etablissement.listPreCharge[z].listIdUtilisateur[i] != -1)
                    {
                        if (listIdUtilisateurAcharger.Contains(Etablissement.listPreCharge[z].listIdUtilisateur[i]) == false)
                        {
                            listIdUtilisateurAcharger.Add(Etablissement.listPreCharge[z].listIdUtilisateur[i]);
                        }
                    }
                }
            }

            // Ids from toutIdContactPelradex are appended, again without duplicates.
            for (int i = 0; i < Utilisateur.toutIdContactPelradex.Length; i++)
            {
                if (listIdUtilisateurAcharger.Contains(Utilisateur.toutIdContactPelradex[i]) == false)
                {
                    listIdUtilisateurAcharger.Add(Utilisateur.toutIdContactPelradex[i]);
                }
            }


            StartCoroutine(chargementToutUtilisateurs());
        }
        else
        {
            popupChargement.ClosePanel();
        }


    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void clicVoirLesEtablissement()
    {
        SceneControllerLauncher.loadByName("OM_ChoixEtablissement");
    }

    public void clicVoirBoardStat()
    {

        SceneControllerLauncher.loadByName("AG_BoardStat");
    }

    public void clicVoirDefi()
    {
        SceneControllerLauncher.loadByName("DW_ChoixDefiPelradex");
    }

    public void clicModerationAnimation()
    {
        // A new loader component is added on each click, and its Start creates its readers; this
        // is why chargementPuisModeration waits a frame before calling it.
        localChargement = this.gameObject.AddComponent<AG_ChargementPostModeration>();
        StartCoroutine(chargementPuisModeration());
    }

    public void clicStatUtilisation()
    {
        // Cleared first so that repeated clicks do not pile up establishments in this static list,
        // which the report scene reads.
        Mc_GenererRapportDactivite.listEtablissementPourRapport.Clear();
        for (int i = 0; i < Etablissement.listPreCharge.Count; i++)
        {
            Mc_GenererRapportDactivite.listEtablissementPourRapport.Add(Etablissement.listPreCharge[i]);
        }
        SceneControllerLauncher.loadByName("Mc_GenererRapportDactivite");
    }

    public void clicQuitterPelradex()
    {
        Application.Quit();
    }

    IEnumerator chargementPuisModeration()
    {
        // Waits one frame so the newly added AG_ChargementPostModeration has run Start and created
        // its LectureBDD readers before lancerChargement uses them.
        yield return 0;
        yield return StartCoroutine(localChargement.lancerChargement(dialog,popupChargement));
        if (localChargement.estCeQueErreurChargement() == false)
        {

            SceneControllerLauncher.loadByName("OM_ChoixAnimation");
        }
        else
        {
            // Réessayer restarts this coroutine with the same loader component; Annuler does
            // nothing and leaves the user on this screen.
            dialog.Open("Chargement post animation impossible.", delegate () { StartCoroutine(chargementPuisModeration()); }, "Réessayer", delegate () {  }, "Annuler");
        }

    }



    //Procédure de chargement
    IEnumerator chargementToutUtilisateurs()
    {
        //Chargement des utilisateurs

        Utilisateur.listPreCharge.Clear();
        lireUtilisateur = gameObject.AddComponent<LectureListUtilisateurBDD>() as LectureListUtilisateurBDD;
        yield return null;
        FonctionDebug.Log("Chargement de " + listIdUtilisateurAcharger.Count + " utilisateurs");

        bool erreurChargementBDD = false;
        int nbTentativeLectureBDD = 0;
        do
        {
            erreurChargementBDD = false;
            nbTentativeLectureBDD++;
            yield return StartCoroutine(lireUtilisateur.lancerLecture("utilisateur", FonctionGeneral.convertirListIntEnListString(listIdUtilisateurAcharger)));

            try
            {
                // Indexing the first element makes an empty or malformed result throw, so an empty
                // user list counts as a failed attempt and triggers another read, up to five
                // attempts in total.
                Utilisateur.listPreCharge = FonctionGeneral.recupListObjetApartirJson<Utilisateur>(lireUtilisateur.recupTableauJson());
                string test = Utilisateur.listPreCharge[0].contact.nom;
            }
            catch (Exception e)
            {
                erreurChargementBDD = true;
                Utilisateur.listPreCharge.Clear();
            }

        } while (erreurChargementBDD == true && nbTentativeLectureBDD < 5);

        if (erreurChargementBDD == true)
        {
            // Réessayer restarts the coroutine from scratch, which clears the list again and adds
            // another reader component; the loading popup is not closed before this exit.
            dialog.Open("Impossible de charger les utilisateurs...\nSi le problème persiste, veuillez contacter Pelradex.", delegate () { StartCoroutine(chargementToutUtilisateurs()); }, "Réessayer", delegate () { Application.Quit(); }, "Fermer Pelradex");
            yield break;
        }

        if (Groupement.groupementActuel.facturation.forfaitHeure == true)
        {
            popupChargement.Open("Chargement des heures d'utilisations...");
            OM_LectureNBHeureUilisation chargementStatUtilisation = gameObject.AddComponent<OM_LectureNBHeureUilisation>() as OM_LectureNBHeureUilisation;
            yield return null;



            // The hour reader is given the dialog and popup so it can report its own problems; the
            // remaining hours are then computed from the current group.
            yield return StartCoroutine(chargementStatUtilisation.lectureDataNecessairePourCalculHeure(dialog, popupChargement));
            ensembleForfaitHeure.SetActive(true);
            float nbHeuresRestantes = OM_LectureNBHeureUilisation.recupNbHeureRestanteGroupement(Groupement.groupementActuel);
            // Zero counts as time remaining; a negative value is an overrun and is shown negated,
            // e.g. -3.5 is passed as 3.5 into the overrun message.
            if (nbHeuresRestantes >= 0)
            {
                affichageNbHeuresRestantes.text = "Il reste " + FonctionTexte.recupFloat2ChiffresApresVirgule(nbHeuresRestantes) + " heures sur votre forfait.";
            }
            else
            {
                affichageNbHeuresRestantes.text = "Votre forfait a été dépassé de " + FonctionTexte.recupFloat2ChiffresApresVirgule(-nbHeuresRestantes) + " heures.";
            }
        }


        popupChargement.ClosePanel();
    }

}
