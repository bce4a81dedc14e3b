using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using System;
using System.Collections;

using UnityEngine.Networking;


/// <summary>
/// Question screen that starts as an open question and can fall back to multiple choice, with a
/// 50/50 joker and a skip.
/// </summary>
public class QuestionBAM : MonoBehaviour {


	int reponseDonnee = -1;

  

    public DiffuseurSonAppli diffuseurSonAppli;

	public AfficheurBlocImageSon afficheurQuestion;

    public GameObject popupQuestionAvantLancerSon;
    public Text questionAvantDeLancerSon;
    public GameObject messageApresReponse;
    public Text texteApresReponse;

    

    public AffichageQuestionOuverte3lignes reponseOuverte3Ligne;

	public GameObject afficheurReponse;
	public GameObject supportAfficheurReponse;
	public RectTransform rectTransformScrollReponse;
	public GridLayoutGroup gridLayoutGroupReponse;
	public GameObject boutonJoker5050;

    public GameObject boutonValidation;
    public DispacheurVersionGraphique dispacheurVersionGraphique;
    public PopupChargement popup;
    public DialogueModaleLauncher dialog;


    void Awake()
    {
        // These static lists outlive the scene, so they are emptied before the new answers are
        // added; otherwise indices from the previous question would shift.
        AfficheurReponseQCM.listAfficheurReponseQCM.Clear();
        AfficheurBlocImageSon.listToutAfficheurBlocImageSon.Clear();
        afficheurReponse.SetActive(false);
        messageApresReponse.SetActive(false);
        boutonValidation.SetActive(false);
        reponseOuverte3Ligne.gameObject.SetActive(true);
        // Until initialisation finishes, taps on the pre-sound popup are ignored.
        initTermine = false;
        dispacheurVersionGraphique.demandeAttendreFinDeChargementAvantFadeOutPopup();
    }

