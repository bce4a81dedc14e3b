using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//-------------------------------------------------------------------------
// gere l'ecran d'affichage de l'ensemble des questions d'une animation
//-------------------------------------------------------------------------
public class Ca_AfficheurListeQuestionAnimation : MonoBehaviour
{
    //-------------------------
    // variable de liaison du canvas
    //-------------------------
    public GameObject ensembleVisible;                      // ensemble contenant le panel d'affichage 
    /// <summary>
    /// The title is rewritten after each load with the animation name and the number of questions
    /// actually loaded.
    /// </summary>
    public Text labelNbQuestion;                            // texte contenant le titre et le nb de question/sequence
    /// <summary>
    /// May be left unassigned in the scene; Awake and the loading coroutine check it for null. It
    /// is shown only after a successful load, when the export rights check passes.
    /// </summary>
    public GameObject boutonRecuperationJSON;                    // bouton qui permet de récupérer les questions d'une animation pour chatGPT
    public GameObject ensembleRecuperationJSON;                    // ensemble contenant le texte pour chatGPT
    public InputField recupTexteSON;                                    // texte contenant le texte pour chatgpt
    //-------------------------
    // Prefab d'affichage 
    //-------------------------
    public GameObject afficheurVide;                    // Prefab affichant un GameObject vide
    public GameObject afficheurSequence;                    // Prefab affichant le nom d'une sequence
    public GameObject afficheurQuestion;                    // Prefab affichant une question et sa réponse
    /// <summary>
    /// Every copy made from the three templates is parented here, so the grid lays them out in
    /// creation order.
    /// </summary>
    public GameObject supportAfficheurQuestion;             // Gameobject qui contient tous les afficheurs de question/sequence/vide

    //-------------------------
    // Variable d'affichage
    //-------------------------
    public RectTransform rectTransformScroll;                   // rectTransform du scroll recevant le support d'affichage
    /// <summary>
    /// Its cell size is recomputed after each load, once all items have been created.
    /// </summary>
    public GridLayoutGroup gridLayoutGroup;                     // gridLayoutGroup contenu dans le scroll qui sert pour redimensionner les cellules de la grille en fonction de la fenetre et du nombre de question

