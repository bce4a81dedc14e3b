/*
 * Drives one project tile in the project space. majAnimation stores the animation, dialog and
 * loading popup, then either hides the info block for an empty slot or shows the name, total
 * question count and module icon. Clicking an empty slot opens module choice. Clicking a project
 * makes it the animation being edited and loads its form data through the helper added in Awake.
 * Deleting goes through a confirmation dialog and a save component created on first use.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PCA_AfficheurJeu : MonoBehaviour
{
    AnimationAutomate animationAutomate;
    public Text afficheurNom;
    public Text afficheurNombreContenu;
    public GameObject ensembleInfoJeu;
    public Image imageModule;
    PCA_InitPostCreationAnimation initPostCreationAnimation;
    DialogueModaleLauncher dialog;
    PopupChargement popupChargement;
    PCA_EspaceProjet localEspaceProjet;
    Mc_ModifierUtilisateurBDD modifierUtilisateur;
    PCA_EnregistrementAnimation enregistrementAnimation;

    private void Awake()
    {
        // Each tile gets its own helper components, and chargerFormulaireEtOuvrirProjet uses this
        // form loader.
        initPostCreationAnimation = gameObject.AddComponent<PCA_InitPostCreationAnimation>();
        modifierUtilisateur = gameObject.AddComponent<Mc_ModifierUtilisateurBDD>();
    }

    void Start()
    {

    }

    void Update()
    {

    }

    //##############################################
    //    Mise a jour affichage
    //##############################################

    public void majAnimation(PCA_EspaceProjet inEspaceProjet, AnimationAutomate inAnimation, DialogueModaleLauncher inDialog, PopupChargement inPopUpChargement)
    {
        animationAutomate = inAnimation;
        localEspaceProjet = inEspaceProjet;
        dialog = inDialog;
        popupChargement = inPopUpChargement;

        // ID -1 marks an empty slot, and clicking such a slot opens module choice. Returning early
        // leaves the texts and icon untouched.
        if (inAnimation.ID == -1)
        {
            ensembleInfoJeu.SetActive(false);
            return;
        }

        afficheImageModule(inAnimation);
        afficheurNom.text = inAnimation.nom;
        afficheurNombreContenu.text = inAnimation.recupNbTotalQuestion().ToString();
        ensembleInfoJeu.SetActive(true);
    }

    /// <summary>
    /// The icon is shown only if a preloaded module exists for the form ID and its icon is found
    /// among the local images; otherwise the image object is hidden.
    /// </summary>
    void afficheImageModule(AnimationAutomate inAnimation)
    {
        ModuleJeu moduleJeu = ModuleJeu.recupModulePrechargeVsIdFormulaire(inAnimation.idFormulaire);
        if (moduleJeu != null && PieceJointeLocal.recupImageAvecNom(moduleJeu.lienIcone) != null)
        {
            imageModule.sprite = PieceJointeLocal.recupImageAvecNom(moduleJeu.lienIcone);
            imageModule.gameObject.SetActive(true);
        }
        else
        {
            imageModule.gameObject.SetActive(false);
        }
    }

    public void clicUtiliserAnimation()
    {
        if (animationAutomate.ID != -1)
        {
            popupChargement.Open();
            FonctionDebug.Log("editer projet " + animationAutomate.nom);
            // This must be assigned before the coroutine starts, because
            // chargerFormulaireEtOuvrirProjet reads the form ID from
            // InfoPCA.animationEnCoursDeCreation.
            InfoPCA.animationEnCoursDeCreation = animationAutomate;
            StartCoroutine(chargerFormulaireEtOuvrirProjet());
        }
        else
        {
            SceneControllerLauncher.loadByName("PCA_ChoixModule");
        }
    }

    public void clicRetirerProjet()
    {
        dialog.Open("Voulez vous vraiment supprimer le projet " + animationAutomate.nom + " ?",
        () =>
        {
            StartCoroutine(suppressionProjet());
        }, "Oui", () => { }, "Non");
    }

    /// <summary>
    /// Waits for the database deletion to finish. It then reloads the project-space scene when
    /// PCA_EspaceProjet.espaceProjetPlein is set, and otherwise only destroys this tile.
    /// </summary>
    IEnumerator suppressionProjet()
    {
        //ICI ON LANCE LA SUPPRESSOPN EN BDD
        if (enregistrementAnimation == null)
        {
            // Created lazily and kept, so a second deletion on this tile reuses the same
            // component.
            enregistrementAnimation = gameObject.AddComponent<PCA_EnregistrementAnimation>();
        }
        yield return StartCoroutine(enregistrementAnimation.suppressionAnimation(animationAutomate, dialog, popupChargement));
        if (PCA_EspaceProjet.espaceProjetPlein)
        {
            SceneControllerLauncher.loadByName("PCA_EspaceProjet");
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Sets the chosen form from the preloaded list, then hands over to the form loader with this
    /// tile's dialog and popup.
    /// </summary>
    IEnumerator chargerFormulaireEtOuvrirProjet()
    {
        InfoPCA.formulaireChoisi = FormulaireJeu.recupFormulairePrecharge(InfoPCA.animationEnCoursDeCreation.idFormulaire);
        yield return StartCoroutine(initPostCreationAnimation.recupDonnesFormulaireAdataptionAutomate(dialog, popupChargement));
    }
}