	// Use this for initialization
	void Start () {
        ReponseDonnee.memoTempsLancementQuestion();

        if (ChargementEnJeu.verifSiQuestionAafficher())
        {
            StartCoroutine(initialisation());
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    bool initTermine = false;
    private IEnumerator initialisation()
    {

        if (QuestionEnLigne.questionActuel.question != null && QuestionEnLigne.questionActuel.question.Count > 0)
        {
            afficheurQuestion.afficherTexte(QuestionEnLigne.questionActuel.question[0], diffuseurSonAppli, true, false, false, lancerChargementURLsystematiquement: true);
        }


        popupQuestionAvantLancerSon.SetActive(true);
        questionAvantDeLancerSon.text = QuestionEnLigne.questionActuel.question[0].texte;



        yield return StartCoroutine(dispacheurVersionGraphique.attendreAffichageVersionGraphiqueTermine());


        if (QuestionEnLigne.questionActuel.recupDataBlockBonneReponse() != null)
        {


            reponseOuverte3Ligne.init(reponseAquestionOuverte, fonctionGeneral.majusculeSansAccents(QuestionEnLigne.questionActuel.recupDataBlockBonneReponse().texte), dialog);
            // One frame lets the open-answer widget lay out before the keyboard is opened.
            yield return null;

            reponseOuverte3Ligne.clicAfficherClavier();

            // When reviewing, a stored text answer is replayed so the same verdict is shown again.
            if(Score.revoirLaQuestion == true && Score.reponseTexte != "")
            {
                reponseAquestionOuverte(Score.reponseTexte);

                popupQuestionAvantLancerSon.SetActive(false);
            }

        }


        // Each answer widget's index matches its index in reponses; the joker and the verdict both
        // rely on this.
        for (int i = 0; i < QuestionEnLigne.questionActuel.reponses.Count; i++)
        {
            GameObject tempAfficheurReponse = Instantiate(afficheurReponse, supportAfficheurReponse.transform);
            tempAfficheurReponse.SetActive(true);
            AfficheurReponseQCM.listAfficheurReponseQCM.Add(tempAfficheurReponse.GetComponent<AfficheurReponseQCM>());
            AfficheurReponseQCM.listAfficheurReponseQCM[AfficheurReponseQCM.listAfficheurReponseQCM.Count - 1].init(QuestionEnLigne.questionActuel.reponses[i], i, clicReponse, diffuseurSonAppli);
        }

        // A frame passes first so the scroll view has its size before the cell size is computed
        // from it.
        yield return null;
        gridLayoutGroupReponse.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScrollReponse, gridLayoutGroupReponse, AfficheurReponseQCM.listAfficheurReponseQCM.Count, false);


        yield return null;

        AfficheurBlocImageSon.mettreToutLesTextesAlaMemeTaille();


        // Review of a choice answer, or navigation mode 6, shows the verdict for the stored choice
        // instead of the open question.
        if(Score.revoirLaQuestion == true && (Score.reponseTexte == "" || ModeApplication.isNavigation(6)))
        {
            //on revoit la bonne réponse en qcm
            revelerLaBonneReponseQCM(Score.reponsePointer);

            popupQuestionAvantLancerSon.SetActive(false);
        }
        else if(ModeApplication.isNavigation(6))
        {
        
            clicVoir4proposition();
        }
    

        // The joker needs at least three choices, since it leaves one wrong answer beside the
        // right one.
        if (!Score.revoirLaQuestion && AfficheurReponseQCM.listAfficheurReponseQCM.Count > 2)
        {
            boutonJoker5050.SetActive(true);
        }
        else
        {
            boutonJoker5050.SetActive(false);
        }

        // Once the player has switched to the choices, the open-answer field stays hidden.
        if(Score.nbJoker5050multiple == 0) { reponseOuverte3Ligne.gameObject.SetActive(true); } else { reponseOuverte3Ligne.gameObject.SetActive(false); }


        if (QuestionEnLigne.questionActuel.question != null && QuestionEnLigne.questionActuel.question.Count > 0)
        {
             yield return StartCoroutine(afficheurQuestion.chargeBlocCoroutine(QuestionEnLigne.questionActuel.question[0], diffuseurSonAppli, true, false, false, lancerChargementURLsystematiquement: true));
        }

        StartCoroutine(enregistrementUtilisation());

        dispacheurVersionGraphique.retirerPopupChargement();
        ReponseDonnee.memoTempsFinChargementQuestion();

        yield return null;

        initTermine = true;

    }

    public void clicsurQuestionAvantLancerSon()
    {
        if (initTermine == true)
        {
            popupQuestionAvantLancerSon.SetActive(false);
            StartCoroutine(lancerSonDesQueDispo());
        }
    }

    IEnumerator lancerSonDesQueDispo()
    {
        yield return null;

        // Outside WebGL the sound is played only after the player is active and neither the
        // loading nor the failure popup is shown; this loop waits with no time limit.
        if (!PlateformeUtilise.isWebGL())
        {
            while (
                diffuseurSonAppli.gameObject.activeSelf == false ||
                diffuseurSonAppli.popupChargementSon.activeSelf == true ||
                diffuseurSonAppli.popupEchecChargementSon.activeSelf == true)
            {
                yield return null;
            }



            diffuseurSonAppli.appliquerJouer(false);

            popupQuestionAvantLancerSon.SetActive(false);
        }
        else
        {
            afficheurQuestion.lancerSon(true);
        }

    }


    public void clicJoker5050()
    {

        if (AfficheurReponseQCM.listAfficheurReponseQCM.Count > 2)
        {
            Score.clicJoker5050(executerJoker5050, dialog);
        } else
        {
           
            boutonJoker5050.SetActive(false);
        }
    }
    /// <summary>
    /// Collects the indices of the wrong answers and disables random ones until one is left. With 4
    /// answers and 1 correct, 2 are disabled and 2 choices remain.
    /// </summary>
    void executerJoker5050()
    {
        List<int> listBonnReponse = new List<int>();
        int tempNum = 0;

        for (int i = 0; i < QuestionEnLigne.questionActuel.reponses.Count; i++)
        {
            if (QuestionEnLigne.questionActuel.reponses[i].selectionne == false)
            {
                listBonnReponse.Add(i);
            }
        }

        while (listBonnReponse.Count > 1)
        {
            tempNum = UnityEngine.Random.Range(0, listBonnReponse.Count);
            AfficheurReponseQCM.listAfficheurReponseQCM[listBonnReponse[tempNum]].desactiver();
           
            listBonnReponse.RemoveAt(tempNum);
        }


        // Any pending selection is cleared, because the selected choice may have just been
        // disabled.
        reponseDonnee = -1;
        boutonValidation.SetActive(false);
        boutonJoker5050.SetActive(false);
    }

    public void clicReponse(int inNumReponse)
    {
        boutonValidation.SetActive(true);
        reponseDonnee = inNumReponse;
    }



    public void clicBoutonValider()
    {
        revelerLaBonneReponseQCM(reponseDonnee);
    }


    public void clicBoutonPasser()
    {
        dialog.Open("Êtes-vous sûr de vouloir passer ? Vous ne marquerez pas de point et révélerez la bonne réponse.", () =>
        {
            ReponseDonnee.memoPasserQuestion();
            revelerLaBonneReponseQCM(-1);
        }, "Oui", () => { }, "Non");
        
    }

    public void clicSuivantApresReponse()
    {
        // Only a wrong first open answer gives a second try, as multiple choice; otherwise play
        // moves on to the anecdote.
        if(Score.revoirLaQuestion == true || Score.bonneReponse == true || reponseOuverte3Ligne.gameObject.activeSelf == false)
        {
            Anecdote.lancerSceneAnecdote(QuestionEnLigne.questionActuel, "", true);
        }
        else
        {
            messageApresReponse.SetActive(false);

            clicVoir4proposition();
        }
    }

    public void clicVoir4proposition()
    {
        // The counter is raised at most once, marking that the choices were shown; other code
        // reads this value.
        if(Score.nbJoker5050multiple == 0)
        {
            Score.nbJoker5050multiple++;
        }

        Score.reponseTexte = "";
        reponseOuverte3Ligne.gameObject.SetActive(false);
    }

    public void reponseAquestionOuverte(string inReponse)
    {

        reponseOuverte3Ligne.clicFermerClavier();
        messageApresReponse.SetActive(true);

        // The comparison is exact, against the upper-case, accent-free form of the right answer.
        if (inReponse == reponseOuverte3Ligne.bonneReponseMajuscule)
        {           
            texteApresReponse.text = "Félicitations ! C'est la bonne réponse\u00A0!";

            reponseOuverte3Ligne.decouvreToutLesLettresNonDecouverte(false);

            Score.majScoreEquipeActuelle(true, -1, inReponse, true);

        }
        else
        {

            if(inReponse != "")
            {
                texteApresReponse.text = "Dommage\u00A0! La réponse n'est pas \"" + inReponse + "\". Retentez votre chance !";
            }
            else
            {
                texteApresReponse.text = "Dommage\u00A0! Retentez votre chance !";
            }
           


        }
    }

    /// <summary>
    /// An index of -1 means skipped. Any index outside the answers, or one pointing to a wrong
    /// answer, scores as a miss.
    /// </summary>
    public void revelerLaBonneReponseQCM(int inReponseDonnee)
    {
       
        messageApresReponse.SetActive(true);
        boutonJoker5050.SetActive(false);
        reponseOuverte3Ligne.gameObject.SetActive(false);

        for (int i = 0; i < AfficheurReponseQCM.listAfficheurReponseQCM.Count; i++)
        {
            AfficheurReponseQCM.listAfficheurReponseQCM[i].marquerCommeRepondu();
        }

        if (inReponseDonnee >= 0 && inReponseDonnee < QuestionEnLigne.questionActuel.reponses.Count && QuestionEnLigne.questionActuel.reponses[inReponseDonnee].selectionne == true)
        {            
            texteApresReponse.text = "Félicitations ! C'est la bonne réponse\u00A0!";

            Score.majScoreEquipeActuelle(true, inReponseDonnee, "", true);
        }
        else
        {
            texteApresReponse.text = "Dommage\u00A0! Ce n'est pas la bonne réponse\u00A0!";
            // A bad pick is highlighted only when it is a valid index.
            if (inReponseDonnee >= 0 && inReponseDonnee < AfficheurReponseQCM.listAfficheurReponseQCM.Count)
            {
                AfficheurReponseQCM.listAfficheurReponseQCM[inReponseDonnee].marquerMauvaiseReponse();
            }
            Score.majScoreEquipeActuelle(false, inReponseDonnee, "", true);


        }

        // Each call adds a new reporting component, so both initialisation and the verdict send a
        // report.
        StartCoroutine(enregistrementUtilisation());
    }






    IEnumerator enregistrementUtilisation()
    {
        RemonterUtilisationAnimationServeur remonterUtilisationServer = this.gameObject.AddComponent<RemonterUtilisationAnimationServeur>();
        yield return StartCoroutine(remonterUtilisationServer.remonterUtilisationActuelle());
    }
}