    // variable de liaison
    private PopupChargement popupChargement;
    private DialogueModaleLauncher dialog;
    private LectureListBDD lectureListQuestionAafficherBdd;
    private ChargementObjetDevice chargementObjetDevice;
    private AnimationAutomate localAnimation;
    /// <summary>
    /// Filled by the loading coroutine and read again by the export, so both work on the same
    /// loaded questions.
    /// </summary>
    private List<QuestionEnLigne> listQuestionAafficher = new List<QuestionEnLigne>();
    /// <summary>
    /// Tracks every copy created, so the next load can destroy them all.
    /// </summary>
    private List<GameObject> listObjetAffiche = new List<GameObject>();
    private void Awake()
    {
        // The templates live in the scene and are hidden here; each copy is activated right after
        // Instantiate.
        afficheurSequence.SetActive(false);
        afficheurQuestion.SetActive(false);
        ensembleVisible.SetActive(false);
        afficheurVide.SetActive(false);

        if (chargementObjetDevice == null)
        {
            // Loader for the offline files, added at runtime rather than assigned in the
            // inspector.
            chargementObjetDevice = gameObject.AddComponent<ChargementObjetDevice>();
        }

        if (boutonRecuperationJSON != null)
        {
            boutonRecuperationJSON.SetActive(false);
        }

        if (ensembleRecuperationJSON != null)
        {
            ensembleRecuperationJSON.SetActive(false);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Reader for the online queries, created in Start; the online branch uses it only after
        // the coroutine's first yield.
        lectureListQuestionAafficherBdd = gameObject.AddComponent<LectureListBDD>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    //----------------------------------------------------------------------
    // Fonction d'initialisation au lancement
    //----------------------------------------------------------------------
    public void init(AnimationAutomate inAnimation, DialogueModaleLauncher inDialog, PopupChargement inPopupChargement)
    {
        // Kept for later clicks: the export reads localAnimation and the dialog after loading has
        // finished.
        dialog = inDialog;
        popupChargement = inPopupChargement;
        localAnimation = inAnimation;
        StartCoroutine(chargementQuestionEtAffichage(inAnimation));
    }

    //----------------------------------------------------------------------
    // Fonction de chargement et d'affichage des questions d'une animation
    //----------------------------------------------------------------------
    private IEnumerator chargementQuestionEtAffichage(AnimationAutomate inAnimation)
    {
        // Affichage du popup de chargement
        popupChargement.Open("Chargement des questions en cours...");

        // destruction des anciens objets affichés
        destructionAncienObjetsAffiche();

        //__________________________________________________
        // on attend un cycle pour pouvoir afficher l'avertissement
        yield return null;

        // Affichage de l'ensemble contenant le panel d'affichage des questions
        ensembleVisible.SetActive(true);

        //_________________________________________________________________
        // Chargement des infos de l'animation selon le mode en linge / hors ligne
        if (InfoMC.sessionHorsLigne)                // Cas où on est en mode hors ligne
        {
            // 1) chargement des questions dans la listQuestionAafficher en mode hors ligne            
            string cheminRep = InfoGeneral.repertoireLauncher + EspaceAnimationHorsLigne.recupRepertoireEnsemblePJ() + "/Animation" + inAnimation.ID.ToString();
            // Questions are read from the animation's own folder, with the question files under
            // its Question subfolder. The coroutine is awaited so the error check below sees its
            // result.
            yield return StartCoroutine(chargementObjetDevice.recuperationDesObjetsHorsLigneSurDevice<QuestionEnLigne>(cheminRep, listQuestionAafficher, cheminRep + "/Question"));
            // A non-empty message means loading failed; the panel is hidden only once the user
            // dismisses the message.
            if (chargementObjetDevice.erreurDeChargement != "")
            {
                dialog.Open(chargementObjetDevice.erreurDeChargement, () => { ensembleVisible.SetActive(false); });
                yield break;
            }
        }
        else
        {
            // 1) chargement des questions dans la listQuestionAafficher en ligne
            // -> Recuperation de tous les ID des questions de l'ensemble des sequences dans listIDQuestion
            List<int> listIDQuestion = new List<int>();
            // Question IDs are gathered in sequence order; null sequences are skipped, and an ID
            // listed twice is requested twice.
            for (int i = 0; i < inAnimation.listSequences.Count; i++)
            {
                if (inAnimation.listSequences[i] != null)
                {
                    for (int j = 0; j < inAnimation.listSequences[i].listQuestions.Count; j++)
                    {
                        listIDQuestion.Add(inAnimation.listSequences[i].listQuestions[j]);
                    }
                }
            }

            // -> envoi plusieurs requetes pour recuperer toutes les questions en bdd et les stocker dans listQuestionAafficher
            yield return lectureListQuestionAafficherBdd.lancerLecture("questions", FonctionGeneral.convertirListIntEnListString(listIDQuestion));
            // Because of the short-circuit, the JSON is parsed only when the reader reports no
            // error. Either failure closes the popup and the panel before the message.
            if (lectureListQuestionAafficherBdd.flagErreur || !FonctionGeneral.tentativeEnregistrementJSONDansList<QuestionEnLigne>("Question", lectureListQuestionAafficherBdd.recupTableauJson(), listQuestionAafficher, dialog, popupChargement))
            {
                popupChargement.ClosePanel();
                ensembleVisible.SetActive(false);
                dialog.Open("Erreur dans le chargement de question...", () => { }, "OK");
                yield break;
            }
        }
        //_________________________________________________________________
        // Affichage des infos de l'animation 
        labelNbQuestion.text = inAnimation.nom + " (" + listQuestionAafficher.Count.ToString() + " contenus)";

        // Affichage des questions/sequence vide            
        for (int i = 0; i < inAnimation.listSequences.Count; i++)
        {
            if (inAnimation.listSequences[i] != null)
            {
                // Sequence headers appear only when the list holds more than one entry, and a
                // spacer comes before every header except the one at index 0.
                if (inAnimation.listSequences.Count > 1)
                {
                    if (i > 0)
                    {
                        afficherVide();
                    }
                    afficherSequence(inAnimation.listSequences[i]);
                }
                for (int j = 0; j < inAnimation.listSequences[i].listQuestions.Count; j++)
                {
                    // An ID with no loaded question gives nothing to show, and afficherQuestion
                    // skips a null question.
                    afficherQuestion(QuestionEnLigne.recupQuestionDansListVsID(inAnimation.listSequences[i].listQuestions[j], listQuestionAafficher));
                }
            }
        }

        // Redimensionnement des cellules de la grid pour que affichages des questions soit correct quelque soit la fenetre actuel                        
        gridLayoutGroup.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScroll, gridLayoutGroup, 8, true);

        // affichage du bouton de recuperation des questions du catalogue pour chatGPT;
        if (InfoGeneral.enModeration || AccesAppli.membreEquipePelradex())
        {
            // The export button is offered only in moderation mode or to users who pass the team
            // membership check in AccesAppli.
            if (boutonRecuperationJSON != null)
            {
                boutonRecuperationJSON.SetActive(true);
            }
        }

        // Fermeture du popup de chargement
        popupChargement.ClosePanel();
    }

    //----------------------------------------------------------------------
    // fonction de recuperation des questions de l'animation afficher pour realiser un formulaire chatGPT
    //----------------------------------------------------------------------
    public void clicRecuperationJSON()
    {
        // The text panel is opened first; the choice in the dialog then fills it.
        ensembleRecuperationJSON.SetActive(true);
        dialog.Open("Voulez-vous les questions simplifiées ou les questions completes ?", () => { recuperationJSON(true); }, "Questions simplifiées", () => { recuperationJSON(false); }, "Questions completes");        
    }

    /// <summary>
    /// Builds JSON lines: one compact object per question followed by a newline, so three questions
    /// give three lines. Only the questions of the first sequence are exported, in their listed
    /// order.
    /// </summary>
    private void recuperationJSON(bool inQuestionSimplifie)
    {
        List<QuestionSimplifiePourChatGPT> listQuestionCourteChatGPT = new List<QuestionSimplifiePourChatGPT>();
        List<QuestionCompletePourChatGPT> listQuestionCompleteChatGPT = new List<QuestionCompletePourChatGPT>();

        // Reset first so a second click replaces the text instead of appending to it.
        recupTexteSON.text = "";
        // Creation de la liste des questions courtes   
        for (int i = 0; i < localAnimation.listSequences[0].listQuestions.Count; i++)
        {
            QuestionEnLigne uneQuestion = QuestionEnLigne.recupQuestionDansListVsID(localAnimation.listSequences[0].listQuestions[i], listQuestionAafficher);

            listQuestionCourteChatGPT.Add(new QuestionSimplifiePourChatGPT(uneQuestion));
            listQuestionCompleteChatGPT.Add(new QuestionCompletePourChatGPT(uneQuestion));
            if (inQuestionSimplifie)
            {
                // JsonUtility.ToJson without pretty printing writes the object on one line, which
                // keeps one question per line.
                recupTexteSON.text += JsonUtility.ToJson(listQuestionCourteChatGPT[listQuestionCourteChatGPT.Count - 1]) + "\n";
            }
            else
            {
                recupTexteSON.text += JsonUtility.ToJson(listQuestionCompleteChatGPT[listQuestionCompleteChatGPT.Count - 1]) + "\n";
            }
        }
    }
    //----------------------------------------------------------------------
    // fonction d'affichage : affiche la question passée en parametre
    //----------------------------------------------------------------------
    public void afficherQuestion(QuestionEnLigne inQuestion)
    {
        if (inQuestion != null)
        {
            // Parented to the support so the grid places it, and recorded so
            // destructionAncienObjetsAffiche can remove it.
            GameObject instanceAfficheurQuestion = Instantiate(afficheurQuestion, supportAfficheurQuestion.transform);
            instanceAfficheurQuestion.SetActive(true);
            listObjetAffiche.Add(instanceAfficheurQuestion);

            // Init de l'affichage de la question                
            instanceAfficheurQuestion.GetComponent<Ca_AfficheurQuestionListeQuestion>().init(inQuestion);
        }
    }

    //----------------------------------------------------------------------
    // fonction d'affichage : instancie un afficheur de Sequence
    //----------------------------------------------------------------------
    public void afficherSequence(SequenceAutomate inSequence)
    {
        GameObject instanceAfficheurSequence = Instantiate(afficheurSequence, supportAfficheurQuestion.transform);
        instanceAfficheurSequence.SetActive(true);
        listObjetAffiche.Add(instanceAfficheurSequence);
        instanceAfficheurSequence.GetComponent<Ca_AfficheurSequenceListeQuestion>().init(inSequence);


    }

    //----------------------------------------------------------------------
    // fonction d'affichage : instancie un afficheur vide
    //----------------------------------------------------------------------
    public void afficherVide()
    {
        GameObject instanceAfficheurVide = Instantiate(afficheurVide, supportAfficheurQuestion.transform);
        instanceAfficheurVide.SetActive(true);
        listObjetAffiche.Add(instanceAfficheurVide);
    }

    //---------------------------------------------------
    // destruction des anciennes questions  
    //---------------------------------------------------
    private void destructionAncienObjetsAffiche()
    {
        // Destroy takes effect at the end of the frame; clearing the list right away keeps the
        // next load from touching these objects again.
        for (int i = 0; i < listObjetAffiche.Count; i++)
        {
            // destruction de l'ancien objet.
            Destroy(listObjetAffiche[i]);
        }

        // effacement de l'ancienne liste des objets
        listObjetAffiche.Clear();
    }

}
//----------------------------------------------------------------------
// fonction d'affichage d'une question dans la liste des questions
//----------------------------------------------------------------------
public class Ca_AfficheurQuestionListeQuestion : MonoBehaviour
{

