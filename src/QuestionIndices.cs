/*
 * Runs the clues question, in which the player opens clues in order and types an answer into a
 * three-line open answer display. initialisation sets the context text and gives the answer
 * display the first question block's text, passed through fonctionGeneral.majusculeSansAccents. It
 * then creates a clue card for each non-null response entry, sizes the grid, equalises text sizes
 * and loads each card's content. revelerLaBonneReponse is the answer display's callback and is
 * also used by the skip button and review mode. It unmasks every clue, scores the answer and
 * reports usage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QuestionIndices: MonoBehaviour
{
    public DiffuseurSonAppli diffuseurSonAppli;

    private List<AfficheurIndiceQuizIndice> listAfficheurIndice = new List<AfficheurIndiceQuizIndice>();
    public Text affichageContexte;
    public GameObject supportAfficheurIndices;
    public GameObject afficheurIndice;
    public RectTransform rectTransformScroll4indices;
    public GridLayoutGroup gridLayoutGroup4indices;

    private int reponseDonnee = -1;

    public AffichageQuestionOuverte3lignes reponseOuverte3Ligne;

    public GameObject messageApresReponse;
    public Text texteApresReponse;

    public DispacheurVersionGraphique dispacheurVersionGraphique;

    public DialogueModaleLauncher dialog;

    void Awake()
    {
        AfficheurBlocImageSon.listToutAfficheurBlocImageSon.Clear();

        messageApresReponse.SetActive(false);
        afficheurIndice.SetActive(false);

        dispacheurVersionGraphique.demandeAttendreFinDeChargementAvantFadeOutPopup();
    }
	void Start()
    {
        if (ChargementEnJeu.verifSiQuestionAafficher())
        {
            ReponseDonnee.memoTempsLancementQuestion();

            StartCoroutine(initialisation());
        }
    }
		
	void Update()
    {
        
    }

    IEnumerator initialisation()
    {
        // Context text is set only when the question has clues and a context block exists.
        if (QuestionEnLigne.questionActuel.indices != null && QuestionEnLigne.questionActuel.indices.Count > 0)
        {
            DataBlock contexte = QuestionEnLigne.questionActuel.recupDataBlockContexte4indices();
            if (contexte != null)
            {
                affichageContexte.text = contexte.texte;
            }
        }

        yield return StartCoroutine(dispacheurVersionGraphique.attendreAffichageVersionGraphiqueTermine());

        if (QuestionEnLigne.questionActuel.question != null && QuestionEnLigne.questionActuel.question.Count > 0 && QuestionEnLigne.questionActuel.question[0] != null)
        {
            reponseOuverte3Ligne.init(revelerLaBonneReponse, fonctionGeneral.majusculeSansAccents(QuestionEnLigne.questionActuel.question[0].texte), dialog, null);
            // After init, one frame passes; review mode then reveals using the stored
            // Score.reponseTexte.
            yield return null;
            if (Score.revoirLaQuestion) {
                revelerLaBonneReponse(Score.reponseTexte);
            }
        }

        // tempIndexIndice counts only created cards, so null entries leave no gap in numbering.
        // For example, entries A, null, B give cards with indices 0 and 1.
        int tempIndexIndice = 0;
        if (QuestionEnLigne.questionActuel.reponses != null && QuestionEnLigne.questionActuel.reponses.Count > 0)
        {
            for (int i = 0; i < QuestionEnLigne.questionActuel.reponses.Count; i++)
            {
                if (QuestionEnLigne.questionActuel.reponses[i] != null)
                {
                    GameObject clone = Instantiate(afficheurIndice, supportAfficheurIndices.transform);
                    clone.SetActive(true);
                    listAfficheurIndice.Add(clone.GetComponent<AfficheurIndiceQuizIndice>());
                    listAfficheurIndice[listAfficheurIndice.Count - 1].init(QuestionEnLigne.questionActuel.reponses[i], diffuseurSonAppli, tempIndexIndice);
                    tempIndexIndice++;
                }
            }
        }

        yield return null;

        // Cells are resized from the number of cards actually created, one frame after the clones
        // were added.
        gridLayoutGroup4indices.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbLigneEtNbColonne(rectTransformScroll4indices, gridLayoutGroup4indices, tempIndexIndice, 1, false);

        yield return null;

        // Text sizes are equalised before any card content is loaded.
        AfficheurBlocImageSon.mettreToutLesTextesAlaMemeTaille();

        // Content loads card by card, each waiting for the previous one to finish.
        for (int i = 0; i < listAfficheurIndice.Count; i++)
        {
            if (listAfficheurIndice[i] != null)
            {
                yield return StartCoroutine(listAfficheurIndice[i].afficheurIndices.chargeBlocCoroutine(QuestionEnLigne.questionActuel.reponses[i], diffuseurSonAppli, false, false, true, 0f, 0f, null, true));
            }
        }

        StartCoroutine(enregistrementUtilisation());

        dispacheurVersionGraphique.retirerPopupChargement();
        ReponseDonnee.memoTempsFinChargementQuestion();
    }


    public void clicBoutonPasser()
    {
        // A skip passes an empty answer, so scoring happens inside revelerLaBonneReponse.
        dialog.Open("Êtes-vous sûr de vouloir passer ? Vous ne marquerez pas de point et révélerez la bonne réponse.",
            () => {
                ReponseDonnee.memoPasserQuestion();
                revelerLaBonneReponse("");
            }, "Oui",
            () => { }, "Non");
    }

    public void clicPasserAanecdote()
    {
        Anecdote.lancerSceneAnecdote(QuestionEnLigne.questionActuel, "", true);
    }

    public void revelerLaBonneReponse(string inReponseDonnee)
    {
        messageApresReponse.SetActive(true);

        reponseOuverte3Ligne.decouvreToutLesLettresNonDecouverte(false);

        // Every mask is hidden so all clues are readable once the answer is shown.
        for (int i = 0; i < listAfficheurIndice.Count; i++)
        {
            listAfficheurIndice[i].boutonMasque.SetActive(false);
        }

        // A rejected answer scores as wrong. It is quoted only when non-empty, so a skip shows
        // just "Dommage !".
        if (reponseOuverte3Ligne.isReponseBonne(inReponseDonnee))
        {
            texteApresReponse.text = "Félicitations ! C'est la bonne réponse\u00A0!";
            Score.majScoreEquipeActuelle(true, 0, inReponseDonnee, true);
        }
        else
        {
            if (inReponseDonnee != "")
            {
                texteApresReponse.text = "Dommage\u00A0! La réponse n'est pas \"" + inReponseDonnee + "\".";
            }
            else
            {
                texteApresReponse.text = "Dommage\u00A0!";
            }
            Score.majScoreEquipeActuelle(false, 0, inReponseDonnee, true);
        }

        StartCoroutine(enregistrementUtilisation());
    }

    IEnumerator enregistrementUtilisation()
    {
        // Each call adds a new RemonterUtilisationAnimationServeur component and waits for its
        // report.
        RemonterUtilisationAnimationServeur remontee = gameObject.AddComponent<RemonterUtilisationAnimationServeur>();
        yield return StartCoroutine(remontee.remonterUtilisationActuelle());
    }

}
