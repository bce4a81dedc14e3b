/*
 * Gathers the French messages of the application screens as string constants, grouped by name
 * prefixes such as CA_, JB_, DW_, NT_, EGE_ and GZ_. The class derives from MonoBehaviour but has
 * no instance members, so the texts are read through the class name without any scene object.
 * Being const, each string is copied at compile time into the code that reads it, and any change
 * needs that code rebuilt.
 */
using UnityEngine;

public class MessageAppli : MonoBehaviour {
	
	/// <summary>
	/// Ends with a space, as several messages here do, so text appended right after it stays
	/// separated.
	/// </summary>
	public const string fonctionnaliteImpossibleHorsLigne = "Impossible d'accéder à cette fonctionnalité hors-ligne. ";
	public const string attentionModificationEffectuee = "Attention ! Une modification a été effectuée, celle-ci ne sera pas enregistrée. Êtes-vous certain de vouloir continuer ? ";
	public const string confirmationAnnulerTelechargementEnCours = "Êtes-vous sûr de vouloir annuler le téléchargement en cours ?";
	public const string animationDejaTelechargee = "Cette animation a déjà été téléchargée.";
	public const string playlistDejaTelechargee = "Cette playlist a déjà été téléchargée.";
	public const string animationEnAttenteDeTelechargement = "Cette animation est déjà en attente de téléchargement.";
	public const string playlistEnAttenteDeTelechargement = "Cette playlist est déjà en attente de téléchargement.";
	public const string animationEnCoursDeTelechargement = "Cette animation est déjà en cours de téléchargement.";
	public const string playlistEnCoursDeTelechargement = "Cette playlist est déjà en cours de téléchargement.";
	/// <summary>
	/// The limits of 10 animations here and 6 playlists in the next message are literal text that
	/// no constant ties to anything, so these messages must be edited by hand if the enforced
	/// limits change.
	/// </summary>
	public const string tropDanimationTelechargee = "Vous avez atteint la limite de 10 animations téléchargées. Vous devez supprimer des animations téléchargées avant de pouvoir en télécharger des nouvelles.";
	public const string tropDplaylistTelechargee = "Vous avez atteint la limite de 6 playlists téléchargées. Vous devez supprimer des playlists téléchargées avant de pouvoir en télécharger des nouvelles.";
	public const string animationUniquementClient = "Cette animation est uniquement accessible aux clients";
	public const string fonctionnaliteUniquementClientJukeBox = "Cette fonctionnalité est uniquement accessible aux clients du JukeBox de Pelradex.";
	/// <summary>
	/// A sentence fragment ending in a space, complete only once further text is appended after it.
	/// </summary>
	public const string CA_messageUtiliserLaDerniereFoisLe = "Vous l'avez utilisée le ";
	public const string CA_messageAnimationPasUtilise = "Vous n'avez pas utilisé cette animation";
	public const string JB_messageApresCliqueVignetteCatalogueJukeBox = "Vous pouvez télécharger la playlist pour l’écouter ensuite sans connexion internet ou la jouer en ligne.";
	public const string JB_etesVousCertainDeVouloirQuitterLaCreationPlaylist = "Êtes-vous sûr de vouloir quitter la création de votre playlist ?";
	public const string suspensionTelechargement = "Le ou les téléchargements en cours vont être suspendus.";
	public const string annulationTelechargement = "Le ou les téléchargements en cours vont être annulés.";
	public const string contactezElletecDePelradex = "Veuillez contacter claude de Pelradex par mail sur claude@app.example ou par téléphone au 01.02.03.04.05. ";

	/// <summary>
	/// Ends with a space, so it can be followed by DW_connectezVousPourTelecharger or
	/// DW_lancerLeTelechargementAnimation in a single message.
	/// </summary>
	public const string DW_animationManquanteDansDefi = "Vous n'avez pas téléchargé toutes les animations du défi. ";
	public const string DW_connectezVousPourTelecharger = "Connectez-vous pour télécharger les animations manquantes.";
	public const string DW_lancerLeTelechargementAnimation = "Voulez-vous télécharger les animations manquantes tout de suite ?";
	public const string DW_defiTermineReconnectezVous = "Félicitations, vous avez terminé le défi ! Éteignez l’application puis reconnectez-vous pour que votre score soit pris en compte.";
	/// <summary>
	/// The 30-point penalty is repeated in DW_ExplicationScore, so the two texts must change
	/// together.
	/// </summary>
	public const string DW_AttentionIndiceFaitPerdreDesPoints = "Rappel : vous perdez 30 points par joker ou indice utilisé.";
	/// <summary>
	/// By the rule stated here, a right answer with two hints scores 100 - 60 = 40, and with three
	/// hints 100 - 90 = 10 is raised to the 25-point minimum; the \n\n pairs need a text box that
	/// renders line breaks.
	/// </summary>
	public const string DW_ExplicationScore = "Calcul des points : \n\nUne bonne réponse => 100 points\n\nPour chaque joker ou indice utilisé => -30 points\n\nPeu importe le nombre de joker utilisé, vous gagnerez toujours un minimum de 25 points en cas de bonne réponse.\n\nEn cas de mauvaise réponse vous obtenez 0 point.";
	public const string DW_animationTermineReconnectezVous = "Félicitations, vous avez terminé l'animation ! Éteignez l’application puis reconnectez-vous pour que votre score soit pris en compte.";
	public const string DW_participationDefiNonRemonte = "Vous avez participé à un défi, vous devez vous connecter pour que votre score soit pris en compte.";

	public const string NT_vousVenezDeFaireLanimation = "Vous venez de jouer à l'animation ";
	public const string NT_vousVenezDeSupprimerLanimation = "Vous venez de supprimer l'animation ";
	public const string NT_voulezVousMettreUnNoteOuUnCommentaire = "Voulez-vous mettre une note ou un commentaire à cette animation ?";

	public const string CA_voulezVousSuggererUnThemeDanimationAlequipePelradex = "Vous ne trouvez pas ce que vous voulez dans le catalogue d'animation ? Voulez-vous suggérer une thématique d'animation à l'équipe Pelradex ?";
	public const string WEBGL_ModifImageEtSonPasDispoWebGL = "Vous ne pouvez pas ajouter des images et des sons dans la version Web de Pelradex.";
	public const string EGE_avantEnregistrementPage = "Êtes-vous certain de vouloir enregistrer la page ?";
	public const string EGE_annulerEnregistrementPage = "Êtes-vous certain de vouloir quitter l'enregistrement de la page sans enregistrer les modifications ?";
	public const string EGE_tropDeTexteDansArticle = "Il y a trop de texte dans l'article. Veuillez réduire le texte avant de valider.";
	/// <summary>
	/// The \n forces the second sentence onto its own line.
	/// </summary>
	public const string GZ_messageWarningForfaitHeureGazette = "Vous avez un forfait heure.\nUn clique sur une gazette sera comptabilisé comme 1 heure d'utilisation. Vous pouvez cliquer plusieurs fois sur la même gazette, aucun temps supplémentaire ne vous sera décompté.";
}
