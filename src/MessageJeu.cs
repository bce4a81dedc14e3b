/*
 * Holds the French messages shown during games as constants and builds one message describing a
 * saved game that can be resumed. Many constants put espaceInsecable before '!', '?' and ':', as
 * French typography requires, so the mark never wraps onto a line by itself.
 * messageReprendrePartieEnCours reads the animation from
 * AnimationAutomate.animationActuellementUtilisee, so that field must already hold the animation
 * of the saved use when the method is called.
 */
using UnityEngine;

public class MessageJeu : MonoBehaviour {
	
// appui sur bouton
	public const string confirmationRetourMenu = "Êtes-vous sûr de vouloir retourner au menu ?";
	public const string confirmationQuitterJeu = "Êtes-vous sûr de vouloir quitter le jeu ?";
	/// <summary>
	/// Starts with a space and is wrapped in parentheses, so it fits after another message.
	/// </summary>
	public const string progressionNonSauvegardee = " (la partie en cours ne sera pas sauvergardée)";
	public const string passerEtRevelerBonneReponse = "Êtes-vous sûr de vouloir passer ? Vous allez révéler la bonne réponse.";
	public const string passerRevelerBonneReponseEtPasDePoint = "Êtes-vous sûr de vouloir passer ? Vous ne marquerez pas de point et révélerez la bonne réponse.";
	public const string passerSansRevelerReponse = "Êtes-vous sûr de vouloir passer ? Vous ne marquerez pas de point.";
	public const string confirmationFinirLeJeu = "Êtes-vous sûr de vouloir terminer le jeu ?";
	public const string confirmationQuitterPelradex = "Êtes-vous sûr de vouloir fermer Pelradex ?";
	public const string etesVousSurDeVouloirEffacerScore = "Êtes-vous sûr de vouloir effacer les scores actuelles ?";
	public const string vousDevezEntrerLesNomsDesEquipes = "Vous devez choisir les noms des équipes.";

	public const string espaceInsecable= "\u00A0";

    public const string felicitation = "Félicitations" +espaceInsecable+ "!";
	public const string dommage = "Dommage" +espaceInsecable+ "!";
    public const string felicitationBonneReponse = "Félicitations ! C'est la bonne réponse" +espaceInsecable+ "!";
    public const string dommageMauvaiseReponse = "Dommage" +espaceInsecable+ "! Ce n'est pas la bonne réponse" +espaceInsecable+ "!";
    public const string felicitationLaReponseEstBien = "Félicitations" +espaceInsecable+ "! La réponse est bien" +espaceInsecable+ ": ";
	public const string dommageLaReponseEst = "Dommage" +espaceInsecable+ "! La réponse est" +espaceInsecable+ ": ";

    public const string nomDeLequipeTest = "Equipe Test";
    public const string labelScore = "Score : ";
    public const string points = "points";
    public const string labelNombreQuestionsRestantes = "Nombre de questions restantes : ";
    /// <summary>
    /// Both the plural and singular forms start with a space so a count can go in front of them,
    /// giving for example '3 questions restantes' or '1 question restante'.
    /// </summary>
    public const string questionsRestantes = " questions restantes";
    public const string questionRestante = " question restante";

    public const string felicitationObjetBienPlace = "Félicitations" +espaceInsecable+ "! Vous avez placé votre objet au bon endroit" +espaceInsecable+ "!";
	public const string dommageObjetMalPlace = "Dommage, ce n'est pas le bon endroit.";
	/// <summary>
	/// Ends with 'placer ' and a space, so the question is complete only once further text is
	/// appended.
	/// </summary>
	public const string confirmationReponseAvantApres = "Êtes-vous sûr de vouloir placer ";
    
    public const string felicitationMemory = "Félicitations" +espaceInsecable+ "! Vous venez de trouver une paire" +espaceInsecable+ "!";
	public const string dommageMemory = "Dommage" +espaceInsecable+ "! Vous pouvez mémoriser les cartes pour la suite du jeu.";
    public const string finDeGrilleMemory = "Félicitations" +espaceInsecable+ "! Vous avez terminé cette manche" +espaceInsecable+ "!";
	public const string confirmationPasserMemory = "Êtes-vous sûr de vouloir arrêter cette manche" +espaceInsecable+ "?";
	
	public const string retourAppli = "Retour à l'application Pelradex en cours...";
    
    public const string besoinDeConnexionInternetPDF = "Vous avez besoin de vous connecter à internet pour ouvrir le PDF.";
    public const string ouvertureDuDocumentEnCours = "Ouverture du document en cours...";
	public const string confirmationReponse = "Êtes-vous sûr de votre réponse" +espaceInsecable+ "?";


