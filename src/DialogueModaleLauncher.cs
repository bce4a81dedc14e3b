/*
 * Shows a modal popup with up to three buttons and intercepts application quit. Each Open overload
 * first calls surOuverturePopupup, which shows the panel, resets every button to just ClosePanel
 * and hides them all. The overload then adds the caller's action after ClosePanel, sets the labels
 * and shows only the buttons it uses, so each click closes the panel before running the action.
 * The static fermetureAutorise flag lets OnApplicationQuit tell a confirmed exit from one to
 * cancel. The other public methods are ready-made prompts built on Open.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;

public class DialogueModaleLauncher : MonoBehaviour {
    public Text texte;
	public Button yesButton;
	public Button noButton;
	public Button cancelButton;

	public GameObject popUp;
	public GameObject boutonFermerPopup;

	/// <summary>
	/// Static, so it is shared by every instance. While false, quitting is cancelled. Each path
	/// that really quits sets it to true just before Application.Quit, so the quit request that
	/// follows is let through.
	/// </summary>
	public static bool fermetureAutorise;

	/// <summary>
	/// Added lazily by saveProjetAnimation and reused on later saves.
	/// </summary>
	private PCA_EnregistrementAnimation enregistrerProjetAnimation;
	private bool resolutionEnCours = false;
	private const int sensibilite = 5;
	private int lastWidth = Screen.width;
	private int lastHeight = Screen.height;
	private const int largeurEcran = 16;
	private const int hauteurEcran = 9;
	private const float tempsAttenteResize = 0.5f;
	private int largeurEcranPrecedante;
	private const string messageOuvertureNavigateur = "Le lien est en cours d'ouverture dans votre navigateur internet.";

	/// <summary>
	/// Keeps the popup hidden until an Open call.
	/// </summary>
	private void Awake() {
        ClosePanel();
		if (boutonFermerPopup != null) {
			boutonFermerPopup.SetActive(false);
		}
	}

    // Start is called before the first frame update
    void Start() {
    }

    // Update is called once per frame
    void Update() {
	}

	IEnumerator setResolution() {
		int largeur = Screen.width;
		int hauteur = Screen.height;
		if (largeur >= lastWidth + sensibilite || largeur <= lastWidth - sensibilite || hauteur >= lastHeight + sensibilite || hauteur <= lastHeight - sensibilite) {
			do {
				largeur = Screen.width;
				hauteur = Screen.height;
				yield return new WaitForSeconds(tempsAttenteResize);
			} while (largeur != Screen.width || hauteur != Screen.height);
			if (Mathf.Abs(largeur - lastWidth) > Mathf.Abs(hauteur - lastHeight)) {
				int hauteurCorrige = (largeur * hauteurEcran) / largeurEcran;
				Screen.SetResolution(largeur, hauteurCorrige, false);
				largeurEcranPrecedante = lastWidth;
				lastWidth = largeur;
				lastHeight = hauteurCorrige;
			} else {
				int largeurCorrige = (hauteur * largeurEcran) / hauteurEcran;
				Screen.SetResolution(largeurCorrige, hauteur, false);
				largeurEcranPrecedante = lastWidth;
				lastWidth = largeurCorrige;
				lastHeight = hauteur;
			}
		}
		resolutionEnCours = false;
	}


	/// <summary>
	/// Setting a sibling index past the last child puts this object last among its siblings, so in
	/// a UI canvas it draws above them. Clearing listeners stops actions from an earlier Open
	/// running again. RemoveAllListeners removes only runtime listeners, not ones set in the
	/// inspector.
	/// </summary>
	void surOuverturePopupup() {
		transform.SetSiblingIndex(10002);
		popUp.SetActive(true);
		if (boutonFermerPopup != null) {
			boutonFermerPopup.SetActive(false);
		}

		yesButton.onClick.RemoveAllListeners();
		yesButton.onClick.AddListener(ClosePanel);

		noButton.onClick.RemoveAllListeners();
		noButton.onClick.AddListener(ClosePanel);

		cancelButton.onClick.RemoveAllListeners();
		cancelButton.onClick.AddListener(ClosePanel);

		yesButton.gameObject.SetActive(false);
		noButton.gameObject.SetActive(false);
		cancelButton.gameObject.SetActive(false);
	}

	/// <summary>
	/// Yes, No and Cancel variant with fixed French labels.
	/// </summary>
	public void Open(string question, UnityAction yesEvent, UnityAction noEvent, UnityAction cancelEvent) {
		surOuverturePopupup();

		yesButton.onClick.AddListener(yesEvent);
		yesButton.GetComponentInChildren<Text>().text = "Oui";

		noButton.onClick.AddListener(noEvent);
		noButton.GetComponentInChildren<Text>().text = "Non";

		cancelButton.onClick.AddListener(cancelEvent);
		cancelButton.GetComponentInChildren<Text>().text = "Annuler";
		texte.text = question;

		yesButton.gameObject.SetActive(true);
		noButton.gameObject.SetActive(true);
		cancelButton.gameObject.SetActive(true);
	}

	/// <summary>
	/// The extra close button only appears when requested and assigned, because surOuverturePopupup
	/// hid it.
	/// </summary>
	public void Open(string question, UnityAction yesEvent, string txtYes, UnityAction noEvent, string txtNo, UnityAction cancelEvent, string txtCancel, bool inAjouterBoutonFermerPopup = false) {
		surOuverturePopupup();

		yesButton.onClick.AddListener(yesEvent);
		yesButton.GetComponentInChildren<Text>().text = txtYes;

		noButton.onClick.AddListener(noEvent);
		noButton.GetComponentInChildren<Text>().text = txtNo;

		cancelButton.onClick.AddListener(cancelEvent);
		cancelButton.GetComponentInChildren<Text>().text = txtCancel;
		texte.text = question;

		yesButton.gameObject.SetActive(true);
		noButton.gameObject.SetActive(true);
		cancelButton.gameObject.SetActive(true);

		if (inAjouterBoutonFermerPopup && boutonFermerPopup != null) {
			boutonFermerPopup.SetActive(true);
		}
	}

	/// <summary>
	/// Two buttons only; the cancel button stays hidden.
	/// </summary>
	public void Open(string question, UnityAction yesEvent, UnityAction noEvent) {
		surOuverturePopupup();

		yesButton.onClick.AddListener(yesEvent);
		yesButton.GetComponentInChildren<Text>().text = "Oui";

		noButton.onClick.AddListener(noEvent);
		noButton.GetComponentInChildren<Text>().text = "Non";
		texte.text = question;

		yesButton.gameObject.SetActive(true);
		noButton.gameObject.SetActive(true);
	}

	public void Open(string question, UnityAction yesEvent, string txtYes, UnityAction noEvent, string txtNo) {
		surOuverturePopupup();

		yesButton.onClick.AddListener(yesEvent);
		yesButton.GetComponentInChildren<Text>().text = txtYes;

		noButton.onClick.AddListener(noEvent);
		noButton.GetComponentInChildren<Text>().text = txtNo;
		texte.text = question;

		yesButton.gameObject.SetActive(true);
		noButton.gameObject.SetActive(true);
	}

	/// <summary>
	/// The action is empty, so OK only closes the panel.
	/// </summary>
	public void OpenMessageOuvertureNavigateur() {
		Open(messageOuvertureNavigateur, () => { });
	}

	/// <summary>
	/// Single-button variant labelled "OK".
	/// </summary>
	public void Open(string question, UnityAction yesEvent) {
		surOuverturePopupup();

		yesButton.onClick.AddListener(yesEvent);
		yesButton.GetComponentInChildren<Text>().text = "OK";
		texte.text = question;

		yesButton.gameObject.SetActive(true);
	}

	public void Open(string question, UnityAction yesEvent, string inTextBouton) {
		surOuverturePopupup();

		yesButton.onClick.AddListener(yesEvent);
		yesButton.GetComponentInChildren<Text>().text = inTextBouton;
		texte.text = question;

		yesButton.gameObject.SetActive(true);
	}

	/// <summary>
	/// No button is shown here, so closing needs an explicit ClosePanel call.
	/// </summary>
	public void Open(string inMessage) {
		surOuverturePopupup();

		texte.text = inMessage;
	}

	public void ClosePanel() {
		popUp.SetActive(false);
	}

	/// <summary>
	/// Once the quit is cancelled, a save prompt is shown when not in moderation or group-admin
	/// mode and one of the three animation-editing scenes is open. Yes saves and then quits, No
	/// quits at once, and Cancel keeps the app open. The return stops the generic confirmation from
	/// replacing that prompt.
	/// </summary>
	public void OnApplicationQuit() {
		if (!fermetureAutorise) {
			Application.CancelQuit();

			if (!InfoGeneral.enModeration && !AG_AccueilAdminGroupement.adminGroupementEnCours) {
				if (SceneControllerLauncher.isSceneOpen("PCA_CreationAnimation") || SceneControllerLauncher.isSceneOpen("PCA_CreationQuestion") || SceneControllerLauncher.isSceneOpen("PCA_Finalisation")) {
					Open("Voulez-vous sauvegarder votre projet avant de quitter?", () => {
						StartCoroutine(saveProjetAnimation());
					}, "Oui", () => {
						fermetureAutorise = true;
						Application.Quit();
					}, "Non", () => {
						fermetureAutorise = false;
					}, "Annuler");
					return;
				}
			}
			Open("Voulez-vous vraiment fermer Pelradex?", () => {
				fermetureAppli();
			}, () => {
				fermetureAutorise = false;
			});
		}
	}

	public void fermetureAppli() {
		fermetureAutorise = true;
		Application.Quit();
	}

	/// <summary>
	/// Marks the animation to be moderated on app exit and clears its moderator id (-1). It then
	/// waits for the whole upload coroutine before quitting, so the app does not close mid-upload.
	/// </summary>
	IEnumerator saveProjetAnimation() {
		InfoPCA.animationEnCoursDeCreation.setEtatModeration((int)EnumEtatMedia.quand_je_quitte_l_appli);
		InfoPCA.animationEnCoursDeCreation.idModerateur = -1;
		InfoPCA.enregistrementProjet = true;
		if (enregistrerProjetAnimation == null) {
			enregistrerProjetAnimation = gameObject.AddComponent<PCA_EnregistrementAnimation>();
		}
		yield return StartCoroutine(enregistrerProjetAnimation.uploadAnimationAutomate());
		
		fermetureAutorise = true;
		Application.Quit();
	}

	/// <summary>
	/// When no navigation mode matches, the title simply lacks a section name. The first button
	/// opens a pricing document in the browser. The second sets a flag read by the ticket scene,
	/// then loads that scene. Cancel only closes.
	/// </summary>
	public void ouvrirMessageDexpiration() {
		string titre = "Vous n'avez pas accès à la partie ";

		if (ModeApplication.isNavigation((int)EnumNavigation.pca)) {
			titre += "ANIMATION";
		} else if (ModeApplication.isNavigation((int)EnumNavigation.jukebox)) {
			titre += "JUKEBOX";
		} else if (ModeApplication.isNavigation((int)EnumNavigation.rm)) {
			titre += "REMUE MENINGES";
		} else if (ModeApplication.isNavigation((int)EnumNavigation.gazette)) {
			titre += "GAZETTE";
		}

		titre += " de Pelradex";

		Open(titre, () => {
			Application.OpenURL("https://www.editeur.example/services_et_tarif_2023.pdf");
		}, "Voir les tarifs", () => {
			Ti_VoirTicketCompte.poserQuestionAwivy = true;
			SceneControllerLauncher.loadByName("Ti_VoirTicketCompte");
		}, "Nous contacter", () => {
		},"Annuler");
	}

	/// <summary>
	/// When inCondition is false, no dialog appears and the action runs immediately.
	/// </summary>
	public void demandeConfirmationSiCondition(bool inCondition, string inMessageConfirmation, UnityAction inActionContinuer) {
		if (inCondition) {
			Open(inMessageConfirmation, () => {
				inActionContinuer();
			}, "Continuer", () => {
				// Ne rien faire de plus
			}, "Annuler");
		} else {
			inActionContinuer();
		}
	}

	/// <summary>
	/// Yes loads the login scene; No just closes the panel.
	/// </summary>
	public void messageImpossibleHorsLigneSeConnecter() {
		Open("Impossible d'accéder à cette fonctionnalité hors-ligne. Souhaitez-vous vous connecter ?", () => {
			SceneControllerLauncher.loadByName("Mc_Login");
		}, "Oui", () => { }, "Non");
	}
}
