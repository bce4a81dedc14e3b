/*
 * Runs a memory game over the questions of the current sequence. On first entry it picks up to
 * nbPaire questions, adds each twice and shuffles them. The grid and the found pairs are kept in
 * static lists, so the layout survives scene reloads within a round. Tiles are created and loaded
 * one by one, tiles of found pairs are removed, and the grid is sized. After each card click the
 * grid is scanned for two face-up cards; a match is recorded and a message shown. clicValiderCarte
 * then removes or turns back the pair, or, when all pairs are found, resets the statics and loads
 * the next scene.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
 
public class QuestionMemory : MonoBehaviour
{
    public const string nomScene = "QuestionMemory";
    public DiffuseurSonAppli diffuseurSonAppli;
    public GameObject afficheurTuileMemory;
    public GameObject supportAfficheurTuileMemory;
    public RectTransform rectTransformScrollGrilleMemory;
    public GridLayoutGroup gridLayoutGroupGrilleMemory;
    public GameObject messageApresReponse;
    public Text texteApresReponse;
    public DispacheurVersionGraphique dispacheurVersionGraphique;
    public PopupChargement popup;
    public DialogueModaleLauncher dialog;

    private List<AfficheurTuileMemory> listAfficheurTuileMemory = new List<AfficheurTuileMemory>();
    private int reponseDonnee = -1;

    private int pointerCarte1Decouverte = -1;
    private int pointerCarte2Decouverte = -1;

    private bool initTermine;
    /// <summary>
    /// Result of the last compared pair, read by the message coroutine and by clicValiderCarte.
    /// </summary>
    private bool actuellementBonneReponse;

    /// <summary>
    /// Question IDs laid out in the grid, each present twice; static so the same grid is rebuilt on
    /// reload until resetData.
    /// </summary>
    private static List<int> listPointerQuestionAfficherDansGrille = new List<int>();
    /// <summary>
    /// IDs of pairs already found, one entry per pair.
    /// </summary>
    private static List<int> listNumeroCarteDejaDecouverte = new List<int>();

    /// <summary>
    /// Maximum number of pairs; there are fewer if the sequence has fewer preloaded questions.
    /// </summary>
    public static int nbPaire = 4;

    void Awake()
    {
        AfficheurBlocImageSon.listToutAfficheurBlocImageSon.Clear();
        afficheurTuileMemory.SetActive(false);
        messageApresReponse.SetActive(false);

        dispacheurVersionGraphique.demandeAttendreFinDeChargementAvantFadeOutPopup();
        FonctionDebug.Log("Awake ok");
    }

    private void Start()
    {
        Option optionActive = Option.recupOptionVsQuestionActuelle();
        if (optionActive != null && optionActive.doitEtreChoisie == true && !ModeApplication.isNavigation(3))
        {
            SceneOption.chargementScene(SceneControllerLauncher.getCurrentSceneName(), optionActive);
        }
        else if (ChargementEnJeu.verifSiQuestionAafficher())
        {
            StartCoroutine(initialisation());
        }
       
        FonctionDebug.Log("start ok");
    }

    private void Update()
    {
        
    }

    IEnumerator initialisation()
    {
        FonctionDebug.Log("On affiche la grille : " + AnimationAutomate.pointerSequenceActuelle);
        yield return StartCoroutine(dispacheurVersionGraphique.attendreAffichageVersionGraphiqueTermine());

        // The grid is built only when empty, that is, at the start of a round or after resetData.
        if (listPointerQuestionAfficherDansGrille.Count == 0)
        {
            List<int> listPointerQuestion = new List<int>();
            for (int g = 0; g < AnimationAutomate.animationActuellementUtilisee.listSequences[AnimationAutomate.pointerSequenceActuelle].listQuestions.Count; g++)
            {
                // Keeps only IDs present in the preloaded question list.
                if (QuestionEnLigne.recupQuestionDansListVsID(AnimationAutomate.animationActuellementUtilisee.listSequences[AnimationAutomate.pointerSequenceActuelle].listQuestions[g], QuestionEnLigne.listQuestionPreCharge) != null)
                {
                    listPointerQuestion.Add(AnimationAutomate.animationActuellementUtilisee.listSequences[AnimationAutomate.pointerSequenceActuelle].listQuestions[g]);
                }
            }

            // Draws distinct questions without replacement, adding each twice. With nbPaire 4 and
            // 10 available this gives 8 cards; with 3 available it gives 6.
            while (listPointerQuestionAfficherDansGrille.Count < nbPaire * 2 && listPointerQuestion.Count > 0)
            {
                int pointerRandPointerQuestion = UnityEngine.Random.Range(0, listPointerQuestion.Count);
                listPointerQuestionAfficherDansGrille.Add(listPointerQuestion[pointerRandPointerQuestion]);
                listPointerQuestionAfficherDansGrille.Add(listPointerQuestion[pointerRandPointerQuestion]);
                listPointerQuestion.RemoveAt(pointerRandPointerQuestion);
            }

            fonctionGeneral.melangeList(listPointerQuestionAfficherDansGrille);
        }

        for (int f = 0; f < listPointerQuestionAfficherDansGrille.Count; f++)
        {
            QuestionEnLigne questionLocal = QuestionEnLigne.recupQuestionDansListVsID(listPointerQuestionAfficherDansGrille[f], QuestionEnLigne.listQuestionPreCharge);

            GameObject objetAafficher = Instantiate(afficheurTuileMemory, supportAfficheurTuileMemory.transform);
            objetAafficher.SetActive(true);
            listAfficheurTuileMemory.Add(objetAafficher.GetComponent<AfficheurTuileMemory>());

            // Tiles load one after another, each waiting for its block; the shown card number is
            // position f + 1.
            yield return StartCoroutine(listAfficheurTuileMemory[listAfficheurTuileMemory.Count - 1].init(f, questionLocal.question[0], diffuseurSonAppli, listPointerQuestionAfficherDansGrille[f], this));

            // Both cards of an already found pair are taken out of play.
            if (listNumeroCarteDejaDecouverte.Contains(listPointerQuestionAfficherDansGrille[f]))
            {
                listAfficheurTuileMemory[listAfficheurTuileMemory.Count - 1].retirerCarte();
            }
        }

        // More than 12 cards give 6 columns, otherwise 4.
        if (listAfficheurTuileMemory.Count > 12)
        {
            gridLayoutGroupGrilleMemory.constraintCount = 6;

        }
        else
        {
            gridLayoutGroupGrilleMemory.constraintCount = 4;
        }

        gridLayoutGroupGrilleMemory.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScrollGrilleMemory, gridLayoutGroupGrilleMemory, listAfficheurTuileMemory.Count, true);

        for (int k = 0; k < listAfficheurTuileMemory.Count; k++)
        {
            FonctionGraphique.cropImageSurFond(gridLayoutGroupGrilleMemory.cellSize, listAfficheurTuileMemory[k].afficheurBloc.image);
        }

        // After a reload that follows the last pair, the end-of-round message appears straight
        // away.
        afficherFinDePartieSiGrilleTermine();

        StartCoroutine(enregistrementUtilisation());

        dispacheurVersionGraphique.retirerPopupChargement();
        initTermine = true;
    }

    public void clicSurCarte()
    {
        // Rather than tracking clicks, the face-up pair is recomputed from tile state: the first
        // two tiles showing their face and not their back are taken.
        pointerCarte1Decouverte = -1;
        pointerCarte2Decouverte = -1;
        actuellementBonneReponse = false;

        for (int a = 0; a < listAfficheurTuileMemory.Count; a++)
        {
            if (listAfficheurTuileMemory[a].afficheurFaceCacheCarte.activeSelf == false && listAfficheurTuileMemory[a].afficheurFaceDecouverte.activeSelf == true)
            {
                if (pointerCarte1Decouverte == -1)
                {
                    pointerCarte1Decouverte = a;
                }
                else if (pointerCarte2Decouverte == -1)
                {
                    pointerCarte2Decouverte = a;
                    break;
                }
            }
        }

        // Nothing is compared until two cards are face up.
        if (pointerCarte1Decouverte != -1 && pointerCarte2Decouverte != -1)
        {

            if (listAfficheurTuileMemory[pointerCarte1Decouverte].localNumeroReponseCarteTuile == listAfficheurTuileMemory[pointerCarte2Decouverte].localNumeroReponseCarteTuile)
            {
                // Added once per matched pair, which is what the end-of-round test counts.
                listNumeroCarteDejaDecouverte.Add(listAfficheurTuileMemory[pointerCarte1Decouverte].localNumeroReponseCarteTuile);
                actuellementBonneReponse = true;
            }
            else
            {
                actuellementBonneReponse = false;
            }

            StartCoroutine(afficherSiReponseBonne());
        }
    }

    IEnumerator afficherSiReponseBonne()
    {
        // Waits one frame before showing the message.
        yield return null;
        messageApresReponse.SetActive(true);

        if (actuellementBonneReponse)
        {
            texteApresReponse.text = "Félicitations\u00A0! Vous venez de trouver une paire\u00A0!";
        }
        else
        {
            texteApresReponse.text = "Dommage\u00A0! Vous pouvez mémoriser les cartes pour la suite du jeu.";
        }

        afficherFinDePartieSiGrilleTermine();
    }

    private void afficherFinDePartieSiGrilleTermine()
    {
        // The round ends when twice the found pairs reach the grid size, for example 4 found pairs
        // on an 8-card grid.
        if (listNumeroCarteDejaDecouverte.Count * 2 >= listPointerQuestionAfficherDansGrille.Count)
        {
            messageApresReponse.SetActive(true);
            texteApresReponse.text = "Félicitations\u00A0! Vous avez terminé cette manche\u00A0!";

            for (int a = 0; a < listAfficheurTuileMemory.Count; a++)
            {
                // Turns every card face up.
                listAfficheurTuileMemory[a].afficheurFaceDecouverte.SetActive(true);
                listAfficheurTuileMemory[a].afficheurFaceCacheCarte.SetActive(false);
            }
        }
    }

    public void clicValiderCarte()
    {
        // Each validation, the final one included, counts one played content and saves statistics.
        ChargementEnJeu.utilisationAnimation.nbContenuJoue++;
        ChargementEnJeu.majHeureEtEnregistrementStat();

        // The end of the round is recognised by the message text, so this string must match the
        // one set in afficherFinDePartieSiGrilleTermine.
        if (texteApresReponse.text == "Félicitations\u00A0! Vous avez terminé cette manche\u00A0!")
        {
            resetData();
            // With several sequences the player returns to sequence choice; otherwise this scene
            // reloads, and because the statics were cleared a new grid is drawn.
            if (AnimationAutomate.animationActuellementUtilisee.listSequences.Count > 1)
            {
                SceneControllerLauncher.loadByName("ChoixSequence");
            }
            else
            {
                SceneControllerLauncher.loadByName("QuestionMemory");
            }
        }
        else
        {
            // Uses the pointers set by the last clicSurCarte that found two face-up cards.
            if (actuellementBonneReponse)
            {
                listAfficheurTuileMemory[pointerCarte1Decouverte].retirerCarte();
                listAfficheurTuileMemory[pointerCarte2Decouverte].retirerCarte();
            }
            else
            {
                listAfficheurTuileMemory[pointerCarte1Decouverte].remettreCarteEnJeu();
                listAfficheurTuileMemory[pointerCarte2Decouverte].remettreCarteEnJeu();
            }

            pointerCarte1Decouverte = -1;
            pointerCarte2Decouverte = -1;
            messageApresReponse.SetActive(false);
        }

    }

    public void clicPasser()
    {
        dialog.Open("Êtes-vous sûr de vouloir arrêter cette manche\u00A0?",
       delegate
       {
           decouvrirTouteLaGrilleMemory();
       },
       "Oui",
 delegate
       {
       },
       "Non");
    }

    /// <summary>
    /// Marks every pair as found so the end-of-round test succeeds.
    /// </summary>
    private void decouvrirTouteLaGrilleMemory()
    {
        for (int i = 0; i < listAfficheurTuileMemory.Count; i++)
        {
            if (!listNumeroCarteDejaDecouverte.Contains(listAfficheurTuileMemory[i].localNumeroReponseCarteTuile))
            {
                listNumeroCarteDejaDecouverte.Add(listAfficheurTuileMemory[i].localNumeroReponseCarteTuile);
            }
        }
        afficherFinDePartieSiGrilleTermine();
        StartCoroutine(enregistrementUtilisation());
    }

    /// <summary>
    /// Clears the grid and the found pairs so the next initialisation draws new cards.
    /// </summary>
    public static void resetData()
    {
        listPointerQuestionAfficherDansGrille.Clear();
        listNumeroCarteDejaDecouverte.Clear();
    }


    IEnumerator enregistrementUtilisation()
    {
        RemonterUtilisationAnimationServeur gestionRemontee = gameObject.AddComponent<RemonterUtilisationAnimationServeur>();
        yield return StartCoroutine(gestionRemontee.remonterUtilisationActuelle());
    }
}
