/*
 * Runs the conference slide scene. Awake empties the static displayer lists and hides every slide
 * template. Start records the launch time and, only if ChargementEnJeu reports a question to show,
 * starts initialisation. Initialisation makes two passes over the current question: the first
 * shows the texts of the question and of each answer in the pre-placed templates, sizes the grid
 * and sets the buttons. The second awaits the full load of the question block and then of each
 * answer block, one after another. Only then is the usage report started, the loading popup
 * removed and the end-of-load time recorded. The navigation handlers do nothing while in-game
 * editing is on.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using System;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class QuestionConference : MonoBehaviour
{
	

    int reponseDonnee = -1;

    
    /// <summary>
    /// Static, so it is shared with AfficheurDiapoConference and outlives a scene. Awake clears it
    /// so that entries from an earlier slide never remain.
    /// </summary>
    public static List<AfficheurBlocImageSon> listAfficheurDiapoConference = new List<AfficheurBlocImageSon>();
    

    
    public DiffuseurSonAppli diffuseurSonAppli;
    public AfficheurBlocImageSon afficheurQuestion;
	public Text afficheurNumeroPage;
	public GameObject boutonSlidePrecedant;



	/// <summary>
	/// Pre-placed slide templates, one per answer. There must be at least as many templates as
	/// answers, or the indexing in initialisation goes out of range.
	/// </summary>
	public List<GameObject> listAfficheurBlocDiapo;

	public GameObject supportAfficheurDiapo;
	public RectTransform rectTransformScrollDiapo;
	public GridLayoutGroup gridLayoutGroupDiapo;


    public GameObject boutonMenuConference;

    
    public GameObject boutonAnecdote;

    public DispacheurVersionGraphique dispacheurVersionGraphique;
    public PopupChargement popup;
    public DialogueModaleLauncher dialog;
    // Use this for initialization
    void Awake()
    {
        boutonAnecdote.SetActive(false);
        AfficheurBlocImageSon.listToutAfficheurBlocImageSon.Clear();

        for (int i = 0; i < listAfficheurBlocDiapo.Count; i++)
        {
            listAfficheurBlocDiapo[i].SetActive(false);

        }
        listAfficheurDiapoConference.Clear();
        diffuseurSonAppli.lancerKaraokeAutomatique = false;

        // Keeps the loading popup up until retirerPopupChargement is called at the end of
        // initialisation.
        dispacheurVersionGraphique.demandeAttendreFinDeChargementAvantFadeOutPopup();
    }

    // Use this for initialization
    void Start()
    {
        ReponseDonnee.memoTempsLancementQuestion();

        if (ChargementEnJeu.verifSiQuestionAafficher())
        {
            StartCoroutine(initialisation());
        }


    }

    // Update is called once per frame
    void Update()
    {

    }


    IEnumerator initialisation()
    {
        

        // Records the content as played before waiting for the graphic version.
        ChargementEnJeu.enregistrementContenusJoues(QuestionEnLigne.questionActuel.ID);



        // The displayers receive the dispatcher only after its graphic version has finished
        // showing.
        yield return StartCoroutine(dispacheurVersionGraphique.attendreAffichageVersionGraphiqueTermine());

       

        if (QuestionEnLigne.questionActuel.question != null && QuestionEnLigne.questionActuel.question.Count > 0)
        {
            afficheurQuestion.afficherTexte(QuestionEnLigne.questionActuel.question[0], diffuseurSonAppli, true, true, true, lancerChargementURLsystematiquement: true, dispositionVersionGraphique: dispacheurVersionGraphique);

        }


        for (int i = 0; i < QuestionEnLigne.questionActuel.reponses.Count; i++)
        {
            GameObject afficheurDiapo = listAfficheurBlocDiapo[i];

            afficheurDiapo.SetActive(true);
            listAfficheurDiapoConference.Add(afficheurDiapo.GetComponent<AfficheurBlocImageSon>());
            // The list was emptied in Awake, so entry i always pairs with answer i. The second
            // loading pass relies on this to pass reponses[i] to entry i.
            listAfficheurDiapoConference[listAfficheurDiapoConference.Count - 1].afficherTexte(QuestionEnLigne.questionActuel.reponses[i], diffuseurSonAppli, false, false, true, lancerChargementURLsystematiquement: true, dispositionVersionGraphique: dispacheurVersionGraphique);

            // Templates are moved under the scroll support only when no graphic extension is
            // displayed, matching the grid sizing below.
            if (ExtensionGraphiqueQuestion.extensionActuellementAffiche == null)
            {
                afficheurDiapo.transform.SetParent(supportAfficheurDiapo.transform);
            }
            
        }



        yield return null;



        //on cache le reste des prefabs restants
        for (int i = QuestionEnLigne.questionActuel.reponses.Count; i < listAfficheurBlocDiapo.Count; i++)
        {
            listAfficheurBlocDiapo[i].SetActive(false);
        }


        if (ExtensionGraphiqueQuestion.extensionActuellementAffiche == null)
        {
            // The cell size is computed from the scroll view and the number of slides actually
            // shown.
            gridLayoutGroupDiapo.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScrollDiapo, gridLayoutGroupDiapo, listAfficheurDiapoConference.Count, true);
        }








        //read Indice

        if (QuestionEnLigne.questionActuel.indices != null && QuestionEnLigne.questionActuel.indices.Count > 0)
        {
            afficheurNumeroPage.text = QuestionEnLigne.questionActuel.indices[0].texte;
        } else
        {
            afficheurNumeroPage.text = "";
        }


        
        

        // The previous button appears only when the current question is not the first question of
        // the first sequence of the animation in use. For example, if that first ID is 42 and the
        // current ID is 42, it stays hidden. It is also hidden when any level of that chain is
        // null or empty.
        if(AnimationAutomate.animationActuellementUtilisee != null &&
           AnimationAutomate.animationActuellementUtilisee.listSequences != null &&
           AnimationAutomate.animationActuellementUtilisee.listSequences.Count > 0 &&
           AnimationAutomate.animationActuellementUtilisee.listSequences[0].listQuestions != null &&
           AnimationAutomate.animationActuellementUtilisee.listSequences[0].listQuestions.Count > 0 &&
           AnimationAutomate.animationActuellementUtilisee.listSequences[0].listQuestions[0] != 
           QuestionEnLigne.questionActuel.ID)
        {
            boutonSlidePrecedant.SetActive(true);
        }
        else
        {
            boutonSlidePrecedant.SetActive(false);
        }


        // Only switches the button on; Awake hid it at scene start.
        if (QuestionEnLigne.questionActuel.contientUneAnecdote())
        {
            boutonAnecdote.SetActive(true);
        }



        // The second pass waits for each block's complete load in turn, so the question block
        // finishes before any answer.
        if (QuestionEnLigne.questionActuel.question != null && QuestionEnLigne.questionActuel.question.Count > 0)
        {
            yield return StartCoroutine(afficheurQuestion.chargeBlocCoroutine(QuestionEnLigne.questionActuel.question[0], diffuseurSonAppli, true, true, true, lancerChargementURLsystematiquement: true, dispositionVersionGraphique: dispacheurVersionGraphique));
        }

        //charger les propositions au complet étape2
        for (int i = 0; i < listAfficheurDiapoConference.Count; i++)
        {
            yield return StartCoroutine(listAfficheurDiapoConference[i].chargeBlocCoroutine(QuestionEnLigne.questionActuel.reponses[i], diffuseurSonAppli, false, false, true, lancerChargementURLsystematiquement: true, dispositionVersionGraphique: dispacheurVersionGraphique));

        }

        // The usage report is not awaited, so the popup is removed while it may still be running.
        StartCoroutine(enregistrementUtilisation());

        dispacheurVersionGraphique.retirerPopupChargement();
        ReponseDonnee.memoTempsFinChargementQuestion();

    }





    public void clicBoutonSuivant()
    {
        if (InfoPCA.editionInGameEnCours == false)
        {
            // The answer is recorded before the next question is requested.
            ReponseDonnee.memoReponse();
            ChargementEnJeu.chargementQuestionSuivante(false, true);
        }
    }


    public void clicBoutonPrecedant()
    {
        if (InfoPCA.editionInGameEnCours == false)
        {
            ChargementEnJeu.chargementQuestionPrecedante();
        }
    }


    public void clicVoirAnecdote()
    {
        if (InfoPCA.editionInGameEnCours == false)
        {
            // Passes this scene's name along with the current question.
            Anecdote.lancerSceneAnecdote(QuestionEnLigne.questionActuel, "QuestionConference", false);
        }
    }


    public void clicVoirLegende()
    {
        if (InfoPCA.editionInGameEnCours == false)
        {
            // Passes this scene's name to the history scene.
            HistoriqueConference.lancerSceneHistorique("QuestionConference");
        }

    }




    IEnumerator enregistrementUtilisation()
    {


        // Each call adds a new reporting component to this object.
        RemonterUtilisationAnimationServeur remonterUtilisationServer = this.gameObject.AddComponent<RemonterUtilisationAnimationServeur>();
        yield return StartCoroutine(remonterUtilisationServer.remonterUtilisationActuelle());
    }


}
