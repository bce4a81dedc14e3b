/*
 * Loads the reference data needed before the animation moderation scene in stages run in order:
 * modules, then formulaires, then animation types. lancerChargement gives each stage up to three
 * attempts, and a stage that still fails opens a dialog offering to restart everything or close
 * the application, skipping the stages after it. The tentative coroutines read into the static
 * listPreCharge lists only when those are empty, and they signal failure through the shared
 * erreurChargementBDD field, which estCeQueErreurChargement exposes once lancerChargement has
 * finished. The LectureBDD readers are created in Start, so the component must have started before
 * any read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AG_ChargementPostModeration : MonoBehaviour
{
    /// <summary>
    /// Shared by every stage: reset to false at the start of each attempt and set to true by a
    /// tentative coroutine or loadImage on failure, so after lancerChargement it reflects the last
    /// stage run.
    /// </summary>
    private bool erreurChargementBDD = false;
    /// <summary>
    /// Attempt counter reused by every stage and reset to 0 before each one.
    /// </summary>
    private int nbTentativeLectureBDD = 0;


    private LectureBDD lireEnsembleModule;
    private LectureBDD lireEnsembleFormulaire;
    private LectureBDD lireEnsembleTypeAnimation;

    private ChargementImage scriptChargementImage;


    private PopupChargement popupChargement;

    private DialogueModaleLauncher dialog;

    // Start is called before the first frame update
    void Start()
    {

        // Three separate readers keep each table's result in its own component; they exist only
        // after Start, which is why callers wait a frame after adding this component.
        lireEnsembleModule = this.gameObject.AddComponent<LectureBDD>() as LectureBDD;
        lireEnsembleFormulaire = this.gameObject.AddComponent<LectureBDD>() as LectureBDD;
        lireEnsembleTypeAnimation = this.gameObject.AddComponent<LectureBDD>() as LectureBDD;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public IEnumerator lancerChargement(DialogueModaleLauncher inDialog, PopupChargement inPopupChargement)
    {
        // The frame waits around storing the dialog and popup give Start time to create the
        // readers when this component has just been added.
        yield return 0;
        dialog = inDialog;
        popupChargement = inPopupChargement;
        yield return 0;

        //Chargement des modules
        nbTentativeLectureBDD = 0;
        do
        {
            nbTentativeLectureBDD++;
            erreurChargementBDD = false;

            // The first attempt shows a plain message; later ones add the attempt number, e.g.
            // '(2ième tentative)'.
            if (nbTentativeLectureBDD < 2)
            {
                popupChargement.Open("Chargement des modules...");
            }
            else
            {
                popupChargement.Open("Chargement des modules (" + nbTentativeLectureBDD.ToString() + "ième tentative)");
            }
            // The loop ends on success or once the counter reaches 3, so a stage gets at most
            // three attempts.
            yield return StartCoroutine(tentativeLectureModule());
        } while (erreurChargementBDD == true && nbTentativeLectureBDD < 3);

        if (erreurChargementBDD == true)
        {
            // Réessayer restarts lancerChargement from the first stage, where stages whose lists
            // are already filled finish at once without reading; the other button calls
            // dialog.fermetureAppli.
            dialog.Open("Impossible de charger les modules", delegate () { StartCoroutine(lancerChargement(dialog,popupChargement)); }, "Réessayer", delegate () { dialog.fermetureAppli(); }, "Fermer Pelradex");
        }
        else
        {
            //Chargement des images des modules
            nbTentativeLectureBDD = 0;
            do
            {
                nbTentativeLectureBDD++;
                erreurChargementBDD = false;

                if (nbTentativeLectureBDD < 2)
                {
                    popupChargement.Open("Chargement des images modules...");
                }
                else
                {
                    popupChargement.Open("Chargement des images modules (" + nbTentativeLectureBDD.ToString() + "ième tentative)");
                }

            } while (erreurChargementBDD == true && nbTentativeLectureBDD < 3);

            if (erreurChargementBDD == true)
            {
                dialog.Open("Impossible de charger les modules", delegate () { StartCoroutine(lancerChargement(dialog,popupChargement)); }, "Réessayer", delegate () { dialog.fermetureAppli(); }, "Fermer Pelradex");
            }
            else
            {
                //Chargement des formulaires
                nbTentativeLectureBDD = 0;
                do
                {
                    nbTentativeLectureBDD++;
                    erreurChargementBDD = false;

                    if (nbTentativeLectureBDD < 2)
                    {
                        popupChargement.Open("Chargement des formulaires...");
                    }
                    else
                    {
                        popupChargement.Open("Chargement des formulaires (" + nbTentativeLectureBDD.ToString() + "ième tentative)");
                    }
                    yield return StartCoroutine(tentativeLectureFormulaire());
                } while (erreurChargementBDD == true && nbTentativeLectureBDD < 3);

                if (erreurChargementBDD == true)
                {
                    dialog.Open("Impossible de charger les formulaires", delegate () { StartCoroutine(lancerChargement(dialog,popupChargement)); }, "Réessayer", delegate () { dialog.fermetureAppli(); }, "Fermer Pelradex");
                }
                else
                {
                    //Chargement des types d'animation
                    nbTentativeLectureBDD = 0;
                    do
                    {
                        nbTentativeLectureBDD++;
                        erreurChargementBDD = false;

                        if (nbTentativeLectureBDD < 2)
                        {
                            popupChargement.Open("Chargement des types d'animation...");
                        }
                        else
                        {
                            popupChargement.Open("Chargement des types d'animation (" + nbTentativeLectureBDD.ToString() + "ième tentative)");
                        }
                        yield return StartCoroutine(tentativeLectureTypeAnimation());
                    } while (erreurChargementBDD == true && nbTentativeLectureBDD < 3);

                    if (erreurChargementBDD == true)
                    {
                        dialog.Open("Impossible de charger les type d'animation", delegate () { StartCoroutine(lancerChargement(dialog,popupChargement)); }, "Réessayer", delegate () { dialog.fermetureAppli(); }, "Fermer Pelradex");
                    }
                }

            }

        }

    }



    IEnumerator tentativeLectureModule()
    {
        // Skipped when modules are already preloaded, so the attempt succeeds without a read and
        // the flag stays false.
        if (ModuleJeu.listPreCharge.Count == 0)
        {
            yield return StartCoroutine(lireEnsembleModule.lancerLecture("module_jeu", false, "")); //Lire les données

            // The helper appends into the static ModuleJeu.listPreCharge and is given the dialog
            // and popup; a false result marks the attempt as failed.
            if (FonctionGeneral.tentativeEnregistrementJSONDansList<ModuleJeu>("Module", lireEnsembleModule.recupTableauJson(), ModuleJeu.listPreCharge, dialog, popupChargement) == false)
            {
                erreurChargementBDD = true;
            }
        }
    }

    IEnumerator tentativeLectureTypeAnimation()
    {
        if (TypeAnimation.listPreCharge.Count == 0)
        {
            yield return StartCoroutine(lireEnsembleTypeAnimation.lancerLecture("type_animation", false, ""));
            if (FonctionGeneral.tentativeEnregistrementJSONDansList<TypeAnimation>("TypeAnimation", lireEnsembleTypeAnimation.recupTableauJson(), TypeAnimation.listPreCharge, dialog, popupChargement) == false)
            {
                erreurChargementBDD = true;
            }
        }
    }

    IEnumerator tentativeLectureFormulaire()
    {
        if (FormulaireJeu.listPreCharge.Count == 0)
        {
            yield return StartCoroutine(lireEnsembleFormulaire.lancerLecture("formulaire_jeu", false, "")); //Lire les données
            if (FonctionGeneral.tentativeEnregistrementJSONDansList<FormulaireJeu>("Formulaire",lireEnsembleFormulaire.recupTableauJson(), FormulaireJeu.listPreCharge, dialog, popupChargement) == false)
            {
                erreurChargementBDD = true;
            }
        }
    }

    
    /// <summary>
    /// Creates the ChargementImage component on first use only, then stores a loaded sprite as a
    /// local attachment under inNomImage; a null sprite sets the shared error flag.
    /// </summary>
    IEnumerator loadImage(string url, string inNomImage)
    {
        if (scriptChargementImage == null) { scriptChargementImage = this.gameObject.AddComponent<ChargementImage>(); }

        yield return StartCoroutine(scriptChargementImage.chargementImageFlexibleUrl(url));

        if (scriptChargementImage.spriteRecuperee != null)
        {
            PieceJointeLocal.ajouterPieceJointe(inNomImage, scriptChargementImage.spriteRecuperee);
        }
        else
        {
            erreurChargementBDD = true;
        }
    }

    /// <summary>
    /// Meaningful only after lancerChargement has completed, because the flag is reset at the start
    /// of every attempt.
    /// </summary>
    public bool estCeQueErreurChargement()
    {
        return erreurChargementBDD;
    }
}
