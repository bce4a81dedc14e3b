/*
 * Shows one playlist tile in the catalogue: its name, an optional icon, banners, a downloaded
 * flag, and buttons to play, delete the local copy or deactivate the playlist. initAnimationTexte
 * sets the tile up text-only with the image hidden; the icon arrives later through
 * litEtAfficheImageAnim or afficheImagePrecharge. Both are guarded by
 * imageAfficherOuEnCoursAffichage, so a tile loads its image at most once. Deactivation asks for
 * confirmation, then uploads the playlist with moderation state 10 through
 * InfoPCA.animationEnCoursDeCreation, which is reset afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class JB_AfficheurMommentCatalogue : MonoBehaviour
{
	public AnimationAutomate localPlaylist;
	public Image imageJeu;
	public Text texteAvecImage;
	public Text texteSansImage;
	public GameObject panelPlaylistDejaTelechargee;
	public GameObject boutonSupprimerPlaylist;
	public GameObject bandeauNouveaute;
	public GameObject bandeauEssai;
	public GameObject bandeauPrive;
	public Text textEssai;
	public GameObject bandeauChroniqueSonore;

	public GameObject boutonDesactiver;

	public ModeProJukeBox scriptLecturePlayList;
	public TelechargementAnimation telechargementAnimation;

	public bool imageAfficherOuEnCoursAffichage = false;
	public JB_NewCatalogue scriptCatalogue;
	DialogueModaleLauncher Dialog;
	PopupChargement popupChargement;

	private void Awake()
	{
		// Depends on a scene object named "DialogueModal" that carries a DialogueModaleLauncher.
		Dialog = GameObject.Find("DialogueModal").GetComponent<DialogueModaleLauncher>();
	}

	// Start is called before the first frame update
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	public void initAnimationTexte( AnimationAutomate inAnimation, PopupChargement inPopupChargement )
	{
		popupChargement = inPopupChargement;
		localPlaylist			=	inAnimation;
		texteAvecImage.enabled	=	false;
		Color colorImageJeu		=	imageJeu.color;
		// Alpha 0 hides the image without removing it from the layout.
		colorImageJeu.a			=	0;
		imageJeu.color			=	colorImageJeu;
		texteSansImage.text		=	inAnimation.nom;

		afficherBandeauHaut( inAnimation );
		afficherBandeauBas();
		afficherFlagDejaTelecharge();
	}

	void afficherBandeauHaut( AnimationAutomate inAnimation )
	{
		bandeauChroniqueSonore.SetActive( false );
		if( inAnimation.type == (int)AnimationAutomate.typeAnimation.chroniqueSonore )
		{
			bandeauChroniqueSonore.SetActive( true );
		}

		if( boutonDesactiver != null )
		{
			// The deactivate button appears only for a playlist that is not in the catalogue, was
			// edited by the current user and is not downloaded locally.
			if( !inAnimation.isInCatalogue() && inAnimation.idEditeur == Utilisateur.utilisateurActuel.ID && 
				!EspaceAnimationHorsLigne.isAnimationDejaTelechargee( inAnimation.ID ) )
			{
				boutonDesactiver.SetActive( true );
			}
			else
			{
				boutonDesactiver.SetActive( false );
			}
		}

	}
	/// <summary>
	/// Checks run in order: an inaccessible playlist shows the trial banner with its status text;
	/// an unmoderated one shows no banner; otherwise the "new" banner shows for recent creation
	/// dates. The private banner is hidden in every branch.
	/// </summary>
	void afficherBandeauBas()
	{
		DateFiltre pointerDate = new DateFiltre();
		pointerDate.mettreAaujourdhui(0);

		if( !localPlaylist.isAccessible(InfoEU.espaceUtilisateur.niveauUtilisateur) )
		{
			bandeauPrive.SetActive( false );
			bandeauEssai.SetActive( true );
			textEssai.text = localPlaylist.recupEtatTexte();
			bandeauNouveaute.SetActive( false );
		}
        else if( !localPlaylist.isModeree() )
		{
			bandeauPrive.SetActive( false );
			bandeauNouveaute.SetActive( false );
			bandeauEssai.SetActive( false );
		}
		else if( ( Mathf.Abs( pointerDate.mois - localPlaylist.dateCreation.mois ) <= 1 && 
				 pointerDate.annee - localPlaylist.dateCreation.annee == 0 ) ||
				 ( pointerDate.mois - 1 == 0 && localPlaylist.dateCreation.mois == 12 &&
				 pointerDate.annee - localPlaylist.dateCreation.annee == 1 ) )
		{
			// A previous month is counted as 31 days. Created on 20 March and viewed on 3 April
			// gives 3 + 31 - 20 = 14, which is 15 or less, so the playlist counts as new. Within
			// the same month the day gap must be 15 or less.
			if( ( ( pointerDate.mois - localPlaylist.dateCreation.mois == 0 && Mathf.Abs( pointerDate.jour - localPlaylist.dateCreation.jour ) <= 15 ) ||
				( ( pointerDate.mois - localPlaylist.dateCreation.mois == 1 || ( pointerDate.mois == 1 && localPlaylist.dateCreation.mois == 12 ) ) && pointerDate.jour + 31 - localPlaylist.dateCreation.jour <= 15 ) ) )
			{
				bandeauNouveaute.SetActive( true );
				bandeauEssai.SetActive( false );
				bandeauPrive.SetActive( false );
			}
			else
			{
				bandeauNouveaute.SetActive( false );
				bandeauEssai.SetActive( false );
				bandeauPrive.SetActive( false );
			}

		}
		else
		{
			bandeauNouveaute.SetActive( false );
			bandeauEssai.SetActive( false );
			bandeauPrive.SetActive( false );
		}
	}

	public IEnumerator litEtAfficheImageAnim()
	{
		if( !imageAfficherOuEnCoursAffichage )
		{
			imageAfficherOuEnCoursAffichage	=	true;
			// Nothing is loaded when a sprite is already set or the playlist has no icon link.
			if( imageJeu.sprite == null && localPlaylist.lienIcone != "" )
			{
				ChargementImage localChargementImage = gameObject.AddComponent<ChargementImage>();

				// Offline, the icon is read from the playlist's download folder without yielding;
				// online, the coroutine waits for the download from "upload/Image/AnimationAuto/".
				if( InfoMC.sessionHorsLigne )
				{
					localChargementImage.chargementImageSurDevice( TelechargementAnimation.recupNomDossierEnregistrement(localPlaylist), localPlaylist.lienIcone, null	, null );
				}
				else
				{
					yield return StartCoroutine( localChargementImage.chargementImageEnLigne("upload/Image/AnimationAuto/", localPlaylist.lienIcone, null, null ) );
				}

				updateAfficheImageAnim( localChargementImage.spriteRecuperee  );
				
				// Stores the sprite under lienIcone so afficheImagePrecharge can reuse it.
				PieceJointeLocal.ajouterPieceJointe( localPlaylist.lienIcone, imageJeu.sprite, false );
			}
		}
	}

	public void afficheImagePrecharge()
	{
		if( !imageAfficherOuEnCoursAffichage )
		{
			imageAfficherOuEnCoursAffichage	=	true;

			updateAfficheImageAnim( PieceJointeLocal.recupImageAvecNom( localPlaylist.lienIcone ) );
		}
	}

	public void updateAfficheImageAnim( Sprite inSprite )
	{
		// A null sprite puts the tile back in its text-only state.
		if( inSprite != null )
		{
			imageJeu.sprite			=	inSprite;
			Color colorImageJeu		=	imageJeu.color;
			colorImageJeu.a			=	1;
			imageJeu.color			=	colorImageJeu;
			texteSansImage.enabled	=	false;
			texteAvecImage.text		=	localPlaylist.nom;
			texteAvecImage.enabled	=	true;
		}
		else
		{
			texteAvecImage.enabled	=	false;
			Color colorImageJeu		=	imageJeu.color;
			colorImageJeu.a			=	0;
			imageJeu.color			=	colorImageJeu;
			texteSansImage.text		=	localPlaylist.nom;
		}
	}

	public void afficherFlagDejaTelecharge()
	{
		// The downloaded flag and delete button never appear on WebGL.
		if( !PlateformeUtilise.isWebGL() && AnimationAutomate.recupAnimationDansListeAnimationVsId( localPlaylist.ID, EspaceAnimationHorsLigne.listAnimationDejaTelechargee ) != null  )
		{
			panelPlaylistDejaTelechargee.SetActive( true );
			boutonSupprimerPlaylist.SetActive( true );
		}
		else
		{
			panelPlaylistDejaTelechargee.SetActive( false );
			boutonSupprimerPlaylist.SetActive( false );
		}
	}

	public void clicVignetteJukeBox()
	{
		StartCoroutine( scriptLecturePlayList.init( localPlaylist, false , imageJeu.sprite ) );
	}

	public void clicSupprimerAnimation()
	{
		FonctionDebug.Log("Suppression playlist : " + localPlaylist.ID );
		// Deletes the local copy, then has the catalogue refresh the download status of its tiles.
		EspaceAnimationHorsLigne.supprimerAnimationDejaTelechargee( localPlaylist.ID );
		scriptCatalogue.majStatusPlaylistTelecharges();
	}

	public void clicDesactiverPlaylist()
	{
		// Same ownership test as the one that shows the deactivate button.
		if( !localPlaylist.isInCatalogue() && localPlaylist.idEditeur == Utilisateur.utilisateurActuel.ID )
		{
			Dialog.Open("Êtes vous certain de vouloir désactiver cette playlist ? Vous ne pourrez plus la récupérer ultérieurement.", delegate{ StartCoroutine( desactivationPlaylist());}, "Oui", delegate{}, "Annuler");
		}
	}

	IEnumerator desactivationPlaylist()
	{
		popupChargement.Open();
		// Waits one frame so the popup is drawn before the upload starts.
		yield return null;
		PCA_EnregistrementAnimation scriptUpload = gameObject.AddComponent<PCA_EnregistrementAnimation>();
		InfoPCA.animationEnCoursDeCreation 					= localPlaylist;
		InfoPCA.animationEnCoursDeCreation.setEtatModeration( 10 );
		yield return StartCoroutine( scriptUpload.uploadAnimationBDD("JB_Catalogue", false) );
		// After the upload, the creation state is reset, the pending download is set to -1 and the
		// tile destroys itself.
		InfoPCA.animationEnCoursDeCreation = new AnimationAutomate();
		InfoCJB.playlistEnAttenteDeTelechargement = -1;
		popupChargement.ClosePanel();
		Destroy( gameObject );
	}
}
