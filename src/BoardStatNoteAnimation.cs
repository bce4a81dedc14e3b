/*
 * Loads every rating-and-comment row once at startup. Each search then filters those rows to an
 * inclusive date range, computes the average rating and the counts of ratings and comments, and
 * passes the filtered rows to the comment display. listToutesNotesBDD is the state shared by both
 * steps, and clicRechercher rebuilds listNotesAafficher from it on every call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BoardStatNoteAnimation : MonoBehaviour
{

    public ChoixDate choixDateDebut;
    public ChoixDate choixDateFin;

    public Text texteBilan;

    public Ca_AfficherToutCommentaires afficheurToutCommentaire;

    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;

    private List<NoteCommentaire> listToutesNotesBDD = new List<NoteCommentaire>();

    private List<NoteCommentaire> listNotesAafficher = new List<NoteCommentaire>();

    private void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {

        StartCoroutine(init());


    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator init()
    {
        popupChargement.Open();

        // One frame is yielded so the loading popup appears before the read starts.
        yield return null;

        LectureBDD lectureTableNoteCommentaire = gameObject.AddComponent<LectureBDD>();
        yield return StartCoroutine(lectureTableNoteCommentaire.lancerLecture("note_commentaire", false, ""));
        listToutesNotesBDD = FonctionGeneral.recupListObjetApartirJson<NoteCommentaire>(lectureTableNoteCommentaire.recupTableauJson());

        // An empty result counts as a failure: retry restarts init, cancel returns to the admin
        // home scene, and the popup stays open meanwhile.
        if (listToutesNotesBDD.Count==0)
        {
            dialog.Open("Impossible de charger les notes et commentaires...", () => { StartCoroutine(init()); }, "Réessayer", () => { SceneControllerLauncher.loadByName("AccueilAdmin"); }, "Annuler");
            yield break;
        }

        popupChargement.ClosePanel();

    }


    public void clicRechercher()
    {
        DateFiltre dateC = choixDateDebut.recupDate();
        DateFiltre dateD = choixDateFin.recupDate();

        listNotesAafficher.Clear();

        for (int i = 0;i< listToutesNotesBDD.Count;i++)
        {
            if (listToutesNotesBDD[i].dateCreation.estEntre2datesInclus(dateC, dateD))
            {
                listNotesAafficher.Add(listToutesNotesBDD[i]);
            }
        }

        float moyenneGeneral = 0.0f;
        int nbMoyenneGenerale = 0;
        int nbCommentaire = 0;
        for (int i = 0; i < listNotesAafficher.Count; i++)
        {
            // A note of -1 is left out of the average; notes 4, -1 and 5 give a sum of 9 over 2,
            // so 4.5.
            if (listNotesAafficher[i].note != -1)
            {
                moyenneGeneral = moyenneGeneral + listNotesAafficher[i].note;
                nbMoyenneGenerale++;
            }
            if (listNotesAafficher[i].commentaire != "")
            {
                nbCommentaire++;
            }

        }
        // With no rated entries the average stays 0.
        if (nbMoyenneGenerale > 0)
        {
            moyenneGeneral = moyenneGeneral / nbMoyenneGenerale;
        }

        texteBilan.text = "Note moyenne : " + FonctionTexte.recupFloat2ChiffresApresVirgule(moyenneGeneral);
        texteBilan.text = texteBilan.text + "\nNombre notes : " + nbMoyenneGenerale.ToString();
        texteBilan.text = texteBilan.text + "\nNombre commentaires : " + nbCommentaire.ToString();

        afficheurToutCommentaire.affichageDesCommentaires(listNotesAafficher);

    }


    public void clicQuitter()
    {
        SceneControllerLauncher.loadByName("AccueilAdmin");
    }

}
