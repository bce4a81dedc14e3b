/*
 * Loads rating and comment records, either handed in by a caller or read from the database, and
 * shows them as a stack of comment cards inside a scrollable support, next to the summary panel.
 * Both public entry points stop running coroutines, destroy the cards on screen, reset the summary
 * and show the loading popup before starting a load. The database path selects records by the
 * group's establishments or, in moderation, from the whole table, then keeps only the last 100.
 * afficherToutLesCommentaires then updates the summary, fetches authors not yet cached and builds
 * the cards one after another, each placed below the previous one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ca_AfficherToutCommentaires : MonoBehaviour
{
    [SerializeField] public Ca_AffichageResumeNotes affichageResumeNote;
    /// <summary>
    /// Records currently displayed; each load replaces this list, and the summary, the author
    /// lookup and the card building all read it.
    /// </summary>
    List<NoteCommentaire> listNotesCommentaires = new List<NoteCommentaire>();
    [SerializeField] public bool afficherTousLesCommentaires;
    /// <summary>
    /// Card instances created by affichageDeTousLesCommentaires, kept so the next load can destroy
    /// them.
    /// </summary>
    List<GameObject> listObjetCommentaire = new List<GameObject>();

    [SerializeField] public GameObject ensembleAffichageCommentaire; /*pour l'affichage des commentaires pas présent sur la MC */
    [SerializeField] public GameObject afficheurCommentaire;/*l'element à instantier sur la MC */
    [SerializeField] public GameObject supportCommentaire;/*le cadre à scroller */
    [SerializeField] public List<GameObject> listObjetsDetailles;

    LectureListCommentaireNoteBDD lectureListCommentaireBDD;
    LectureListCommentaireVsListIdUserBDD lectureListCommentaireVsListIdUser;
    LectureBDD lectureToutCommentaireBDD;
    LectureListUtilisateurBDD lectureUtilisateur;

    Vector2 supportCommentaireSize = new Vector2();
    public OM_ReponseCommentairePelradex reponseCommentairePelradex;
    public GameObject popupChargementCommentaire;
    /// <summary>
    /// Upper bound on records kept after a database load; trimming removes from the start of the
    /// list, so the last entries survive.
    /// </summary>
    private const int nbCommentaireAfficheEnModeration = 100;

    private void Awake()
    {
        popupChargementCommentaire.SetActive(true);
        // The template card stays inactive and is only cloned; each clone is activated when
        // created.
        afficheurCommentaire.SetActive(false);/*cachage du modèle commentaire*/

        /* recup des objets pour les requetes db */
        lectureListCommentaireBDD = this.gameObject.AddComponent<LectureListCommentaireNoteBDD>();
        // The reader components are added to this GameObject at wake-up so the coroutines can run
        // their queries; the full-table reader is added later, only when the moderation branch
        // needs it.
        lectureListCommentaireVsListIdUser = this.gameObject.AddComponent<LectureListCommentaireVsListIdUserBDD>();
        lectureUtilisateur = this.gameObject.AddComponent<LectureListUtilisateurBDD>();

        listNotesCommentaires.Clear();

       
    }

    private void Start()
    {
    }

    public void affichageDesCommentaires(List<NoteCommentaire> inListNoteCommentaire)
    {
        StopAllCoroutines();

        listNotesCommentaires = inListNoteCommentaire;
        // Destruction runs after the new list is stored; it resets the summary to empty and hides
        // the popup, which is why the popup is shown again just after.
        destructionCommentaireActuellementAffiche();

        popupChargementCommentaire.SetActive(true);

        StartCoroutine(afficherToutLesCommentaires());
    }

    /// <summary>
    /// Same sequence as affichageDesCommentaires, but the records come from the database instead of
    /// the caller.
    /// </summary>
    public void affichageDes100DernierCommentaires()
    {
        StopAllCoroutines();

        destructionCommentaireActuellementAffiche();

        popupChargementCommentaire.SetActive(true);

        StartCoroutine(lecture100derniereCommentaireNote());
    }
    /* suppression les commentaires deja affichés */
    public void destructionCommentaireActuellementAffiche()
    {
        // Destroy takes effect at the end of the frame, so old cards can stay visible until then.
        for (int i = 0; i < listObjetCommentaire.Count; i++)
        {
            Destroy(listObjetCommentaire[i]);
        }
        listObjetCommentaire.Clear();

        /* remis à 0 du resumer*/
        affichageResumeNote.init(new List<NoteCommentaire>());

        popupChargementCommentaire.SetActive(false);
    }



    private void Update()
    {
    }


    IEnumerator lecture100derniereCommentaireNote()
    {
        List<Etablissement> listEtab = new List<Etablissement>();
        // Group-admin branch: only comments written by users of establishments whose
        // idGroupementJuridique matches the current group are requested.
        if (AG_AccueilAdminGroupement.adminGroupementEnCours && Groupement.groupementActuel != null)
        {
            List<int> listIdUser = new List<int>();
            // When the activity report scene is open with a non-empty selection, that selection
            // replaces the preloaded establishment list as the source.
            if (SceneControllerLauncher.isSceneOpen("Mc_GenererRapportDactivite") && Mc_GenererRapportDactivite.listEtablissementPourRapport.Count != 0)
            {
                listEtab = Mc_GenererRapportDactivite.listEtablissementPourRapport;
            }
            else
            {
                listEtab = Etablissement.listPreCharge;
            }
            for (int i = 0; i < listEtab.Count; i++)
            {
                if (listEtab[i] != null && listEtab[i].idGroupementJuridique == Groupement.groupementActuel.ID)
                {
                    for (int j = 0; j < listEtab[i].listIdUtilisateur.Count; j++)
                    {
                        listIdUser.Add(listEtab[i].listIdUtilisateur[j]);
                    }
                }
            }

            FonctionDebug.Log("chargement commentaire de " + listIdUser.Count.ToString() + " utilisateurs");
            // Waits for the query on note_commentaire filtered by the collected user ids, sent as
            // strings.
            yield return StartCoroutine(lectureListCommentaireVsListIdUser.lancerLecture("note_commentaire", FonctionGeneral.convertirListIntEnListString(listIdUser)));

            try
            {
                listNotesCommentaires = FonctionGeneral.recupListObjetApartirJson<NoteCommentaire>(lectureListCommentaireVsListIdUser.recupTableauJson());
                // With an empty result, indexing [0] throws, the catch logs it and no cards are
                // built for this load.
                FonctionDebug.Log(listNotesCommentaires[0].commentaire);

                // Removing index 0 repeatedly keeps the last 100 records; for 130 results the
                // first 30 are dropped.
                while (listNotesCommentaires.Count > nbCommentaireAfficheEnModeration)
                {
                    listNotesCommentaires.RemoveAt(0);
                }
                // Started without waiting, so the popup is hidden below while cards may still be
                // building; afficherToutLesCommentaires hides it again when done.
                StartCoroutine(afficherToutLesCommentaires());
            }
            catch (System.Exception e)
            {
                FonctionDebug.Log(e.ToString());
            }

        }
        else
        {
            // Outside group-admin mode, records are loaded only in moderation; otherwise nothing
            // is read and the popup is just hidden.
            if (InfoGeneral.enModeration)
            {
                /* recuperation des 100 derniers commentaires */
                if (lectureToutCommentaireBDD == null)
                {
                    lectureToutCommentaireBDD = this.gameObject.AddComponent<LectureBDD>();
                }

                // Reads the whole note_commentaire table with no filter.
                yield return StartCoroutine(lectureToutCommentaireBDD.lancerLecture("note_commentaire", false, ""));

                try
                {
                    listNotesCommentaires = FonctionGeneral.recupListObjetApartirJson<NoteCommentaire>(lectureToutCommentaireBDD.recupTableauJson());
                    FonctionDebug.Log(listNotesCommentaires[0].commentaire);

                    /* la nous recuperons les users du rapport et nous ne garderont que les user concernés */
                  
                    if (SceneControllerLauncher.isSceneOpen("Mc_GenererRapportDactivite") && Mc_GenererRapportDactivite.listEtablissementPourRapport.Count != 0){
                        
                        List<int> listIdUser = new List<int>();
                        for (int i = 0; i < Mc_GenererRapportDactivite.listEtablissementPourRapport.Count; i++)
                        {
                            for (int j = 0; j < Mc_GenererRapportDactivite.listEtablissementPourRapport[i].listIdUtilisateur.Count; j++)
                            {
                                listIdUser.Add(Mc_GenererRapportDactivite.listEtablissementPourRapport[i].listIdUtilisateur[j]);
                            }
                        }
                        // Keeps only comments whose author belongs to an establishment of the
                        // report; i-- is needed because RemoveAt shifts the next item into index
                        // i.
                        for (int i = 0; i < listNotesCommentaires.Count; i++)
                        {
                            if (!listIdUser.Contains(listNotesCommentaires[i].idEditeur))
                            {
                                listNotesCommentaires.RemoveAt(i);
                                i--;
                            }
                        }
                    }
                    while (listNotesCommentaires.Count > nbCommentaireAfficheEnModeration)
                    {
                        listNotesCommentaires.RemoveAt(0);
                    }
                    StartCoroutine(afficherToutLesCommentaires());
                }
                catch (System.Exception e)
                {
                    FonctionDebug.Log(e.ToString());
                }

            }
        }

        popupChargementCommentaire.SetActive(false);
    }

    /// <summary>
    /// Hides the detail objects, so every reload starts with details collapsed.
    /// </summary>
    IEnumerator afficherToutLesCommentaires()
    {
        if (listObjetsDetailles != null && listObjetsDetailles.Count > 0)
        {
            for (int i = 0; i < listObjetsDetailles.Count; i++)
            {
                listObjetsDetailles[i].SetActive(false);
            }
        }


        List<int> listToutIdUser = new List<int>();

        if (affichageResumeNote != null)
        {
            affichageResumeNote.init(listNotesCommentaires);
        }

        // In an offline session no author lookup is made, so cards show names only for authors
        // already cached.
        if (!InfoMC.sessionHorsLigne)
        {
            /* recup tous les id user relié aux commentaires pour cherché les infos*/
            for (int i = 0; i < listNotesCommentaires.Count; i++)
            {
                // Only authors missing from the preloaded cache are queried, each id once.
                if (Utilisateur.recupUtilisateurPrecharge(listNotesCommentaires[i].idEditeur) == null)
                {
                    if (!listToutIdUser.Contains(listNotesCommentaires[i].idEditeur))
                    {
                        listToutIdUser.Add(listNotesCommentaires[i].idEditeur);
                    }
                }
            }


            /* recup de ts user correspondant aux commentaires */
            if (listToutIdUser.Count > 0)
            {
                /* recuperer les utilisateur */
                yield return StartCoroutine(lectureUtilisateur.lancerLecture("utilisateur", FonctionGeneral.convertirListIntEnListString(listToutIdUser)));

                try
                {

                    // Fetched users go into the cache before the cards are built, because each
                    // card reads its author name only from that cache.
                    List<Utilisateur> listTmpUser = FonctionGeneral.recupListObjetApartirJson<Utilisateur>(lectureUtilisateur.recupTableauJson());
                    for (int i = 0; i < listTmpUser.Count; i++)
                    {
                        /* maj des utilisateurs dans les listes preenregistré */
                        Utilisateur.ajoutNewUtilisateur(listTmpUser[i]);
                    }
                }
                catch (System.Exception)
                {
                    FonctionDebug.Log("Impossible de recuperer les utilisateurs des commentaires");
                }
            }
        }
        // supportCommentaireSize is never assigned in this class, so this sets the support size to
        // zero before the cards are rebuilt.
        supportCommentaire.GetComponent<RectTransform>().sizeDelta = supportCommentaireSize;

        /*affichage */
        listObjetCommentaire.Clear();
        // When afficherTousLesCommentaires is off, no cards are built here;
        // clicAfficherTousLesCommentaires builds them on demand.
        if (afficherTousLesCommentaires && ensembleAffichageCommentaire != null)
        {
            ensembleAffichageCommentaire.SetActive(true);
            yield return StartCoroutine(affichageDeTousLesCommentaires());

        }
        else if (ensembleAffichageCommentaire != null)
        {
            ensembleAffichageCommentaire.SetActive(false);
        }
     
        yield return null;
        popupChargementCommentaire.SetActive(false);

    }

    IEnumerator affichageDeTousLesCommentaires()
    {
        /*offset de l'ecart du 1er commentaire avec le commentaire precedent */
        Vector3 tmpOffset = new Vector3(0, -10, 0);
        // Height is reset to 0 while the width is kept; the real height is set after all cards are
        // placed.
        supportCommentaire.GetComponent<RectTransform>().sizeDelta = new Vector2(supportCommentaire.GetComponent<RectTransform>().sizeDelta.x, 0);
        // Walks from the last record to the first, so the last record of the list appears at the
        // top, and covers at most 1000 records.
        for (int i = listNotesCommentaires.Count-1; i >= 0 && i >= listNotesCommentaires.Count-1000; i--)
        {
            if (listNotesCommentaires[i] != null)
            {
                // A record is shown if it is active or moderation is on, and if it has a rating
                // other than -1 or a comment longer than one character.
                if ((listNotesCommentaires[i].actif || InfoGeneral.enModeration) && (listNotesCommentaires[i].note != -1 || listNotesCommentaires[i].commentaire.Length > 1))
                {
                    GameObject tempObjet;
                    tempObjet = Instantiate(afficheurCommentaire, supportCommentaire.transform);
                    tempObjet.SetActive(true);
                    Ca_AfficheurCommentaireNote actuelAfficheurCom = tempObjet.GetComponent<Ca_AfficheurCommentaireNote>();
                    // Waiting for init is required: the card's height is known only after its
                    // one-frame layout waits, and the next card's position is derived from it.
                    yield return StartCoroutine(actuelAfficheurCom.init(listNotesCommentaires[i], tmpOffset, reponseCommentairePelradex));
                    tmpOffset = actuelAfficheurCom.recupPositionCommentaireSuivant();
                    listObjetCommentaire.Add(tempObjet);
                }
            }
        }
        // tmpOffset.y is the negative position below the last card, so its negation is the content
        // height; starting at -10 and ending at -460 gives 460.
        float tmpAjoutSupportCommentaire = -tmpOffset.y;
        supportCommentaire.GetComponent<RectTransform>().sizeDelta = new Vector2(0, tmpAjoutSupportCommentaire);

    }


    public void clicAfficherTousLesCommentaires()
    {
        ensembleAffichageCommentaire.SetActive(true);
        // Builds cards from the records already loaded, without a new query.
        StartCoroutine(affichageDeTousLesCommentaires());

    }
    public void clicAfficherDetail()
    {
        if (listObjetsDetailles != null && listObjetsDetailles.Count > 0)
        {
            // The state of the first detail object decides the toggle; every object is then set to
            // the opposite state.
            if (estDetailAffiche())
            {
                for (int i = 0; i < listObjetsDetailles.Count; i++)
                {
                    listObjetsDetailles[i].SetActive(false);
                }
            }
            else
            {
                for (int i = 0; i < listObjetsDetailles.Count; i++)
                {
                    listObjetsDetailles[i].SetActive(true);
                }
            }
        }
    }

    public bool estDetailAffiche()
    {
        // Only the first object's activeSelf is checked; a null or empty list counts as hidden.
        if (listObjetsDetailles != null && listObjetsDetailles.Count > 0 && listObjetsDetailles[0].activeSelf)
        {
            return true;

        }

        return false;
    }

}
