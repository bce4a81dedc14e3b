/*
 * A Unity panel lets the in-game editor choose a graphic version and a background for the current
 * question's graphic extension. init shows the panel, opens a loading popup and starts a coroutine
 * that loads the static version list from the database when it is empty. The coroutine then fills
 * the dropdown, with "Par défaut" at index 0, so entry i+1 maps to list index i. Picking an entry
 * previews that version through the dispatcher, and another click cycles its backgrounds.
 * Validation writes the choice into the static extensionActuellementAffiche and reloads the scene,
 * asks for confirmation first, or removes the extension and saves. The click handlers rely on the
 * dialog and popup that init stores, so init must run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EG_ChoixVersionGraphique : MonoBehaviour
{
    public GameObject ensembleVisible;
    public Dropdown dropDownChoixVersionGraphique;
    public DispacheurVersionGraphique dispacherVgraphiqueFond;

    DialogueModaleLauncher dialog;
    PopupChargement popupChargement;
    BM_EditeurInGameBarreMenu scriptEditeurInGameBarreMenu;


    private void Awake()
    {
        // Hidden from the start, so it only appears once init runs.
        ensembleVisible.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void init(BM_EditeurInGameBarreMenu inScriptEditeurInGameBarreMenu, DialogueModaleLauncher inDialog, PopupChargement inPopupChargement)
    {
        scriptEditeurInGameBarreMenu = inScriptEditeurInGameBarreMenu;
        dialog = inDialog;
        popupChargement = inPopupChargement;
        ensembleVisible.SetActive(true);
        popupChargement.Open("Chargement version graphique");
        StartCoroutine(chargementEtAffichageVersionGraphique());
    }


    IEnumerator chargementEtAffichageVersionGraphique()
    {
        //on récup les versions graphiques si ce n'est pas déjà dans la liste
        if (VersionGraphique.listPreCharge.Count == 0)
        {
            // The reader component is added only when the shared list is empty, so later openings
            // reuse the loaded versions.
            LectureBDD localLectureVersionGraphique = this.gameObject.AddComponent<LectureBDD>();
            yield return StartCoroutine(localLectureVersionGraphique.lancerLecture("nouvelle_version_graphique", false, ""));
            try
            {
                VersionGraphique.listPreCharge = FonctionGeneral.recupListObjetApartirJson<VersionGraphique>(localLectureVersionGraphique.recupTableauJson());
                // Reading element 0 throws on an empty result, so an empty list is logged through
                // the catch and the list is reset to empty either way.
                string intituleCache = VersionGraphique.listPreCharge[0].nom;
            }
            catch (System.Exception e)
            {
                FonctionDebug.Log(e.ToString());
                VersionGraphique.listPreCharge = new List<VersionGraphique>();
            }
        }

        dropDownChoixVersionGraphique.ClearOptions();
        Dropdown.OptionData optionData = new Dropdown.OptionData();
        optionData.text = "Par défaut";
        dropDownChoixVersionGraphique.options.Add(optionData);

        // For example, if the displayed extension uses the version at list index 2, the pointer
        // becomes 3, because dropdown entry 0 is "Par défaut". It stays 0 when there is no
        // extension or no ID matches.
        int pointerVersionGraphiqueActuelle = 0;
        for (int i = 0; i < VersionGraphique.listPreCharge.Count; i++)
        {
            optionData = new Dropdown.OptionData();
            optionData.text = VersionGraphique.listPreCharge[i].nom;
            dropDownChoixVersionGraphique.options.Add(optionData);
            if (ExtensionGraphiqueQuestion.extensionActuellementAffiche != null && ExtensionGraphiqueQuestion.extensionActuellementAffiche.idVersionGraphique == VersionGraphique.listPreCharge[i].ID)
            {
                pointerVersionGraphiqueActuelle = i + 1;
            }

        }
        
        yield return null;
        dropDownChoixVersionGraphique.value = pointerVersionGraphiqueActuelle;
        popupChargement.ClosePanel();
    }

    int tempIdVersionGraphique = -1;
    public void clicChangementVersionGraphique()
    {
        // Entry 0 has no version behind it, so nothing is previewed.
        if (dropDownChoixVersionGraphique.value == 0)
        {
            return;
        }
        popupChargement.Open("Affichage nouvelle version graphique...");
        // Subtracting 1 skips the "Par défaut" entry to reach the list index.
        tempIdVersionGraphique = VersionGraphique.listPreCharge[dropDownChoixVersionGraphique.value - 1].ID;
        StartCoroutine(affichageNouvelleVersionGraphique(tempIdVersionGraphique));
    }

    int tempPointerFond;
    IEnumerator affichageNouvelleVersionGraphique(int inIdVersionGraphique)
    {
        VersionGraphique vGraphique = VersionGraphique.recupVersionGraphiquePrecharge(inIdVersionGraphique);
        yield return StartCoroutine(dispacherVgraphiqueFond.affichageVersionGraphique(vGraphique));

        // The extension's saved background is kept only while previewing the version it already
        // uses; any other version starts at background 0.
        if (ExtensionGraphiqueQuestion.extensionActuellementAffiche != null
            && ExtensionGraphiqueQuestion.extensionActuellementAffiche.idVersionGraphique == tempIdVersionGraphique)
        {
            tempPointerFond = ExtensionGraphiqueQuestion.extensionActuellementAffiche.pointerFond;
        }
        else
        {
            tempPointerFond = 0;
        }

        // If the dispatcher refuses the pointer, background 0 is shown instead.
        if (!dispacherVgraphiqueFond.affichageFondSceneExtensionGraphique(tempPointerFond))
        {
            tempPointerFond = 0;
            dispacherVgraphiqueFond.affichageFondSceneExtensionGraphique(tempPointerFond);
        }
        popupChargement.ClosePanel();
    }

    public void clicChangementFond()
    {
        // Cycles through backgrounds: if the dispatcher accepts pointers 0 to 2, pointer 3 is
        // refused and the cycle wraps back to 0.
        tempPointerFond++;
        if (!dispacherVgraphiqueFond.affichageFondSceneExtensionGraphique(tempPointerFond))
        {
            tempPointerFond = 0;
            dispacherVgraphiqueFond.affichageFondSceneExtensionGraphique(tempPointerFond);

        }
    }

    public void clicValiderChoixVersionGraphique()
    {
        // The checks run in order: no version chosen, no extension before editing, version
        // changed, background only changed, then nothing changed.
        if (dropDownChoixVersionGraphique.value == 0)
        {
            dialog.Open("L'extension graphique ne fonctionnera pas sans une version graphique sur la question"
                , () => { retraitDeLextensionGraphique(); }
                , "Retirer l'extension graphique"
                , () => { }
                , "Annuler"
                );
        }
        else if (ExtensionGraphiqueQuestion.extensionSurQuestionAvantModification == null)
        {
            modificationVersionGraphique();
        }
        else if (ExtensionGraphiqueQuestion.extensionSurQuestionAvantModification.idVersionGraphique != VersionGraphique.listPreCharge[dropDownChoixVersionGraphique.value - 1].ID)
        {
            // Changing an existing extension's version needs confirmation, since the extension may
            // change heavily.
            dialog.Open("Etes-vous certain de vouloir changer de version graphique ? L'extension graphique risque d'être fortement modifiée."
                , () => { modificationVersionGraphique(); }
                , "Modifier"
                , () => { }
                , "Annuler"
                );
        }
        else if (ExtensionGraphiqueQuestion.extensionSurQuestionAvantModification.pointerFond != tempPointerFond)
        {
            // Same version but a different background: only the pointer is written before the
            // reload.
            modificationFondScene();
            SceneControllerLauncher.reloadActualScene();
        }
        else
        {
            // Nothing changed, so the panel is just hidden after the message.
            dialog.Open("aucune modification de la version graphique", () => { ensembleVisible.SetActive(false); });
        }
        
    }

    void modificationVersionGraphique()
    {
        if(ExtensionGraphiqueQuestion.extensionActuellementAffiche == null)
        {
            // A new extension is created when none is displayed, so the version ID has somewhere
            // to go.
            ExtensionGraphiqueQuestion.extensionActuellementAffiche = new ExtensionGraphiqueQuestion();
        }
        ExtensionGraphiqueQuestion.extensionActuellementAffiche.idVersionGraphique = VersionGraphique.listPreCharge[dropDownChoixVersionGraphique.value - 1].ID;
        modificationFondScene();

        SceneControllerLauncher.reloadActualScene();
    }

    void modificationFondScene()
    {
        // tempPointerFond holds the last previewed or cycled background, or 0 if none was set.
        ExtensionGraphiqueQuestion.extensionActuellementAffiche.pointerFond = tempPointerFond;
    }

    public void retraitDeLextensionGraphique()
    {
        // Clearing the static extension before saving removes it from the question.
        ExtensionGraphiqueQuestion.extensionActuellementAffiche = null;
        scriptEditeurInGameBarreMenu.clicSauvegarder(true);
    }
}