    //-------------------------
    // variable de liaison avec les differents texts de l'afficheur question
    // -> la zone de texte contenant la question
    // -> la zone de texte contenant la reponse
    //-------------------------
    public Text afficheurQuestion;
    public Text afficheurReponse;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    //----------------------------------------------------------------------
    // Fonction d'initialisation d'un afficheur de question
    //----------------------------------------------------------------------
    public void init(QuestionEnLigne inQuestion)
    {
        // inQuestion must not be null; the list screen calls this only with questions it found.
        afficheurQuestion.text = inQuestion.recupQuestionTexte();
        afficheurReponse.text = inQuestion.recupReponseTexte();
    }

}

//----------------------------------------------------------------------
// fonction d'affichage d'une séquence dans la liste des questions
//----------------------------------------------------------------------
public class Ca_AfficheurSequenceListeQuestion : MonoBehaviour
{

    //-------------------------
    // variable de liaison avec les differents texts de l'afficheur Sequence
    // -> la zone de texte contenant le nom de la sequence
    //-------------------------
    public Text afficheurNomSequence;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    //----------------------------------------------------------------------
    // Fonction d'initialisation d'un afficheur de sequence
    //----------------------------------------------------------------------
    public void init(SequenceAutomate inSequence)
    {
        // For example "Intro (4 contenus)"; the count is the number of IDs in the sequence,
        // including any question that failed to load.
        afficheurNomSequence.text = inSequence.nom + " (" + inSequence.listQuestions.Count.ToString() + " contenus)";
    }

}
