/*
 * Sends the question being edited to OpenAI assistants and writes their parsed JSON replies back
 * into the shared QuestionEnLigne: wrong answers, a set of four clues, a single clue, the
 * anecdote, themes or fact-checked text. Button handlers first call reinit, which copies on-screen
 * edits and binds localQuestion, then start a coroutine. Most coroutines open the loading popup,
 * wait one frame, await lancerRequeteAssistant on one AssistantApiOpenAI component added to this
 * GameObject, read outMessageReponse, then invoke a success or error callback.
 * refaireTouteLaQuestion chains several of these coroutines one after another and stops at the
 * first step that leaves its field empty. init chooses which command panel is visible from the
 * usage type ID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;

public class PCA_ModifierQuestionAvecChatGPT : MonoBehaviour
{
    /// <summary>
    /// Command panels, one per game family. Only ensembleCommandeQCM is null-checked in Start and
    /// init before all ten are toggled, so the other nine must be assigned whenever it is.
    /// </summary>
    public GameObject ensembleCommandeQCM;
    public GameObject ensembleCommandeOUVERTEVRAIFAUX;
    public GameObject ensembleCommandeAVANTAPRES;
    public GameObject ensembleCommandeMOTSCROISES;
    public GameObject ensembleCommandeWIMAP;
    public GameObject ensembleCommandeINDICE;
    public GameObject ensembleCommandeROULETTRE;
    public GameObject ensembleCommandeMELOMOTS;
    public GameObject ensembleCommandeINTRUS;
    public GameObject ensembleCommandeBOITEAMUSIQUE;

    /// <summary>
    /// Panel holding three suggestion fields and one editable field; lancerReecritureAnecdote shows
    /// it and fills it.
    /// </summary>
    public GameObject ensembleReecritureAnecdote;
    public TMP_InputField afficheAnecdote1;
    public TMP_InputField afficheAnecdote2;
    public TMP_InputField afficheAnecdote3;
    /// <summary>
    /// Editable anecdote that clicValiderReecritureAnecdote saves and majNbCharEcritureAnecdote
    /// counts.
    /// </summary>
    public TMP_InputField ecritureAnecdote;
    public TMP_Text nbCharEcritureAnecdote;

    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;

    public PCA_CreationQuestion scriptCreationQuestion;

    /// <summary>
    /// Added to the GameObject on first use in lancerReecritureAnecdote.
    /// </summary>
    OperationApiOpenAI dialogAvecChatGPT;
    /// <summary>
    /// Created lazily and then reused. Each request overwrites outMessageReponse, so a reply must
    /// be read right after its own awaited request and before the next one starts.
    /// </summary>
    AssistantApiOpenAI dialogAvecAssistantOpenAI;

    /// <summary>
    /// Simplified snapshot taken when a question is bound; each request builds a fresh copy
    /// instead, so it sees edits made since.
    /// </summary>
    private QuestionSimplifiePourChatGPT localQuestionSimplifie;
    /// <summary>
    /// The question that every coroutine reads and changes in place. It is the same object as
    /// InfoPCA.questionEnCreation after reinit, or the one passed to initSansGameObject.
    /// </summary>
    private QuestionEnLigne localQuestion;



    /// <summary>
    /// Hides the rewrite panel and every command panel, so nothing shows until init picks one.
    /// </summary>
    void Start()
    {
        if (ensembleReecritureAnecdote != null)
        {
            ensembleReecritureAnecdote.SetActive(false);
        }

        if (ensembleCommandeQCM != null)
        {
            ensembleCommandeQCM.SetActive(false);
            ensembleCommandeOUVERTEVRAIFAUX.SetActive(false);
            ensembleCommandeAVANTAPRES.SetActive(false);
            ensembleCommandeMOTSCROISES.SetActive(false);
            ensembleCommandeWIMAP.SetActive(false);
            ensembleCommandeINDICE.SetActive(false);
            ensembleCommandeROULETTRE.SetActive(false);
            ensembleCommandeMELOMOTS.SetActive(false);
            ensembleCommandeINTRUS.SetActive(false);
            ensembleCommandeBOITEAMUSIQUE.SetActive(false);
        }
    }

    void Update()
    {

    }

    /// <summary>
    /// Hides all panels, then shows at most one, and only in moderation mode or for a team member.
    /// For example ID 52 shows the QCM panel and ID 16 the before/after panel; a null type or an ID
    /// not listed, such as 5, leaves all of them hidden.
    /// </summary>
    public void init(TypeUsage inTypeUsageSelectionne)
    {
        if (ensembleCommandeQCM != null)
        {
            ensembleCommandeQCM.SetActive(false);
            ensembleCommandeOUVERTEVRAIFAUX.SetActive(false);
            ensembleCommandeAVANTAPRES.SetActive(false);
            ensembleCommandeMOTSCROISES.SetActive(false);
            ensembleCommandeWIMAP.SetActive(false);
            ensembleCommandeINDICE.SetActive(false);
            ensembleCommandeROULETTRE.SetActive(false);
            ensembleCommandeMELOMOTS.SetActive(false);
            ensembleCommandeINTRUS.SetActive(false);
            ensembleCommandeBOITEAMUSIQUE.SetActive(false);

            if (inTypeUsageSelectionne != null)
            {
                if (InfoGeneral.enModeration || AccesAppli.membreEquipePelradex())
                {
                    if (inTypeUsageSelectionne.ID == 1 || inTypeUsageSelectionne.ID == 52 || inTypeUsageSelectionne.ID == 39)
                    {
                        ensembleCommandeQCM.SetActive(true);
                    }
                    else if (inTypeUsageSelectionne.ID == 16)
                    {
                        ensembleCommandeAVANTAPRES.SetActive(true);
                    }
                    else if (inTypeUsageSelectionne.ID == 4)
                    {
                        ensembleCommandeMOTSCROISES.SetActive(true);
                    }
                    else if (inTypeUsageSelectionne.ID == 6 || inTypeUsageSelectionne.ID == 7 || inTypeUsageSelectionne.ID == 13)
                    {
                        ensembleCommandeWIMAP.SetActive(true);
                    }
                    else if (inTypeUsageSelectionne.ID == 20)
                    {
                        ensembleCommandeINDICE.SetActive(true);
                    }
                    else if (inTypeUsageSelectionne.ID == 3 || inTypeUsageSelectionne.ID == 40 || inTypeUsageSelectionne.ID == 2 || inTypeUsageSelectionne.ID == 53)
                    {
                        ensembleCommandeOUVERTEVRAIFAUX.SetActive(true);
                    }
                    else if (inTypeUsageSelectionne.ID == 31)
                    {
                        ensembleCommandeROULETTRE.SetActive(true);
                    }
                    else if (inTypeUsageSelectionne.ID == 8)
                    {
                        ensembleCommandeMELOMOTS.SetActive(true);
                    }
                    else if (inTypeUsageSelectionne.ID == 23)
                    {
                        ensembleCommandeINTRUS.SetActive(true);
                    }
                    else if (inTypeUsageSelectionne.ID == 9)
                    {
                        ensembleCommandeBOITEAMUSIQUE.SetActive(true);
                    }
                }
            }
        }
    }

    private void reinit()
    {
        // Must run before binding so the request sees fields the user has typed but not saved.
        scriptCreationQuestion.recupModifChampPrincipaux();
        // A new question gets its usage type only when saved; until then the one chosen on screen is used.
        if (InfoPCA.questionEnCreation.listTypeUsage.Count == 0)
            InfoPCA.questionEnCreation.listTypeUsage.Add(InfoPCA.typeUsageSelectionne.ID);
        // Closes any open modal before a new request starts.
        dialog.ClosePanel();

        initModificateurAvecQuestion(InfoPCA.questionEnCreation);
    }

    private void initModificateurAvecQuestion(QuestionEnLigne inQuestion)
    {
        // Stored by reference, so every generated answer, clue or anecdote lands directly in the
        // caller's object.
        localQuestion = inQuestion;
        localQuestionSimplifie = new QuestionSimplifiePourChatGPT(inQuestion);
    }

    /// <summary>
    /// Binds a question, dialog and popup without going through reinit. No screen fields are
    /// pulled, and listTypeUsage must already hold an entry because the coroutines read index 0.
    /// </summary>
    public void initSansGameObject(QuestionEnLigne inQuestion, DialogueModaleLauncher inDialog, PopupChargement inPopup)
    {
        initModificateurAvecQuestion(inQuestion);
        dialog = inDialog;
        popupChargement = inPopup;
    }


    //
    // via l'Assistant
    //
    public void clicFactChecking()
    {
        // Each click handler rebinds through reinit first, then runs one coroutine.
        reinit();
        StartCoroutine(factCheckingQuestion());
    }

    public void clicFactCheckingAnacdote()
    {
        reinit();
        StartCoroutine(factCheckingAnecdote());
    }

    public void clicReecrireAnecdote()
    {
        reinit();
        StartCoroutine(lancerReecritureAnecdote());
    }

    public void clicFormulationMauvaiseReponse()
    {
        reinit();
        // Wrong answers are generated around the good answer, so without one no request is sent.
        if (localQuestion.retourneBonneReponseTexte() == "")
        {
            dialog.Open("Impossible de générer les mauvaises réponses car il n'y a pas de bonne réponse...", delegate { }, "OK");
        }
        else
        {
            // With the error callback a dialog is shown; with the success callback the
            // PCA_CreationQuestion scene is reloaded so the editor shows the rewritten answers.
            StartCoroutine(formulationMauvaiseReponse(delegate
            {
                dialog.Open("Problème dans la création des mauvaises réponses.", delegate { }, "OK");
            }, delegate
            {
                SceneControllerLauncher.loadByName("PCA_CreationQuestion");
            }));
        }
    }

    public void clicFormulationLesIndices()
    {
        reinit();

        StartCoroutine(formulationLesIndices(delegate
        {
            dialog.Open("Problème dans la création des indices.", delegate { }, "OK");
        }, delegate
        {
            SceneControllerLauncher.loadByName("PCA_CreationQuestion");
        }));

    }

    public void clicFormulationIndice()
    {
        reinit();
        // A clue needs at least one answer to hint at.
        if (localQuestion.reponses.Count > 0)
        {
            StartCoroutine(formulationIndice(delegate
            {
                dialog.Open("Problème dans la création de l'indice.", delegate { }, "OK");
            }, delegate
            {
                SceneControllerLauncher.loadByName("PCA_CreationQuestion");
            }));
        }
        else
        {
            dialog.Open("Impossible de générer l'indice sans réponses", delegate { }, "OK");
        }
    }

    public void clicFormulationAnecdote()
    {
        reinit();

        StartCoroutine(formulationAnecdote(delegate
        {
            dialog.Open("Problème dans la création de l'anecdote.", delegate { }, "OK");
        }, delegate
        {
            SceneControllerLauncher.loadByName("PCA_CreationQuestion");
        }));

    }

    public void clicValiderReecritureAnecdote()
    {
        // Replaces every anecdote block with the single edited text. There is no reinit here, so
        // this uses the question bound by the last click.
        localQuestion.astuce.Clear();
        localQuestion.astuce.Add(new DataBlock(ecritureAnecdote.text));
        SceneControllerLauncher.loadByName("PCA_CreationQuestion");
    }

    /// <summary>
    /// Rebuilds the question in this order: answers or clue set, then single clue, then anecdote,
    /// then themes. With inForcerRefonte each step always runs; without it a step runs only when
    /// its part is missing. Every exit path calls inActionApres, so it runs once whether the chain
    /// completes or stops early. Steps get null callbacks, so they show no dialog and reload no
    /// scene.
    /// </summary>
    public IEnumerator refaireTouteLaQuestion(Action inActionApres, bool inForcerRefonte = true)
    {
        // Type 23 needs six answers with a non-empty second one. Example: with four answers and
        // inForcerRefonte false, Count < 6 triggers regeneration; if fewer than six remain
        // afterwards, the chain stops.
        if (localQuestion.listTypeUsage[0] == 23)
        {
            if (inForcerRefonte || localQuestion.reponses.Count < 6 || localQuestion.reponses[1].texte == "")
            {
                yield return StartCoroutine(formulationMauvaiseReponse(null, null));
                if (localQuestion.reponses.Count < 6 || localQuestion.reponses[1].texte == "")
                {
                    if (inActionApres != null)
                    {
                        inActionApres();
                    }
                    yield break;
                }
            }
        }
        else if (localQuestion.estCeQueQCM() || localQuestion.listTypeUsage[0] == 9 || localQuestion.listTypeUsage[0] == 55)
        {
            if (inForcerRefonte || localQuestion.reponses.Count < 3 || localQuestion.reponses[1].texte == "")
            {
                yield return StartCoroutine(formulationMauvaiseReponse(null, null));
                if (localQuestion.reponses.Count < 3 || localQuestion.reponses[1].texte == "")
                {
                    if (inActionApres != null)
                    {
                        inActionApres();
                    }
                    yield break;
                }
            }
        }
        else if (localQuestion.listTypeUsage[0] == 20)
        {
            if (inForcerRefonte || localQuestion.reponses.Count < 3 || localQuestion.reponses[1].texte == "")
            {
                yield return StartCoroutine(formulationLesIndices(null, null));
                if (localQuestion.reponses.Count < 3 || localQuestion.reponses[1].texte == "")
                {
                    if (inActionApres != null)
                    {
                        inActionApres();
                    }
                    yield break;
                }
            }
        }


        //Indice
        if (localQuestion.listTypeUsage[0] != 4 && localQuestion.listTypeUsage[0] != 20 && localQuestion.listTypeUsage[0] != 31 && localQuestion.listTypeUsage[0] != 8 && localQuestion.listTypeUsage[0] != 23)
        {
            if (inForcerRefonte || localQuestion.indices.Count == 0 || localQuestion.indices[0].texte == "")
            {
                yield return StartCoroutine(formulationIndice(null, null));
                if (localQuestion.indices.Count == 0 || localQuestion.indices[0].texte == "")
                {
                    if (inActionApres != null)
                    {
                        inActionApres();
                    }
                    yield break;
                }
            }
        }

        //Anecdote
        if (inForcerRefonte || localQuestion.astuce.Count == 0 || localQuestion.astuce[0].texte == "")
        {
            yield return StartCoroutine(formulationAnecdote(null, null));
            if (localQuestion.astuce.Count == 0 || localQuestion.astuce[0].texte == "")
            {
                if (inActionApres != null)
                {
                    inActionApres();
                }
                yield break;
            }
        }

        //Thème
        if (inForcerRefonte || localQuestion.Themes.Count == 0)
        {
            yield return StartCoroutine(rechercheThematiqueCultureG());
        }

        if (inActionApres != null)
        {
            inActionApres();
        }
    }


    /// <summary>
    /// Chooses the assistant from the usage type, with type 23 using its own assistant. It accepts
    /// the reply only when it holds at least three wrong answers, then rebuilds reponses from them
    /// plus the good answer.
    /// </summary>
    IEnumerator formulationMauvaiseReponse(Action inActionSiErreur, Action inActionSiSucces)
    {
        if (popupChargement != null)
        {
            popupChargement.Open();
        }
        // Yielding one frame lets the popup render before the request starts.
        yield return null;
        // Lancer les envois par l'API
        string lLocalTestRequete = JsonUtility.ToJson(new QuestionSimplifiePourChatGPT(localQuestion));

        if (dialogAvecAssistantOpenAI == null)
        {
            dialogAvecAssistantOpenAI = gameObject.AddComponent<AssistantApiOpenAI>();
        }

        if (localQuestion.listTypeUsage[0] == 23)
        {
            yield return StartCoroutine(dialogAvecAssistantOpenAI.lancerRequeteAssistant(lLocalTestRequete, "YOUR_ASSISTANT_ID_MAUVAISE_REPONSE_INTRUS", false));
        }
        else
        {
            yield return StartCoroutine(dialogAvecAssistantOpenAI.lancerRequeteAssistant(lLocalTestRequete, "YOUR_ASSISTANT_ID_MAUVAISE_REPONSE", false));
        }

        ReponseAssistantMauvaiseReponse lReponse;
        try
        {
            // If parsing throws, a default reply is used and the count check below decides the
            // outcome.
            lReponse = JsonUtility.FromJson<ReponseAssistantMauvaiseReponse>(dialogAvecAssistantOpenAI.outMessageReponse);
        }
        catch (Exception)
        {
            lReponse = new ReponseAssistantMauvaiseReponse();
        }

        if (lReponse.mauvaisesReponses.Count >= 3)
        {
            FonctionDebug.Log(lReponse.mauvaisesReponses.Count.ToString() + " mauvaises réponses recuperées");
            string lBonneReponse = "";
            // The last selected answer wins. If none is selected the good answer is an empty
            // string.
            for (int i = 0; i < localQuestion.reponses.Count; i++)
            {
                if (localQuestion.reponses[i].selectionne)
                {
                    lBonneReponse = localQuestion.reponses[i].texte;
                }
            }

            List<string> lListReponsesTemp = new List<string>();
            for (int i = 0; i < lReponse.mauvaisesReponses.Count; i++)
            {
                lListReponsesTemp.Add(lReponse.mauvaisesReponses[i]);
            }
            // Range with ints excludes its upper bound. With three wrong answers the index is 0, 1
            // or 2, so in the final list of four the good answer never lands at position 3.
            int lIndexBonneReponse = UnityEngine.Random.Range(0, lListReponsesTemp.Count);
            lListReponsesTemp.Insert(lIndexBonneReponse, lBonneReponse);

            // Earlier answers, including any the user typed, are dropped.
            localQuestion.reponses.Clear();
            for (int i = 0; i < lListReponsesTemp.Count; i++)
            {
                localQuestion.reponses.Add(new DataBlock(lListReponsesTemp[i]));

                // Selection is matched by text, so a wrong answer equal to the good answer is also
                // marked selected.
                if (lListReponsesTemp[i] == lBonneReponse)
                {
                    localQuestion.reponses[i].selectionne = true;
                }
            }

            if (inActionSiSucces != null)
            {
                inActionSiSucces();
            }
        }
        else
        {
            if (inActionSiErreur != null)
            {
                inActionSiErreur();
            }
        }

        // The popup closes on both branches, after the callback has run.
        if (popupChargement != null)
        {
            popupChargement.ClosePanel();
        }
    }

    /// <summary>
    /// Sends the simplified question to the clue-set assistant and keeps the reply only if it holds
    /// exactly four clues. These replace reponses with none selected, which is how type 20 stores
    /// them.
    /// </summary>
    IEnumerator formulationLesIndices(Action inActionSiErreur, Action inActionSiSucces)
    {
        if (popupChargement != null)
        {
            popupChargement.Open();
        }
        yield return null;

        // Lancer les envois par l'API
        string lLocalTestRequete = JsonUtility.ToJson(new QuestionSimplifiePourChatGPT(localQuestion));

        if (dialogAvecAssistantOpenAI == null)
        {
            dialogAvecAssistantOpenAI = gameObject.AddComponent<AssistantApiOpenAI>();
        }

        yield return StartCoroutine(dialogAvecAssistantOpenAI.lancerRequeteAssistant(lLocalTestRequete, "YOUR_ASSISTANT_ID_INDICES", false));

        ReponseAssistantLesIndices lReponse;
        try
        {
            lReponse = JsonUtility.FromJson<ReponseAssistantLesIndices>(dialogAvecAssistantOpenAI.outMessageReponse);
        }
        catch (Exception)
        {
            lReponse = new ReponseAssistantLesIndices();
        }

        // Three or five clues count as failure and leave reponses untouched.
        if (lReponse.indices.Count == 4)
        {
            FonctionDebug.Log("4 indices recuperes");
            localQuestion.reponses.Clear();
            for (int i = 0; i < lReponse.indices.Count; i++)
            {
                localQuestion.reponses.Add(new DataBlock(lReponse.indices[i]));
            }

            if (inActionSiSucces != null)
            {
                inActionSiSucces();
            }
        }
        else
        {
            if (inActionSiErreur != null)
            {
                inActionSiErreur();
            }
        }

        if (popupChargement != null)
        {
            popupChargement.ClosePanel();
        }
    }

    /// <summary>
    /// QCM questions are sent with their wrong answers and other types as the plain simplified
    /// question. The assistant depends on the type: QCM, type 16, or any other.
    /// </summary>
    IEnumerator formulationIndice(Action inActionSiErreur, Action inActionSiSucces)
    {
        if (popupChargement != null)
        {
            popupChargement.Open();
        }
        yield return null;

        // Lancer les envois par l'API

        string lLocalTestRequete = JsonUtility.ToJson(new QuestionSimplifieAvecMauvaiseReponse(localQuestion));

        if (!localQuestion.estCeQueQCM())
        {
            lLocalTestRequete = JsonUtility.ToJson(new QuestionSimplifiePourChatGPT(localQuestion));
        }
        // When a clue text already exists, a French sentence asking for a different clue is
        // appended after the JSON, so the request is no longer pure JSON.
        if (localQuestion.contientUnIndiceTexte())
        {
            lLocalTestRequete = lLocalTestRequete + "\nJ'aimerais que tu ne me donne pas l'indice \"" + localQuestion.indices[0].texte + "\"";
        }

        if (dialogAvecAssistantOpenAI == null)
        {
            dialogAvecAssistantOpenAI = gameObject.AddComponent<AssistantApiOpenAI>();
        }

        if (localQuestion.estCeQueQCM())
        {
            yield return StartCoroutine(dialogAvecAssistantOpenAI.lancerRequeteAssistant(lLocalTestRequete, "YOUR_ASSISTANT_ID_INDICE_QCM", false));
        }
        else if (localQuestion.listTypeUsage[0] == 16)
        {
            yield return StartCoroutine(dialogAvecAssistantOpenAI.lancerRequeteAssistant(lLocalTestRequete, "YOUR_ASSISTANT_ID_INDICE_AVANT_APRES", false));
        }
        else
        {
            yield return StartCoroutine(dialogAvecAssistantOpenAI.lancerRequeteAssistant(lLocalTestRequete, "YOUR_ASSISTANT_ID_INDICE_OUVERT", false));
        }

        string lIndiceRecupere = "";
        try
        {
            lIndiceRecupere = JsonUtility.FromJson<ReponseAssistantIndice>(dialogAvecAssistantOpenAI.outMessageReponse).indice;
        }
        catch (Exception)
        {
            lIndiceRecupere = "";
        }

        // A non-empty clue replaces all clue blocks with a single one.
        if (lIndiceRecupere != "")
        {
            localQuestion.indices.Clear();
            localQuestion.indices.Add(new DataBlock(lIndiceRecupere));

            if (inActionSiSucces != null)
            {
                inActionSiSucces();
            }
        }
        else
        {
            if (inActionSiErreur != null)
            {
                inActionSiErreur();
            }
        }

        if (popupChargement != null)
        {
            popupChargement.ClosePanel();
        }
    }

    /// <summary>
    /// Same request-and-parse pattern as the other steps. A non-empty anecdote replaces all
    /// anecdote blocks with one.
    /// </summary>
    IEnumerator formulationAnecdote(Action inActionSiErreur, Action inActionSiSucces)
    {
        if (popupChargement != null)
        {
            popupChargement.Open();
        }
        yield return null;

        // Lancer les envois par l'API
        if (dialogAvecAssistantOpenAI == null)
        {
            dialogAvecAssistantOpenAI = gameObject.AddComponent<AssistantApiOpenAI>();
        }

        string lLocalTestRequete = JsonUtility.ToJson(new QuestionSimplifiePourChatGPT(localQuestion));

        yield return StartCoroutine(dialogAvecAssistantOpenAI.lancerRequeteAssistant(lLocalTestRequete, "YOUR_ASSISTANT_ID_ANECDOTE", false));


        string lAnecdoteRecupere = "";
        try
        {
            lAnecdoteRecupere = JsonUtility.FromJson<ReponseAssistantAnecdote>(dialogAvecAssistantOpenAI.outMessageReponse).anecdote;
        }
        catch (Exception)
        {
            lAnecdoteRecupere = "";
        }

        if (lAnecdoteRecupere != "")
        {
            localQuestion.astuce.Clear();
            localQuestion.astuce.Add(new DataBlock(lAnecdoteRecupere));

            if (inActionSiSucces != null)
            {
                inActionSiSucces();
            }
        }
        else
        {
            if (inActionSiErreur != null)
            {
                inActionSiErreur();
            }
        }

        if (popupChargement != null)
        {
            popupChargement.ClosePanel();
        }
    }

    /// <summary>
    /// Sends the question together with the names of the selectable themes. Returned names are kept
    /// only if they appear in that list, and each is mapped to the ID at the same index of the
    /// parallel ID list. Example: names [A, B, C] with IDs [10, 20, 30] and a reply [C, Z] give
    /// Themes [30].
    /// </summary>
    IEnumerator rechercheThematiqueCultureG()
    {
        if (popupChargement != null)
        {
            popupChargement.Open();
        }
        yield return null;

        // Lancer les envois par l'API

        if (dialogAvecAssistantOpenAI == null)
        {
            dialogAvecAssistantOpenAI = gameObject.AddComponent<AssistantApiOpenAI>();
        }

        string lLocalTestRequete = JsonUtility.ToJson(new RequeteAssistantRechercheThematique(new QuestionSimplifiePourChatGPT(localQuestion), ThemeEnLigne.listNomThemeCGselectionnable));

        yield return StartCoroutine(dialogAvecAssistantOpenAI.lancerRequeteAssistant(lLocalTestRequete, "YOUR_ASSISTANT_ID_RECHERCHE_THEMATIQUE", false));


        ReponseAssistantRechercheThematique lReponseRecupere = null;
        try
        {
            lReponseRecupere = JsonUtility.FromJson<ReponseAssistantRechercheThematique>(dialogAvecAssistantOpenAI.outMessageReponse);
        }
        catch (Exception)
        {
            lReponseRecupere = null;
        }

        // A null reply leaves the themes as they were. Any other reply clears them first, so a
        // reply with no known name empties them.
        if (lReponseRecupere != null)
        {
            localQuestion.Themes.Clear();
            for (int i = 0; i < lReponseRecupere.listThematiques.Count; i++)
            {
                if (ThemeEnLigne.listNomThemeCGselectionnable.Contains(lReponseRecupere.listThematiques[i]))
                {
                    localQuestion.Themes.Add(ThemeEnLigne.listIdThemeCGselectionnable[ThemeEnLigne.listNomThemeCGselectionnable.IndexOf(lReponseRecupere.listThematiques[i])]);
                }
            }
        }
        if (popupChargement != null)
        {
            popupChargement.ClosePanel();
        }
    }

    /// <summary>
    /// Loads the current anecdote into the edit field, then asks three assistants in turn, each
    /// writing into its own display field. The popup stays open until all three are done. astuce
    /// must contain at least one block.
    /// </summary>
    IEnumerator lancerReecritureAnecdote()
    {
        if (ensembleReecritureAnecdote != null)
        {
            ensembleReecritureAnecdote.SetActive(true);
        }

        if (popupChargement != null)
        {
            popupChargement.Open();
        }
        yield return null;

        // Added here only.
        if (dialogAvecChatGPT == null)
        {
            dialogAvecChatGPT = gameObject.AddComponent<OperationApiOpenAI>();
        }

        ecritureAnecdote.text = localQuestion.astuce[0].texte;
        majNbCharEcritureAnecdote();
        yield return StartCoroutine(ecrireAnecdoteEtAfficherTexte("YOUR_ASSISTANT_ID_ECRIT_ANECDOTE", afficheAnecdote1));
        yield return StartCoroutine(ecrireAnecdoteEtAfficherTexte("YOUR_ASSISTANT_ID_ANECDOTE", afficheAnecdote2));
        yield return StartCoroutine(ecrireAnecdoteEtAfficherTexte("YOUR_ASSISTANT_ID_ULTRA_ECRIT_ANECDOTE", afficheAnecdote3));

        if (popupChargement != null)
        {
            popupChargement.ClosePanel();
        }
    }

    public void majNbCharEcritureAnecdote()
    {
        // Shows the length against 320, e.g. "154 / 320"; it reports the count and does not cut
        // the text.
        nbCharEcritureAnecdote.text = (ecritureAnecdote.text.Length).ToString() + " / 320";
    }

    /// <summary>
    /// No popup handling and no callbacks here: on an empty or unparsable reply the target field
    /// shows "ERREUR", and the caller manages the popup.
    /// </summary>
    IEnumerator ecrireAnecdoteEtAfficherTexte(string inAssistant, TMP_InputField inAfficheurTexte)
    {
        if (dialogAvecAssistantOpenAI == null)
        {
            dialogAvecAssistantOpenAI = gameObject.AddComponent<AssistantApiOpenAI>();
        }

        string lLocalTestRequete = JsonUtility.ToJson(new QuestionSimplifiePourChatGPT(localQuestion));

        yield return StartCoroutine(dialogAvecAssistantOpenAI.lancerRequeteAssistant(lLocalTestRequete, inAssistant, false));

        string lAnecdoteRecupere = "";
        try
        {
            lAnecdoteRecupere = JsonUtility.FromJson<ReponseAssistantAnecdote>(dialogAvecAssistantOpenAI.outMessageReponse).anecdote;
        }
        catch (Exception)
        {
            lAnecdoteRecupere = "";
        }

        if (lAnecdoteRecupere != "")
        {
            inAfficheurTexte.text = lAnecdoteRecupere;
        }
        else
        {
            inAfficheurTexte.text = "ERREUR";
        }
    }

    IEnumerator factCheckingQuestion()
    {
        if (popupChargement != null)
        {
            popupChargement.Open();
        }
        yield return null;

        // Lancer les envois par l'API
        if (dialogAvecAssistantOpenAI == null)
        {
            dialogAvecAssistantOpenAI = gameObject.AddComponent<AssistantApiOpenAI>();
        }

        QuestionSimplifiePourChatGPT lQuestionSimplifieInitiale = new QuestionSimplifiePourChatGPT(localQuestion);
        // The request also carries the name of the animation being created, taken from InfoPCA.
        string lLocalTestRequete = JsonUtility.ToJson(new RequeteAssistantFactCheckingQuestion(lQuestionSimplifieInitiale, InfoPCA.animationEnCoursDeCreation.nom));

        yield return StartCoroutine(dialogAvecAssistantOpenAI.lancerRequeteAssistant(lLocalTestRequete, "YOUR_ASSISTANT_ID_FACT_CHECKING_QUESTION", false));

        ReponseAssistantFactCheckingQuestion lReponse;
        try
        {
            lReponse = JsonUtility.FromJson<ReponseAssistantFactCheckingQuestion>(dialogAvecAssistantOpenAI.outMessageReponse);
            // Reading a member throws if the parsed reply is null, which routes that case to the
            // catch and its default reply.
            _ = lReponse.url;
        }
        catch (Exception)
        {
            lReponse = new ReponseAssistantFactCheckingQuestion();
        }

        // Exact string comparison on both fields; any difference takes the correction path.
        if (lReponse.question != lQuestionSimplifieInitiale.question || lReponse.bonneReponse != lQuestionSimplifieInitiale.bonneReponse)
        {
            // The correction is applied only when OK is pressed. It writes the first question
            // block and every selected answer, opens the source link, then reloads the editor.
            dialog.Open("La question a été modifiée car fausse.", delegate {
                localQuestion.question[0].texte = lReponse.question;
                for (int i = 0; i < localQuestion.reponses.Count; i++)
                {
                    if (localQuestion.reponses[i].selectionne)
                    {
                        localQuestion.reponses[i].texte = lReponse.bonneReponse;
                    }
                }

                Application.OpenURL(lReponse.url);
                SceneControllerLauncher.loadByName("PCA_CreationQuestion");

            }, "OK");
        }
        else
        {
            // When the text matches, nothing is changed; the button only opens the source link.
            dialog.Open("La question est correct.", delegate {
                Application.OpenURL(lReponse.url);

            }, "Ouvrir le lien");
        }
        if (popupChargement != null)
        {
            popupChargement.ClosePanel();
        }
    }

    IEnumerator factCheckingAnecdote()
    {
        if (popupChargement != null)
        {
            popupChargement.Open();
        }
        yield return null;

        // Lancer les envois par l'API
        if (dialogAvecAssistantOpenAI == null)
        {
            dialogAvecAssistantOpenAI = gameObject.AddComponent<AssistantApiOpenAI>();
        }

        // Only the first anecdote block is sent, so astuce must not be empty.
        string lLocalTestRequete = JsonUtility.ToJson(new RequeteAssistantFactCheckingTexte(localQuestion.astuce[0].texte));

        yield return StartCoroutine(dialogAvecAssistantOpenAI.lancerRequeteAssistant(lLocalTestRequete, "YOUR_ASSISTANT_ID_FACT_CHECKING_ANECDOTE", false));

        ReponseAssistantFactCheckingTexte lReponse;
        try
        {
            lReponse = JsonUtility.FromJson<ReponseAssistantFactCheckingTexte>(dialogAvecAssistantOpenAI.outMessageReponse);
            // Forces a null reply into the catch, where it stays null and leads to the error
            // dialog below.
            _ = lReponse.url;
        }
        catch (Exception)
        {
            lReponse = null;
        }

        if (lReponse != null)
        {

            // Exact text comparison; the new text is written only if the user confirms with OK.
            if (lReponse.texte != localQuestion.astuce[0].texte)
            {
                dialog.Open("L'anecdote a été modifiée car fausse.", delegate {
                    localQuestion.astuce[0].texte = lReponse.texte;


                    Application.OpenURL(lReponse.url);
                    SceneControllerLauncher.loadByName("PCA_CreationQuestion");
                }, "OK");
            }
            else
            {
                dialog.Open("La anecdote est correct.", delegate {
                    Application.OpenURL(lReponse.url);

                }, "Ouvrir le lien");
            }
        }
        else
        {
            dialog.Open("Erreur réponse open AI", delegate {
            });
        }

        if (popupChargement != null)
        {
            popupChargement.ClosePanel();
        }
    }
}
