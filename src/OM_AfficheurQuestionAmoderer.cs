/*
 * Shows one question awaiting moderation and starts the two moderator actions on it. maj fills the
 * question and answer texts and two indicator objects from a QuestionEnLigne. clicModererQuestion
 * prepares shared InfoPCA state and the current user, then opens the question creation scene.
 * clicLaisserPrive marks the question as moderated and private, sends it through the
 * PCA_EnvoyerQuestionBDD component added in Awake, and destroys the row once that send has
 * finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OM_AfficheurQuestionAmoderer : MonoBehaviour {

    private QuestionEnLigne question;

    public Text afficheurQuestion;
    public Text afficheurReponse;


    public GameObject indicateurNonModeree;
    public GameObject indicateurProblemeImageSon;

    private PCA_EnvoyerQuestionBDD envoyerQuestionBDD;
    private void Awake() {
        // Added in Awake so the component exists before clicLaisserPrive can start its coroutine.
        envoyerQuestionBDD = this.gameObject.AddComponent<PCA_EnvoyerQuestionBDD>();
    }
    // Start is called before the first frame update
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    public void maj(QuestionEnLigne inQuestion){
        question = inQuestion;

        afficheurQuestion.text = "";
        // The question text is the first question block; without one, all answers joined with " /
        // " stand in, so answers "Paris" and "Lyon" give "Paris / Lyon / ".
        if(inQuestion.question != null && inQuestion.question.Count > 0)
        {
            afficheurQuestion.text = inQuestion.question[0].texte;
        }
        else if (inQuestion.reponses != null && inQuestion.reponses.Count > 0)
        {
            for (int te = 0; te < inQuestion.reponses.Count; te++)
            {
                afficheurQuestion.text += inQuestion.reponses[te].texte + " / ";
            }
        }

        if (inQuestion.reponses != null && inQuestion.reponses.Count > 0)
        {
            // The last selected answer wins, and the first answer is shown if none is selected.
            // When the answer list is null or empty, the answer text keeps whatever it showed
            // before.
            afficheurReponse.text = "";
            for (int te = 0; te < inQuestion.reponses.Count; te++)
            {
                if(inQuestion.reponses[te].selectionne)
                    afficheurReponse.text = inQuestion.reponses[te].texte;
            }

            if(afficheurReponse.text == "")
                afficheurReponse.text = inQuestion.reponses[0].texte;
        }

        indicateurProblemeImageSon.SetActive(false);
        // A question counts as handled when it is moderated or not public, and only then are image
        // and sound problems flagged; otherwise only the not-moderated indicator shows.
        if (this.question.a_ete_moderee || !this.question.est_publique)
        {            
            this.indicateurNonModeree.SetActive(false);

            if(this.question.problemeImageSansBibliotheque() || this.question.problemeSonSansBibliotheque())
                indicateurProblemeImageSon.SetActive(true);
        }
        else
        {
            this.indicateurNonModeree.SetActive(true);
        }
            
        

    }


    public void envoyerModerationQuestion(QuestionEnLigne inQuestion)
    {
        question = inQuestion;
        clicModererQuestion();
    }

    public void clicModererQuestion()
    {
        initApresRecupquestion();

        // The in-progress type usage list is rebuilt as a copy of every entry of
        // InfoPCA.listTypeUsage before the creation scene opens.
        InfoPCA.listTypeUsageSequenceEnCours.Clear();
        for (int z = 0; z < InfoPCA.listTypeUsage.Count; z++)
        {
            InfoPCA.listTypeUsageSequenceEnCours.Add(InfoPCA.listTypeUsage[z]);
        }        

        ThemeManager.adapterThemeUtilisable(FiltrerTheme.ListToutThemeBDD);

        PCA_CreationQuestion.lancerSceneCreationQuestion(question);
    }

    private void initApresRecupquestion()
    {
        // A fresh sequence holds only the question's first type usage, so listTypeUsage needs at
        // least one entry; the question's editor, looked up in the preloaded user list, becomes
        // the current user.
        InfoPCA.sequenceUtilisee = new Sequence();
        InfoPCA.sequenceUtilisee.typesUsages.Add(question.listTypeUsage[0]);

        Utilisateur.utilisateurActuel = Utilisateur.recupUtilisateurAvecId(question.ID_editeur, Utilisateur.listPreCharge);
    }

    public void clicLaisserPrive()
    {
        initApresRecupquestion();
        // The flags are set before the send so that the stored question is private and moderated.
        InfoPCA.questionEnCreation = question;
        InfoPCA.questionEnCreation.est_publique = false;
        InfoPCA.questionEnCreation.a_ete_moderee = true;
        StartCoroutine(enregistrerQuestionPrivee());
    }

    IEnumerator enregistrerQuestionPrivee()
    {
        yield return StartCoroutine(envoyerQuestionBDD.phpEnvoyerQuestionBDD());

        // The row goes away only after the send coroutine has finished.
        Destroy(this.gameObject);
    }
}