	// Son et image sur mobile pas dispo
	public const string fonctionaliteSonDispoWindowOuMac = "Cette fonctionnalité permet d'ajouter un son. Elle est disponible sur ordinateur uniquement.";
	public const string fonctionaliteImageDispoOrdinateur = "Cette fonctionnalité permet d'ajouter une image. Elle est disponible sur ordinateur uniquement.";
	public const string fonctionaliteVideoDispoWindowOuMac = "Cette fonctionnalité permet d'ajouter une vidéo. Elle est disponible sur ordinateur uniquement.";

	// Defi
	public const string messageTerminerJeuDefi = "Félicitations" +espaceInsecable+ "! Vous venez de terminer une épreuve du défi. Vous devez redemarrer Pelradex et vous connecter pour envoyer votre score.";
	public const string messageBesoinInternetPourClassementDefi = "Vous devez être connecté pour consulter le classement du défi.";


	/// <summary>
	/// The \n inside the first part puts the offer on its own line.
	/// </summary>
	public const string messageAccesPourClientJukeBox = "Vous devez être abonné au jukebox de Pelradex pour profiter des chansons en karaoké.\n" + 
		"N'hésitez pas à nous contacter pour bénéficier d'un test gratuit.";


// Puzzle
    public const string messageVeuillezSelectionneUnPiecePuzzle = "Veuillez sélectionner une pièce puzzle.";



    public const string confirmationPasserSudoku = "Êtes-vous sûr de vouloir passer cette grille" +espaceInsecable+ "?";
    public const string felicitationFinDeGrilleSudoku = "Félicitations" +espaceInsecable+ "! Vous avez terminé cette grille" +espaceInsecable+ "!";
	public const string dommageFinDeGrilleSudoku = "Dommage" +espaceInsecable+ "!";
    public const string messageVeuillezUnElementSurLaGauche = "Veuillez sélectionner élément gauche.";

    public const string confirmationPasserCasseTete = "Êtes-vous sûr de vouloir passer ce casse tête " +espaceInsecable+ "?";


    public const string problemeGenerationGrilleMotsCroises = "La grille n'a pas pu être générée correctement, l'animation va être relancée.";



    public const string confirmationQuitterJeuModeResident = "Êtes-vous sûr de vouloir quitter ce jeu " +espaceInsecable+ "?";

    /// <summary>
    /// Builds the resume prompt from four pieces: the date of the saved use, the share of questions
    /// already played, the number of questions left and the team names.
    /// </summary>
    public static string messageReprendrePartieEnCours(UtilisationAnimation inUtilisationAnimation) {
        string message = "Vous avez une partie en cours sur cette animation.";
        message += " Elle a été jouée le "+inUtilisationAnimation.dateAnimation;

        // The total comes from the animation currently in use, not from the saved use, so both
        // must refer to the same animation for the percentage to mean anything.
        int nbTotalQuestionPourAnimation = AnimationAutomate.animationActuellementUtilisee.recupNbTotalQuestion();

        // Counts only the questions of the current animation's sequences whose IDs appear in the
        // saved list, so saved IDs outside the animation are ignored, and a question listed in two
        // sequences counts twice.
        System.Collections.Generic.List<int> listIdQuestionReellementJouee = inUtilisationAnimation.recupListContenusReellementJouee();
        int nbQuestionReellementJouee = 0;
        for (int i = 0; i < AnimationAutomate.animationActuellementUtilisee.listSequences.Count; i++) {
            for(int j = 0; j < AnimationAutomate.animationActuellementUtilisee.listSequences[i].listQuestions.Count; j++) {
                if(listIdQuestionReellementJouee.Contains(AnimationAutomate.animationActuellementUtilisee.listSequences[i].listQuestions[j])) {
                    nbQuestionReellementJouee++;
                }
            }
        }

        FonctionDebug.Log("Ancienne partie :\n"+
            "Nb questions animation = "+nbTotalQuestionPourAnimation+"\n"+
            "Nb questions jouées = "+listIdQuestionReellementJouee.Count);
        // Integer arithmetic that multiplies before dividing and truncates the result: 7 played
        // out of 20 gives 700 / 20 = 35% with 13 left, and 1 out of 3 gives 33%.
        message += " avec une progression de "+ (nbQuestionReellementJouee * 100 / nbTotalQuestionPourAnimation) + "% soit " + (nbTotalQuestionPourAnimation - nbQuestionReellementJouee) +" questions restantes. ";

        // Teams are listed only when there are at least two, so a single team produces ' Sans
        // équipe' in the same way as no team.
        if (inUtilisationAnimation.listEquipe.Count > 1) {
            message += " Avec les équipes : ";
            // Every name except the last is followed by ', ', and the last one gets '.', so teams
            // A, B and C give 'A, B, C.'.
            for (int i = 0; i < inUtilisationAnimation.listEquipe.Count - 1; i++) {
                message += inUtilisationAnimation.listEquipe[i].nom + ", ";
            }
            message += inUtilisationAnimation.listEquipe[inUtilisationAnimation.listEquipe.Count - 1].nom + ".";
        }
        else {
            message += " Sans équipe";
        }
        return message;
	}
}
