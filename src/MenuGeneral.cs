/*
 * Runs the main navigation menu. Start hides the detail panels and switches the whole menu off in
 * moderation or group-admin mode. Otherwise it shows the user name or "Hors ligne" and marks the
 * button of whichever known scene is open. Each click handler sets static flags for its target
 * screen, then goes through verifELancerScene. That method refuses most scenes while offline and
 * offers to save before leaving the creation scenes, saving through the
 * PCA_EnregistrementAnimation component that Start adds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class MenuGeneral : MonoBehaviour
{
    public UnityEngine.UI.Text afficheNomUser;
    public GameObject ensembleBaseMenu;
    public GameObject[] ensembleDetailMenu;
    public GameObject espaceUtilisateur;
    public GameObject jouer;
    public GameObject choisir;
    public GameObject creer;
    public GameObject aide;

    /// <summary>
    /// Button group of the scene currently open. It is set only by rendreTableauBoutonInactif and
    /// read by clicAfficherDetail and clicCacherDetail, so those need afficherEtapeActuel to have
    /// matched a scene first.
    /// </summary>
    private GameObject etapeActuel;

    /// <summary>
    /// When true the base menu stays shown at all times; when false it is shown only while the
    /// detail panels are open.
    /// </summary>
    public bool menuNormalPasReduit = false;

    public DialogueModaleLauncher Dialog;
    public GameObject tutoImage;

    PCA_EnregistrementAnimation enregistrerProjetAnimation;


    // Start is called before the first frame update
    void Start()
    {
        if (Dialog == null) {
            Dialog = GameObject.FindGameObjectWithTag("DialogModale").GetComponent<DialogueModaleLauncher>();
        }

        enregistrerProjetAnimation = gameObject.AddComponent<PCA_EnregistrementAnimation>();

        // Detail panels start hidden in every case, including the moderation and group-admin cases
        // that return right after.
        for (int i = 0; i < ensembleDetailMenu.Length; i++)
        {
            ensembleDetailMenu[i].gameObject.SetActive(false);
        }

        if (InfoGeneral.enModeration || AG_AccueilAdminGroupement.adminGroupementEnCours)
        {
            gameObject.SetActive(false);
            return;
        }

        if (tutoImage == null) {
            aide.gameObject.SetActive(false);
        }

        if (menuNormalPasReduit)
        {
            ensembleBaseMenu.SetActive(true);
        }
        else
        {
            ensembleBaseMenu.SetActive(false);
        }

        if(InfoMC.sessionHorsLigne ) {
            afficheNomUser.text = "Hors ligne";
        
        }
        else {
            afficheNomUser.text = Utilisateur.utilisateurActuel.contact.recupNomTexte();
        }

        afficherEtapeActuel();
    }

    /// <summary>
    /// Checks the open scenes in a fixed order and marks only the first match, so with both
    /// Eu_EspaceAnimation and Ca_Catalogue open the jouer group is chosen; if none match,
    /// etapeActuel stays unset.
    /// </summary>
    void afficherEtapeActuel() {
        if (SceneControllerLauncher.isSceneOpen("Eu_EspaceAnimation"))
        {
            rendreTableauBoutonInactif(jouer);
        }
        else if (SceneControllerLauncher.isSceneOpen("Ca_Catalogue")) {
            rendreTableauBoutonInactif(choisir);
        }
        else if (SceneControllerLauncher.isSceneOpen("PCA_EspaceProjet") || SceneControllerLauncher.isSceneOpen("PCA_ChoixModule") || SceneControllerLauncher.isSceneOpen("PCA_CreationAnimation") || SceneControllerLauncher.isSceneOpen("PCA_CreationQuestion") || SceneControllerLauncher.isSceneOpen("PCA_Finalisation"))
        {
            rendreTableauBoutonInactif(creer);
        }
        else if (SceneControllerLauncher.isSceneOpen("Mc_espacepersonnel") || SceneControllerLauncher.isSceneOpen("Mc_AdminEtablissement") || SceneControllerLauncher.isSceneOpen("Mc_ModifierMDP"))
        {
            rendreTableauBoutonInactif(espaceUtilisateur);
        }
    }

    /// <summary>
    /// Expects the group to have children named "BtnBase", which holds a "selection" child, and
    /// "BtnDetail"; Transform.Find returns null for a missing name, so the lines below would throw.
    /// </summary>
    void rendreTableauBoutonInactif(GameObject inGameObject) {
        etapeActuel = inGameObject;

        inGameObject.transform.Find("BtnBase").GetComponent<Button>().interactable = false;
        inGameObject.transform.Find("BtnBase").Find("selection").gameObject.SetActive(true);
        inGameObject.transform.Find("BtnDetail").GetComponent<Button>().interactable = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Same target scene as clicJouer; the two differ only in afficherAnimationDejaTelechargee,
    /// false here and true there.
    /// </summary>
    public void clicChoisir()
    {
        InfoCA.dansHistorique = false;
        EspaceAnimationHorsLigne.afficherAnimationDejaTelechargee = false;

        verifELancerScene("Ca_Catalogue");
    }

    public void clicJouer()
    {
        InfoCA.dansHistorique = false;
        EspaceAnimationHorsLigne.afficherAnimationDejaTelechargee = true;

        verifELancerScene("Ca_Catalogue");
    }

    public void clicCreer()
    {
        InfoPCA.animationEnCoursDeCreation = new AnimationAutomate();
        InfoPCA.animationEnCoursDeCreation.idEditeur = Utilisateur.utilisateurActuel.ID;

        // The new project is tied to the current group only when that group has exclusive content;
        // otherwise idGroupement is -1.
        if(Groupement.groupementActuel != null && Groupement.groupementActuel.exclusiviteContenus) {
            InfoPCA.animationEnCoursDeCreation.idGroupement = Groupement.groupementActuel.ID;
        } else {
            InfoPCA.animationEnCoursDeCreation.idGroupement = -1;
        }

        verifELancerScene("PCA_EspaceProjet");
    }

    public void clicIconeUtilisateur()
    {
        // The true argument skips the offline check, so this scene opens even without a
        // connection.
        verifELancerScene("ABO_AccueilBoiteOutil", true);
    }

    public void clicAide() {
        if (tutoImage != null) {
            tutoImage.SetActive(true);
        }
    }

    public void clicEnvelop() {
        verifELancerScene("Ti_Aide");
    }

    public void clicQuitter() {
		Dialog.Open("Etes-vous certain de vouloir quitter l'application?",
		() => {
			Application.Quit();
		}, "Oui",
		() => {
		}, "Non");
	}

    public void clicAfficherDetail()
    {
        for (int i = 0; i < ensembleDetailMenu.Length; i++)
        {
            ensembleDetailMenu[i].gameObject.SetActive(true);
        }
        etapeActuel.transform.Find("BtnBase").Find("selection").gameObject.SetActive(false);

        if (!menuNormalPasReduit)
        {
            ensembleBaseMenu.gameObject.SetActive(true);
        }
    }

    public void clicCacherDetail()
    {
        for (int i = 0; i < ensembleDetailMenu.Length; i++)
        {
            ensembleDetailMenu[i].gameObject.SetActive(false);
        }
        etapeActuel.transform.Find("BtnBase").Find("selection").gameObject.SetActive(true);

        if (!menuNormalPasReduit)
        {
            ensembleBaseMenu.SetActive(false);
        }
    }

    /// <summary>
    /// Three outcomes: an offline prompt offering the login scene, a save prompt when leaving a
    /// creation scene, or a direct load; each prompt returns early so the scene is then loaded only
    /// by the chosen answer.
    /// </summary>
    public void verifELancerScene(string inNomScene, bool inLancerMemeHorsLigne = false) {
        // scenario de base
        if(!inLancerMemeHorsLigne) {
            if (InfoMC.sessionHorsLigne || !fonctionGeneral.CheckForInternetConnection()) {
                // Eu_EspaceAnimation is the one scene let through offline.
                if (inNomScene != "Eu_EspaceAnimation")
                {
                    Dialog.Open("Impossible d'accéder à cette fonctionnalité hors-ligne. Souhaitez-vous vous connecter ?",() => {
                        SceneControllerLauncher.loadByName("Mc_Login");
                    }, "Oui", () => {
                    }, "Non");
                    return;
                }
            }
        }

        // si le projet possede des modifications a enregistrer
        if(!InfoGeneral.enModeration && !AG_AccueilAdminGroupement.adminGroupementEnCours) {
            // Only these three scenes prompt for saving; PCA_EspaceProjet and PCA_ChoixModule,
            // though marked as creation by afficherEtapeActuel, load straight away.
            if (SceneControllerLauncher.isSceneOpen("PCA_CreationAnimation") || SceneControllerLauncher.isSceneOpen("PCA_CreationQuestion") || SceneControllerLauncher.isSceneOpen("PCA_Finalisation"))
            {
                // "Oui" saves and hands the target scene to the upload, "Non" loads the scene
                // without saving, and "Annuler" does nothing so the user stays put.
                Dialog.Open("Voulez-vous sauvegarder votre projet avant de quitter?",
                () => {
                    StartCoroutine(saveProjetAnimation(inNomScene));
                }, "Oui",
                () =>
                {
                    SceneControllerLauncher.loadByName(inNomScene);
                }, "Non", () => {

                }, "Annuler", false);

                return;
            }
        }

        SceneControllerLauncher.loadByName(inNomScene);
    }

    /// <summary>
    /// Shows a progress dialog, sets the project's moderation state and clears its moderator,
    /// raises InfoPCA.enregistrementProjet, then waits on the upload coroutine, which receives the
    /// target scene and the dialog.
    /// </summary>
    public IEnumerator saveProjetAnimation(string inNomScene) {
        Dialog.Open("Sauvegarde de l'animation en cours...");
        InfoPCA.animationEnCoursDeCreation.setEtatModeration(14);
        InfoPCA.animationEnCoursDeCreation.idModerateur = -1;
        InfoPCA.enregistrementProjet = true;
        yield return StartCoroutine(enregistrerProjetAnimation.uploadAnimationAutomate(inNomScene,Dialog));
    }
}
