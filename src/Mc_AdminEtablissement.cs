/*
 * Runs the establishment user-administration screen. On load it fetches the users attached to
 * Etablissement.etablissementActuel, shows one row per user and drops IDs from that
 * establishment's listIdUtilisateur that the server did not return. Inviting someone goes through
 * clicCommencerInvitation, then clicInviterEmail, then rechercheEmailEtProposeCreation, which
 * looks up the email and checks the account's current establishment. After confirmation,
 * ajoutUtilisateurAetablissement saves the user, then the establishment, then reloads the scene.
 * The server helper components are added in Awake and reused by every coroutine, and most branches
 * end in a dialog offering retry, cancel or a scene change.
 */
using UnityEngine;

public class Mc_AdminEtablissement : MonoBehaviour
{
    /// <summary>
    /// Parent transform under which afficheUtilisateur instantiates one user row per user.
    /// </summary>
    public GameObject supportUtilisateur;
    private LectureListVsIdEtablissementBDD lectureListUtilisateurEnAttenteBDD;

    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;

    public GameObject formulaireInvitation;
    public UnityEngine.UI.InputField entrerEmail;

    public GameObject boutonRapportActivite;

    /// <summary>
    /// Reset on every Awake and set true here only just before leaving for the sign-up scene.
    /// </summary>
    public static bool dansAdminEtablissement = false;
    Mc_RecupUtilisateurVsEmail recupUtilisateurAvecMail;
    Mc_ModifierUtilisateurBDD modifierUtilisateur;
    Mc_AjoutModifEtablissementBDD ajoutModifEtablissementBDD;
    LectureListBDD lireEtablissement;

    /// <summary>
    /// Account found by the email lookup; rechercheEmailEtProposeCreation sets it and
    /// ajoutUtilisateurAetablissement then modifies and saves it, so they must run in that order.
    /// </summary>
    Utilisateur utilisateurAajouter;

    void Awake()
    {
        // The report button shows only in moderation or while a group administrator is acting;
        // clicRetour uses the same test to pick the return scene.
        if (InfoGeneral.enModeration || AG_AccueilAdminGroupement.adminGroupementEnCours)
        {
            boutonRapportActivite.SetActive(true);
        }
        else
        {
            boutonRapportActivite.SetActive(false);
        }

        dansAdminEtablissement = false;

        // This popup is closed at the end of lireUtilisateurEtAfficher, whether the read succeeded
        // or not.
        popupChargement.Open("Chargement des utilisateurs en cours...");

        // Server helpers are attached as components so their coroutines run on this object; Awake
        // runs before Start, so they exist when the first read starts.
        lectureListUtilisateurEnAttenteBDD = gameObject.AddComponent<LectureListVsIdEtablissementBDD>();
        recupUtilisateurAvecMail = gameObject.AddComponent<Mc_RecupUtilisateurVsEmail>();
        modifierUtilisateur = gameObject.AddComponent<Mc_ModifierUtilisateurBDD>();
        ajoutModifEtablissementBDD = gameObject.AddComponent<Mc_AjoutModifEtablissementBDD>();
        lireEtablissement = gameObject.AddComponent<LectureListBDD>();
    }

