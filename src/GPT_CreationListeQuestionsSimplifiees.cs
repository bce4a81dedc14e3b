/*
 * Builds the question list of a quiz project with a chat model's help, then saves the project.
 * Questions sit in three on-screen columns: freshly generated, selected and rejected. Each column
 * is a list of display objects instantiated from a hidden template. Adding or rejecting a question
 * destroys its display in one column and instantiates a new one in another. Generation is a
 * coroutine that loads every database question when the shared cache is empty, builds a French
 * prompt, sends it, and turns the reply into new displays. Saving writes the selected and rejected
 * questions into the static project as JSON, and finalisation saves first and then opens the
 * finalisation panel.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;

public class GPT_CreationListeQuestionsSimplifiees : MonoBehaviour
{
    public TMP_InputField choixNomAnimation;
    public GameObject afficheurQuestionCreeParChatGPT;
    public GameObject supportQuestionCreeParChatGPT;
    public RectTransform rectTransformScrollQuestionCree;
    public GridLayoutGroup gridLayoutGroupQuestionCree;
    public TMP_InputField choixThematique;
    public TMP_InputField choixNbQuestion;
    public GameObject afficheurQuestionsSelectionnees;
    public GameObject supportQuestionsSelectionnees;
    public RectTransform rectTransformScrollQuestionsSelectionnees;
    public GridLayoutGroup gridLayoutGroupQuestionsSelectionnees;
    public TMP_Text T_NbQuestionSelectionnee;
    public GameObject ensembleVisibleQuestionRejetees;
    public GameObject afficheurQuestionsRejetees;
    public GameObject supportQuestionsRejetees;
    public RectTransform rectTransformScrollQuestionsRejetees;
    public GridLayoutGroup gridLayoutGroupQuestionsRejetees;
    public GPT_FinalisationAnimationSimplifie scriptFinalisation;
    /// <summary>
    /// Display objects of the three columns. Each entry's GameObject is a child of the matching
    /// support, and afficherQuestionSimplifie, deplacerQuestionDeListe and
    /// resetListQuestionsAffichee keep the list and the children in step.
    /// </summary>
    private List<GPT_AfficheurQuestionSimplifiee> listQuestionsCreesParChatGPT = new List<GPT_AfficheurQuestionSimplifiee>();
    private List<GPT_AfficheurQuestionSimplifiee> listQuestionsSelectionnees = new List<GPT_AfficheurQuestionSimplifiee>();
    private List<GPT_AfficheurQuestionSimplifiee> listQuestionsRejetees = new List<GPT_AfficheurQuestionSimplifiee>();
    /// <summary>
    /// Project shared across scenes: the project list and parameter screens assign it before this
    /// scene loads, Start reads it, and recuperationProjet writes the screen's state back into it
    /// before each save.
    /// </summary>
    static public ProjetAnimationSimplifiePourChatGPT projetAnimationEnCoursCreation = new ProjetAnimationSimplifiePourChatGPT();
    OperationApiOpenAI dialogAvecChatGPT;
    private string texteAenvoyerAchatGPT = "";
    /// <summary>
    /// Holds the last API reply. A non-empty value means a reply is waiting to be displayed, and it
    /// is reset to empty once its questions are shown.
    /// </summary>
    private string texteRecupParChatGPT = "";
    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;
    AjouterCaseBDD scriptEnregistrementProjet;
    private void Awake()
    {
        // Templates stay hidden so that only their instantiated copies appear in the grids.
        afficheurQuestionCreeParChatGPT.SetActive(false);
        afficheurQuestionsSelectionnees.SetActive(false);
        afficheurQuestionsRejetees.SetActive(false);
        ensembleVisibleQuestionRejetees.SetActive(false);
        popupChargement.Open();
    }
    // Start is called before the first frame update
    void Start()
    {
        // Each grid's cell size is fitted to its scroll view once, before any question is added.
        gridLayoutGroupQuestionCree.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScrollQuestionCree, gridLayoutGroupQuestionCree, 8, false);
        gridLayoutGroupQuestionsSelectionnees.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScrollQuestionsSelectionnees, gridLayoutGroupQuestionsSelectionnees, 8, false);
        gridLayoutGroupQuestionsRejetees.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScrollQuestionsRejetees, gridLayoutGroupQuestionsRejetees, 8, false);
        // Reopening a saved project restores its name, thematic, selected and rejected questions.
        // The generated column always starts empty because generated questions are not stored in
        // the project.
        if (projetAnimationEnCoursCreation != null)
        {
            choixNomAnimation.text = projetAnimationEnCoursCreation.nomAnimation;
            choixThematique.text = projetAnimationEnCoursCreation.thematique;
            for (int n = 0; n < projetAnimationEnCoursCreation.listQuestionsSelectionnee.Count; n++)
                afficherQuestionSimplifie(projetAnimationEnCoursCreation.listQuestionsSelectionnee[n], afficheurQuestionsSelectionnees, supportQuestionsSelectionnees, listQuestionsSelectionnees);
            for (int n = 0; n < projetAnimationEnCoursCreation.listQuestionsExclus.Count; n++)
                afficherQuestionSimplifie(projetAnimationEnCoursCreation.listQuestionsExclus[n], afficheurQuestionsRejetees, supportQuestionsRejetees, listQuestionsRejetees);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void clicGenererQuestionsManquantes()
    {
        // The count must parse as a non-zero integer: "12" asks for 12 questions, while "", "abc"
        // or "0" stop with a dialog. With a reply still pending, genererQuestionsManquantes skips
        // the prompt step that uses the count, so 0 is passed.
        int locaNbQuestion = 0;
        if (texteRecupParChatGPT != "")
        {
            StartCoroutine(genererQuestionsManquantes(choixThematique.text, locaNbQuestion));
        }
        else if (choixThematique.text == "")
        {
            dialog.Open("Vous devez mettre une thématique.", () => { }, "OK");
        }
        else if (choixNbQuestion.text == "" || !int.TryParse(choixNbQuestion.text, out locaNbQuestion) || locaNbQuestion == 0)
        {
            dialog.Open("Vous devez mettre une thématique.", () => { }, "OK");
        }
        else
            StartCoroutine(genererQuestionsManquantes(choixThematique.text, locaNbQuestion));
    }

    /// <summary>
    /// Moves a question into the selected column from whichever column holds it. A question that is
    /// already selected matches neither search and stays where it is. The counter then shows the
    /// selected count.
    /// </summary>
    public void clicAjouterQuestion(QuestionSimplifiePourChatGPT inQuestionAajouter)
    {
        if (!deplacerQuestionDeListe(inQuestionAajouter, listQuestionsCreesParChatGPT, afficheurQuestionsSelectionnees, supportQuestionsSelectionnees, listQuestionsSelectionnees))
        {// si la question n'est pas dans cette liste, alors elle est forcément dans l'autre.
            deplacerQuestionDeListe(inQuestionAajouter, listQuestionsRejetees, afficheurQuestionsSelectionnees, supportQuestionsSelectionnees, listQuestionsSelectionnees);
        }
        T_NbQuestionSelectionnee.text = listQuestionsSelectionnees.Count.ToString();
    }

    /// <summary>
    /// Mirror of clicAjouterQuestion, moving the question into the rejected column from the
    /// generated or the selected one.
    /// </summary>
    public void clicRejeterQuestion(QuestionSimplifiePourChatGPT inQuestionAajouter)
    {
        if (!deplacerQuestionDeListe(inQuestionAajouter, listQuestionsCreesParChatGPT, afficheurQuestionsRejetees, supportQuestionsRejetees, listQuestionsRejetees))
        {// si la question n'est pas dans cette liste, alors elle est forcément dans l'autre.
            deplacerQuestionDeListe(inQuestionAajouter, listQuestionsSelectionnees, afficheurQuestionsRejetees, supportQuestionsRejetees, listQuestionsRejetees);
        }
        T_NbQuestionSelectionnee.text = listQuestionsSelectionnees.Count.ToString();
    }

    /// <summary>
    /// Finds the first display in the source list whose question equals the given one according to
    /// questionEgal. It builds a new display for it in the target column, then destroys the old
    /// display and removes its entry. With no match it changes nothing and returns false; with
    /// duplicates only the first one moves.
    /// </summary>
    private bool deplacerQuestionDeListe(QuestionSimplifiePourChatGPT inQuestionAdeplacer, List<GPT_AfficheurQuestionSimplifiee> inListQuestionAprelever, GameObject inAfficheurQuestion, GameObject inSupportAfficheurQuestion, List<GPT_AfficheurQuestionSimplifiee> inListQuestionAremplir)
    {
        for (int n = 0; n < inListQuestionAprelever.Count; n++)
        {
            if (QuestionSimplifiePourChatGPT.questionEgal(inQuestionAdeplacer, inListQuestionAprelever[n].localQuestion))
            {
                afficherQuestionSimplifie(inQuestionAdeplacer, inAfficheurQuestion, inSupportAfficheurQuestion, inListQuestionAremplir);
                // Destroy only takes effect at the end of the frame, so the entry is removed right
                // away to keep the list from pointing at a dying object.
                Destroy(inListQuestionAprelever[n].gameObject);
                inListQuestionAprelever.RemoveAt(n);
                return true;

            }
        }
        return false;
    }

    public void clicVoirLesQuestionsRejetees()
    {
        ensembleVisibleQuestionRejetees.SetActive(true);
    }
    /// <summary>
    /// Builds the prompt into texteAenvoyerAchatGPT. With nothing selected yet, the inspiration
    /// animation's name and its questions serve as examples. Otherwise the selected questions are
    /// listed as JSON so that the new ones add to them. Both variants ask for replies in the
    /// {"question":"", "bonneReponse":""} shape.
    /// </summary>
    private void genererTexteAenvoyerAchatGPT(string inThematique, int inNBQuestionAgenerer)
    {
        texteAenvoyerAchatGPT = "";
        if (listQuestionsSelectionnees.Count == 0)
        {
            texteAenvoyerAchatGPT = "Je créé des quizs pour des personnes âgées en maison de retraite. J'ai par exemple créé un quizz \"";
            texteAenvoyerAchatGPT += GPT_ParametrageCreationAnimation.animationInspiration.nom + "\" avec les questions suivantes : \n";
            // Example questions are looked up in the cached list of all database questions, which
            // genererQuestionsManquantes fills before calling this method when the list is empty.
            texteAenvoyerAchatGPT += QuestionSimplifiePourChatGPT.recupTexteListQuestionVsAnimation(GPT_ParametrageCreationAnimation.animationInspiration, QuestionEnLigne.listToutesLesQuestionsBDD);
            texteAenvoyerAchatGPT += "Peux-tu faire " + inNBQuestionAgenerer.ToString() + " questions dans le même style sur la thématique \"" + choixThematique.text + "\" ?\n";
            texteAenvoyerAchatGPT += "Les nouvelles questions que tu me donnes doivent suivre le format {\"question\":\"\", \"bonneReponse\":\"\"}.\n";
            texteAenvoyerAchatGPT += "Les questions peuvent commencer par Quel, Quelle ou Qui mais j'aimerai que ce ne soit pas le cas pour toutes les questions.";
        }
        else
        {
            texteAenvoyerAchatGPT = "Je créé des quizs pour des personnes âgées en maison de retraite. J'ai par exemple créé un quizz \"";
            texteAenvoyerAchatGPT += GPT_ParametrageCreationAnimation.animationInspiration.nom + "\" avec les questions suivantes : \n";
            texteAenvoyerAchatGPT = "Je suis en train de créer un quiz pour des personnes âgées sur la thématique  \"" + choixNomAnimation.text + "\".";
            texteAenvoyerAchatGPT += "\nJ'ai déjà selectionné les questions suivantes : " + recupTexteVsListAfficheurQuestion(listQuestionsSelectionnees);
            texteAenvoyerAchatGPT += "\nPeux-tu me faire " + inNBQuestionAgenerer.ToString() + " nouvelles questions sur la thématique \"" + inThematique + "\" ?\n";
            texteAenvoyerAchatGPT += "Les nouvelles questions que tu me donnes doivent suivre le format {\"question\":\"\", \"bonneReponse\":\"\"}.";
            texteAenvoyerAchatGPT += "Les questions peuvent commencer par Quel, Quelle ou Qui mais j'aimerai que ce ne soit pas le cas pour toutes les questions.";
        }
        FonctionDebug.Log("instruction envoyee a chat GPT : " + texteAenvoyerAchatGPT);
    }

    /// <summary>
    /// Serializes each display's question with JsonUtility, one object per line, so the prompt
    /// shows questions in the same JSON form it asks for. An empty list gives an empty string.
    /// </summary>
    private string recupTexteVsListAfficheurQuestion(List<GPT_AfficheurQuestionSimplifiee> inListAfficheurQuestionSimplifie)
    {
        string locaTexte = "";
        for (int n = 0; n < inListAfficheurQuestionSimplifie.Count; n++)
            locaTexte += JsonUtility.ToJson(inListAfficheurQuestionSimplifie[n].localQuestion) + "\n";
        return locaTexte;
    }

    // cette fonction a pour but de générer la liste des questions via ChatGPT, tout en sachant que pour que le prompt soit le plus précis possible, il faut
    // renseigner comme des exemples les questions déja présentes.
    IEnumerator genererQuestionsManquantes(string inThematique, int inNBQuestionAgenerer)
    {
        // The popup is opened and one frame is yielded so that it is drawn before the work starts.
        popupChargement.Open();
        yield return null;
        // reset la liste des questions générées par chat GPT
        resetListQuestionsAffichee(listQuestionsCreesParChatGPT);
        // si la liste de question a afficher n'a pas déja été faite pour rappel à chat GPT
        if (texteRecupParChatGPT == "")
        {
            // All database questions are cached in a static list and read only when that list is
            // empty. If it is still empty after the read, an error dialog is shown and generation
            // stops.
            if (QuestionEnLigne.listToutesLesQuestionsBDD.Count == 0)
            {
                LectureBDD lectureQuestionsDeToutesLesAnimations = gameObject.AddComponent<LectureBDD>();
                yield return StartCoroutine(lectureQuestionsDeToutesLesAnimations.lectureToutesQuestionsBDDpourModeration());
                if (QuestionEnLigne.listToutesLesQuestionsBDD.Count == 0)
                {
                    dialog.Open("Impossible de recuperer les questions dans la BDD pelradex...", () => { });
                    yield break;
                }
            }
            genererTexteAenvoyerAchatGPT(inThematique, inNBQuestionAgenerer);
            if (dialogAvecChatGPT == null)
            {
                dialogAvecChatGPT = gameObject.AddComponent<OperationApiOpenAI>();
            }
            // Waits for the request, passing the prompt, a system instruction asking for a quiz
            // expert whose statements are true and checkable, and the model name. The reply is
            // then read from outReponse.
            yield return StartCoroutine(dialogAvecChatGPT.lancerRequete(texteAenvoyerAchatGPT
                , "Tu es un expert en création de quiz ludiques destinés à des personnes âgées en maison de retraite. "
                + "Tout ce que tu dis doit être vrai et vérifiable. ", "gpt-4o"));
            texteRecupParChatGPT = dialogAvecChatGPT.outReponse;
        }
        // on n'importe renvoie pas la liste si elle a déja été récupérée pour ne pas dépasser le quotat de l'API
        if (texteRecupParChatGPT != "")
        {
            FonctionDebug.Log("Reponse GPT : " + texteRecupParChatGPT);
            listQuestionsCreesParChatGPT.Clear();
            // The reply text is parsed into questions, and each one is shown as a new display in
            // the generated column, which was emptied at the start.
            List<QuestionSimplifiePourChatGPT> locaListQuestSimplifieCree = QuestionSimplifiePourChatGPT.recupListQuestionSimplifieApartirDeReponseChatGPT(texteRecupParChatGPT);
            yield return StartCoroutine(affichageDeToutesLesQuestionsChatGPT(locaListQuestSimplifieCree));
            // on reset le texte récupéré de API pour autorisé une nouvelle requete
            texteRecupParChatGPT = "";
        }
        popupChargement.ClosePanel();
    }

    /// <summary>
    /// Runs entirely within one frame. Being a coroutine only lets the caller wait on it with yield
    /// return.
    /// </summary>
    IEnumerator affichageDeToutesLesQuestionsChatGPT(List<QuestionSimplifiePourChatGPT> inListQuestionSimplifie)
    {
        for (int n = 0; n < inListQuestionSimplifie.Count; n++)
        {
            afficherQuestionSimplifie(inListQuestionSimplifie[n], afficheurQuestionCreeParChatGPT, supportQuestionCreeParChatGPT, listQuestionsCreesParChatGPT);
        }
        yield break;
    }
    #region Utilisation commun : affichage des questions simplifiées
    /// <summary>
    /// Instancie un afficheur de question pour les projets chat GPT à partir d'une question simplifiée
    /// </summary>
    /// <param name="inQuestionSimplifiePourChatGPT"></param>
    private void afficherQuestionSimplifie(QuestionSimplifiePourChatGPT inQuestionSimplifiePourChatGPT, GameObject inAfficheurQuestion, GameObject inSupportAfficheurQuestion, List<GPT_AfficheurQuestionSimplifiee> inListAfficheur)
    {
        // The copy is parented under the support, which the grid lays out, and activated because
        // the template is inactive. Its GPT_AfficheurQuestionSimplifiee component is added to the
        // list and then given the question, so the template must carry that component.
        GameObject locaAfficheurQuestion = Instantiate(inAfficheurQuestion, inSupportAfficheurQuestion.transform);
        locaAfficheurQuestion.SetActive(true);
        inListAfficheur.Add(locaAfficheurQuestion.GetComponent<GPT_AfficheurQuestionSimplifiee>());
        inListAfficheur[inListAfficheur.Count - 1].init(inQuestionSimplifiePourChatGPT);
    }

    /// <summary>
    /// Supprime tout les questions d'une liste d'affichage question simplifié
    /// </summary>
    /// <param name="inListAfficheur"></param>
    private void resetListQuestionsAffichee(List<GPT_AfficheurQuestionSimplifiee> inListAfficheur)
    {
        // Destroys every display's GameObject, then empties the list so that no entry refers to a
        // destroyed object.
        for (int n = 0; n < inListAfficheur.Count; n++)
            Destroy(inListAfficheur[n].gameObject);
        inListAfficheur.Clear();
    }

    #endregion

    public void clicEnregistrement()
    {
        StartCoroutine(enregistrement());
    }

    /// <summary>
    /// Copies the screen state into the static project: name, thematic, and the questions of the
    /// selected and rejected columns. Both lists are cleared first so that repeated saves don't
    /// pile up duplicates. Generated questions that haven't been sorted are not kept.
    /// </summary>
    private void recuperationProjet()
    {
        projetAnimationEnCoursCreation.nomAnimation = choixNomAnimation.text;
        projetAnimationEnCoursCreation.thematique = choixThematique.text;
        projetAnimationEnCoursCreation.listQuestionsSelectionnee.Clear();
        projetAnimationEnCoursCreation.listQuestionsExclus.Clear();
        for (int n = 0; n < listQuestionsSelectionnees.Count; n++)
            projetAnimationEnCoursCreation.listQuestionsSelectionnee.Add(listQuestionsSelectionnees[n].localQuestion);
        for (int n = 0; n < listQuestionsRejetees.Count; n++)
            projetAnimationEnCoursCreation.listQuestionsExclus.Add(listQuestionsRejetees[n].localQuestion);
    }

    IEnumerator enregistrement()
    {
        popupChargement.Open("Enregistrement en cours...");
        yield return null;
        recuperationProjet();
        if (scriptEnregistrementProjet == null)
        {
            scriptEnregistrementProjet = gameObject.AddComponent<AjouterCaseBDD>();
        }
        yield return null;
        // Writes the whole project as JSON into the project table under its ID, together with its
        // actif flag.
        yield return StartCoroutine(scriptEnregistrementProjet.ecrireDansBDD("animation_simplifie_chat_gpt", projetAnimationEnCoursCreation.ID, JsonUtility.ToJson(projetAnimationEnCoursCreation),0, projetAnimationEnCoursCreation.actif));
        // Success is recognized only by the two exact reply strings of the server script. On
        // success, the OK button returns to the project list scene.
        if(scriptEnregistrementProjet.recupRetourPhp() == "Ajout reussi" || scriptEnregistrementProjet.recupRetourPhp() == "MAJ reussi!")
        {
            dialog.Open("Enregistrement OK", () => { SceneControllerLauncher.loadByName("GPT_ListeProjetCreationAnimation"); }, "OK");
        }
        else
        {
            // Retry starts a fresh save through clicEnregistrement; Abandon leaves the screen as
            // it is.
            dialog.Open("Echec de l'enregistrement du projet...", () => 
            {
                clicEnregistrement();
            }, "Réessayer",
            () => { }, "Abandonner");
        }
        popupChargement.ClosePanel();
    }

    public void clicFinalisation()
    {
        StartCoroutine(enregistrementProjetPuisLAncerFinalisation());
    }

    /// <summary>
    /// Same save as enregistrement, but on success the saved project goes to the finalisation panel
    /// instead of leaving the scene. Retry restarts this coroutine.
    /// </summary>
    IEnumerator enregistrementProjetPuisLAncerFinalisation()
    {
        popupChargement.Open();
        recuperationProjet();
        if (scriptEnregistrementProjet == null)
        {
            scriptEnregistrementProjet = gameObject.AddComponent<AjouterCaseBDD>();
        }
        yield return null;
        yield return StartCoroutine(scriptEnregistrementProjet.ecrireDansBDD("animation_simplifie_chat_gpt", projetAnimationEnCoursCreation.ID, JsonUtility.ToJson(projetAnimationEnCoursCreation),0, projetAnimationEnCoursCreation.actif));
        if (scriptEnregistrementProjet.recupRetourPhp() == "Ajout reussi" || scriptEnregistrementProjet.recupRetourPhp() == "MAJ reussi!")
        {
            scriptFinalisation.init(projetAnimationEnCoursCreation);
        }
        else
        {
            dialog.Open("Echec de l'enregistrement du projet...", () =>
            {
                StartCoroutine(enregistrementProjetPuisLAncerFinalisation());
            }, "Réessayer",
            () => { }, "Abandonner");
        }
        popupChargement.ClosePanel();
    }
}
