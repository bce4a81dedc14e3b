/*
 * Finds spelling mistakes in the question being built and walks the user through fixing them one
 * at a time. A spelling run sends the text of each field and of each image or video caption to an
 * assistant component. It compares each reply with the original text word by word and turns every
 * differing stretch into a pending error. Pending errors are held in a static list and the
 * creation scene is reloaded. After the reload, Start shows the first pending error. The user then
 * either applies it, which replaces the text in the field or caption, or skips it. Both choices
 * drop that error and reload the scene, which brings up the next one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Networking;

public class PCA_CorrecteurOrthographique : MonoBehaviour
{
    [SerializeField] public GameObject boutonCorrectionOrthographique;
    [SerializeField] public GameObject ensembleVisibleCorrection;
    [SerializeField] public TMP_Text affichageTexteErreur;
    [SerializeField] public PCA_CreationQuestion scriptCreationQuestion;
    [SerializeField] public DialogueModaleLauncher dialog;
    [SerializeField] public PopupChargement popupChargement;

    private AssistantApiOpenAI assistantApiOpenAI;

    private QuestionEnLigne localQuestionActuelle;

    /// <summary>
    /// Set by correctionTexteSpecifique when a reply gives an empty corrected text. It is reset at
    /// the start of each run and read only after a whole group of blocks has been processed.
    /// </summary>
    private bool erreurCorrectionFaute=false;

    private AjouterCaseBDDretourObjet scriptModifElementBibli;

    /// <summary>
    /// Number of consecutive equal words needed before the original and corrected texts are treated
    /// as back in step after a difference.
    /// </summary>
    private const int nbrMotMinPourValiderErreur = 5;

    /// <summary>
    /// Static, so the pending errors outlive this component through each reload of the creation
    /// scene. Each error's code holds the field group in its units digit (0 question, 1 answers, 2
    /// hints, 3 anecdote). A further 10 is added for an image caption and 20 for a video caption.
    /// Only element 0 is ever shown, applied or removed.
    /// </summary>
    private static List<ErreurOrthographeQuestion> listErreurQuestionActuelle = new List<ErreurOrthographeQuestion>();

    // Start is called before the first frame update
    void Start()
    {
        // The correction panel stays hidden unless there is a pending error to show.
        ensembleVisibleCorrection.SetActive(false);
        if (boutonCorrectionOrthographique!=null)
        {
            // Only moderation mode or team members may use the checker. For anyone else the button
            // is hidden and pending errors are never displayed.
            if(InfoGeneral.enModeration || AccesAppli.membreEquipePelradex())
            {
                if (listErreurQuestionActuelle.Count > 0)
                {
                    afficherErreur(listErreurQuestionActuelle[0]);
                }
            }
            else
            {
                boutonCorrectionOrthographique.SetActive(false);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Builds the prompt for one pending error. It names where the error is from its code, then
    /// shows both snippets with the differing words coloured: red in the old text, green in the
    /// new.
    /// </summary>
    private void afficherErreur(ErreurOrthographeQuestion inErreur)
    {
        ensembleVisibleCorrection.SetActive(true);

        affichageTexteErreur.text = "Erreur ";
        // The tens part of the code picks the kind of text. For example, 21 is a video caption in
        // the answers and 12 is an image caption in the hints.
        if (inErreur.listBlocConcerne > 20)
        {
            affichageTexteErreur.text += "legende video ";
        }
        else if (inErreur.listBlocConcerne > 10)
        {
            affichageTexteErreur.text += "legende image ";
        }
        else
        {
            affichageTexteErreur.text += "texte ";
        }
        switch (inErreur.listBlocConcerne % 10)
        {
            case 0:
                // When a usage type is selected, the field's own label is shown instead of the
                // generic name.
                if (InfoPCA.typeUsageSelectionne != null)
                {
                    affichageTexteErreur.text += " dans " + InfoPCA.typeUsageSelectionne.blocQuestion.nomChamp + " :\n";
                }
                else
                {
                    affichageTexteErreur.text += " dans question :\n";
                }
                break;
            case 1:
                if (InfoPCA.typeUsageSelectionne != null)
                {
					affichageTexteErreur.text += " dans " + InfoPCA.typeUsageSelectionne.blocReponse.nomChamp + " :\n";
				}
                else
                {
                    affichageTexteErreur.text += " dans réponses :\n";
                }
                break;
            case 2:
                if (InfoPCA.typeUsageSelectionne != null)
                {
                    affichageTexteErreur.text += " dans " + InfoPCA.typeUsageSelectionne.blocIndice.nomChamp + " :\n";
                }
                else
                {
                    affichageTexteErreur.text += " dans indice :\n";
                }    
                break;
            case 3:
                if (InfoPCA.typeUsageSelectionne != null)
                {
                    affichageTexteErreur.text += " dans " + InfoPCA.typeUsageSelectionne.blocAstuce.nomChamp + " :\n";
                }
                else
                {
                    affichageTexteErreur.text += " dans anecdote :\n";
                }
                break;
        }

        List<string> localListMauvaislMot = FonctionTexte.decomposerTexteEnListMots(inErreur.mauvaiseTexte);
        List<string> localListBonMot = FonctionTexte.decomposerTexteEnListMots(inErreur.bonTexte);

        //recup d ebut de difference
        int localPointeurPremiereDifference = 0;
        // Finds the first word index where the two snippets differ. If they never differ within
        // the shorter length, it stays at 0.
        for (int i = 0; i < localListMauvaislMot.Count && i < localListBonMot.Count; i++)
        {
            if (localListMauvaislMot[i] != localListBonMot[i])
            {
                localPointeurPremiereDifference = i;
                break;
            }
        }

        //recup de fin de difference
        int localPointeurDerniereDifferenceDepuisFin = 1;
        // Counts back from the end of both lists to the first unequal pair. i is the distance from
        // the end, so i = 1 compares the two last words. If no pair differs, it stays at 1.
        for (int i = 1; i < localListMauvaislMot.Count && i < localListBonMot.Count; i++)
        {
            if (localListMauvaislMot[localListMauvaislMot.Count-i] != localListBonMot[localListBonMot.Count-i])
            {
                localPointeurDerniereDifferenceDepuisFin = i;
                break;
            }
        }

        //construction texte mauvais
        string localTexteMauvaisAvecCouleur = "";
        for (int i=0;i< localListMauvaislMot.Count; i++)
        {
            // The colour tag opens at the first difference and closes after the word at Count
            // minus the end distance. Both tags are added only when the start does not pass that
            // end, so they always come as a pair. For example, with "a b c" against "a x c", the
            // first difference is 1 and the end distance is 2. With Count 3, the range is word 1
            // to word 1, so only "b" is coloured.
            if (i == localPointeurPremiereDifference && localPointeurPremiereDifference <= localListMauvaislMot.Count - localPointeurDerniereDifferenceDepuisFin)
            {
                localTexteMauvaisAvecCouleur += "<color=#ff0000><b>";
            }
            localTexteMauvaisAvecCouleur += localListMauvaislMot[i];
            if(i != localListMauvaislMot.Count - 1)
            {
                localTexteMauvaisAvecCouleur += " " ;
            }
            // The closing tag is added after the separating space, so that space falls inside the
            // coloured range.
            if (i == localListMauvaislMot.Count-localPointeurDerniereDifferenceDepuisFin && localPointeurPremiereDifference <= localListMauvaislMot.Count - localPointeurDerniereDifferenceDepuisFin)
            {
                localTexteMauvaisAvecCouleur += "</b></color>";
            }
        }
        //construction texte bon
        string localTexteBonAvecCouleur = "";
        for (int i = 0; i < localListBonMot.Count; i++)
        {
            if (i == localPointeurPremiereDifference && localPointeurPremiereDifference <= localListBonMot.Count - localPointeurDerniereDifferenceDepuisFin)
            {
                localTexteBonAvecCouleur += "<color=#00ff00><b>";
            }
            localTexteBonAvecCouleur += localListBonMot[i];
            if (i != localListBonMot.Count - 1)
            {
                localTexteBonAvecCouleur += " ";
            }
            if (i == localListBonMot.Count-localPointeurDerniereDifferenceDepuisFin && localPointeurPremiereDifference <= localListBonMot.Count - localPointeurDerniereDifferenceDepuisFin)
            {
                localTexteBonAvecCouleur += "</b></color>";
            }
        }

        affichageTexteErreur.text +="Remplacer le texte : \""+ localTexteMauvaisAvecCouleur + "\"";

        affichageTexteErreur.text += " par le texte : \"" + localTexteBonAvecCouleur + "\" ?";
    }

    /// <summary>
    /// Calls recupModifChampPrincipaux on the creation script before reading
    /// InfoPCA.questionEnCreation. The read is therefore done after that call.
    /// </summary>
    private void recupQuestionActuelle()
    {
        scriptCreationQuestion.recupModifChampPrincipaux();
        localQuestionActuelle = InfoPCA.questionEnCreation;
    }

    /// <summary>
    /// Skips the current error without changing anything. The list must not be empty here, because
    /// RemoveAt(0) is called unconditionally. The scene reload then shows the next error.
    /// </summary>
    public void clicIgnorerProbleme()
    {
        recupQuestionActuelle();
        listErreurQuestionActuelle.RemoveAt(0);
        SceneControllerLauncher.loadByName("PCA_CreationQuestion");
    }

    public void clicCorrigeProbleme()
    {
        StartCoroutine(traitementCorrectionProbleme());

    }

    /// <summary>
    /// Applies the first pending error, removes it and reloads the scene.
    /// </summary>
    private IEnumerator traitementCorrectionProbleme()
    {
        popupChargement.Open();
        // Waits one frame after opening the loading popup, so it can be drawn before the work
        // starts.
        yield return null;
        recupQuestionActuelle();

        List<DataBlock> localListDataBLockConcerne = new List<DataBlock>();
        // The units digit of the code selects which list of blocks to search.
        switch (listErreurQuestionActuelle[0].listBlocConcerne % 10)
        {
            case 0:
                localListDataBLockConcerne = localQuestionActuelle.question;
                break;
            case 1:
                localListDataBLockConcerne = localQuestionActuelle.reponses;
                break;
            case 2:
                localListDataBLockConcerne = localQuestionActuelle.indices;
                break;
            case 3:
                localListDataBLockConcerne = localQuestionActuelle.astuce;
                break;
        }

        // Applies the fix to the first block in the list that contains the exact wrong snippet,
        // then stops. Replace changes every occurrence of the snippet within that one text or
        // caption.
        for (int i=0;i< localListDataBLockConcerne.Count; i++)
        {
            if (listErreurQuestionActuelle[0].listBlocConcerne > 20)
            {
                // A block with no linked video is skipped when the error is in a video caption.
                if(localListDataBLockConcerne[i].idDonneeVideo == -1)
                {
                    continue;
                }
                DonneeVideo localDonneeVideoActuelle = DonneeVideo.recupDonneeVideoPrecharge(localListDataBLockConcerne[i].idDonneeVideo);
                if (localDonneeVideoActuelle.legende.Contains(listErreurQuestionActuelle[0].mauvaiseTexte))
                {
                    localDonneeVideoActuelle.legende = localDonneeVideoActuelle.legende.Replace(listErreurQuestionActuelle[0].mauvaiseTexte, listErreurQuestionActuelle[0].bonTexte);
                    // The updated video record is serialised to JSON and written back to the video
                    // library. A new writer component is added for each write, and the coroutine
                    // waits for the write before going on.
                    scriptModifElementBibli = gameObject.AddComponent<AjouterCaseBDDretourObjet>();
                    yield return StartCoroutine(scriptModifElementBibli.ecrireDansBDD("bibliotheque_video", localDonneeVideoActuelle.ID, JsonUtility.ToJson(localDonneeVideoActuelle), localDonneeVideoActuelle.listExtrait.Count, true,true, localDonneeVideoActuelle.type, 0));
                    break;
                }
            }
            else if (listErreurQuestionActuelle[0].listBlocConcerne > 10)
            {
                if (localListDataBLockConcerne[i].idDonneeImage == -1)
                {
                    continue;
                }
                DonneeImage localDonneeImageActuelle = DonneeImage.recupDonneeImagePrecharge(localListDataBLockConcerne[i].idDonneeImage);
                if (localDonneeImageActuelle.legende.Contains(listErreurQuestionActuelle[0].mauvaiseTexte))
                {
                    localDonneeImageActuelle.legende = localDonneeImageActuelle.legende.Replace(listErreurQuestionActuelle[0].mauvaiseTexte, listErreurQuestionActuelle[0].bonTexte);
                    scriptModifElementBibli = gameObject.AddComponent<AjouterCaseBDDretourObjet>();
                    // Image captions are written to the image library in the same way, with zero
                    // for the count and type arguments.
                    yield return StartCoroutine(scriptModifElementBibli.ecrireDansBDD("bibliotheque_image", localDonneeImageActuelle.ID, JsonUtility.ToJson(localDonneeImageActuelle), 0, true,true, 0, 0));
                    break;
                }
            }
            else
            {
                if (localListDataBLockConcerne[i].texte.Contains(listErreurQuestionActuelle[0].mauvaiseTexte))
                {
                    // A question text is changed only in the question data held in memory. No
                    // library write is made for it.
                    localListDataBLockConcerne[i].texte= localListDataBLockConcerne[i].texte.Replace(listErreurQuestionActuelle[0].mauvaiseTexte, listErreurQuestionActuelle[0].bonTexte);
                    break;
                }
            }
        }
        listErreurQuestionActuelle.RemoveAt(0);
        SceneControllerLauncher.loadByName("PCA_CreationQuestion");
    }

    public void clicLancerCorrecteurOrthographique()
    {
        recupQuestionActuelle ();
        StartCoroutine(demandeCorrectionOrthographique());
    }

    /// <summary>
    /// Runs the assistant over the question, answers, hints and anecdote, in that order. A group is
    /// skipped when its usage block has imposed text. The flag is checked after each group. On
    /// failure a dialog is shown whose OK button closes the popup, and the run stops without
    /// reloading the scene.
    /// </summary>
    private IEnumerator demandeCorrectionOrthographique()
    {
        popupChargement.Open();
        erreurCorrectionFaute = false;
        if(assistantApiOpenAI==null)
        {
            // The assistant component is created on the first run and reused after that.
            assistantApiOpenAI = gameObject.AddComponent<AssistantApiOpenAI>();
        }

        List<TexteSansFauteOrthographe> localListTexteSansFaute = new List<TexteSansFauteOrthographe> ();

        yield return StartCoroutine(correctionFauteDansListeDataBlock(localQuestionActuelle.question, InfoPCA.typeUsageSelectionne.blocQuestion, 0));
        if (erreurCorrectionFaute)
        {
            dialog.Open("Erreur correction question", ()=> { popupChargement.ClosePanel(); }, "OK");
            yield break;
        }
        yield return StartCoroutine(correctionFauteDansListeDataBlock(localQuestionActuelle.reponses, InfoPCA.typeUsageSelectionne.blocReponse, 1));
        if (erreurCorrectionFaute)
        {
            dialog.Open("Erreur correction repoonse", () => { popupChargement.ClosePanel(); }, "OK");
            yield break;
        }
        yield return StartCoroutine(correctionFauteDansListeDataBlock(localQuestionActuelle.indices, InfoPCA.typeUsageSelectionne.blocIndice, 2));
        if (erreurCorrectionFaute)
        {
            dialog.Open("Erreur correction indice", () => { popupChargement.ClosePanel(); }, "OK");
            yield break;
        }
        yield return StartCoroutine(correctionFauteDansListeDataBlock(localQuestionActuelle.astuce, InfoPCA.typeUsageSelectionne.blocAstuce, 3));
        if (erreurCorrectionFaute)
        {
            dialog.Open("Erreur correction anecdote", () => { popupChargement.ClosePanel(); }, "OK");
            yield break;
        }

        // All groups have been checked, so the reload lets Start show the first error found, if
        // any.
        SceneControllerLauncher.loadByName("PCA_CreationQuestion");
        popupChargement.ClosePanel();

    }

    /// <summary>
    /// Processes the blocks of one group one after another, waiting for each request to finish.
    /// Lists that are null or empty are ignored, as are null entries and groups whose usage block
    /// has imposed text.
    /// </summary>
    private IEnumerator correctionFauteDansListeDataBlock(List<DataBlock> inListDataBlock, BlocUsage inBlocUsage, int inTypeBlock)
    {
        if(inListDataBlock != null && inListDataBlock.Count > 0 && !inBlocUsage.textImpose)
        {
            for (int i=0; i<inListDataBlock.Count; i++)
            {
                if (inListDataBlock[i] != null)
                {
                    yield return StartCoroutine(correctionFauteDansDataBlock(inListDataBlock[i], inTypeBlock));
                }
            }
        }
    }

    /// <summary>
    /// Always checks the block's own text first. After that it checks at most one caption. A video
    /// caption is checked only when the extract pointer is below the extract count. Otherwise an
    /// image caption is checked. The yield break makes a block with both a video and an image have
    /// only its video checked.
    /// </summary>
    private IEnumerator correctionFauteDansDataBlock(DataBlock inDataBlock, int inTypeBlock)
    {
        yield return StartCoroutine(correctionTexteSpecifique(inDataBlock.texte,inTypeBlock));
        if (inDataBlock.idDonneeVideo != -1)
        {
            DonneeVideo localDonneeVideoActuelle = DonneeVideo.recupDonneeVideoPrecharge(inDataBlock.idDonneeVideo);
            if (localDonneeVideoActuelle != null && inDataBlock.pointeurExtraitVideo< localDonneeVideoActuelle.listExtrait.Count)
            {
                yield return StartCoroutine(correctionTexteSpecifique(localDonneeVideoActuelle.legende, inTypeBlock + 20));
                yield break;
            }
        }
        if (inDataBlock.idDonneeImage != -1)
        {
            DonneeImage localDonneeImageActuelle = DonneeImage.recupDonneeImagePrecharge(inDataBlock.idDonneeImage);
            if (localDonneeImageActuelle != null)
            {
                yield return StartCoroutine(correctionTexteSpecifique(localDonneeImageActuelle.legende, inTypeBlock + 10));
                yield break;
            }
        }
    }

    private IEnumerator correctionTexteSpecifique(string inTexte, int inTypeBlock )
    {
        // Sends the text to the assistant and waits. The reply is read from outMessageReponse
        // after the coroutine ends.
        yield return StartCoroutine(assistantApiOpenAI.lancerRequeteAssistant(inTexte, "asst_YOUR_ASSISTANT_ID", false));
        TexteSansFauteOrthographe localTexteSansFauteOrthographe = new TexteSansFauteOrthographe();
        try
        {
            // If the reply cannot be parsed as JSON, it is treated as a fresh, unfilled result.
            localTexteSansFauteOrthographe = JsonUtility.FromJson<TexteSansFauteOrthographe>(assistantApiOpenAI.outMessageReponse);
        }
        catch (System.Exception)
        {
            localTexteSansFauteOrthographe = new TexteSansFauteOrthographe();
        }
        // Any corrected text other than the empty string is compared with the original. An empty
        // one sets the failure flag, but the remaining blocks of the current group are still
        // processed.
        if (localTexteSansFauteOrthographe.texteCorrige!="")
        {
            FonctionDebug.Log("Lance correction de " + inTexte);
            recupErreurDansListeDataBlock(inTexte, localTexteSansFauteOrthographe.texteCorrige, inTypeBlock);
        }
        else
        {
            erreurCorrectionFaute = true;
            yield break;
        }
    }

    /// <summary>
    /// Compares the original and corrected texts word by word and adds one pending error for each
    /// stretch where they differ. Equal texts add nothing.
    /// </summary>
    private void recupErreurDansListeDataBlock(string inTextePossiblementAvecErreur, string inTexteSansErreur, int inTypeListDataBlock)
    {
        if(inTextePossiblementAvecErreur != inTexteSansErreur)
        {
            FonctionDebug.Log("Erreur detecte dans "+ inTypeListDataBlock.ToString());

            List<string> localListMotAvecErreur = FonctionTexte.decomposerTexteEnListMots(inTextePossiblementAvecErreur);
            List<string> localListPhraseSansErreur = FonctionTexte.decomposerTexteEnListMots(inTexteSansErreur);

            int localPointeurDebutTexteActuellement = 0;
            int localPointeurTexteBonActuellement = 0;

            // Both pointers advance together while the words match. At a mismatch, the code
            // searches for the point where the texts line up again.
            while((localPointeurDebutTexteActuellement < localListMotAvecErreur.Count && localPointeurTexteBonActuellement < localListPhraseSansErreur.Count))
            {
                if (localListMotAvecErreur[localPointeurDebutTexteActuellement] != localListPhraseSansErreur[localPointeurTexteBonActuellement])
                {
                    FonctionDebug.Log("Difference sur mot "+ localListMotAvecErreur[localPointeurDebutTexteActuellement]);
                    int localIndexdebutErreurDansActuel = localPointeurDebutTexteActuellement;
                    int localIndexdebutErreurDansCorriger = localPointeurTexteBonActuellement;

                    int localPointeurFinErreurActuel = localListMotAvecErreur.Count -1;
                    int localPointeurFinErreurCorrige = localListPhraseSansErreur.Count -1;

                    // The search looks for the first position in the original where five
                    // consecutive words equal five words somewhere in the corrected text. Start
                    // positions on each side must lie below Count minus 5. If no such run is
                    // found, both ends stay at the last word, so the error covers the rest of the
                    // text.
                    for (int indexActuel = localPointeurDebutTexteActuellement; indexActuel < localListMotAvecErreur.Count - nbrMotMinPourValiderErreur; indexActuel++)
                    {
                        bool localBloqueur = false;
                        for (int indexBon = localPointeurTexteBonActuellement; indexBon < localListPhraseSansErreur.Count- nbrMotMinPourValiderErreur; indexBon++)
                        {
                            localBloqueur = true;
                            for (int l=0;l< nbrMotMinPourValiderErreur; l++)
                            {
                                if(localListMotAvecErreur[indexActuel+l] != localListPhraseSansErreur[indexBon+l])
                                {
                                    localBloqueur = false;
                                    break;
                                }
                            }
                            if (localBloqueur)
                            {
                                localPointeurFinErreurActuel = indexActuel;
                                localPointeurFinErreurCorrige = indexBon;
                                break;
                            }
                        }
                        if (localBloqueur)
                        {
                            break;
                        }
                    }
                    ErreurOrthographeQuestion localErreurOrthographeQuestion = new ErreurOrthographeQuestion();
                    localErreurOrthographeQuestion.listBlocConcerne = inTypeListDataBlock;
                    string localTexteErreurTmp = "";
                    // Each snippet starts three words before the mismatch, clamped at 0. It runs
                    // up to two words past the resync point, that is, through the first three
                    // words of the matching run. Words are joined by single spaces. For example,
                    // take 10 words with word 2 misspelled. The resync is at word 3, so the
                    // snippet is words 0 to 5 of each text.
                    int localPointeurMinDebut = localIndexdebutErreurDansActuel-3;
                    if(localPointeurMinDebut<0)
                    {
                        localPointeurMinDebut = 0;
                    }
                    for (int i=localPointeurMinDebut; i < localPointeurFinErreurActuel+3 && i < localListMotAvecErreur.Count; i++)
                    {
                        localTexteErreurTmp += localListMotAvecErreur[i];
                        if(!(i+1 >= localPointeurFinErreurActuel + 3) && !(i + 1 >= localListMotAvecErreur.Count))
                        {
                            localTexteErreurTmp += " ";
                        }
                    }
                    localErreurOrthographeQuestion.mauvaiseTexte = localTexteErreurTmp;
                    string localTexteBonTmp = "";
                    int localPointeurMinCorrige = localIndexdebutErreurDansCorriger - 3;
                    if (localPointeurMinCorrige < 0)
                    {
                        localPointeurMinCorrige = 0;
                    }
                    for (int i = localPointeurMinCorrige; i < localPointeurFinErreurCorrige+3 && i < localListPhraseSansErreur.Count; i++)
                    {
                        localTexteBonTmp += localListPhraseSansErreur[i];
                        if (!(i + 1 >= localPointeurFinErreurCorrige + 3) && !(i + 1 >= localListPhraseSansErreur.Count))
                        {
                            localTexteBonTmp += " ";
                        }
                    }
                    localErreurOrthographeQuestion.bonTexte = localTexteBonTmp;

                    // The error is only queued here. It is shown after the scene reload and
                    // applied by traitementCorrectionProbleme, which looks for the exact wrong
                    // snippet.
                    listErreurQuestionActuelle.Add(localErreurOrthographeQuestion);
                    FonctionDebug.Log("Erreur ajoutee a la liste : remplacer \"" + localTexteErreurTmp + "\" par \"" + localTexteBonTmp + "\"");


                    // The scan resumes right after the three matching words already taken into the
                    // snippet. These are known to be equal because the run has five. When no
                    // resync was found, this moves both pointers past the end and the loop stops.
                    localPointeurDebutTexteActuellement = localPointeurFinErreurActuel + 3;
                    localPointeurTexteBonActuellement = localPointeurFinErreurCorrige + 3;


                }
                else
                {
                    localPointeurDebutTexteActuellement++;
                    localPointeurTexteBonActuellement++;
                }
            }
        }
    }
}
