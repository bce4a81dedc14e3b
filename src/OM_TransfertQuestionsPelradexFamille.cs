/*
 * Copies quiz questions and their attached media from the main Pelradex data into the Pelradex
 * Famille database by posting forms to server scripts. Button handlers start coroutines. Each
 * coroutine first runs chargementDesDonneesPrerequis, which caches the family tables and the full
 * source question list in fields. It then compares each source question with its cached family
 * copy and pushes only the new or changed ones. A question's transfer uploads image, sound and
 * video files, plus their library records, before writing the question record. Every upload step
 * reports failure through the shared erreurUploadFile flag, which the caller checks right after
 * each step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

/// <summary>
/// Runs as a Unity component: the public fields are set in the inspector, and the upload coroutines
/// are started on this MonoBehaviour.
/// </summary>
public class OM_TransfertQuestionsPelradexFamille : MonoBehaviour
{

    /// <summary>
    /// Text field read by clicTransfertUneQuestion as the numeric ID of a single question to
    /// transfer.
    /// </summary>
    public InputField ifEntreeIdQuestion = null;
    public PopupChargement popupChargement= null;
    public DialogueModaleLauncher dialog= null;

    /// <summary>
    /// Cache of the family database contents, loaded once when empty and appended after each
    /// successful upload. Comparisons against these lists decide whether an item is uploaded again.
    /// </summary>
    private List<QuestionEnLigne> listQuestionDejaDansPelradexFamille = new List<QuestionEnLigne>();
    private List<DonneeImage> listDonneeImageDejaDansPelradexFamille = new List<DonneeImage>();
    private List<DonneeSon> listDonneeSonDejaDansPelradexFamille = new List<DonneeSon>();
    private List<DonneeVideo> listDonneeVideoDejaDansPelradexFamille = new List<DonneeVideo>();

    /// <summary>
    /// IDs of questions whose transfer failed during the current run. Each click handler clears it,
    /// and the bulk transfer logs it at the end.
    /// </summary>
    private List<int> listQuestionEchecTransfert = new List<int>();

    /// <summary>
    /// Shared between the coroutine that picks a question and transferDeLaQuestionAtransferer,
    /// which reads both fields. They must be set before that coroutine starts and stay unchanged
    /// until it ends.
    /// </summary>
    private QuestionEnLigne questionAtransferer;
    private QuestionEnLigne questionAremplacerDansPelradexFamille;

    /// <summary>
    /// Set to false at the start of each network step and set to true on failure. A later step
    /// resets it, so callers must read it immediately after each yield.
    /// </summary>
    private bool erreurUploadFile;
    private FonctionServeur fonctionServeur;

    private const int ID_TYPE_USAGE_TRANSFERE = 1; // VOIR BDD TYPE USAGE QUESTION TO VIEW WHICH INDEX

    private bool stopSurErreur= false;
    private LectureBDD lectureTableBDD;

    /// <summary>
    /// Adds the helper components to this GameObject, so the same FonctionServeur and LectureBDD
    /// instances serve every later request.
    /// </summary>
    private void Awake()
    {
        fonctionServeur = gameObject.AddComponent<FonctionServeur>();
        lectureTableBDD = gameObject.AddComponent<LectureBDD>();
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    

    /// <summary>
    /// Removes questions from the family table that no longer meet the transfer rules. It resets
    /// the per-run state before starting.
    /// </summary>
    public void clicNettoyageBDDquestion()
    {
        stopSurErreur = false;
        listQuestionEchecTransfert.Clear();
        StartCoroutine(nettoyageDeToutesLesQuestions());
    }
    /// <summary>
    /// Walks the cached family questions and looks up each ID in the full source list. A family
    /// question is deleted when its source still exists but now fails
    /// estCeQueQuestionMeriteTransfert. Family questions with no source match are left alone. Each
    /// deletion waits for the server reply before the loop moves on.
    /// </summary>
    IEnumerator nettoyageDeToutesLesQuestions()
    {
        yield return StartCoroutine(chargementDesDonneesPrerequis());

        for (int q = 0; q < listQuestionDejaDansPelradexFamille.Count; q++)
        {
            QuestionEnLigne tempQuestionDansPelradex = QuestionEnLigne.recupQuestionDansListVsID(listQuestionDejaDansPelradexFamille[q].ID, QuestionEnLigne.listToutesLesQuestionsBDD);
            if (tempQuestionDansPelradex != null && !estCeQueQuestionMeriteTransfert(tempQuestionDansPelradex))
            {
                yield return StartCoroutine(
                   suppressionElementBDD(tempQuestionDansPelradex.ID, "questions_qcm"));

                FonctionDebug.Log("Suppression question : " + JsonUtility.ToJson(tempQuestionDansPelradex));
                
            }
        }


    }
    

    /// <summary>
    /// Decides whether a question qualifies. It needs at least one answer, and no answer may carry
    /// an image, a sound or a video ID other than -1. Its first usage type must be QUIZ, SPACIAL or
    /// PERSO. When all that holds, the result is estModererPublic(). For example, a QUIZ question
    /// with two text answers returns its moderation status, while the same question with one image
    /// answer returns false.
    /// </summary>
    bool estCeQueQuestionMeriteTransfert(QuestionEnLigne inQuestion)
    {
        if (inQuestion == null)
            return false;
        if (inQuestion.reponses == null || inQuestion.reponses.Count == 0)
            return false;

        // les reponses avec image son ou video ne doivent pas etre transferés
        for (int r = 0; r < inQuestion.reponses.Count; r++)
        {
            if (inQuestion.reponses[r].imageDispo() || inQuestion.reponses[r].sonDispo()
                || inQuestion.reponses[r].idDonneeVideo != -1)
                return false;

        }

        // Only the first entry of listTypeUsage is tested. Further usage types do not count.
        if (inQuestion != null && inQuestion.listTypeUsage != null && inQuestion.listTypeUsage.Count > 0)
        {
            if (inQuestion.listTypeUsage[0] == (int)InfoTypeUsageQuestion.QUIZ ||
                inQuestion.listTypeUsage[0] == (int)InfoTypeUsageQuestion.SPACIAL ||
                inQuestion.listTypeUsage[0] == (int)InfoTypeUsageQuestion.PERSO) // VOIR BDD TYPE USAGE QUESTION
            {
                return inQuestion.estModererPublic();
            }
        }

        return false;
    }

    
    /// <summary>
    /// Entry point for the bulk transfer of every qualifying question.
    /// </summary>
    public void clicTransfererToutesLesQuestionsQCM()
    {
        stopSurErreur = false;
        listQuestionEchecTransfert.Clear();
        StartCoroutine(transferToutesLesQuestionsQCM());
    }

    /// <summary>
    /// After loading prerequisites, the loop runs only if no dialog popup is showing. Prerequisite
    /// failures open an error dialog, so this check skips the transfer when loading failed.
    /// Questions are processed one at a time because each transfer shares the same fields and error
    /// flag.
    /// </summary>
    IEnumerator transferToutesLesQuestionsQCM()
    {
        yield return StartCoroutine(chargementDesDonneesPrerequis());
        if(!dialog.popUp.activeSelf)
        {
            for (int q = 0; q < QuestionEnLigne.listToutesLesQuestionsBDD.Count; q++)
            {
                QuestionEnLigne tempQuestion = QuestionEnLigne.listToutesLesQuestionsBDD[q];
                // seulement les questions things like  QUIZ SPACIAL PERSO
                // pas d'image, son ni de video

                if (estCeQueQuestionMeriteTransfert(tempQuestion))
                {
                    yield return StartCoroutine(transfertObjetQuestionSiPasDejaFait(tempQuestion));
                            
                }

            }

            FonctionDebug.Log("Erreur sur les questions suivantes : " + JsonUtility.ToJson(listQuestionEchecTransfert));
        }
        
    }
    /// <summary>
    /// Bulk-mode variant with no confirmation dialog. It transfers when the question is missing
    /// from the family cache, or when differenceQuestion reports a change.
    /// </summary>
    IEnumerator transfertObjetQuestionSiPasDejaFait(QuestionEnLigne inQuestion)
    {
        questionAtransferer = inQuestion;
        questionAremplacerDansPelradexFamille = QuestionEnLigne.recupQuestionDansListVsID(inQuestion.ID, listQuestionDejaDansPelradexFamille);
        // A blank QuestionEnLigne stands in for a missing family copy. The ID -1 check below is
        // how absence is recognised, and it also gives the transfer empty lists to compare
        // against.
        if (questionAremplacerDansPelradexFamille == null)
            questionAremplacerDansPelradexFamille = new QuestionEnLigne();

        if (questionAremplacerDansPelradexFamille.ID == -1 || QuestionEnLigne.differenceQuestion(questionAtransferer, questionAremplacerDansPelradexFamille))
        {
            yield return StartCoroutine(transferDeLaQuestionAtransferer());
        }
    }
    
    /// <summary>
    /// Transfers the single question whose ID was typed. If the text cannot be parsed, the
    /// exception is logged and idEntree stays -1, so nothing starts. Typing -1 likewise does
    /// nothing.
    /// </summary>
    public void clicTransfertUneQuestion()
    {
        int idEntree = -1;
        stopSurErreur = true;
        listQuestionEchecTransfert.Clear();

        try
        {
            idEntree = int.Parse(ifEntreeIdQuestion.text);
            FonctionDebug.Log("Question à transferer : " + idEntree);
        }
        catch (System.Exception e)
        {
            FonctionDebug.Log(e.ToString());
            idEntree = -1;
        }


        if (idEntree != -1)
        {
            popupChargement.Open();
            StartCoroutine(demandeTransferUneQuestion(idEntree));
        }

    }

    /// <summary>
    /// Interactive variant: instead of transferring directly, it asks the user to confirm through
    /// dialog buttons. The transfer coroutine runs only from the Ajouter or Modifier callback. An
    /// identical question just gets an information dialog.
    /// </summary>
    IEnumerator demandeTransferUneQuestion(int inIdQuestion)
    {
        yield return StartCoroutine(chargementDesDonneesPrerequis());
        
        
        questionAtransferer = QuestionEnLigne.recupQuestionDansListVsID(inIdQuestion, QuestionEnLigne.listToutesLesQuestionsBDD);
        questionAremplacerDansPelradexFamille = QuestionEnLigne.recupQuestionDansListVsID(inIdQuestion, listQuestionDejaDansPelradexFamille);
        if (questionAremplacerDansPelradexFamille == null)
            questionAremplacerDansPelradexFamille = new QuestionEnLigne();

        if (questionAremplacerDansPelradexFamille.ID== -1)
        {
            dialog.Open("Cette question n'est pas enore dans la BDD de pelradex famille. Voulez vous l'ajouter ?",
                   () => {StartCoroutine(transferDeLaQuestionAtransferer()); }, "Ajouter",
                    () => {  }, "Annuler");
        }
        else
        {
            if (QuestionEnLigne.differenceQuestion(questionAtransferer, questionAremplacerDansPelradexFamille))
            {
                dialog.Open("La question est déjà dans Pelradex Famille mais a été modifiée.",
                   () => { StartCoroutine(transferDeLaQuestionAtransferer()); }, "Modifier",
                    () => { }, "Annuler");
            }
            else
            {
                dialog.Open("La question est dans Pelradex Famille et elle est indentique.",
                   () => {}); 
                yield break;
            }
                
            
        }

    }

    
    /// <summary>
    /// Transfers media in a fixed order (question, astuce, reponses, indices), then the question
    /// record itself. If any media step fails, the ID is recorded and the coroutine stops. In that
    /// case the question record is not written.
    /// </summary>
    IEnumerator transferDeLaQuestionAtransferer()
    {
        popupChargement.Open("Chargement donnee question...");
        erreurUploadFile = false;
        yield return StartCoroutine(transferPJdeListeDeDataBlock(questionAtransferer.question, questionAremplacerDansPelradexFamille.question));
        if (erreurUploadFile)
        {
            listQuestionEchecTransfert.Add(questionAtransferer.ID);
            FonctionDebug.Log("ERREUR question " + questionAtransferer.ID);

            popupChargement.ClosePanel();
            yield break;
        }

        popupChargement.Open("Chargement donnee astuce...");
        yield return StartCoroutine(transferPJdeListeDeDataBlock(questionAtransferer.astuce, questionAremplacerDansPelradexFamille.astuce));
        if (erreurUploadFile)
        {
            listQuestionEchecTransfert.Add(questionAtransferer.ID);
            FonctionDebug.Log("ERREUR question " + questionAtransferer.ID);

            popupChargement.ClosePanel();
            yield break;
        }

        popupChargement.Open("Chargement donnee reponses...");
        yield return StartCoroutine(transferPJdeListeDeDataBlock(questionAtransferer.reponses, questionAremplacerDansPelradexFamille.reponses));
        if (erreurUploadFile)
        {
            listQuestionEchecTransfert.Add(questionAtransferer.ID);
            FonctionDebug.Log("ERREUR question " + questionAtransferer.ID);

            popupChargement.ClosePanel();
            yield break;
        }

        popupChargement.Open("Chargement donnee indices...");
        yield return StartCoroutine(transferPJdeListeDeDataBlock(questionAtransferer.indices, questionAremplacerDansPelradexFamille.indices));
        if (erreurUploadFile)
        {
            listQuestionEchecTransfert.Add(questionAtransferer.ID);
            FonctionDebug.Log("ERREUR question " + questionAtransferer.ID);

            popupChargement.ClosePanel();
            yield break;
        }

        // on enregistre en BDD (ajout modif) la question dans la bdd Pelradex Famille

        QuestionEnLigne localQuestionPourPelradexFamille = fonctionGeneral.Clone(questionAtransferer);
        localQuestionPourPelradexFamille.mettreTousLesSonsEnMP3();


        yield return StartCoroutine(ajoutModifObjetJSONwivyFamille( JsonUtility.ToJson(localQuestionPourPelradexFamille), "questions_qcm"));
        if (erreurUploadFile)
        {
            listQuestionEchecTransfert.Add(questionAtransferer.ID);
            FonctionDebug.Log("ERREUR question " + questionAtransferer.ID);

            popupChargement.ClosePanel();
            dialog.Open("Erreur upload de la question dans la BDD",
                   () => { });

            yield break;
        }

        // Adding the sent copy to the cache lets later comparisons in the same session treat this
        // question as up to date.
        listQuestionDejaDansPelradexFamille.Add(localQuestionPourPelradexFamille);

        popupChargement.ClosePanel();
        dialog.Open("Enregistrement question OK",
                   () => { });
        
    }

    



    // DataBlock
    IEnumerator transferPJdeListeDeDataBlock(List<DataBlock> inListDataBlockAtransferer, List<DataBlock> inListDataBlockDejaExistant)
    {
        // IMAGE
        if (inListDataBlockAtransferer != null && inListDataBlockAtransferer.Count > 0)
        {
            // For each block, at most one image path runs (library image first, then a direct
            // file), and likewise for sound. A video is handled independently. The first failing
            // upload ends the whole list.
            for (int b = 0; b < inListDataBlockAtransferer.Count; b++)
            {
                // image
                if (inListDataBlockAtransferer[b].idDonneeImage != -1)
                {
                    // Library media are delegated to helpers that upload both the file and its
                    // library record. Those helpers show their own error dialog, so this branch
                    // only stops.
                    yield return StartCoroutine(uploadDonneeBibliothequeImage(inListDataBlockAtransferer[b].idDonneeImage));

                    if(erreurUploadFile)
                        yield break;

                }
               else if(inListDataBlockAtransferer[b].cheminImage!="")
                {
                    // Direct image files are sent from the low-resolution variant when it exists
                    // on the server. The destination keeps the original cheminImage name either
                    // way.
                    string adresseImageLocal = InfoGeneral.adresseServer 
                        + "upload/Image/Question/"+inListDataBlockAtransferer[b].cheminImage;

                    string adresseImageLocalLowDef = adresseImageLocal;

                    // A path already containing the small-image extension is used as is. Otherwise
                    // the low-resolution name is derived from the full path.
                    if (!adresseImageLocalLowDef.Contains(OptimisationImage.extensionImagePetite))
                    {

                        adresseImageLocalLowDef = OptimisationImage.
                            recupNomImageAvecExtension(adresseImageLocal, OptimisationImage.extensionImagePetite);
                    }



                    if (FonctionServeur.fichierExist(adresseImageLocalLowDef))
                    {
                        yield return StartCoroutine( uploadFileToPelradexFamille(
                            adresseImageLocalLowDef,
                            "../launcher/ImageQuestion/" + inListDataBlockAtransferer[b].cheminImage));
                    }
                    else
                    {
                        yield return StartCoroutine( uploadFileToPelradexFamille(
                            adresseImageLocal,
                            "../launcher/ImageQuestion/" + inListDataBlockAtransferer[b].cheminImage));
                    }
                    



                    if(erreurUploadFile)
                    {
                        dialog.Open("Erreur upload image direct datablock",()=> { });
                        yield break;
                    }


                }
                if (inListDataBlockAtransferer[b].idDonneeSon != -1)
                {
                    yield return StartCoroutine(uploadDonneeBibliothequeSon( inListDataBlockAtransferer[b].idDonneeSon));

                    if (erreurUploadFile)
                    {
                        dialog.Open("Erreur upload son dans bibliotheque" ,()=> { });
                        yield break;

                    }

                }
                else if (inListDataBlockAtransferer[b].cheminSon != "")
                {
                    string nomSon = "";
                    string lienSonSurServeur = "";

                    // si ogg alors le transformer en mp3
                    if (inListDataBlockAtransferer[b].cheminSon.Contains(".ogg")
                        || inListDataBlockAtransferer[b].cheminSon.Contains(".OGG")
                        || inListDataBlockAtransferer[b].cheminSon.Contains(".Ogg"))
                    {
                        nomSon = inListDataBlockAtransferer[b].cheminSon
                            .Replace(".ogg", ".mp3")
                            .Replace(".OGG", ".mp3")
                            .Replace(".Ogg", ".mp3");

                        lienSonSurServeur = InfoGeneral.adresseServer + "upload/Sons/QuestionMPEG/" + nomSon;

                    }
                    else
                    {
                        nomSon = inListDataBlockAtransferer[b].cheminSon;

                        lienSonSurServeur = InfoGeneral.adresseServer + "upload/Sons/" +inListDataBlockAtransferer[b].cheminSon;


                    }


                    yield return StartCoroutine(uploadFileToPelradexFamille(
                        lienSonSurServeur,
                        "../launcher/SonsQuestion/" + nomSon));


                    if (erreurUploadFile)
                    {
                        dialog.Open("Erreur upload son direct sur datablock",()=> { });
                        yield break;
                    }


                }
                // Video
                if (inListDataBlockAtransferer[b].idDonneeVideo != -1)
                {
                    yield return StartCoroutine(uploadDonneeBibliothequeVideo(inListDataBlockAtransferer[b].idDonneeVideo));


                    if (erreurUploadFile)
                    { 
                        dialog.Open("Erreur upload video dans bibliotheque",()=> { });
                            yield break;
                    }
                   
                }
                
            }
        }
    }
    private bool dataBlockExistDansListeVsIndex(List<DataBlock> inListDataBlockDejaExistant, int inB)
    {
        return (inListDataBlockDejaExistant != null 
            && inListDataBlockDejaExistant.Count > inB
            && inListDataBlockDejaExistant[inB] != null);
    }
    /// <summary>
    /// Asks the family server script to fetch a file from the given source URL and store it at the
    /// given relative path. Success is decided in envoiDemandeTransfertFichier.
    /// </summary>
    IEnumerator uploadFileToPelradexFamille(string inUrlFileSurPelradex, string inUrlFileSurPelradexFamille)
    {
        erreurUploadFile = false;
        WWWForm form = new WWWForm();
        form.AddField("urlFichierSurPelradex", inUrlFileSurPelradex);
        form.AddField("urlFichierSurPelradexFamille", inUrlFileSurPelradexFamille);

         FonctionDebug.Log("Utilisation de " + InfoPelradexFamille.adressePelradexFamille
            + InfoPelradexFamille.scriptTransfertFichierBDD + "\n" + inUrlFileSurPelradex + "\nDans " + inUrlFileSurPelradexFamille);

        using (UnityWebRequest www = UnityWebRequest.Post(InfoPelradexFamille.adressePelradexFamille +
                InfoPelradexFamille.scriptTransfertFichierBDD,
             form))
        {
            yield return www.SendWebRequest();

            yield return StartCoroutine(envoiDemandeTransfertFichier(www));

        }
    }
    /// <summary>
    /// Sets erreurUploadFile when the request failed, returned no text, or returned anything other
    /// than exactly "OK". It is also used for record writes, where the same "OK" reply is required.
    /// </summary>
    IEnumerator envoiDemandeTransfertFichier(UnityWebRequest w)
    {

        // Yielding an already completed request resumes on the next frame; the result is read only
        // after SendWebRequest has finished.
        yield return w;

        if (w.result != UnityWebRequest.Result.Success)
        {
            erreurUploadFile = true;
            Debug.Log("ERREUR PHP: " + w.error);
        }

        else if (w.downloadHandler.text == null)
        {
            erreurUploadFile = true;
            Debug.Log("ERREUR PHP: pas de retour");
        }

        else if (w.downloadHandler.text != "OK")
        {
            erreurUploadFile = true;
            Debug.Log(w.downloadHandler.text);
        }
        
    }



    /// <summary>
    /// Inserts or updates one JSON-serialised object in the named family table. The form carries
    /// the object with the server and database connection fields, and the reply is checked for
    /// "OK".
    /// </summary>
    IEnumerator ajoutModifObjetJSONwivyFamille(string inObjetJSON, string inNomTable)
    {
        erreurUploadFile = false;
        WWWForm form = new WWWForm();
        form.AddField("OBJET_UNITY", inObjetJSON);
        form.AddField("nomServeur", "bdd-contenus.example");
        form.AddField("nomUtilisateur", "<DB_USER>");
        form.AddField("motDePasse", "<DB_PASSWORD>");
        form.AddField("nomBdd", "<DB_NAME>");
        form.AddField("nomTable", inNomTable);
         FonctionDebug.Log("Utilisation de " + InfoPelradexFamille.adressePelradexFamille +
            InfoPelradexFamille.scriptEnregistrementObjetUnityBDD + " sur bdd-contenus.example");

        using (UnityWebRequest www = UnityWebRequest.Post(InfoPelradexFamille.adressePelradexFamille +
            InfoPelradexFamille.scriptEnregistrementObjetUnityBDD, form))
        {
            yield return www.SendWebRequest();

            yield return StartCoroutine(envoiDemandeTransfertFichier(www));

        }

    }

    // SUPPRESSION
    IEnumerator suppressionElementBDD(int inIdElementASupprimer, string inNomTable)
    {
        erreurUploadFile = false;
        WWWForm form = new WWWForm();
        form.AddField("IDaSupprimer", inIdElementASupprimer.ToString());
        form.AddField("nomServeur", "bdd-contenus.example");
        form.AddField("nomUtilisateur", "<DB_USER>");
        form.AddField("motDePasse", "<DB_PASSWORD>");
        form.AddField("nomBdd", "<DB_NAME>");
        form.AddField("nomTable", inNomTable);
        FonctionDebug.Log("Utilisation de " + InfoPelradexFamille.adressePelradexFamille +
            InfoPelradexFamille.scriptSupprimerElementBDD + " sur " + inNomTable);

        using (UnityWebRequest www = UnityWebRequest.Post(InfoPelradexFamille.adressePelradexFamille +
            InfoPelradexFamille.scriptSupprimerElementBDD, form))
        {
            yield return www.SendWebRequest();

            yield return StartCoroutine(apresSuppresssionElementBDD(www, inIdElementASupprimer));

        }

    }

    /// <summary>
    /// The delete script is expected to echo the deleted ID. For example, deleting 42 must return
    /// "42". Any other reply is logged as an error.
    /// </summary>
    IEnumerator apresSuppresssionElementBDD(UnityWebRequest w, int inID)
    {

        yield return w;

        if (w.result != UnityWebRequest.Result.Success)
        {
            Debug.Log("ERREUR PHP suppression element : " + w.error);
        }

        else if (w.downloadHandler.text == null)
        {
            Debug.Log("ERREUR PHP suppression element : pas de retour");
        }

        else if (w.downloadHandler.text != inID.ToString())
        {
            Debug.Log("ERREUR PHP suppression element : "+ w.downloadHandler.text);
        }

    }

    // FIN SUPPRESSION

    IEnumerator uploadDonneeBibliothequeImage(int inIdDonneeImage)
    {
        DonneeImage donneePelradex = DonneeImage.recupDonneeImagePrecharge(inIdDonneeImage);
        DonneeImage donneeFamille = DonneeImage.recupDonneeImageDansList(inIdDonneeImage, listDonneeImageDejaDansPelradexFamille);

        if (donneeFamille == null || DonneeImage.differenceEntre2DonneePourExportModeFamille(donneePelradex, donneeFamille))
        {
            string lienFichierImageSurPelradex = InfoGeneral.adresseServer + "upload/Image/BibliothequeImage/" + donneePelradex.nomServeur;

            string lienPelradexLowDef = lienFichierImageSurPelradex;

            if (!lienPelradexLowDef.Contains(OptimisationImage.extensionImagePetite))
            {
                lienPelradexLowDef = OptimisationImage.recupNomImageAvecExtension(lienPelradexLowDef, OptimisationImage.extensionImagePetite);

            }

            // The low-resolution file is preferred when present, but it is stored under the
            // original nomServeur, so the record still matches the stored file name.
            if (FonctionServeur.fichierExist(lienPelradexLowDef))
            {
                yield return StartCoroutine(
                    uploadFileToPelradexFamille(lienPelradexLowDef,
                    "../launcher/ImageBibliotheque/" + donneePelradex.nomServeur));
            }
            else
            {
                yield return StartCoroutine(
                    uploadFileToPelradexFamille(lienFichierImageSurPelradex,
                    "../launcher/ImageBibliotheque/" + donneePelradex.nomServeur));
            }


            if (erreurUploadFile)
            {
                dialog.Open("Erreur upload de l'image de la bibliotheque",()=> { });
                yield break;
            }


            yield return StartCoroutine(ajoutModifObjetJSONwivyFamille(JsonUtility.ToJson(donneePelradex), "bibliotheque_image"));


            if (erreurUploadFile)
            {
                dialog.Open("Erreur upload donnee dans la bibliotheque image",()=> { });
                yield break;
            }

            listDonneeImageDejaDansPelradexFamille.Add(donneePelradex);

        }
    }

    /// <summary>
    /// Same flow as the image helper, applied to library sounds. It relies on an .mp3 copy of .ogg
    /// sounds existing in the MPEG folder.
    /// </summary>
    IEnumerator uploadDonneeBibliothequeSon(int inIdDonneeSon)
    {
        DonneeSon donneePelradex = DonneeSon.recupDonneeSonPrecharge(inIdDonneeSon);
        DonneeSon donneeFamille = DonneeSon.recupDonneeDansList(inIdDonneeSon, listDonneeSonDejaDansPelradexFamille);

        if (donneeFamille == null || DonneeSon.differenceEntre2DonneePourExportModeFamille(donneePelradex, donneeFamille))
        {
            string fichierSon = "";
            string lienSonSurPelradex = "";

            // si ogg alors le transformer en mp3
            if (donneePelradex.nomServeur.Contains(".ogg") || donneePelradex.nomServeur.Contains(".OGG") || donneePelradex.nomServeur.Contains(".Ogg"))
            {
                fichierSon = donneePelradex.nomServeur
                    .Replace(".ogg", ".mp3")
                    .Replace(".OGG", ".mp3")
                    .Replace(".Ogg", ".mp3");

                lienSonSurPelradex = InfoGeneral.adresseServer + "upload/Sons/BibliothequeSonMPEG/" + fichierSon;

            }
            else
            {
                fichierSon = donneePelradex.nomServeur;

                lienSonSurPelradex = InfoGeneral.adresseServer + "upload/Sons/BibliothequeSon/" + donneePelradex.nomServeur;


            }


            yield return StartCoroutine(
                uploadFileToPelradexFamille(lienSonSurPelradex,
                "../launcher/SonsBibliotheque/" + fichierSon));


            if (erreurUploadFile)
            {
                dialog.Open("Erreur upload du son de la bibliotheque", ()=> { });
                yield break;
            }

            // The record is written from a clone whose nomServeur is the uploaded name. This makes
            // the family row point to the .mp3 file while the preloaded source object keeps its
            // .ogg name.
            DonneeSon donneePelradexFamille = fonctionGeneral.Clone(donneePelradex);
            donneePelradexFamille.nomServeur = fichierSon;

            yield return StartCoroutine(ajoutModifObjetJSONwivyFamille(JsonUtility.ToJson(donneePelradexFamille), "bibliotheque_son"));


            if (erreurUploadFile)
            {
                dialog.Open("Erreur upload donnee dans la bibliotheque son",()=> { });
                yield break;
            }

            listDonneeSonDejaDansPelradexFamille.Add(donneePelradexFamille);
        }

    }

    /// <summary>
    /// Uploads a library video: first its thumbnail, then the video file, then its record. Only the
    /// first extract in listExtrait is used. The thumbnail comes from the image library when
    /// idBibliImage is set, otherwise from the preview file.
    /// </summary>
    IEnumerator uploadDonneeBibliothequeVideo(int inIdDonneeVideo)
    {
        DonneeVideo donneePelradex = DonneeVideo.recupDonneeVideoPrecharge(inIdDonneeVideo);
        DonneeVideo donneeFamille = DonneeVideo.recupDonneeDansList(inIdDonneeVideo, listDonneeVideoDejaDansPelradexFamille);

        if (
            donneeFamille == null 
            || DonneeVideo.differenceEntre2DonneePourExportModeFamille(donneePelradex, donneeFamille))
        {
            // si video dans limage est dans la bibliotheque image
            // alors il faut enregistrer cette image dans bibliotheque image

            if (donneePelradex.listExtrait[0].idBibliImage != -1)
            {
                // Going through the image helper also registers the thumbnail in the family image
                // library and its cache.
                yield return StartCoroutine(uploadDonneeBibliothequeImage(donneePelradex.listExtrait[0].idBibliImage));

            }
            else if (donneePelradex.listExtrait[0].lienServeurApercu != "")
            {
                yield return StartCoroutine(
                    uploadFileToPelradexFamille(InfoGeneral.adresseServer +
                    "upload/Video/ImagePreview/" + donneePelradex.listExtrait[0].lienServeurApercu,
                    "../launcher/VideosBibliotheque/" + donneePelradex.listExtrait[0].lienServeurApercu));

            }
            if (erreurUploadFile)
            {
                dialog.Open("Erreur upload miniature donnée vidéo bibliotheque",()=> { });
                yield break;
            }


                yield return StartCoroutine(
                    uploadFileToPelradexFamille(InfoGeneral.adresseServer + "upload/Video/BibliothequeVideo/" + donneePelradex.listExtrait[0].lienServeurVideo,
                    "../launcher/VideosBibliotheque/" + donneePelradex.listExtrait[0].lienServeurVideo));


            if (erreurUploadFile)
            {
                dialog.Open("Erreur upload du vidéo de la bibliotheque",()=> { });
                yield break;
            }



            // The record is sent unchanged, so it points to file names that match the uploaded
            // thumbnail and video paths.
            yield return StartCoroutine(ajoutModifObjetJSONwivyFamille(JsonUtility.ToJson(donneePelradex), "bibliotheque_video"));


            if (erreurUploadFile)
            {
                dialog.Open("Erreur upload donnee dans la bibliotheque vidéo",()=> { });
                yield break;
            }

            listDonneeVideoDejaDansPelradexFamille.Add(donneePelradex);


        }

    }
    
    /// <summary>
    /// Fills each family cache only when it is empty, so the first run reads the server and later
    /// clicks reuse the lists. An empty result is treated as failure: an error dialog opens, the
    /// popup closes and loading stops. Callers still resume after this coroutine ends.
    /// </summary>
    IEnumerator chargementDesDonneesPrerequis()
    {
        // Waiting one frame first lets the popup opened by the click handler appear before loading
        // starts.
        yield return null;

        // la liste des questions de la BDD pelradex famille
        popupChargement.Open("Chargement des questions Pelradex Famille");
        if (listQuestionDejaDansPelradexFamille.Count == 0)
        {


            // The single lectureTableBDD component is reused for each table. Its JSON result is
            // read right after each read completes, before the next read replaces it.
            yield return StartCoroutine(
            lectureTableBDD.lancerLecture("questions_qcm",
                    InfoPelradexFamille.adressePelradexFamille + InfoPelradexFamille.scriptLectureTableBDD,
                    "bdd-contenus.example", "<DB_USER>", "<DB_PASSWORD>", "<DB_NAME>"));

            print(lectureTableBDD.recupTableauJson()[0]);
            // on met les Q dans le classe en local

            listQuestionDejaDansPelradexFamille = FonctionGeneral.recupListObjetApartirJson<QuestionEnLigne>(lectureTableBDD.recupTableauJson());

            if (listQuestionDejaDansPelradexFamille.Count == 0)
            {
                dialog.Open("Impossible de recuperer les questions dans Pelradex famille...", () => { });
                popupChargement.ClosePanel();
                yield break;
            }
            FonctionDebug.Log("Nombre questions famille chargées : " + listQuestionDejaDansPelradexFamille.Count);

        }
        // liste des bibliotheques

        // images
        popupChargement.Open("Chargement des donnees images bibliotheque Pelradex Famille");
        if (listDonneeImageDejaDansPelradexFamille.Count == 0)
        {


            yield return StartCoroutine(
            lectureTableBDD.lancerLecture("bibliotheque_image",
                    InfoPelradexFamille.adressePelradexFamille + InfoPelradexFamille.scriptLectureTableBDD
                    , "bdd-contenus.example", "<DB_USER>", "<DB_PASSWORD>", "<DB_NAME>"));

            listDonneeImageDejaDansPelradexFamille = FonctionGeneral.recupListObjetApartirJson<DonneeImage>(
            lectureTableBDD.recupTableauJson());

            if (listDonneeImageDejaDansPelradexFamille.Count == 0)
            {
                dialog.Open("Impossible de recuperer les images dans la bibliotheque Pelradex famille...", () => { });
                popupChargement.ClosePanel();
                yield break;
            }
        }

        // videos
        popupChargement.Open("Chargement des donnees videos bibliotheque Pelradex Famille");
        if (listDonneeVideoDejaDansPelradexFamille.Count == 0)
        {


            yield return StartCoroutine(
            lectureTableBDD.lancerLecture("bibliotheque_video",
                    InfoPelradexFamille.adressePelradexFamille + InfoPelradexFamille.scriptLectureTableBDD,
                    "bdd-contenus.example", "<DB_USER>", "<DB_PASSWORD>", "<DB_NAME>"));

            listDonneeVideoDejaDansPelradexFamille = FonctionGeneral.recupListObjetApartirJson<DonneeVideo>(
            lectureTableBDD.recupTableauJson());

            if (listDonneeVideoDejaDansPelradexFamille.Count == 0)
            {
                dialog.Open("Impossible de recuperer les videos dans la bibliotheque Pelradex famille...",()=> { });
                popupChargement.ClosePanel();
                yield break;
            }
        }

        // la BDD des questions
        // juste le chargement en local
        if (QuestionEnLigne.listToutesLesQuestionsBDD.Count == 0)
        {

            popupChargement.Open("Chargement de toutes les questions Pelradex");

            LectureBDD tempLectureTableBDD = gameObject.AddComponent<LectureBDD>();
            yield return StartCoroutine(
            tempLectureTableBDD.lectureToutesQuestionsBDDpourModeration(null));

            if (QuestionEnLigne.listToutesLesQuestionsBDD.Count == 0)
            {
                dialog.Open("Impossible de recuperer les questions dans la BDD pelradex...",()=> { });
                popupChargement.ClosePanel();
                yield break;
            }
        }

        // The popup closes only on full success. Each failure branch above closes it itself before
        // stopping.
        popupChargement.ClosePanel();

    }

}
