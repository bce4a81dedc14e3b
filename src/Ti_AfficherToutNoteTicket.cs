/*
 * Shows every note of the ticket in InfoTi.ticketAafficher as Ti_AfficheurNote prefabs stacked
 * inside a scrollable support, after loading any authors missing from the user cache.
 * affichageDesCommentaires clears the previous display, then starts the note layout coroutine and
 * the unread-marker removal coroutine. In moderation mode it also shows the establishment line.
 * The click handlers act only in moderation mode; they store the ticket's establishment or user in
 * static state and then load another scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Ti_AfficherToutNoteTicket : MonoBehaviour
{
    public GameObject supportCommentaire;
    public GameObject affichageTicketComplet;
    public Scrollbar scrollBarreVertical;
    public Text afficheCPnomEtablissement;
    public Ti_AjouterNoteTicket ajouterNoteTicket;
    public Vector3 startPosition;
    public float offsetEntreCom;
    private List<GameObject> listObjetCommentaire = new List<GameObject>();

    /// <summary>
    /// Base size of the support; the layout later grows its height to fit the notes and shifts them
    /// relative to this 427 height.
    /// </summary>
    private Vector2 supportCommentaireSize = new Vector2(640, 427);

    private LectureListUtilisateurBDD lectureUtilisateur;
    private Etablissement localEtablissement;
    private Ticket localTicket;

    /// <summary>
    /// Set true by the navigation handlers before leaving the scene; nothing in this class reads
    /// it.
    /// </summary>
    public static bool dansGestionTicketGlobal;

    void Awake()
    {
        // Created once, so every ticket display reuses the same user reader.
        this.lectureUtilisateur = gameObject.AddComponent<LectureListUtilisateurBDD>();
    }

    // Start is called before the first frame update
    void Start()
    {
        supportCommentaire.GetComponent<RectTransform>().sizeDelta = this.supportCommentaireSize;
        this.afficheCPnomEtablissement.text = "";
    }

    /// <summary>
    /// The establishment label and localTicket come from inTicket, while the notes themselves are
    /// read from InfoTi.ticketAafficher.
    /// </summary>
    public void affichageDesCommentaires(Ticket inTicket)
    {
        this.localTicket = inTicket;
        this.affichageTicketComplet.SetActive(true);
        this.supportCommentaire.GetComponent<RectTransform>().sizeDelta = this.supportCommentaireSize;

        // Destroy takes effect at the end of the frame, so the old notes remain children for the
        // rest of this frame.
        foreach (Transform child in this.supportCommentaire.transform)
        {
            Destroy(child.gameObject);
        }

        this.listObjetCommentaire.Clear();
        this.ajouterNoteTicket.init();
        this.StartCoroutine(this.afficherToutLesCommentaires());
        if (InfoGeneral.enModeration == true)
        {
            // A null lookup shows AUCUN and makes clicVoirEtablissement and
            // clicVoirTicketEtablissement do nothing.
            this.localEtablissement = Etablissement.recupEtablissementPrecharge(inTicket.idEtablissement);
            if (this.localEtablissement != null)
            {


                this.afficheCPnomEtablissement.text = this.localEtablissement.codePostal.ToString() + " / " + this.localEtablissement.raisonSocial + " (" + this.localEtablissement.ID.ToString() + ")";
            }
            else
            {
                this.afficheCPnomEtablissement.text = "AUCUN";
            }
        }
        else
        {
            this.afficheCPnomEtablissement.text = "";
            // Outside moderation the label is cleared and hidden.
            this.afficheCPnomEtablissement.gameObject.SetActive(false);
        }

        StartCoroutine(this.suppressionNotification());
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator suppressionNotification()
    {
        // Runs only outside moderation and only when the current user's ID is in the ticket's
        // unread list.
        if (InfoGeneral.enModeration == false && InfoTi.ticketAafficher.listUtilisateurPasLu.Contains(Utilisateur.utilisateurActuel.ID))
        {
            RetirerUtilisateurTicketPasLu retirerNotification = this.gameObject.AddComponent<RetirerUtilisateurTicketPasLu>();
            yield return 0;

            yield return this.StartCoroutine(retirerNotification.ecrireDansBDD("tickets", Utilisateur.utilisateurActuel.ID, InfoTi.ticketAafficher.ID));


            // The local unread list changes only when the PHP reply equals the ticket ID as text;
            // any other reply leaves the user ID in place.
            if (retirerNotification.recupRetourPhp() == InfoTi.ticketAafficher.ID.ToString())
            {
                InfoTi.ticketAafficher.listUtilisateurPasLu.Remove(Utilisateur.utilisateurActuel.ID);
            }
        }
    }
    IEnumerator afficherToutLesCommentaires()
    {

        // Distinct author IDs not yet in the user cache, so one read can fetch them all.
        List<int> listIdEmmetteurConnuPasPrecharge = new List<int>();

        //creation liste des commentaire

        Vector3 positionCommentaireSuivant = this.startPosition;

        //precharger les identité des auteurs de note
        for (int i = 0; i < InfoTi.ticketAafficher.listNotes.Count; i++)
        {
            if (Utilisateur.recupUtilisateurPrecharge(InfoTi.ticketAafficher.listNotes[i].idEmmetteur) == null && listIdEmmetteurConnuPasPrecharge.Contains(InfoTi.ticketAafficher.listNotes[i].idEmmetteur) == false)
            {
                listIdEmmetteurConnuPasPrecharge.Add(InfoTi.ticketAafficher.listNotes[i].idEmmetteur);
            }
        }
        if (listIdEmmetteurConnuPasPrecharge.Count > 0)
        {
            // A single database read for all missing authors, with their IDs passed as strings.
            yield return this.StartCoroutine(this.lectureUtilisateur.lancerLecture("utilisateur", FonctionGeneral.convertirListIntEnListString(listIdEmmetteurConnuPasPrecharge)));


            // A parse failure is only logged; the notes are still shown, with their authors
            // missing from the cache.
            try
            {
                List<Utilisateur> listeUtilisateurAjout = FonctionGeneral.recupListObjetApartirJson<Utilisateur>(this.lectureUtilisateur.recupTableauJson());
                for (int i = 0; i < listeUtilisateurAjout.Count; i++)
                {
                    if (listeUtilisateurAjout[i] != null)
                    {
                        Utilisateur.ajoutNewUtilisateur(listeUtilisateurAjout[i]);
                    }
                }
            }
            catch (System.Exception e)
            {
                FonctionDebug.Log(e.ToString());
            }


        }


        // Notes are created in list order and each init is awaited, so it can report where the
        // next note starts, which chains the positions from startPosition.
        for (int i = 0; i < InfoTi.ticketAafficher.listNotes.Count; i++)
        {
            GameObject prefabcreeNoteTi = Instantiate(Resources.Load("Ti_AfficheurNote", typeof(GameObject))) as GameObject;
            prefabcreeNoteTi.transform.SetParent(this.supportCommentaire.transform, false);


            Ti_AfficheurNote actuelAfficheurCom = prefabcreeNoteTi.GetComponent<Ti_AfficheurNote>();
            yield return this.StartCoroutine(actuelAfficheurCom.init(InfoTi.ticketAafficher.listNotes[i], positionCommentaireSuivant, this.offsetEntreCom));

            positionCommentaireSuivant = actuelAfficheurCom.recupPositionCommentaireSuivant();

            this.listObjetCommentaire.Add(prefabcreeNoteTi);
        }
        yield return 0;

        // Content height is the distance from startPosition to the last next-note position plus
        // 20; start y 200 and final y -500 give 720.
        float calculTailleTotalScroll = this.startPosition.y - positionCommentaireSuivant.y + 20;

        this.supportCommentaire.GetComponent<RectTransform>().sizeDelta = new Vector2(this.supportCommentaireSize.x, calculTailleTotalScroll);

        yield return 0;



        // Each note is moved up by half the height growth; with 720 and 427 that is (720 - 427) /
        // 2 = 146.5.
        float offsetSupport = (calculTailleTotalScroll - this.supportCommentaireSize.y) / 2;
        for (int i = 0; i < this.listObjetCommentaire.Count; i++)
        {
            Vector3 newPositionNotai = this.listObjetCommentaire[i].transform.localPosition;
            newPositionNotai.y += offsetSupport;
            this.listObjetCommentaire[i].transform.localPosition = newPositionNotai;
        }

        // Runs after the resize and shifts so the scrollbar value is reset for the new content
        // height.
        this.scrollBarreVertical.value = 0;
    }

    public void clicRetirerTicket()
    {
        this.affichageTicketComplet.SetActive(false);
    }


    public void clicVoirEtablissement()
    {
        if (InfoGeneral.enModeration == true)
        {
            if (this.localEtablissement != null)
            {
                InfoOM.moderationEtablissement = true;
                // The static state is set before loadByName, so it is in place when the next scene
                // starts.
                Ti_AfficherToutNoteTicket.dansGestionTicketGlobal = true;
                InfoOM.etablissementEnModeration = this.localEtablissement;
                Etablissement.etablissementActuel = this.localEtablissement;
                FonctionDebug.Log("Moderation etablissement : " + InfoOM.etablissementEnModeration.raisonSocial);
                SceneControllerLauncher.loadByName("OM_ModerationEtablissment");
            }
        }

    }

    public void clicVoirTicketEtablissement()
    {
        if (InfoGeneral.enModeration == true)
        {
            if (this.localEtablissement != null)
            {
                InfoOM.moderationEtablissement = true;
                Ti_AfficherToutNoteTicket.dansGestionTicketGlobal = true;
                InfoOM.etablissementEnModeration = this.localEtablissement;
                Etablissement.etablissementActuel = this.localEtablissement;
                FonctionDebug.Log("Go ticket etablissement : " + Etablissement.etablissementActuel.raisonSocial);
                SceneControllerLauncher.loadByName("Ti_VoirTicketCompte");
            }
        }
    }

    public void clicVoirUtilisateur()
    {
        if (InfoGeneral.enModeration == true)
        {
            InfoOM.moderationEtablissement = true;
            Ti_AfficherToutNoteTicket.dansGestionTicketGlobal = true;
            InfoOM.etablissementEnModeration = this.localEtablissement;
            Etablissement.etablissementActuel = this.localEtablissement;
            // The ticket's author is looked up in Utilisateur.listPreCharge by idUtilisateur and
            // becomes the current user.
            Utilisateur.utilisateurActuel = Utilisateur.recupUtilisateurAvecId(this.localTicket.idUtilisateur, Utilisateur.listPreCharge);

            SceneControllerLauncher.loadByName("Mc_espacepersonnel");
        }
    }

}
