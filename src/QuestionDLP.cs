using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Guess-the-lyrics question: shows the line before the hidden phrase and checks the typed answer.
/// </summary>
public class QuestionDLP : MonoBehaviour
{
    //----- variables gameObject -----
    //affichage des trois Propositions
    public AffichageQuestionOuverte3lignes reponseOuverte3Ligne;

    //affichage après la reponse donnée
    public GameObject messageApresReponse; //message de retour une fois la réponse donnée
    public Text texteApresReponse; //message de retour une fois la réponse donnée
    //explication
    public Text phraseAvantReponse; //message de retour une fois la réponse donnée

    //autre
    public DispacheurVersionGraphique dispacheurVersionGraphique;

    public PopupChargement popup;
    public DialogueModaleLauncher dialog;

    //----- variables gérée -----
    int reponseDonnee = -1;

    private void Awake()
    {
        AfficheurBlocImageSon.listToutAfficheurBlocImageSon.Clear();

        messageApresReponse.SetActive(false);

        dispacheurVersionGraphique.demandeAttendreFinDeChargementAvantFadeOutPopup();
    }

    // Start is called before the first frame update
    void Start()
    {
        if (ChargementEnJeu.verifSiQuestionAafficher())
        {
            ReponseDonnee.memoTempsLancementQuestion();

            StartCoroutine(initialisation());
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator initialisation()
    {
        //attendre affichage version graphique
        yield return StartCoroutine(dispacheurVersionGraphique.attendreAffichageVersionGraphiqueTermine());

        //prendre le niveau DLP pour faire le reveal aléatoire
        NiveauDevinezParoles levelDLPactuel = QuestionEnLigne.questionActuel.recupNiveauDevinezParoles();

        if (levelDLPactuel != null)
        {
            //afficher la phrase de paroles précédant la réponse
            afficherParoleAvantReponse(QuestionEnLigne.questionActuel.recupParolesKaraoke(), levelDLPactuel);

            //décoder la réponse
            reponseOuverte3Ligne.init(revelerLaBonneReponse, fonctionGeneral.majusculeSansAccents(levelDLPactuel.phraseAdevinez), dialog);

            //laisser un frame de reset pour avoir bon affichage par le clavier virtuel
            yield return null;

            //lancer clavier virtuel
            reponseOuverte3Ligne.clicAfficherClavier();

            if (Score.revoirLaQuestion)
            {
                revelerLaBonneReponse(Score.reponseTexte);
            }
        }

        StartCoroutine(enregistrementUtilisation());

        dispacheurVersionGraphique.retirerPopupChargement();

        ReponseDonnee.memoTempsFinChargementQuestion();
    }

    /// <summary>
    /// Starts from index 1, so the first line is never chosen. It shows the first line ending at or
    /// after the extract end, and nothing if no line does.
    /// </summary>
    void afficherParoleAvantReponse(ParoleKaraoke inParoleKaraoke, NiveauDevinezParoles inNiveauDLP)
    {
        phraseAvantReponse.text = "";

        if (inParoleKaraoke != null)
        {
            //laissé un première phrase affichée
            int indesPara = 1;

            while (indesPara < inParoleKaraoke.listPhraseKaraoke.Count && inParoleKaraoke.listPhraseKaraoke[indesPara].nbSecondeFinPhrase < inNiveauDLP.nbSecondeFinExtrait)
            {
                indesPara++;
            }

            if (indesPara < inParoleKaraoke.listPhraseKaraoke.Count)
            {
                phraseAvantReponse.text = fonctionGeneral.majusculeSansAccents(inParoleKaraoke.listPhraseKaraoke[indesPara].phrase);
            }
            else
            {
                phraseAvantReponse.text = "";
            }
        }
    }

    public void clicBoutonPasser()
    {
        dialog.Open("Êtes-vous sûr de vouloir passer ? Vous ne marquerez pas de point et révélerez la bonne réponse.",
                             () => { ReponseDonnee.memoPasserQuestion(); revelerLaBonneReponse(""); },
                             "Oui",
                             () => { },
                             "Non");
    }

    public void clicPasserALaSuite()
    {
        ChargementEnJeu.chargementQuestionSuivante(true, false);
    }

    public void revelerLaBonneReponse(string inReponseDonnee)
    {
        messageApresReponse.SetActive(true);

        // All hidden letters are uncovered before checking, whether the answer was given, passed
        // or replayed.
        reponseOuverte3Ligne.decouvreToutLesLettresNonDecouverte(false);

        //afficher les caractère cachés non encore casés ici
        reponseOuverte3Ligne.clicAfficherClavier();


        if (reponseOuverte3Ligne.isReponseBonne(inReponseDonnee))
        {
            texteApresReponse.text = "Félicitations ! C'est la bonne réponse\u00A0!";
            // Scored as index 0 with the text answer, since this mode has no choices to point to.
            Score.majScoreEquipeActuelle(true, 0, inReponseDonnee);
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

            Score.majScoreEquipeActuelle(false, 0, inReponseDonnee);
        }

        StartCoroutine(enregistrementUtilisation());
    }

    //revoir l'extrait de son/le son complet de la question
    public void clicReecouterLextraitQuestion()
    {
        // Mode 1 plays the question extract, mode 2 plays the following part, and mode 0 plays the
        // full song, which is kept for jukebox clients.
        SceneKaraoke.lancerQuestionJukeBox(QuestionEnLigne.questionActuel, 1, "QuestionDLP");
    }

    public void clicEcouterLextraitReponse()
    {
        //lancer un karaoké pour la suite
        SceneKaraoke.lancerQuestionJukeBox(QuestionEnLigne.questionActuel, 2, "QuestionDLP");
    }

    public void clicEcouterChansonEntier()
    {
        if (AccesAppli.estClientJukeBox())
        {
            //lancer un karaoké pour la suite
            SceneKaraoke.lancerQuestionJukeBox(QuestionEnLigne.questionActuel, 0, "QuestionDLP");
        }
        else
        {
            dialog.Open("Cette fonctionnalité est uniquement accessible aux clients du JukeBox de Pelradex.",
                     () => { },
                     "Ok");
        }
    }

    IEnumerator enregistrementUtilisation()
    {
        RemonterUtilisationAnimationServeur remonterUtilisationAnimationServeur = this.gameObject.AddComponent<RemonterUtilisationAnimationServeur>();

        yield return StartCoroutine(remonterUtilisationAnimationServeur.remonterUtilisationActuelle());
    }
}