    // Start is called before the first frame update
    void Start()
    {
        formulaireInvitation.SetActive(false);
        StartCoroutine(lireUtilisateurEtAfficher());
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Last user list read from the server; replaced on each read and used to prune the
    /// establishment's ID list.
    /// </summary>
    System.Collections.Generic.List<Utilisateur> listUtilisateurEtablissement = new System.Collections.Generic.List<Utilisateur>();
    System.Collections.IEnumerator lireUtilisateurEtAfficher()
    {
        bool erreurLectureUtilisateur = false;

        // Waits for the read of the "utilisateur" table filtered by the current establishment ID
        // before parsing its JSON.
        yield return StartCoroutine(lectureListUtilisateurEnAttenteBDD.lancerLecture("utilisateur", Etablissement.etablissementActuel.ID));
        try
        {
            listUtilisateurEtablissement = FonctionGeneral.recupListObjetApartirJson<Utilisateur>(lectureListUtilisateurEnAttenteBDD.recupTableauJson());
            // Indexing the first element makes an empty result throw, so an establishment with no
            // users takes the catch path and gets the "no users" dialog.
            FonctionDebug.Log(listUtilisateurEtablissement[0].contact.nom);
        }
        catch (System.Exception e)
        {
            FonctionDebug.Log(e.ToString());
            erreurLectureUtilisateur = true;
        }

        if (!erreurLectureUtilisateur)
        {
            afficheListUtilisateur(listUtilisateurEtablissement);

            // Removes IDs with no matching fetched user; i-- after RemoveAt re-checks the element
            // that slid into slot i. Example: IDs [4, 7, 9] with 7 unknown removes index 1, i goes
            // back to 0, then 1 checks 9. Only the in-memory establishment changes here.
            for (int i = 0; i < Etablissement.etablissementActuel.listIdUtilisateur.Count; i++)
            {
                if (Utilisateur.recupUtilisateurAvecId(Etablissement.etablissementActuel.listIdUtilisateur[i], listUtilisateurEtablissement) == null)
                {
                    Etablissement.etablissementActuel.listIdUtilisateur.RemoveAt(i);
                    i--;
                }
            }
        }
        else
        {
            // Réessayer restarts this whole coroutine; Annuler does nothing and leaves the list
            // empty.
            dialog.Open("Aucun utilisateur dans l'établissement.", ()=>{StartCoroutine(lireUtilisateurEtAfficher());}, "Réessayer", ()=>{}, "Annuler");
        }

        popupChargement.ClosePanel();
    }

    public void clicRetour()
    {
        if (InfoGeneral.enModeration || AG_AccueilAdminGroupement.adminGroupementEnCours)
        {
            SceneControllerLauncher.loadByName("OM_ModerationEtablissment");
        }
        else
        {
            SceneControllerLauncher.loadByName("Mc_espacepersonnel");
        }
    }

    public void clicRapportActivite()
    {
        // The report list is emptied and the establishment under moderation becomes the current
        // one before the scene change.
        Mc_GenererRapportDactivite.listEtablissementPourRapport.Clear();
        Etablissement.etablissementActuel = InfoOM.etablissementEnModeration;
        SceneControllerLauncher.loadByName("Mc_GenererRapportDactivite");
    }

    public void clicCommencerInvitation()
    {
        // Establishments at level 10001 or above are off limits unless estDevPelradex() is true;
        // the same check guards clicInviterEmail.
        if (Etablissement.etablissementActuel.niveauUtilisateur() < 10001 || AccesAppli.estDevPelradex())
        {
            FonctionDebug.Log("clic commencer invitation");
            // Records the target establishment in InfoMC and pre-fills the email from a pending
            // registration request whose ID is not -1.
            InfoMC.ETABLISSEMENT = Etablissement.etablissementActuel;
            formulaireInvitation.SetActive(true);
            if (OM_GestionInscription.demandeInscriptionEnTraitement != null && OM_GestionInscription.demandeInscriptionEnTraitement.ID != -1)
            {
                entrerEmail.text = OM_GestionInscription.demandeInscriptionEnTraitement.contact.email;
            }
        }
        else
        {
            dialog.Open("Vous n'avez pas le droit de modifier des etablissements administrateurs de Pelradex", ()=>{});
        }
    }

    public void clicInviterEmail()
    {
        if (Etablissement.etablissementActuel.niveauUtilisateur() < 10001 || AccesAppli.estDevPelradex())
        {
            // An empty field only shows a prompt; no lookup starts.
            if (entrerEmail.text == "")
            {
                dialog.Open("Veuillez entrer l'email de la personne que vous souhaitez inviter.", ()=>{});
            }
            else
            {
                StartCoroutine(rechercheEmailEtProposeCreation());
            }
        }
        else
        {
            dialog.Open("Vous n'avez pas le droit de modifier des etablissements administrateurs de Pelradex", ()=>{});
        }
    }

    void afficheListUtilisateur(System.Collections.Generic.List<Utilisateur> inListUtilisateur)
    {
        for (int i = 0; i < inListUtilisateur.Count; i++)
        {
            afficheUtilisateur(inListUtilisateur[i]);
        }
    }

    void afficheUtilisateur(Utilisateur inUtilisateur)
    {
        GameObject utilisateurVisu = (GameObject)Instantiate(Resources.Load("Mc_AfficheurUtilisateurVisu", typeof(GameObject)), supportUtilisateur.transform);
        utilisateurVisu.GetComponent<Mc_AfficheurUtilisateurVisu>().init(inUtilisateur, dialog, popupChargement);
    }

    System.Collections.IEnumerator rechercheEmailEtProposeCreation()
    {
        bool utilisateurTrouve = true;
        // Looks up an account by email; the server reply is left in retourServer.
        yield return recupUtilisateurAvecMail.envoyerEmailUtilisateur(entrerEmail.text, "utilisateur");
        try
        {
            // Any exception while parsing the reply or reading its ID is taken as "no account with
            // this email".
            utilisateurAajouter = JsonUtility.FromJson<Utilisateur>(recupUtilisateurAvecMail.retourServer);
            FonctionDebug.Log(utilisateurAajouter.ID.ToString());
        }
        catch (System.Exception)
        {
            utilisateurTrouve = false;
            // Account creation is offered only in moderation, or to a group administrator whose
            // group allows it; otherwise the person is told to sign up first.
            if (InfoGeneral.enModeration || (AG_AccueilAdminGroupement.adminGroupementEnCours && Groupement.groupementActuel.creationComptePossible))
            {
                dialog.Open(entrerEmail.text + " n'utilise pas encore Pelradex", () =>
                {
                    // The static flag and InfoMC.ETABLISSEMENT are set before the sign-up scene
                    // loads.
                    dansAdminEtablissement = true;
                    InfoMC.ETABLISSEMENT = Etablissement.etablissementActuel;
                    SceneControllerLauncher.loadByName("Mc_frmInscription");
                }, "Créer le compte", () =>
                {
                    formulaireInvitation.SetActive(false);
                }, "Annuler");
            }
            else
            {
                dialog.Open(entrerEmail.text + " n'utilise pas encore Pelradex.\nIl faut d'abord que la personne s'inscrive sur l'application Pelradex.", ()=>{});
            }
        }

        if (utilisateurTrouve)
        {

            // Reads the establishment the found account currently belongs to, by its
            // idEtablissement.
            yield return StartCoroutine(lireEtablissement.lancerLecture("etablissement", utilisateurAajouter.idEtablissement.ToString(), true, ""));
            Etablissement etablissementDuCompte;
            try
            {
                etablissementDuCompte = FonctionGeneral.recupListObjetApartirJson<Etablissement>(lireEtablissement.recupTableauJson())[0];
                // An empty list or null entry throws here, and any failure falls back to a new
                // Etablissement().
                _ = etablissementDuCompte.raisonSocial;
            }
            catch (System.Exception)
            {
                etablissementDuCompte = new Etablissement();
            }

            // Outside moderation, an account already in an establishment whose ID is not -1 and
            // whose level is at least the current one is refused and pointed to a support ticket.
            if (!InfoGeneral.enModeration && etablissementDuCompte.ID != -1 && etablissementDuCompte.niveauUtilisateur() >= Etablissement.etablissementActuel.niveauUtilisateur())
            {
                dialog.Open(utilisateurAajouter.contact.email + " a déjà un établissement apportant autant ou plus d'avantages que le votre.\n\n" +
                    "Vous pouvez demander à Pelradex d'effectuer cette opération.", () =>
                {
                    Ti_VoirTicketCompte.poserQuestionAwivy = true;
                    SceneControllerLauncher.loadByName("Ti_VoirTicketCompte");
                }, "Contacter Pelradex", () => {
                    formulaireInvitation.SetActive(false);
                }, "Annuler");
            }
            else if (etablissementDuCompte.niveauUtilisateur() < 10001 || AccesAppli.estDevPelradex())
            {
                // The user is only moved after Confirmer.
                dialog.Open(utilisateurAajouter.contact.email + " va être ajouté dans votre établissement", ()=>{
                    StartCoroutine(ajoutUtilisateurAetablissement());
                }, "Confirmer", ()=>
                {
                    formulaireInvitation.SetActive(false);
                }, "Annuler");
            }
            else
            {
                dialog.Open("Vous n'avez pas le droit de modifier le compte d'un administrateur de Pelradex", () =>
                {
                });
            }
        }
    }

    private System.Collections.IEnumerator ajoutUtilisateurAetablissement()
    {
        bool erreurModifBDD = false;
        // The account is pointed at the current establishment before being sent; the user record
        // is saved first, then the establishment's ID list.
        utilisateurAajouter.idEtablissement = Etablissement.etablissementActuel.ID;
        yield return StartCoroutine(modifierUtilisateur.envoyerModifUtilisateurBDD(utilisateurAajouter, "utilisateur"));

        // Only the exact reply "modification réussie" counts as success.
        if (modifierUtilisateur.retourServer != "modification réussie")
        {
            erreurModifBDD = true;
        }
        else
        {
            // On success the preloaded user cache is updated in place, or the user is added to it.
            if (Utilisateur.recupUtilisateurPrecharge(utilisateurAajouter.ID) == null)
            {
                Utilisateur.ajoutNewUtilisateur(utilisateurAajouter);
            }
            else
            {
                Utilisateur.updateUtilisateurPrecharge(utilisateurAajouter);
            }
        }

        if (!erreurModifBDD)
        {
            // The Contains check keeps the ID unique, including when Réessayer re-runs this
            // coroutine after the ID was already added.
            if (!Etablissement.etablissementActuel.listIdUtilisateur.Contains(utilisateurAajouter.ID))
            {
                Etablissement.etablissementActuel.listIdUtilisateur.Add(utilisateurAajouter.ID);
            }

            yield return StartCoroutine(ajoutModifEtablissementBDD.envoyerAjoutModifEtablissementBDD(Etablissement.etablissementActuel, "etablissement"));

            // Success of the establishment save is read from InfoMC.retourServer; "modifie" is the
            // only accepted reply.
            if (InfoMC.retourServer == "modifie")
            {
                if (Utilisateur.recupUtilisateurPrecharge(utilisateurAajouter.ID) == null)
                {
                    Utilisateur.ajoutNewUtilisateur(utilisateurAajouter);
                }
                // Reloading this scene rebuilds the user list from the server.
                SceneControllerLauncher.loadByName("Mc_AdminEtablissement");
            }
            else
            {
                // Réessayer re-runs the whole coroutine, so the user record is sent again before
                // the establishment.
                dialog.Open("Impossible de modifier l'établissement.", ()=>{
                    StartCoroutine(ajoutUtilisateurAetablissement());
                }, "Réessayer", ()=>{popupChargement.ClosePanel();}, "Annuler");
            }
        }
        else
        {
            dialog.Open("Impossible de modifier l'utilisateur.", () =>
            {
                StartCoroutine(ajoutUtilisateurAetablissement());
            }, "Réessayer", () => { popupChargement.ClosePanel(); }, "Annuler");
        }
    }
}
