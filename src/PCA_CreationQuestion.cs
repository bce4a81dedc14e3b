/*
 * Runs the question editor scene, where a question is built from four block editors (question,
 * answers, astuce, indices) around the shared object InfoPCA.questionEnCreation. Awake resets
 * static editor state. Start then launches the initialisation coroutine, which picks the usage
 * type, fills the editors and initialises the parameter script. Update polls static selections
 * left by the sound and video libraries and, for moderators, shows library and edition warnings.
 * Saving goes from clicCreerQuestion through the verification methods to creationQuestion and the
 * database sender. Changing the usage type saves the editors into questionEnCreation and reloads
 * the scene, so the two static fields carry state across that reload.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PCA_CreationQuestion : MonoBehaviour
{
    /// <summary>
    /// Shows "ID n" only in moderation, group-admin or admin mode; it is emptied otherwise.
    /// </summary>
    public Text idBDD;
    /// <summary>
    /// Hidden when the current sequence offers at most one usage type; its value is an index into
    /// InfoPCA.listTypeUsageSequenceEnCours, not a usage type ID.
    /// </summary>
    public Dropdown choixTypeUsage;
    /// <summary>
    /// Each of the four editors is initialised with one BlocUsage of the selected usage type plus
    /// its data blocks, and is read back with obtenirListDataBloc before any check or save.
    /// </summary>
    public PCA_EditerBloc editeurQuestion;
    public PCA_EditerBloc editeurReponses;
    public PCA_EditerBloc editeurIndices;
    public PCA_EditerBloc editeurAstuce;
    public PCA_ChoixParametreQuestion scriptChoixParametreQuestion;
    /// <summary>
    /// Set in initialisation to true only when the question is both moderated and public; it is
    /// false otherwise.
    /// </summary>
    static public bool questionBasePublicModeree = false; //on faut une variable static, sinon elle est détruite à  chaque rechargement de scene, alors q'il faut venir de A pour revenir à A

    /// <summary>
    /// Stays false until the initialisation coroutine has filled the editors. Until then Update and
    /// clicAutreTypeUsage do nothing, and adapterEditeurQuestion does not read the editors back.
    /// </summary>
    bool dejaInitialise = false;

    /// <summary>
    /// -1 means no choice has been stored yet, and initialisation then derives the index from the
    /// question's first usage type.
    /// </summary>
    static public int localTypeUsageSelectionne = -1; //obligé de faire en local, sinon quand on recharge la scene le bloc skin est perdu

    public DialogueModaleLauncher dialog;
    public PopupChargement popUpChargement;
    public VisualisationSon visuSon;
    public PCA_EnvoyerQuestionBDD scriptEnvoyerQuestionBDD;

    public GameObject tutoCreaQuestion;

    public MenuGeneral menuAppli;

    public Text affichageIdExtensionGraphique;

    public GameObject afficheurProblemeHorsLigne;
    public Text afficheurTextProbleme;

    /// <summary>
    /// Hidden in Awake and shown again only in moderation, for the conditions checked there.
    /// </summary>
    public GameObject boutonTransformerQuestionEnDonneeSon;

    /// <summary>
    /// Optional: adapterEditeurQuestion checks it for null before passing it the selected usage
    /// type.
    /// </summary>
    public PCA_ModifierQuestionAvecChatGPT scriptModificationAvecChatGPT;

    /// <summary>
    /// Added as a component on first need in telechargementSonEtChargementDansDonneeSon and reused
    /// after that.
    /// </summary>
    private RechercherSonPC telechargerSon;
    private bool enModeration = false;
    /// <summary>
    /// Clears static state left by a previous scene, such as the displayed graphic extension and
    /// the in-game edit flag, before any other step of this scene uses it.
    /// </summary>
    public void Awake()
    {
        ExtensionGraphiqueQuestion.extensionActuellementAffiche = null;
        ExtensionGraphiqueQuestion.extensionSurQuestionAvantModification = null;
        InfoPCA.editionInGameEnCours = false;
        boutonTransformerQuestionEnDonneeSon.SetActive(false);
        // Update indexes this list with the libraries' numDataBlocSurTotal, so it is emptied
        // before the editors of this scene load.
        PCA_EditerBlocData.listTotalBlocData.Clear();


        if (InfoGeneral.enModeration == true)
        {
            // The button appears when the animation being built has form 29, or when the
            // question's first usage ID is 19. The usage list is checked for null and emptiness
            // before it is indexed.
            if ((InfoPCA.animationEnCoursDeCreation != null && InfoPCA.animationEnCoursDeCreation.idFormulaire == 29) ||
                (InfoPCA.questionEnCreation.listTypeUsage != null && InfoPCA.questionEnCreation.listTypeUsage.Count > 0 && InfoPCA.questionEnCreation.listTypeUsage[0] == 19))
            {
                boutonTransformerQuestionEnDonneeSon.SetActive(true);
            }
        }


        // Empties the local sonModeration folder, so sounds downloaded for
        // telechargementSonEtChargementDansDonneeSon are fetched again after each scene load.
        saveOnDisk.supprimerDossier(InfoGeneral.repertoireLauncher + "/sonModeration", true);
    }

    // Use this for initialization
    void Start()
    {
        // The loading popup opened here is closed at the end of the initialisation coroutine.
        popUpChargement.Open();
        // An offline problem picked for editing in moderation has its description shown from the
        // start. Otherwise the panel stays hidden until Update finds a warning.
        if (InfoGeneral.enModeration == true && OM_AfficheurProblemeHorsLigne.problemeEnEdition != null)
        {
            afficheurProblemeHorsLigne.SetActive(true);
            afficheurTextProbleme.text = OM_AfficheurProblemeHorsLigne.problemeEnEdition.descriptionDuProbleme;
        }
        else
        {
            afficheurProblemeHorsLigne.SetActive(false);
        }

        StartCoroutine(initialisation());
    }



    /// <summary>
    /// Each frame this consumes at most one pending choice: a sound first, then a video, and only
    /// when neither is pending the moderator warnings. Every choice is consumed once by resetting
    /// its static fields to -1.
    /// </summary>
    private void Update()
    {
        if (dejaInitialise == true)
        {
            // A sound choice counts only when the sound, the excerpt and the target block index
            // are all set.
            if (BibliothequeSon.idSonChoisi != -1 && BibliothequeSon.idExtraitChoisi != -1 && BibliothequeSon.numDataBlocSurTotal != -1)
            {
                // An index past the end of the block list is dropped, but the selection is still
                // reset below so it is not retried every frame.
                if (BibliothequeSon.numDataBlocSurTotal < PCA_EditerBlocData.listTotalBlocData.Count)
                {
                    PCA_EditerBlocData.listTotalBlocData[BibliothequeSon.numDataBlocSurTotal].rechercheSonBloc.idDonneeSon = BibliothequeSon.idSonChoisi;
                    PCA_EditerBlocData.listTotalBlocData[BibliothequeSon.numDataBlocSurTotal].rechercheSonBloc.pointeurExtraitSon = BibliothequeSon.idExtraitChoisi;
                    PCA_EditerBlocData.listTotalBlocData[BibliothequeSon.numDataBlocSurTotal].rechercheSonBloc.changementLienSon("");
                }
                // Resetting these fields, stopping playback and hiding the library panels ends the
                // sound choice, whether or not it was applied.
                BibliothequeSon.idSonChoisi = -1;
                BibliothequeSon.idExtraitChoisi = -1;
                BibliothequeSon.numDataBlocSurTotal = -1;
                BibliothequeSon.musiqueAttenteAnimation = false;
                visuSon.bibliothequeSon.editeurSon.diffuseurSons.clicBoutonArret();
                visuSon.bibliothequeSon.editeurSon.ensembleEditionSon.SetActive(false);
                visuSon.bibliothequeSon.ensembleVisibe.SetActive(false);
                visuSon.ensembleVisu.SetActive(false);
            }
            else if (BV_BibliothequeVideo.idVideoChoisi != -1 && BV_BibliothequeVideo.numDataBlocSurTotal != -1)
            {
                if (BV_BibliothequeVideo.numDataBlocSurTotal < PCA_EditerBlocData.listTotalBlocData.Count)
                {
                    // The chosen video is attached to the block at the stored index, after the
                    // same bounds check as for sounds.
                    PCA_EditerBlocData.listTotalBlocData[BV_BibliothequeVideo.numDataBlocSurTotal].scriptAjouterVideo.ajouterVideoSurDataBlock(BV_BibliothequeVideo.idVideoChoisi);
                }
                BV_BibliothequeVideo.idVideoChoisi = -1;
                BV_BibliothequeVideo.numDataBlocSurTotal = -1;
            }
            else if (InfoGeneral.enModeration == true || AccesAppli.estModerateurPelradex())
            {
                // The warning text is recomputed each frame, so the panel appears as soon as a
                // problem exists. It is not hidden again here when the text becomes empty.
                if(OM_AfficheurProblemeHorsLigne.problemeEnEdition == null && recupProblemeWarningEdition() != "")
                {
                    afficheurProblemeHorsLigne.SetActive(true);
                    afficheurTextProbleme.text = recupProblemeWarningEdition();
                }
            }
        }
    }

    /// <summary>
    /// Each item of either part starts with "\n- ", so an empty result means there is nothing to
    /// report.
    /// </summary>
    string recupProblemeWarningEdition()
    {
        return recupProblemeBibliotheque() + recupWarningEdition();
    }

    /// <summary>
    /// Lists images and sounds in the four editors that are not taken from the library, for example
    /// "\n- question image hors bibli\n- reponse son hors bibli" when both apply. clicCreerQuestion
    /// uses a non-empty result to refuse creation.
    /// </summary>
    string recupProblemeBibliotheque()
    {
        string retour = "";

        // Outside a rework or a text moderation, a base question that already has such media
        // returns an empty string. Its existing media therefore never block creation or show a
        // warning.
        if (OM_RefonteQuestion.moderationTexteEnCours == false && OM_RefonteQuestion.refonteQuestionEnCours == false)
        {
            if (InfoPCA.questionBase.problemeImageSansBibliotheque() == true || InfoPCA.questionBase.problemeSonSansBibliotheque()==true)
            {
                return "";
            }
        }


        // Usage types 39 and 40 skip every media check and always return an empty string.
        if (InfoPCA.typeUsageSelectionne.ID != 39 && InfoPCA.typeUsageSelectionne.ID != 40)
        {
            List<DataBlock> localListDataBlock = editeurQuestion.obtenirListDataBloc();
            List<DataBlock> localListDataBlockReponse = editeurReponses.obtenirListDataBloc();
            List<DataBlock> localListDataBlockAstuce = editeurAstuce.obtenirListDataBloc();
            List<DataBlock> localListDataBlockIndice = editeurIndices.obtenirListDataBloc();

            // All four image checks run before the sound checks, so the text lists image problems
            // first.
            if (DataBlock.problemeImageListDataBlocSansBibliotheque(localListDataBlock) == true)
            {
                retour += "\n- question image hors bibli";
            }

            if (DataBlock.problemeImageListDataBlocSansBibliotheque(localListDataBlockReponse) == true)
            {
                retour += "\n- reponse image hors bibli";
            }

            if (DataBlock.problemeImageListDataBlocSansBibliotheque(localListDataBlockAstuce) == true)
            {
                retour += "\n- astuce image hors bibli";
            }

            if (DataBlock.problemeImageListDataBlocSansBibliotheque(localListDataBlockIndice) == true)
            {
                retour += "\n- indice image hors bibli";
            }

            if (DataBlock.problemeSonListDataBlocSansBibliotheque(localListDataBlock) == true)
            {
                retour += "\n- question son hors bibli";
            }

            if (DataBlock.problemeSonListDataBlocSansBibliotheque(localListDataBlockReponse) == true)
            {
                retour += "\n- reponse son hors bibli";
            }

            if (DataBlock.problemeSonListDataBlocSansBibliotheque(localListDataBlockAstuce) == true)
            {
                retour += "\n- astuce son hors bibli";
            }

            if (DataBlock.problemeSonListDataBlocSansBibliotheque(localListDataBlockIndice) == true)
            {
                retour += "\n- indice son hors bibli";
            }
        }

        return retour;

    }

    /// <summary>
    /// Gives soft warnings for usage types 1, 2 and 9 only. clicCreerQuestion lets the user force
    /// past them. For example, no clue and exactly three answers give "\n- Pas d'indice\n- 3
    /// réponses".
    /// </summary>
    string recupWarningEdition()
    {
        string retour = "";

        if (InfoPCA.typeUsageSelectionne.ID == 1 || InfoPCA.typeUsageSelectionne.ID == 2 || InfoPCA.typeUsageSelectionne.ID == 9)
        {
            List<DataBlock> localListDataBlock = editeurQuestion.obtenirListDataBloc();
            List<DataBlock> localListDataBlockReponse = editeurReponses.obtenirListDataBloc();
            List<DataBlock> localListDataBlockAstuce = editeurAstuce.obtenirListDataBloc();
            List<DataBlock> localListDataBlockIndice = editeurIndices.obtenirListDataBloc();

            // Only the first astuce block is checked. It counts as having no media when it has no
            // image, no sound and a video ID of -1.
            if (localListDataBlockAstuce[0].imageDispo() == false && localListDataBlockAstuce[0].sonDispo() == false && localListDataBlockAstuce[0].idDonneeVideo == -1)
            {
                retour += "\n- Aucun média sur l'anecdote";
            }

            if (localListDataBlockIndice.Count == 0)
            {
                retour += "\n- Pas d'indice";
            }

            // The warning fires for exactly three answers, not for other counts.
            if (localListDataBlockReponse.Count == 3)
            {
                retour += "\n- 3 réponses";
            }
        }






        return retour;
    }

    /// <summary>
    /// Runs as a coroutine so that frames can pass. Waiting one frame first lets the Start methods
    /// of the other scene objects run before the editors are set up.
    /// </summary>
    private IEnumerator initialisation()
    {
        yield return null;

        if(InfoPCA.questionEnCreation.a_ete_moderee == true && InfoPCA.questionEnCreation.est_publique == true)
        {
            questionBasePublicModeree = true;
        }
        else
        {
            questionBasePublicModeree = false;
        }

        // Logged only when the question has at least one block, because the log reads its first
        // text.
        if (InfoPCA.questionEnCreation.question != null && InfoPCA.questionEnCreation.question.Count > 0)
        {
            FonctionDebug.Log("Init avec question " + InfoPCA.questionEnCreation.ID.ToString() + " : " + InfoPCA.questionEnCreation.question[0].texte);
        }

        // The ID is shown in moderation, in group-admin mode or for app admins.
        if (InfoGeneral.enModeration == true || AG_AccueilAdminGroupement.adminGroupementEnCours == true || AccesAppli.estAdminPelradex())
        {
            idBDD.text = "ID " + InfoPCA.questionEnCreation.ID.ToString();
        }
        else
        {
            idBDD.text = "";
        }

        affichageIdExtensionGraphique.text = InfoPCA.questionEnCreation.ID_extensionGraphique.ToString();

        // With zero or one usage type in the sequence, the dropdown is hidden and its value is not
        // set here.
        if (InfoPCA.listTypeUsageSequenceEnCours.Count <= 1)
        {
            choixTypeUsage.gameObject.SetActive(false);

        }
        else
        {
            List<string> localListePourDropDown = new List<string>();
            for (int i = 0; i < InfoPCA.listTypeUsageSequenceEnCours.Count; i++)
            {
                localListePourDropDown.Add(InfoPCA.listTypeUsageSequenceEnCours[i].nom);
            }
            choixTypeUsage.ClearOptions();
            choixTypeUsage.AddOptions(localListePourDropDown);

            yield return null;
            // Without a stored index, index 0 is used when the question has no usage type or its
            // first type is the first of the sequence. Otherwise its position is searched: an ID
            // matching the third entry gives 2.
            if (localTypeUsageSelectionne == -1)
            {
                if (InfoPCA.questionEnCreation.listTypeUsage.Count == 0
                    || (InfoPCA.questionEnCreation.listTypeUsage.Count > 0 && InfoPCA.listTypeUsageSequenceEnCours.Count > 0 && InfoPCA.questionEnCreation.listTypeUsage[0] == InfoPCA.listTypeUsageSequenceEnCours[0].ID))
                {
                    localTypeUsageSelectionne = 0;
                    choixTypeUsage.value = 0;
                }
                else
                {
                    choixTypeUsage.value = findIndexTypeUsage(InfoPCA.questionEnCreation.listTypeUsage[0]);
                    localTypeUsageSelectionne = choixTypeUsage.value;
                }
            }
            else
            {
                // A stored index that no longer fits the rebuilt list, for example 3 with only two
                // options, falls back to 0.
                if (localTypeUsageSelectionne >= localListePourDropDown.Count)
                {
                    localTypeUsageSelectionne = 0;
                }
                choixTypeUsage.value = localTypeUsageSelectionne;
            }
        }

        // dejaInitialise is still false here, so the editors are filled from questionEnCreation
        // without being read back first.
        adapterEditeurQuestion();

        dejaInitialise = true;

        // The parameter script is initialised only after the editors hold their blocks.
        scriptChoixParametreQuestion.init(this);


        popUpChargement.ClosePanel();
    }

    /// <summary>
    /// Returns the first matching position, or 0 when no entry has the ID, so an unknown type
    /// silently selects the first one.
    /// </summary>
    int findIndexTypeUsage(int inIdTypeUsage)
    {
        for (int i = 0; i < InfoPCA.listTypeUsageSequenceEnCours.Count; i++)
        {
            if (InfoPCA.listTypeUsageSequenceEnCours[i].ID == inIdTypeUsage)
            {
                return i;
            }

        }
        return 0;
    }

    /// <summary>
    /// Picks the usage type in this order: the one chosen by the rework screen, then the dropdown's
    /// index in the sequence list, then the question's first usage ID looked up in the preloaded
    /// list. The editors are then rebuilt for that type's blocs.
    /// </summary>
    public void adapterEditeurQuestion()
    {
        if (OM_RefonteQuestion.refonteQuestionEnCours == true || OM_RefonteQuestion.moderationTexteEnCours == true)
        {
            InfoPCA.typeUsageSelectionne = OM_RefonteQuestion.typeUsageChoisi;
        }
        else if (InfoPCA.listTypeUsageSequenceEnCours.Count > 0)
        {
            InfoPCA.typeUsageSelectionne = InfoPCA.listTypeUsageSequenceEnCours[choixTypeUsage.value];
        }
        else
        {
            // This branch relies on questionEnCreation having at least one usage ID.
            InfoPCA.typeUsageSelectionne = TypeUsage.recupTypeUsageAvecId(InfoPCA.questionEnCreation.listTypeUsage[0], TypeUsage.listPrecharge);
        }

        if (scriptModificationAvecChatGPT != null)
        {
            scriptModificationAvecChatGPT.init(InfoPCA.typeUsageSelectionne);
        }

        // Once the scene is set up, the current editor contents are saved first, so text typed
        // before a re-adaptation is passed back into the rebuilt editors.
        if(dejaInitialise == true)
        {
            InfoPCA.questionEnCreation.question = editeurQuestion.obtenirListDataBloc();
            InfoPCA.questionEnCreation.reponses = editeurReponses.obtenirListDataBloc();
            InfoPCA.questionEnCreation.astuce = editeurAstuce.obtenirListDataBloc();
            InfoPCA.questionEnCreation.indices = editeurIndices.obtenirListDataBloc();
        }

        editeurQuestion.init(InfoPCA.typeUsageSelectionne.blocQuestion, InfoPCA.questionEnCreation.question);
        editeurReponses.init(InfoPCA.typeUsageSelectionne.blocReponse, InfoPCA.questionEnCreation.reponses);
        editeurAstuce.init(InfoPCA.typeUsageSelectionne.blocAstuce, InfoPCA.questionEnCreation.astuce);
        editeurIndices.init(InfoPCA.typeUsageSelectionne.blocIndice, InfoPCA.questionEnCreation.indices);
    }

    /// <summary>
    /// Stores the chosen index in the static field and saves the editor contents into
    /// questionEnCreation, then reloads this scene. The new usage type is applied by initialisation
    /// on the next load.
    /// </summary>
    public void clicAutreTypeUsage()
    {
        if (dejaInitialise == true)
        {

            localTypeUsageSelectionne = choixTypeUsage.value;
            InfoPCA.questionEnCreation.question = editeurQuestion.obtenirListDataBloc();
            InfoPCA.questionEnCreation.reponses = editeurReponses.obtenirListDataBloc();
            InfoPCA.questionEnCreation.astuce = editeurAstuce.obtenirListDataBloc();
            InfoPCA.questionEnCreation.indices = editeurIndices.obtenirListDataBloc();

            SceneControllerLauncher.loadByName("PCA_CreationQuestion");
        }
    }

    /// <summary>
    /// Forced calls, and users who are not team members, moderators or group admins, go straight to
    /// creationQuestion, which runs the full checks itself. All other users get the checks first,
    /// then either a blocking dialog, a dialog with Forcer, or the parameter step.
    /// </summary>
    public void clicCreerQuestion(bool inForcerCreation)
    {
        if (inForcerCreation == true || (AccesAppli.membreEquipePelradex() == false && InfoGeneral.enModeration == false && AG_AccueilAdminGroupement.adminGroupementEnCours == false))
        {
            // A rework is marked for moderation only when its text differs from questionBase or it
            // adds new library content. Otherwise it stays marked OK.
            if (OM_RefonteQuestion.refonteQuestionEnCours == true) //c'est une refonte
            {
                InfoPCA.questionEnCreation.statusCG = QuestionEnLigne.STATUS_CG_OK;
                if (QuestionEnLigne.differenceTexteQuestion(InfoPCA.questionBase, InfoPCA.questionEnCreation) == true || InfoPCA.questionEnCreation.estCeQueNouveauContenusBibliotheque() == true) //on vérifie qu'il y a bien une modification
                {
                    InfoPCA.questionEnCreation.statusCG = QuestionEnLigne.STATUS_CG_A_MODERER; //on passe directement à moderer
                }
            }
            else if (OM_RefonteQuestion.moderationTexteEnCours == true)
            {
                InfoPCA.questionEnCreation.statusCG = QuestionEnLigne.STATUS_CG_OK;
            }
            creationQuestion();
        }
        else
        {
            if (verifAvantParametreQuestion() == true)
            {

                if(recupProblemeBibliotheque() != "")
                {
                    // Library problems refuse creation outright, with only an OK button.
                    dialog.Open("Impossible de créer la question : \n" + recupProblemeBibliotheque(), () => { return; }, "OK");
                }
                else if(recupWarningEdition() != "")
                {
                    // "Forcer" continues to the parameter step despite the warnings, and
                    // "Modifier" just closes the dialog.
                    dialog.Open("Création de question déconseillée : " + recupWarningEdition(), () => { choixParametreQuestion(); }, "Forcer", () => { return; }, "Modifier");

                }
                else
                {
                    choixParametreQuestion();
                }
            }
        }
    }
    /// <summary>
    /// Wraps the parameter launch so it can be passed as a dialog callback.
    /// </summary>
    void choixParametreQuestion()
    {
        scriptChoixParametreQuestion.clicLancerParametrage();
    }

    /// <summary>
    /// Open only in moderation or to team members. It checks and fills the fields as for a save,
    /// resets the previous question, game and session data, then plays questionEnCreation directly.
    /// </summary>
    public void clicVisualisationQuestion()
    {
        if (InfoGeneral.enModeration == true || AccesAppli.membreEquipePelradex())
        {
            if (obtenirEtVerifierChampAvantEnregistrement())
            {
                ChargementEnJeu.resetDonneePrecedanteQuestion();
                ChargementEnJeu.resetDesDonneesJeux();
                ChargementEnJeu.resetDonneesPrecedantePartieOuSequence();
                FonctionDebug.Log("Lancement question : " + InfoPCA.questionEnCreation.ID.ToString());
                ChargementEnJeu.lancerQuestion(InfoPCA.questionEnCreation);
            }
            else
            {
                // The failed check has already opened its own dialog, so only the loading popup is
                // closed.
                popUpChargement.ClosePanel();
            }
        }
        else
        {
            dialog.Open("Pour le moment, cette fonctionalité n'est accessible que pour les membres de l'equipe Pelradex", () => { return; });
        }
    }

    /// <summary>
    /// Opens the saving popup and, in moderation for usage type 19, records the music duration. It
    /// stops with a retry dialog when offline, runs the full checks, then sends the question only
    /// in moderation or when it differs from questionBase.
    /// </summary>
    void creationQuestion()
    {
        popUpChargement.Open("Enregistrement de la question en cours...");


        if (InfoGeneral.enModeration == true && InfoPCA.typeUsageSelectionne.ID == 19)
        {
            // Unity object truthiness: the clip's length is used only when a clip is loaded in the
            // sound editor, and the visualiser's count is the fallback when that is not zero.
            if(visuSon.bibliothequeSon.editeurSon.diffuseurSons.audioSource.clip)
            {
                //si on a un clip dans la fenetre, on peut reprendre les temps
                InfoPCA.questionEnCreation.temps = visuSon.bibliothequeSon.editeurSon.diffuseurSons.recupNbSecondeMusique();
            }
            else if(visuSon.recupNbSecondeMusique() != 0)
            {
                InfoPCA.questionEnCreation.temps = visuSon.recupNbSecondeMusique();
            }
        }
        if (fonctionGeneral.CheckForInternetConnection() == false)
        {
            // "Réessayer" calls clicCreerQuestion(true), so the retry takes the forced path and
            // comes back here.
            dialog.Open("Vous êtes deconnecté. La question ne peut pas être enregistrée.", () => { clicCreerQuestion(true); } , "Réessayer", () => { return;}, "Annuler");

            popUpChargement.ClosePanel();
        }
        else
        {
            if (obtenirEtVerifierChampAvantEnregistrement())
            {
                if (InfoGeneral.enModeration == true || QuestionEnLigne.differenceQuestion(InfoPCA.questionBase, InfoPCA.questionEnCreation) == true)
                {
                    visuSon.nettoyageMemoire();
                    FonctionDebug.Log("Envoi de la question sur BDD");

                    // The popup is handed to the sending coroutine, which is left in charge of it.
                    StartCoroutine(scriptEnvoyerQuestionBDD.envoyerQuestionEtTheme(popUpChargement));
                }
                else
                {
                    popUpChargement.ClosePanel();

                    // With no change outside moderation, nothing is sent and the user may leave
                    // through the normal cancel path.
                    dialog.Open("Aucune modification apportée à la question. Retourner dans l'éditeur de jeu sans modifier la question?", () => { clicAnnulerCreationQuestion(); }, () => { return; });
                }
            }
            else
            {
                popUpChargement.ClosePanel();
            }
        }
    }

    /// <summary>
    /// Frees the sound visualiser's memory before the return coroutine picks the scene to go back
    /// to.
    /// </summary>
    public void clicAnnulerCreationQuestion()
    {
        visuSon.nettoyageMemoire();
        StartCoroutine(gestionRetour());
    }

    public void clicBesoinDaide()
    {
        tutoCreaQuestion.SetActive(true);
    }

    /// <summary>
    /// The first match decides where to return: a second scene is closed, a rework asks with three
    /// choices, and the moderation cases load their own screens. Otherwise the animation or
    /// playlist editor loads, depending on the animation's form.
    /// </summary>
    IEnumerator gestionRetour()
    {
        popUpChargement.Open("Chargement en cours...");
        // Waiting a frame lets the loading popup appear before the scene change starts.
        yield return null;

        if (SceneControllerLauncher.deuxiemeSceneActive)
        {
            SceneControllerLauncher.fermerDeuxiemeScene();
            InfoPCA.questionEnCreation = null;
        }

        else if (OM_RefonteQuestion.moderationTexteEnCours == true || OM_RefonteQuestion.refonteQuestionEnCours == true)
        {
            // In this branch questionEnCreation is kept. "Juste quitter" loads the rework screen
            // and "Annuler" only closes the popup.
            dialog.Open("Vous pouvez mettre cette question de coté si elle est trop chiante à refondre ?",
                       () => { StartCoroutine(enregistrementQuestionCommeTropChianteARefondre()); },
                       "Question chiante",
                       () => { SceneControllerLauncher.loadByName("OM_RefonteQuestion"); },
                       "Juste quitter",
                       () => { popUpChargement.ClosePanel(); },
                       "Annuler");
        }
        else if(InfoGeneral.enModeration == true && OM_AfficheurProblemeHorsLigne.problemeEnEdition != null)
        {
            InfoPCA.questionEnCreation = null;
            SceneControllerLauncher.loadByName("OM_StatAnimHL");
        }
        else if (InfoGeneral.enModeration == true && BibliothequeSon.creationPisteJukeBox == true)
        {
            InfoPCA.questionEnCreation = null;
            BibliothequeSon.creationPisteJukeBox = false;
            SceneControllerLauncher.loadByName("OM_BibliothequeSons");
        }
        else if (InfoGeneral.enModeration == true && InfoOM.moderationAnimation == false)
        {
            InfoPCA.questionEnCreation = null;
            SceneControllerLauncher.loadByName("OM_ChoixQuestion");
        }
        else
        {
            InfoPCA.questionEnCreation = null;
            // Relies on an animation being in creation, since its form number is read without a
            // null check.
            if (InfoPCA.animationEnCoursDeCreation.idFormulaire != 29)
            {
                SceneControllerLauncher.loadByName("PCA_CreationAnimation");
            }
            else
            {
                SceneControllerLauncher.loadByName("JB_CreationPlayList");
            }

        }
    }

    /// <summary>
    /// Marks the question with the CHIANTE status and then saves it through the normal
    /// creationQuestion path. It is a coroutine only so a dialog callback can start it with
    /// StartCoroutine, and it ends at once.
    /// </summary>
    IEnumerator enregistrementQuestionCommeTropChianteARefondre()
    {
        InfoPCA.questionEnCreation.statusCG = QuestionEnLigne.STATUS_CG_CHIANTE;
        creationQuestion();
        yield break;
    }

    /// <summary>
    /// Copies the four editors into questionEnCreation without any check and logs the chosen date.
    /// </summary>
    public void recupModifChampPrincipaux()
    {
        InfoPCA.questionEnCreation.question = editeurQuestion.obtenirListDataBloc();
        InfoPCA.questionEnCreation.reponses = editeurReponses.obtenirListDataBloc();
        InfoPCA.questionEnCreation.astuce = editeurAstuce.obtenirListDataBloc();
        InfoPCA.questionEnCreation.indices = editeurIndices.obtenirListDataBloc();

        FonctionDebug.Log("Date choisie : " + InfoPCA.questionEnCreation.date.recupDateTexte());
    }

    /// <summary>
    /// Copies the editors into questionEnCreation and stops at the first failed rule, so only one
    /// dialog is shown. The rules run in order: the four blocs against their BlocUsage, then the
    /// music duration in moderation for type 19, then a trailing space in the first answer for type
    /// 4.
    /// </summary>
    public bool verifAvantParametreQuestion()
    {
        //recuperation des infos dans les dataBloc
        InfoPCA.questionEnCreation.question = editeurQuestion.obtenirListDataBloc();
        InfoPCA.questionEnCreation.reponses = editeurReponses.obtenirListDataBloc();
        InfoPCA.questionEnCreation.astuce = editeurAstuce.obtenirListDataBloc();
        InfoPCA.questionEnCreation.indices = editeurIndices.obtenirListDataBloc();

        //verification des type d'usage
        if (verifierBlocData(InfoPCA.questionEnCreation.question, InfoPCA.typeUsageSelectionne.blocQuestion) == false)
        {
            return false;
        }
        if (verifierBlocData(InfoPCA.questionEnCreation.reponses, InfoPCA.typeUsageSelectionne.blocReponse) == false)
        {
            return false;
        }
        if (verifierBlocData(InfoPCA.questionEnCreation.astuce, InfoPCA.typeUsageSelectionne.blocAstuce) == false)
        {
            return false;
        }
        if (verifierBlocData(InfoPCA.questionEnCreation.indices, InfoPCA.typeUsageSelectionne.blocIndice) == false)
        {
            return false;
        }

        // The duration is refreshed as in creationQuestion. A duration still at 0 means the sound
        // was never loaded or played, and validation is refused.
        if (InfoGeneral.enModeration == true && InfoPCA.typeUsageSelectionne.ID == 19)
        {
            if (visuSon.bibliothequeSon.editeurSon.diffuseurSons.audioSource.clip)
            {
                //si on a un clip dans la fenetre, on peut reprendre les temps
                InfoPCA.questionEnCreation.temps = visuSon.bibliothequeSon.editeurSon.diffuseurSons.recupNbSecondeMusique();
            }
            else if (visuSon.recupNbSecondeMusique() != 0)
            {
                InfoPCA.questionEnCreation.temps = visuSon.recupNbSecondeMusique();
            }

            if (InfoPCA.questionEnCreation.temps == 0)
            {
                dialog.Open("Temps musique = 0...\nVeuillez écouter le son avant de valider la question.", delegate () { return; });
                return false;
            }
        }

        if (InfoPCA.typeUsageSelectionne.ID == 4)
        {
            // Checks the last character of the first answer against a normal space and a
            // non-breaking space (U+00A0). "chat " is refused while "chat" passes.
            if (InfoPCA.questionEnCreation.reponses[0].texte[InfoPCA.questionEnCreation.reponses[0].texte.Length - 1].ToString() == " " || InfoPCA.questionEnCreation.reponses[0].texte[InfoPCA.questionEnCreation.reponses[0].texte.Length - 1].ToString() == "\u00A0")
            {
                dialog.Open("Le mot se termine avec un espace.", delegate () { return; });
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Runs the parameter script first, then verifAvantParametreQuestion, then the theme check for
    /// moderators and group admins. It then fills usage and ownership fields, so these are changed
    /// only when every check has passed.
    /// </summary>
    public bool obtenirEtVerifierChampAvantEnregistrement()
    {
        if(scriptChoixParametreQuestion.recupParametreQuestion() == false)
        {
            return false;
        }

        if(verifAvantParametreQuestion() == false)
        {
            return false;
        }

        //verification des themes
        if (InfoGeneral.enModeration == true || AG_AccueilAdminGroupement.adminGroupementEnCours == true)
        {
            if (ThemeManager.themesUtilises.Count == 0)
            {
                dialog.Open("Vous devez choisir ou créer un thème", delegate () { return; });
                return false;
            }
        }

        //On met les infos necessaires dans les variables
        InfoPCA.listTypeUsageUtilise.Clear();
        InfoPCA.listTypeUsageUtilise.Add(InfoPCA.typeUsageSelectionne);
        InfoPCA.questionEnCreation.listTypeUsage.Clear();
        InfoPCA.questionEnCreation.listTypeUsage.Add(InfoPCA.typeUsageSelectionne.ID);


        // Questions from regular users get the current user as editor and are marked active and
        // for both audiences.
        if (InfoGeneral.enModeration == false && AG_AccueilAdminGroupement.adminGroupementEnCours == false)
        {
            InfoPCA.questionEnCreation.ID_editeur = Utilisateur.utilisateurActuel.ID;
            InfoPCA.questionEnCreation.est_active = true;
            InfoPCA.questionEnCreation.pourEhpad = true;
            InfoPCA.questionEnCreation.pourResidenceService = true;
        }
        else
        {
            // An existing editor ID of 1 or more is kept. Only a missing one is filled, with
            // group-admin mode taking precedence over the moderator.
            if(InfoPCA.questionEnCreation.ID_editeur<1 && AG_AccueilAdminGroupement.adminGroupementEnCours == true)
            {
                InfoPCA.questionEnCreation.ID_editeur = AG_AccueilAdminGroupement.idAdmin;
            }
            else if (InfoPCA.questionEnCreation.ID_editeur < 1 && InfoGeneral.enModeration == true)
            {
                InfoPCA.questionEnCreation.ID_editeur = InfoOM.moderateurActuel.ID;
            }
            InfoPCA.questionEnCreation.a_ete_moderee = true;
        }

        return true;
    }
    /// <summary>
    /// Checks one list against its BlocUsage in a fixed order: enough selected answers, no empty
    /// text, required image, sound and video, then text length. It opens a dialog for the first
    /// failure. For example, with nbChar 50 a 51-character block fails.
    /// </summary>
    bool verifierBlocData(List<DataBlock> inListDatabloc, BlocUsage inBlocUsage)
    {
        // The selection count is checked only when the bloc requires at least one selected block.
        if (inBlocUsage.nbSelectionMin > 0 && contientAssezSelection(inListDatabloc, inBlocUsage) == false)
        {
            dialog.Open("Veuillez selectionner la bonne reponse", () => { return; });
            return false;
        }
        if (champNonRempli(inListDatabloc))
        {
            dialog.Open("Champ " + inBlocUsage.nomChamp + " non rempli", () => { return; });
            return false;
        }
        if (inBlocUsage.imageObligatoire == true && toutContientImage(inListDatabloc) == false)
        {
            dialog.Open("Vous êtes obligé de mettre une image dans '" + inBlocUsage.nomChamp + "'", () => { return; });
            return false;
        }
        if (inBlocUsage.sonObligatoire == true && toutContientSon(inListDatabloc) == false)
        {
            dialog.Open("Vous êtes obligé de mettre un son dans '" + inBlocUsage.nomChamp + "'", () => { return; });
            return false;
        }
        if (inBlocUsage.videoObligatoire == true && toutContientVideo(inListDatabloc) == false)
        {
            dialog.Open("Vous êtes obligé de mettre une vidéo dans '" + inBlocUsage.nomChamp + "'", () => { return; });
            return false;
        }



        for (int i = 0; i < inListDatabloc.Count; i++)
        {
            if (inListDatabloc[i].texte.Length > inBlocUsage.nbChar)
            {
                dialog.Open("Le texte est trop long dans '" + inBlocUsage.nomChamp + "'", () => { return; });
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// A block has an image when it has a local path or a library ID other than -1. An empty list
    /// returns true.
    /// </summary>
    bool toutContientImage(List<DataBlock> inListDatabloc)
    {
        for (int i = 0; i < inListDatabloc.Count; i++)
        {
            if (inListDatabloc[i].cheminImage == "" && inListDatabloc[i].idDonneeImage==-1)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Same rule as for images, using the sound path and the sound library ID.
    /// </summary>
    bool toutContientSon(List<DataBlock> inListDatabloc)
    {
        for (int i = 0; i < inListDatabloc.Count; i++)
        {
            if (inListDatabloc[i].cheminSon == "" && inListDatabloc[i].idDonneeSon == -1)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Videos count only through their library ID, as there is no path to check.
    /// </summary>
    bool toutContientVideo(List<DataBlock> inListDatabloc)
    {
        for (int i = 0; i < inListDatabloc.Count; i++)
        {
            if (inListDatabloc[i].idDonneeVideo == -1)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Counts the selected blocks. With nbSelectionMin 1, two selected blocks pass and zero fail.
    /// </summary>
    bool contientAssezSelection(List<DataBlock> inListDatabloc, BlocUsage inBlocUsage)
    {
        int nbSelection = 0;
        for (int i = 0; i < inListDatabloc.Count; i++)
        {
            if (inListDatabloc[i].selectionne == true)
            {
                nbSelection++;
            }
        }

        if (nbSelection >= inBlocUsage.nbSelectionMin)
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// Only an exactly empty string counts as unfilled, so text made only of spaces passes.
    /// </summary>
    bool champNonRempli(List<DataBlock> inListDatabloc)
    {
        for (int i = 0; i < inListDatabloc.Count; i++)
        {
            if (inListDatabloc[i].texte == "")
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Asks for confirmation before a sound entry is built from this question.
    /// </summary>
    public void clicSurCreerDonneeSon()
    {
        dialog.Open("Vous allez créer une donnée son dans la bibliotheque son à partir de cette question.", () => { creationDonneeSonAPartirDeQuestion(); } , "Continuer", () => { return; }, "Annuler");
    }

    /// <summary>
    /// Looks for a preloaded sound entry whose name equals the first question block's text. A match
    /// asks for confirmation before going on, and no match starts the import directly.
    /// </summary>
    void creationDonneeSonAPartirDeQuestion()
    {
        dialog.Open("Creation de la donnee son en cours...");
        bool donneeSonExiste = false;
        for (int i = 0; i < DonneeSon.listPreCharge.Count; i++)
        {
            if (DonneeSon.listPreCharge[i].nom == InfoPCA.questionEnCreation.question[0].texte)
            {
                donneeSonExiste = true;
                break;
            }
        }
        if (donneeSonExiste == true)
        {
            dialog.Open("Une donnee son avec le nom " + InfoPCA.questionEnCreation.question[0].texte + " existe deja. Voulez vous continuer ?",
                () => { StartCoroutine(telechargementSonEtChargementDansDonneeSon()); }
                , "Continuer",
                () => { return; }
                , "Annuler");

        }
        else
        {
            StartCoroutine(telechargementSonEtChargementDansDonneeSon());
        }
    }

    /// <summary>
    /// Builds a sound entry from the first question block (name and sound file) and the first
    /// answer (artist), and clones the karaoke lyrics and the date when set. The sound editor then
    /// opens on it.
    /// </summary>
    IEnumerator telechargementSonEtChargementDansDonneeSon()
    {
        yield return 0;
        DonneeSon localDonneeSon = new DonneeSon();


        localDonneeSon.nom = InfoPCA.questionEnCreation.question[0].texte;
        localDonneeSon.artiste = InfoPCA.questionEnCreation.reponses[0].texte;
        // The server name points at the local sonModeration copy that Awake empties, so the file
        // is checked and downloaded below when absent.
        localDonneeSon.nomServeur = InfoGeneral.repertoireLauncher + "/sonModeration/" + InfoPCA.questionEnCreation.question[0].cheminSon;
        localDonneeSon.paroleKaraoke = fonctionGeneral.Clone(InfoPCA.questionEnCreation.paroleKaraoke);
        if (InfoPCA.questionEnCreation.date != null)
        {
            localDonneeSon.date = fonctionGeneral.Clone(InfoPCA.questionEnCreation.date);
        }

        if(System.IO.File.Exists(InfoGeneral.repertoireLauncher + "/sonModeration/" + InfoPCA.questionEnCreation.question[0].cheminSon) == false)
        {
            FonctionDebug.Log("Le fichier " + InfoGeneral.repertoireLauncher + "/sonModeration/" + InfoPCA.questionEnCreation.question[0].cheminSon + " n'existe pas !");
            if (telechargerSon == null)
            {
                telechargerSon = gameObject.AddComponent<RechercherSonPC>();
            }
            yield return 0;
            // The coroutine waits for the download to finish before the sound editor reads the
            // file.
            yield return StartCoroutine(telechargerSon.telechargementSonModeration("upload/Sons/Question/", InfoPCA.questionEnCreation.question[0].cheminSon));
        }
       

        visuSon.ensembleVisu.SetActive(true);
        visuSon.bibliothequeSon.ensembleVisibe.SetActive(true);

        // The success dialog opens only after the sound editor has finished its initialisation.
        yield return StartCoroutine(visuSon.bibliothequeSon.editeurSon.init(localDonneeSon, visuSon.bibliothequeSon));
        dialog.Open("Creation de la donnee termine !", () => { return; }, "OK");
    }



    /// <summary>
    /// Entry point into this scene. questionBase gets a clone, which the difference checks compare
    /// against. questionEnCreation keeps the passed object itself, so the editors change the
    /// caller's instance.
    /// </summary>
    public static void lancerSceneCreationQuestion(QuestionEnLigne inQuestionAcreer)
    {
        InfoPCA.questionBase = FonctionGeneral.Clone(inQuestionAcreer);
        InfoPCA.questionEnCreation = inQuestionAcreer;
        SceneControllerLauncher.loadByName("PCA_CreationQuestion");
    }
}
