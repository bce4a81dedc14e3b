/*
 * Runs the loto drum scene: it creates a ball for each question of the current sequence that has
 * not yet been played, then drops the ball of the current question into the tube. Start first
 * sends a classic loto with no participant chosen to the participant scene. Otherwise the
 * initialisation coroutine waits for the graphic version, records drawn balls, lays out and fills
 * the balls with images, and removes the loading popup. After a fixed delay it moves the selected
 * ball. If no ball matches the current question, it loads the question scene directly.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BoulierLoto : MonoBehaviour
{
    public GameObject afficheurBouleLoto;
    public GameObject supportAfficheurBouleLoto;
    public DispacheurVersionGraphique dispacheurVersionGraphique;
    private GameObject bouleSelectionnee;
    public GameObject tubeBouleSelectionne;
    public RectTransform positionPourBouleSelectionne;
    public PopupChargement popup;
    public DialogueModaleLauncher dialog;
    /// <summary>
    /// Keyed by question ID, holding the ball object created for each unplayed question; cleared at
    /// each initialisation.
    /// </summary>
    private Dictionary<int,GameObject> listAfficheurBouleLoto = new Dictionary<int, GameObject>();
    private int reponseDonnee = -1;

#region constante classe
    const int nbLigneBoule = 7;
    const int nbColoneBoule = 7;
    const float espacementBoule = 30f;
    const float tempsAvantSelectionBoule = 5.0f;
    /// <summary>
    /// Checked only after each image finishes loading, so a slow image can push the total past this
    /// budget.
    /// </summary>
    const float TEMPS_MAX_CHARGEMENT_IMAGES = 10f;
    ChargementImage tempChargementImage;
#endregion
#region attributs relatif à la gestion scene
    static string sceneDeRetour = "";
#endregion

    void Awake()
    { 
        // The template stays hidden, so only its active clones show as balls.
        afficheurBouleLoto.SetActive(false);
        tempChargementImage = gameObject.AddComponent<ChargementImage>();
        // Keeps the loading popup until retirerPopupChargement is called once the images are
        // loaded.
        dispacheurVersionGraphique.demandeAttendreFinDeChargementAvantFadeOutPopup();
    }


    // Start is called before the first frame update
    void Start()
    {
        if(infoLotoLotoClas.checkLotoClassique() && !ChoixCartonLotoClas.participantDejaChoisi)
        {
            SceneControllerLauncher.loadByName("LotoChoixParticipants");
            return;
        }
        FonctionDebug.Log(AnimationAutomate.animationActuellementUtilisee.listSequences[AnimationAutomate.pointerSequenceActuelle].listQuestions.Count.ToString() + " boules");
        StartCoroutine(initialisation());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator initialisation()
    {
        bouleSelectionnee = null;
        yield return StartCoroutine(dispacheurVersionGraphique.attendreAffichageVersionGraphiqueTermine());
        List<int> listeQuestionDeLanimEnCours = AnimationAutomate.animationActuellementUtilisee.listSequences[AnimationAutomate.pointerSequenceActuelle].listQuestions;
        List<int> listeQuestionDejaJouee = ChargementEnJeu.utilisationAnimation.recupListContenusReellementJouee();

        // Filled only when empty, so returning to this scene keeps the drawn list; entries are
        // 1-based positions in the sequence, not question IDs.
        if(infoLotoLotoClas.listBallDrawned.Count == 0)
        {
            //sélectionner les boules qui peuvent tomber
            for(int i = 0; i < listeQuestionDeLanimEnCours.Count; i++)
            {
                if(!infoLotoLotoClas.listBallDrawned.Contains(i+1) && listeQuestionDejaJouee.Contains(listeQuestionDeLanimEnCours[i]))
                {
                    infoLotoLotoClas.listBallDrawned.Add(i+1);
                }
            }
            FonctionDebug.Log("Nb balle tombe : " + infoLotoLotoClas.listBallDrawned.Count.ToString());
        }
        listAfficheurBouleLoto.Clear();
        //suppression des boules ayants déjà été joué
        for(int i = 0; i < listeQuestionDeLanimEnCours.Count; i++)
        {
            // Played questions get no ball, but the grid position still uses index i, so their
            // slots stay empty.
            if(!listeQuestionDejaJouee.Contains(listeQuestionDeLanimEnCours[i]))
            {
                //on crée les boule non jouée
                QuestionEnLigne q = QuestionEnLigne.recupQuestionPreCharge(listeQuestionDeLanimEnCours[i]);
                if(q != null)
                {
                    GameObject tempBouleCourrante = Instantiate(afficheurBouleLoto, supportAfficheurBouleLoto.transform);
                    tempBouleCourrante.SetActive(true);
                    // A 7-column grid offset from the template's position: index 9 gives column
                    // 9%7=2 and row 9/7=1, an offset of (60, 30).
                    tempBouleCourrante.GetComponent<RectTransform>().localPosition = tempBouleCourrante.GetComponent<RectTransform>().localPosition + new Vector3(espacementBoule * (i%nbColoneBoule),espacementBoule * (i/nbColoneBoule), 0f);
                    listAfficheurBouleLoto.Add(listeQuestionDeLanimEnCours[i], tempBouleCourrante);
                    // The ball of the question currently in play becomes the selected one, and
                    // ballDrawn stores its 1-based position.
                    if(QuestionEnLigne.questionActuel != null && QuestionEnLigne.questionActuel.ID == q.ID)
                    {
                        bouleSelectionnee = tempBouleCourrante;
                        infoLotoLotoClas.ballDrawn = i + 1;
                    }
                }
            }
        }
        float tempsAvantChargementImageLoto = Time.time;
        foreach(KeyValuePair<int, GameObject> lesBoules in listAfficheurBouleLoto)
        {
            QuestionEnLigne tempQuestionBoule = QuestionEnLigne.recupQuestionPreCharge(lesBoules.Key);
            if(tempQuestionBoule != null)
            {
                // Images load one after another, and each uses the first element of the question's
                // question list.
                yield return StartCoroutine(tempChargementImage.chargementImageQuestion(tempQuestionBoule.question[0], lesBoules.Value.transform.Find("Image").GetComponent<Image>()));
            }
            if(Time.time - tempsAvantChargementImageLoto > TEMPS_MAX_CHARGEMENT_IMAGES)
            {
                break;
            }
        }

        dispacheurVersionGraphique.retirerPopupChargement();
        yield return new WaitForSeconds(tempsAvantSelectionBoule);
        if(bouleSelectionnee != null)
        {
            // The body sleeps while it is reparented and repositioned in the tube, then wakes with
            // gravity 5 so it falls from there.
            bouleSelectionnee.GetComponent<Rigidbody2D>().Sleep();
            bouleSelectionnee.transform.SetParent(tubeBouleSelectionne.transform);
            bouleSelectionnee.GetComponent<RectTransform>().localPosition = positionPourBouleSelectionne.localPosition;
            bouleSelectionnee.GetComponent<RectTransform>().rotation = Quaternion.Euler(0f,0f,0f);
            bouleSelectionnee.GetComponent<Rigidbody2D>().gravityScale = 5f;
            bouleSelectionnee.GetComponent<Rigidbody2D>().WakeUp();
        }
        else
        {
            // No ball matches the current question, so the question scene loads without the drop.
            clicPasser();
        }
    }

    public void clicPasser()
    {
        SceneControllerLauncher.loadByName("QuestionLoto");
    }
}
