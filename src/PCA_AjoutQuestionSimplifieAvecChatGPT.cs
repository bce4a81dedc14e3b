/*
 * Lets a team member ask a remote assistant for simplified question proposals for the animation
 * being built, then review each one and either reject it or save it as a real question. Static
 * fields hold the pending proposals, the extra request text, the sub-theme pointer and the
 * animation project beyond the life of this component; Start shows any proposals still pending
 * again, and resetDonnees clears all of them. Generation is a coroutine that builds a JSON request
 * from the animation name, a secondary theme and a count, picks an assistant id from the current
 * sequence, waits for the reply, then parses it and shows the questions. Saving writes the
 * question to the database, registers it in the InfoPCA lists and the sequence being edited, and
 * asks its new displayer to complete it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;

public class PCA_AjoutQuestionSimplifieAvecChatGPT : MonoBehaviour
{
    /// <summary>
    /// Proposals shown but not yet added or rejected. Each entry sits at the same index as its
    /// displayer in listQuestionsCreesParChatGPT, and the removal loops rely on this when they call
    /// RemoveAt(i) on both lists.
    /// </summary>
    static List<QuestionSimplifiePourChatGPT> listQuestionSimplifieEnAttenteDeSelection = new List<QuestionSimplifiePourChatGPT>();
    static string demandeSupplementaire = "";
    /// <summary>
    /// Index into listSousThematiqueDefaut, and also the value given to the dropdown, because the
    /// dropdown options are built in the same order.
    /// </summary>
    static int pointerDerniereSousThematiqueTraite = 0; //// on conserve le pointeur de la dernière sous thématique traite.
    /// <summary>
    /// When true, validating the settings copies the chosen sub-theme into the secondary theme
    /// field, and emptying the pending list by rejection offers to move on to the next one.
    /// </summary>
    static bool utilisationSousThematiqueDefaut = false;
    /// <summary>
    /// Created on the first accepted clicOuvrir and kept until resetDonnees. Rejecting and saving
    /// write into it, so both expect clicOuvrir to have run first.
    /// </summary>
    static ProjetAnimationSimplifiePourChatGPT projetAnimationEnCoursCreation = null;



    public GameObject boutonOuvrirOutil;
    public GameObject ensembleVisible; //// ensemble visible par le joueur.

    /// <summary>
    /// Template cloned once per proposal. Awake hides it so that only the activated clones appear.
    /// </summary>
    public GameObject afficheurQuestionCreeParChatGPT;

    public GameObject supportQuestionCreeParChatGPT;

    public RectTransform rectTransformScrollQuestionCree;

    public GridLayoutGroup gridLayoutGroupQuestionCree;

    /// <summary>
    /// One displayer per proposal on screen, in display order.
    /// </summary>
    List<PCA_AfficheurQuestionSimplifiee> listQuestionsCreesParChatGPT;

    public TMPro.TMP_InputField choixThematiqueSecondaire;

    public TMPro.TMP_InputField choixNbQuestion;
    public GameObject ensembleVisibleParametre; //// ensemble visible par le joueur.
    public UnityEngine.UI.InputField if_demandeSupplementaire;
    public TMPro.TMP_Dropdown choixSousThematiqueActuelle;
    public UnityEngine.UI.Toggle choixActiverSousThematique;
    /// <summary>
    /// Sixteen default sub-themes, set in the constructor so they exist before any click handler
    /// reads them.
    /// </summary>
    List<string> listSousThematiqueDefaut;


    private const int NB_QUESTION_IGNORER_ANIMATION_INSPIRATION = 10;

    /// <summary>
    /// Added to this GameObject on the first generation and reused afterwards.
    /// </summary>
    AssistantApiOpenAI dialogAssistantApiOpenAI = null;

    public DialogueModaleLauncher dialog;

    public PopupChargement popupChargement;

    public PCA_AffichageAnimationEnCreation scriptAnimationEnCreation;

    /// <summary>
    /// Added to this GameObject on the first save and reused afterwards.
    /// </summary>
    AjoutModifQuestionBDD scriptionAjoutModifQuestion;

    LectureListBDD lectureListQuestionBDD;

    public PCA_AjoutQuestionSimplifieAvecChatGPT()
    {
        this.listQuestionsCreesParChatGPT = new List<PCA_AfficheurQuestionSimplifiee>();

        List<string> listSS = new List<string>();
        listSS.Add("Les fêtes");
        listSS.Add("La religion");
        listSS.Add("La musique");
        listSS.Add("La géographie");
        listSS.Add("Les célébrités");
        listSS.Add("L'histoire");
        listSS.Add("L'art");
        listSS.Add("La littérature");
        listSS.Add("La science");
        listSS.Add("La nature");
        listSS.Add("Le sport");
        listSS.Add("Les loisirs");
        listSS.Add("L'humour");
        listSS.Add("L'insolite");
        listSS.Add("La gastronomie");
        listSS.Add("La politique");
        this.listSousThematiqueDefaut = listSS;
    }


    void Awake()
    {
        // Hides the panels and the template when the object loads, whatever state the scene was
        // saved in.
        this.ensembleVisibleParametre.SetActive(false); //// on s'assure de faire disparaitre les ensemble visible.                
        this.ensembleVisible.SetActive(false); //// on s'assure de faire disparaitre les ensemble visible.        
        this.afficheurQuestionCreeParChatGPT.SetActive(false);
    }
   
    void Start()
    {
        // The tool is offered only for quiz, crossword and Wimap sequences and a fixed set of
        // sequence IDs. The same IDs pick specific assistants in genererQuestionsManquantes.
        if (
            InfoPCA.sequenceUtilisee.estUneSequenceQuizz() ||
            InfoPCA.sequenceUtilisee.ID == 18 ||
            InfoPCA.sequenceUtilisee.estUneSequenceMotsCroises() ||
            InfoPCA.sequenceUtilisee.estUneSequenceWimap() ||
            InfoPCA.sequenceUtilisee.ID == 23 ||
            InfoPCA.sequenceUtilisee.ID == 34 ||
            InfoPCA.sequenceUtilisee.ID == 7 ||
            InfoPCA.sequenceUtilisee.ID == 26 ||
            InfoPCA.sequenceUtilisee.ID == 54 ||
            InfoPCA.sequenceUtilisee.ID == 8
            )
        {
            // The tool is also limited to team members working outside moderation mode.
            if (AccesAppli.membreEquipePelradex() && !InfoGeneral.enModeration)
            {
                boutonOuvrirOutil.SetActive(true);

                // Proposals still pending are shown again. The list is copied and then cleared
                // because the display coroutine adds each question back; without the clear, 3
                // pending questions would become 6.
                if(listQuestionSimplifieEnAttenteDeSelection.Count > 0)
                {
                    this.clicOuvrir();
                    List<QuestionSimplifiePourChatGPT> listTempQuestion = FonctionGeneral.copieList(listQuestionSimplifieEnAttenteDeSelection);
                    listQuestionSimplifieEnAttenteDeSelection.Clear();                  
                    StartCoroutine(affichageDeToutesLesQuestionsChatGPT(listTempQuestion));
                }
            }
            else
            {
                boutonOuvrirOutil.SetActive(false);
            }
        }
        else
        {
            boutonOuvrirOutil.SetActive(false);
        }
    }   

    void Update()
    {

    }

    /// <summary>
    /// Clears only the static state. Displayers already on screen are left in place.
    /// </summary>
    public static void resetDonnees()
    {
        demandeSupplementaire = "";
        listQuestionSimplifieEnAttenteDeSelection.Clear();
        projetAnimationEnCoursCreation = null;
        pointerDerniereSousThematiqueTraite = 0;
        utilisationSousThematiqueDefaut = false;
    }

    public void clicOuvrir()
    {
        // Refuses while the animation still has the form's default name.
        if (InfoPCA.animationEnCoursDeCreation.nom == InfoPCA.formulaireChoisi.nomJeuDefaut)
        {
            dialog.Open("Vous devez d'abord choisir un nom pour votre animation...", delegate ()
            {

            }
        , "OK");
        }
        else
        {
            ensembleVisible.SetActive(true);
            // The project is created once, so later openings keep its listQuestionsExclus.
            if (projetAnimationEnCoursCreation == null)
            {
                projetAnimationEnCoursCreation = new ProjetAnimationSimplifiePourChatGPT();                
            }
            projetAnimationEnCoursCreation.nomAnimation = scriptAnimationEnCreation.affichageTitreAnimation.text;

            // The selected list is rebuilt from the questions currently displayed in the
            // animation, so it matches the animation each time the panel opens.
            projetAnimationEnCoursCreation.listQuestionsSelectionnee.Clear(); //// on reinitialise la liste d'questions de l'animation en cours de création.
            List<QuestionEnLigne> tempListQuestionDansAnimation = scriptAnimationEnCreation.recupListQuestionAffichees();
            for (int i = 0; i < tempListQuestionDansAnimation.Count; i++)
            {
                projetAnimationEnCoursCreation.listQuestionsSelectionnee.Add(new QuestionSimplifiePourChatGPT(tempListQuestionDansAnimation[i]));
            }

            FonctionDebug.Log(projetAnimationEnCoursCreation.listQuestionsSelectionnee.Count.ToString() + " questions déjà dans animation." );

            // Recomputes the cell size on each opening so the grid fits the scroll view.
            this.gridLayoutGroupQuestionCree.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(this.rectTransformScrollQuestionCree, this.gridLayoutGroupQuestionCree, 8, false);

        }
    }

    /// <summary>
    /// Checks run in order: a real animation name, then a count that parses as an int, then a
    /// secondary theme. For example, "12" gives 12, while "douze" fails TryParse and shows the last
    /// dialog.
    /// </summary>
    public void clicGenererQuestionsManquantes()
    {       
        int localNbQuestionAgenerer = 0;

        if (InfoPCA.animationEnCoursDeCreation == null || InfoPCA.animationEnCoursDeCreation.nom == "" || InfoPCA.animationEnCoursDeCreation.nom == InfoPCA.formulaireChoisi.nomJeuDefaut)
        {
            dialog.Open("Veuillez choisir nom a votre animation. Le nom de l'animation sera la thématique principale de la recherche de question.", delegate ()
            {

            }
                , "OK");
        }
        else if (int.TryParse(this.choixNbQuestion.text, out localNbQuestionAgenerer)) //// le nombre de question pris en compte.
        {            
            if (this.choixThematiqueSecondaire.text != "")
            {
                StartCoroutine(this.genererQuestionsManquantes(InfoPCA.animationEnCoursDeCreation.nom, this.choixThematiqueSecondaire.text, localNbQuestionAgenerer));
            }
            else
            {                
                // An empty secondary theme needs confirmation, and the confirm callback sends the
                // empty text as it is.
                this.dialog.Open("La recherche fonctionne beaucoup mieux avec une thématique secondaire. Voulez vous continuer sans thématique secondaire ?", delegate ()
                {
                    StartCoroutine(this.genererQuestionsManquantes(InfoPCA.animationEnCoursDeCreation.nom, this.choixThematiqueSecondaire.text, localNbQuestionAgenerer));
                }
                    , "Ignorer et continuer"

                    , delegate ()
                    {

                    }
                    , "Annuler"
                );
            }
        }
        else
        {
            dialog.Open("Veuillez choisir un nombre de question à générer.", delegate ()
            {

            }
                , "OK");
        }     
    }

    /// <summary>
    /// Rebuilds the dropdown from the default list each time, then restores the stored static
    /// values, so reopening shows the last validated settings.
    /// </summary>
    public void clicVoirParametre()
    {
        this.ensembleVisibleParametre.SetActive(true);
        this.choixSousThematiqueActuelle.ClearOptions();
        for (int i = 0; i < listSousThematiqueDefaut.Count; i++)
        {
            TMPro.TMP_Dropdown.OptionData tempOption = new TMPro.TMP_Dropdown.OptionData();
            tempOption.text = listSousThematiqueDefaut[i];
            this.choixSousThematiqueActuelle.options.Add(tempOption);
        }
        this.choixSousThematiqueActuelle.value = pointerDerniereSousThematiqueTraite;
        this.choixActiverSousThematique.isOn = utilisationSousThematiqueDefaut;
        this.if_demandeSupplementaire.text = demandeSupplementaire;
    }

    public void clicModifierAnimationInspiration()
    {

    }

    public void clicRetirerAnimationInspiration()
    {

    }

    /// <summary>
    /// Values go into static fields so they outlive this component.
    /// </summary>
    public void clicValiderParametre()
    {        
        demandeSupplementaire = this.if_demandeSupplementaire.text;
        pointerDerniereSousThematiqueTraite = this.choixSousThematiqueActuelle.value;
        utilisationSousThematiqueDefaut = this.choixActiverSousThematique.isOn;

        if (utilisationSousThematiqueDefaut == true)
        {
            this.choixThematiqueSecondaire.text = listSousThematiqueDefaut[pointerDerniereSousThematiqueTraite];
        }

        this.ensembleVisibleParametre.SetActive(false);
    }

    /// <summary>
    /// With sixteen sub-themes, a pointer from 0 to 14 offers to advance, and a pointer of 15
    /// offers only to turn sub-themes off. Advancing updates both the pointer and the secondary
    /// theme field.
    /// </summary>
    void passerALaProchaineSousThematique()
    {
        if (utilisationSousThematiqueDefaut == true)
        {
            if (pointerDerniereSousThematiqueTraite < listSousThematiqueDefaut.Count - 1)
            {
                this.dialog.Open("Souhaitez-vous passer à la prochaine sous thématique.", delegate ()
                {
                    pointerDerniereSousThematiqueTraite++;
                    this.choixThematiqueSecondaire.text = listSousThematiqueDefaut[pointerDerniereSousThematiqueTraite];
                }
                    , "Oui"

                    , delegate ()
                    {

                    }
                    , "Non"
                );
            }
            else
            {
                this.dialog.Open("C'était la dernière sous thématique.", delegate ()
                {
                    utilisationSousThematiqueDefaut = false;
                }
                    , "Désactiver les sous thématiques"
                );
            }
        }
    }

    /// <summary>
    /// Shows the loading popup, clears the previous proposals, sends one assistant request, and
    /// shows the parsed questions or an error dialog.
    /// </summary>
    IEnumerator genererQuestionsManquantes(string inThematiquePrincipale, string inThematiqueSecondaire, int inNBQuestionAgenerer)
    {
        this.popupChargement.Open();
        // Waits one frame so the popup can appear before the work starts.
        yield return null;

        // Old displayers and pending entries are cleared together, which keeps the two lists
        // aligned index by index.
        this.resetListQuestionsAffichee(this.listQuestionsCreesParChatGPT);

        listQuestionSimplifieEnAttenteDeSelection.Clear(); //// on efface les dernières question en attente.

        if (dialogAssistantApiOpenAI == null)
        {
            dialogAssistantApiOpenAI = this.gameObject.AddComponent<AssistantApiOpenAI>();
        }

        // Default request body; the Wimap and ID 23 branches replace it with a request that
        // carries extra imposed texts.
        string textToSend = JsonUtility.ToJson(new RequeteAssistantChercheurNouvellesQuestions(inThematiquePrincipale, inThematiqueSecondaire, inNBQuestionAgenerer)); //// requete avec thematique principale, thematique secondaire et nb de question

        // Branch order matters: ID 18 is tested before the crossword check, and any sequence that
        // no branch matches keeps the default assistant.
        string idAssistant = "ASSISTANT_ID_DEFAUT";
        if (InfoPCA.sequenceUtilisee.ID == 18)
        {
            idAssistant = "ASSISTANT_ID_SEQUENCE_18";
        }
        else if(InfoPCA.sequenceUtilisee.estUneSequenceMotsCroises())
        {
            idAssistant = "ASSISTANT_ID_MOTS_CROISES";
        }        
        else if (InfoPCA.sequenceUtilisee.ID == 34)
        {
            idAssistant = "ASSISTANT_ID_SEQUENCE_34";
        }       
        else if (InfoPCA.sequenceUtilisee.ID == 7)
        {
            idAssistant = "ASSISTANT_ID_SEQUENCE_7";
        }
        else if (InfoPCA.sequenceUtilisee.ID == 26)
        {
            idAssistant = "ASSISTANT_ID_SEQUENCE_26";
        }
        else if (InfoPCA.sequenceUtilisee.ID == 54 || InfoPCA.sequenceUtilisee.ID == 8)
        {
            idAssistant = "ASSISTANT_ID_SEQUENCE_54_8";
        }
        else if (InfoPCA.sequenceUtilisee.estUneSequenceWimap())
        {
            // Uses the first usage type ID of the sequence, looked up in the preloaded list. Its
            // response block's imposed texts go into the request.
            TypeUsage tempTypeUsage = TypeUsage.recupTypeUsageAvecId(InfoPCA.sequenceUtilisee.typesUsages[0], TypeUsage.listPrecharge); //// fonctionne en choisissant le premier type d'usage de la sequence.
            if(tempTypeUsage != null)
            {
                textToSend = JsonUtility.ToJson(new RequeteAssistantChercheurNouvellesQuestionsWimap(inThematiquePrincipale, inThematiqueSecondaire, inNBQuestionAgenerer, tempTypeUsage.blocReponse.listTextImpose)); //// requete avec thematique principale, thematique secondaire et nb de question

                idAssistant = "ASSISTANT_ID_WIMAP";
            }
            else
            {
                //// pas de création possible
                dialog.Open("Impossible de récuperer le type d'usage Wimap", delegate ()
                {

                }
                    , "OK");
                yield break;
            }

            
        }
        else if (InfoPCA.sequenceUtilisee.ID == 23)
        {            
            // As in the Wimap branch, but the imposed texts come from the usage type's clue block.
            TypeUsage tempTypeUsage = TypeUsage.recupTypeUsageAvecId(InfoPCA.sequenceUtilisee.typesUsages[0], TypeUsage.listPrecharge); //// fonctionne en choisissant le premier type d'usage de la sequence.
            if (tempTypeUsage != null)
            {
                textToSend = JsonUtility.ToJson(new RequeteAssistantChercheurNouvellesQuestionsIndice(inThematiquePrincipale, inThematiqueSecondaire, inNBQuestionAgenerer, tempTypeUsage.blocIndice.listTextImpose)); //// requete avec thematique principale, thematique secondaire et nb de question

                idAssistant = "ASSISTANT_ID_INDICE";
            }
            else
            {
                //// pas de création possible
                dialog.Open("Impossible de récuperer le type d'usage indice", delegate ()
                {

                }
                    , "OK");
                yield break;
            }                      
        }

        // The extra request is added as plain text after the JSON, so when it is set the body is
        // JSON followed by free text.
        if(demandeSupplementaire != "")
        {
            textToSend = textToSend + "\nDemande supplémentaire :\n" + demandeSupplementaire;
        }

        // Waits for the assistant coroutine to finish, then reads the reply from
        // outMessageReponse.
        yield return StartCoroutine(dialogAssistantApiOpenAI.lancerRequeteAssistant(textToSend, idAssistant, false));
       

        ReponseAssistantChercheurNouvellesQuestions reponseNouvellesQuestions = null;

        // Any exception from parsing becomes null, so a malformed reply leads to the error dialog.
        try
        {
            reponseNouvellesQuestions = JsonUtility.FromJson<ReponseAssistantChercheurNouvellesQuestions>(dialogAssistantApiOpenAI.outMessageReponse);
        }
        catch (System.Exception)
        {
            reponseNouvellesQuestions = null;
        }

        if (reponseNouvellesQuestions != null)
        {
            FonctionDebug.Log("Recuperation " + reponseNouvellesQuestions.listeQuestions.Count.ToString() + " nouvelles questions");

            // Displaying the questions also adds each one to the pending list.
            yield return StartCoroutine(this.affichageDeToutesLesQuestionsChatGPT(reponseNouvellesQuestions.listeQuestions));           
        }
        else
        {
            dialog.Open("Erreur réponse OpenAI.", delegate ()
            {

            }
                , "OK");
        }

        this.popupChargement.ClosePanel();
    }

    /// <summary>
    /// Does all its work in one frame, despite being a coroutine. Each question gets a displayer
    /// and a pending entry at the same position.
    /// </summary>
    IEnumerator affichageDeToutesLesQuestionsChatGPT(List<QuestionSimplifiePourChatGPT> inListQuestionSimplifie)
    {
        for (int i = 0; i < inListQuestionSimplifie.Count; i++)
        {
            this.afficherQuestionSimplifie(inListQuestionSimplifie[i], this.afficheurQuestionCreeParChatGPT, this.supportQuestionCreeParChatGPT, this.listQuestionsCreesParChatGPT);
            listQuestionSimplifieEnAttenteDeSelection.Add(inListQuestionSimplifie[i]); //// ajout en attente de selection
        }
        yield break;
    }

    /// <summary>
    /// Clones the template under the support object, activates it, registers its displayer at the
    /// end of the list, then initializes that last entry with the question.
    /// </summary>
    void afficherQuestionSimplifie(QuestionSimplifiePourChatGPT inQuestionSimplifiePourChatGPT, GameObject inAfficheurQuestion, GameObject inSupportAfficheurQuestion, List<PCA_AfficheurQuestionSimplifiee> inListAfficheur)
    {
        GameObject tempGameQuestion = GameObject.Instantiate(inAfficheurQuestion, inSupportAfficheurQuestion.transform);
        tempGameQuestion.SetActive(true);

        inListAfficheur.Add(tempGameQuestion.GetComponent<PCA_AfficheurQuestionSimplifiee>());

        inListAfficheur[inListAfficheur.Count - 1].init(inQuestionSimplifiePourChatGPT);

    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, but the list is emptied at once.
    /// </summary>
    void resetListQuestionsAffichee(List<PCA_AfficheurQuestionSimplifiee> inListAfficheur)
    {
        for (int i = 0; i < inListAfficheur.Count; i++)
        {
            Destroy(inListAfficheur[i].gameObject);
        }
        inListAfficheur.Clear();
    }



    /// <summary>
    /// The question goes into the project's exclusions before the search, even if no displayer
    /// matches it.
    /// </summary>
    public void clicRejeterQuestion(QuestionSimplifiePourChatGPT inQuestionAsupprimer)
    {
        projetAnimationEnCoursCreation.listQuestionsExclus.Add(inQuestionAsupprimer); //// on bannie la question pour les prochaines fois.

        

        // Removes only the first displayer whose question compares equal, along with the pending
        // entry at the same index.
        for (int i = 0; i < listQuestionsCreesParChatGPT.Count; i++)
        {
            if (QuestionSimplifiePourChatGPT.questionEgal(listQuestionsCreesParChatGPT[i].localQuestion, inQuestionAsupprimer))
            {
                Destroy(listQuestionsCreesParChatGPT[i].gameObject);
                listQuestionsCreesParChatGPT.RemoveAt(i);
                listQuestionSimplifieEnAttenteDeSelection.RemoveAt(i);
                break;
            }
        }

        // Rejecting the last pending proposal triggers the sub-theme prompt.
        if (listQuestionSimplifieEnAttenteDeSelection.Count == 0)
        {
            this.passerALaProchaineSousThematique();
        }
    }

    public void clicAjouterQuestion(QuestionSimplifiePourChatGPT inQuestionAajouter)
    {
        // Nothing is saved until the user confirms.
        this.dialog.Open("Etes vous certain de vouloir ajouter cette question à votre projet d'animation ?", delegate ()
        {
             StartCoroutine(this.ajouterQuestionSimplifieSurLeProjetAnimation(inQuestionAajouter));
        }
        , "Ajouter"

        , delegate ()
        {

        }
        , "Annuler"
        );     
    }

    /// <summary>
    /// Converts the proposal into a full question using the sequence's first usage type, saves it,
    /// and on success wires it into the animation and the display.
    /// </summary>
    IEnumerator ajouterQuestionSimplifieSurLeProjetAnimation(QuestionSimplifiePourChatGPT inQuestionAajouter)
    {
        this.popupChargement.Open("Enregistrement de la question dans le projet d'animation...");
        int idTypeUsage = InfoPCA.sequenceUtilisee.typesUsages[0];
        QuestionEnLigne tempVraiQuestionPelradex = QuestionSimplifiePourChatGPT.creationVraiQuestionPelradex(inQuestionAajouter, idTypeUsage); ////la conversion la plus classique.


        if (this.scriptionAjoutModifQuestion == null)
        {
            this.scriptionAjoutModifQuestion = this.gameObject.AddComponent<AjoutModifQuestionBDD>();
        }       

        // Waits one frame so the popup message can appear before the database write.
        yield return null;

        yield return StartCoroutine(this.scriptionAjoutModifQuestion.ecrireQuestionDansBDD(tempVraiQuestionPelradex));

        // An idRetourne of -1 means the write failed; any other value is the new question's ID.
        if (this.scriptionAjoutModifQuestion.idRetourne != -1)
        {
            tempVraiQuestionPelradex.ID = this.scriptionAjoutModifQuestion.idRetourne; //// l'id retourné est l'id de la nouvelle question.
            // The new ID is recorded in the private question lists and in the sequence at
            // pointerSequenceEnEdition, then the question is shown and the question count is
            // refreshed.
            InfoPCA.listIDQuestionsPrivees.Add(this.scriptionAjoutModifQuestion.idRetourne);
            InfoPCA.listQuestionPrivee.Add(tempVraiQuestionPelradex);            
            InfoPCA.animationEnCoursDeCreation.listSequences[InfoPCA.pointerSequenceEnEdition].listQuestions.Add(tempVraiQuestionPelradex.ID);

            PCA_AffichageAnimationEnCreation.toutesLesQuestions.Add(tempVraiQuestionPelradex);
            scriptAnimationEnCreation.afficherQuestion(tempVraiQuestionPelradex);
            scriptAnimationEnCreation.afficheNbQuestionAnimation();

            projetAnimationEnCoursCreation.listQuestionsSelectionnee.Add(inQuestionAajouter); //// on rajoute la question au projet d'animation.

            // Same removal as for rejection, but the question is not excluded and no sub-theme
            // prompt follows.
            for (int i = 0; i < listQuestionsCreesParChatGPT.Count; i++)
            {
                if (QuestionSimplifiePourChatGPT.questionEgal(listQuestionsCreesParChatGPT[i].localQuestion, inQuestionAajouter))
                {
                    Destroy(listQuestionsCreesParChatGPT[i].gameObject);
                    listQuestionsCreesParChatGPT.RemoveAt(i);
                    listQuestionSimplifieEnAttenteDeSelection.RemoveAt(i);
                    break;
                }
            }

            // Finds the displayer that afficherQuestion has just created for the new ID, and
            // starts the full completion of the question there.
            this.scriptAnimationEnCreation.recupAfficheurQuestion(tempVraiQuestionPelradex.ID).creationQuestionCompleteAvecChatGPT();
        }
        else
        {
            dialog.Open("Echec dans l'enregistrement de la question", delegate ()
            {
                 // Retry runs the whole coroutine again with the same proposal, including the
                 // conversion.
                 StartCoroutine(this.ajouterQuestionSimplifieSurLeProjetAnimation(inQuestionAajouter));
            }
                , "Réessayer"

                , delegate ()
                {

                }
                , "Annuler"
            );
            yield break;
        }
        this.popupChargement.ClosePanel();
    }
    
}
