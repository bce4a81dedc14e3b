/*
 * Runs the in-game graphical editing mode of a question. Entering takes snapshots of the displayed
 * graphic extension and of the current question. Quitting restores those snapshots and reloads the
 * scene. Saving writes the extension, then the question, to the database and makes them the new
 * snapshots. State is shared through static fields of InfoPCA, ExtensionGraphiqueQuestion and
 * QuestionEnLigne, which outlive the scene reloads that entering, quitting and saving trigger;
 * Awake reads the editionInGameEnCours flag after each reload to show or hide the editing panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BM_EditeurInGameBarreMenu : MonoBehaviour
{
    public GameObject ensembleVisible;
    /// <summary>
    /// Static, so it outlives scenes; it is emptied on each Awake to hold only the current scene's
    /// edit blocks.
    /// </summary>
    public static List<EG_EditBlocImageSon> listEditBlocImageSon = new List<EG_EditBlocImageSon>();
    public EG_ChoixVersionGraphique choixVersionGraphique;
    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;

    AjoutModifCaseBDDgeneric ajouterModifierExtensionGraphiqueBDD;
    // Use this for initialization
    void Awake()
    {
        listEditBlocImageSon.Clear();
        // The flag is read through the InfoPCA type, so it survives the reload done by
        // clicLancementModeInGame and brings the panel back in the new scene.
        if (InfoPCA.editionInGameEnCours)
        {
            ensembleVisible.SetActive(true);
        }
        else
        {
            ensembleVisible.SetActive(false);
        }
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void clicLancementModeInGame()
    {
        InfoPCA.editionInGameEnCours = true;
        ensembleVisible.SetActive(true);
        // With an extension already shown, a copy becomes the pre-edit baseline and the scene
        // reloads in edit mode; without one, a graphic version has to be chosen first.
        if(ExtensionGraphiqueQuestion.extensionActuellementAffiche != null)
        {
            ExtensionGraphiqueQuestion.extensionSurQuestionAvantModification = new ExtensionGraphiqueQuestion(ExtensionGraphiqueQuestion.extensionActuellementAffiche);
            SceneControllerLauncher.reloadActualScene();
        }
        else
        {
            ExtensionGraphiqueQuestion.extensionActuellementAffiche = null;
            ExtensionGraphiqueQuestion.extensionSurQuestionAvantModification = null;
            choixVersionGraphique.init(this,dialog, popupChargement);
        }

        // The question is cloned so later edits to the current question do not change this
        // baseline, which quitting restores.
        ExtensionGraphiqueQuestion.questionAvantModification = fonctionGeneral.Clone(QuestionEnLigne.questionActuel);

    }

    public void clicQuitter()
    {
        dialog.Open("Etes-vous sur de vouloir quitter l'edition in game. Les changements non sauvegardés seront supprimer ?", delegate ()
        {
            quitterEditionInGame();

        }, "Quitter", delegate () { }, "Rester");

    }

    void quitterEditionInGame()
    {
        InfoPCA.editionInGameEnCours = false;
        // The current question and the question being created both get separate clones of the
        // baseline, so neither one's later edits reach the baseline.
        ExtensionGraphiqueQuestion.extensionActuellementAffiche = new ExtensionGraphiqueQuestion(ExtensionGraphiqueQuestion.extensionSurQuestionAvantModification);
        QuestionEnLigne.questionActuel = fonctionGeneral.Clone(ExtensionGraphiqueQuestion.questionAvantModification);
        InfoPCA.questionEnCreation = fonctionGeneral.Clone(ExtensionGraphiqueQuestion.questionAvantModification);
        SceneControllerLauncher.reloadActualScene();
    }

    /// <summary>
    /// Passing false skips the confirmation dialog and saves at once.
    /// </summary>
    public void clicSauvegarder(bool inDemandeConfirmation = true)
    {
        if (inDemandeConfirmation)
        {
            dialog.Open("Etes-vous sur de vouloir sauvegarder les changements que vous venez d'effectuer ? La précédante version sera écrasée par la nouvelle.", delegate ()
            {
                StartCoroutine(sauvegarderLextensionGraphiqueActuelle());
            }, "Sauvegarder (définitif)", delegate ()
            {

            }, "Annuler");
        }
        else
        {
            StartCoroutine(sauvegarderLextensionGraphiqueActuelle());

        }

    }

    public void clicChangerLaVersionGraphique()
    {
        dialog.Open("Etes-vous sur de vouloir changer de version graphique ? Les choix de couleur, fond et typo seront supprimé. Les tailles, positions et rotations seront conservés.", delegate ()
        {
            // Choosing a new version goes through the same chooser used when a question has no
            // extension.
            choixVersionGraphique.init(this,dialog, popupChargement);

        }, "Oui", delegate () { }, "Annuuler");
    }

    void modifierVersionGrpahique()
    {


    }

    private IEnumerator sauvegarderLextensionGraphiqueActuelle()
    {



        // With no extension, the question being created is marked with extension ID -1 and the
        // extension write is skipped.
        if(ExtensionGraphiqueQuestion.extensionActuellementAffiche == null)
        {
            InfoPCA.questionEnCreation.ID_extensionGraphique = -1;
        }else
        {

            // Logging only; it reads the first data block of the extension.
            if (ExtensionGraphiqueQuestion.extensionActuellementAffiche.listExtensionGraphiqueDataBlock[0].miseEnPagePictoSon != null)
            {
                FonctionDebug.Log("mise en page picto son existe " + ExtensionGraphiqueQuestion.extensionActuellementAffiche.listExtensionGraphiqueDataBlock[0].miseEnPagePictoSon.position.z.ToString() 
                    );
            }
            else
            {
                FonctionDebug.Log("mise en page picto son n'existe pas ");
            }





            // The database component is created once and reused for later saves.
            if (ajouterModifierExtensionGraphiqueBDD == null)
            {
                ajouterModifierExtensionGraphiqueBDD = gameObject.AddComponent<AjoutModifCaseBDDgeneric>();
            }

            // The extension is serialized with JsonUtility and written to "extension_graphique"
            // under its ID; an idRetourne of -1 means the write failed.
            yield return StartCoroutine(ajouterModifierExtensionGraphiqueBDD.ecrireDansBDD("extension_graphique", ExtensionGraphiqueQuestion.extensionActuellementAffiche.ID,
            JsonUtility.ToJson(ExtensionGraphiqueQuestion.extensionActuellementAffiche)));
            if (ajouterModifierExtensionGraphiqueBDD.idRetourne != -1)
            {
                InfoPCA.questionEnCreation.ID_extensionGraphique = ajouterModifierExtensionGraphiqueBDD.idRetourne;
                // After a successful write the saved extension becomes the new baseline for
                // quitting.
                ExtensionGraphiqueQuestion.extensionSurQuestionAvantModification = new ExtensionGraphiqueQuestion(ExtensionGraphiqueQuestion.extensionActuellementAffiche);

            }
            else
            {
                // "Réessayer" restarts the whole save; yield break keeps the question from being
                // saved after a failed extension write.
                dialog.Open("Erreur dans l'enregistrement de la version graphique", delegate ()
                {
                    StartCoroutine(sauvegarderLextensionGraphiqueActuelle());
                }, "Réessayer", delegate ()
                {
                }, "Annuler");
                yield break;
            }
        }



        // A new question writer is added on each save; it writes InfoPCA.questionEnCreation, which
        // is refreshed from the current question just before.
        AjoutModifQuestionBDD scriptionAjoutModifQuestion = gameObject.AddComponent<AjoutModifQuestionBDD>();
        InfoPCA.questionEnCreation = fonctionGeneral.Clone(QuestionEnLigne.questionActuel);

        // Waits one frame before starting the write.
        yield return null;
        yield return StartCoroutine(scriptionAjoutModifQuestion.ecrireQuestionEnCreationDansBDD());

        if(scriptionAjoutModifQuestion.idRetourne != -1)
        {
            ExtensionGraphiqueQuestion.questionAvantModification = fonctionGeneral.Clone(QuestionEnLigne.questionActuel);
            // On success the baseline question is updated; "Rester" stays in edit mode, while
            // "Quitter" clears the flag and reloads the scene in normal mode.
            dialog.Open("Enregistrement effectué avec succès !", delegate ()
            {
            }, "Rester", delegate ()
            {
                InfoPCA.editionInGameEnCours = false;
                SceneControllerLauncher.reloadActualScene();

            }, "Quitter");
        }
        else
        {
            // "Réessayer" reruns the full save, including the extension write.
            dialog.Open("Erreur dans l'enregistrement de la question", delegate ()
            {
                StartCoroutine(sauvegarderLextensionGraphiqueActuelle());
            }, "Réessayer", delegate ()
            {
            }, "Annuler");
        }


    }
}
