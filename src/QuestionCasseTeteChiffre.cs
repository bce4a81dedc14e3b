using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.SocialPlatforms;

using UnityEngine.Networking;


/// <summary>
/// Drives one number-puzzle question: builds the operations, the scratch pads and the correction
/// grid from CasseTeteChiffre, then handles answer checking, hints, skipping, usage reporting and
/// printable image export.
/// </summary>
public class QuestionCasseTeteChiffre : MonoBehaviour
{
    public const string nomScene = "QuestionCasseTeteChiffre";

    // L'ensemble de la question de l'animation
    public GameObject ensembleQuestion;
    // Objet représentant une opération
    public GameObject afficheurOperation;
    // Endroit pour afficher les opérations
    public GameObject supportAfficheurOperation;
    // Zone de la scrollView pour la liste des opérations
    public RectTransform rectTransformScrollOperation;
    // GridLayout des opérations
    public GridLayoutGroup gridLayoutGroupOperation;

    // Objet représentant une zone de brouillon
    public GameObject afficheurBrouillon;
    // Endroit pour afficher les brouillons
    public GameObject supportAfficheurBrouillon;
    // Zone de la scrollView pour la liste des brouillons
    public RectTransform rectTransformScrollBrouillon;
    // GridLayout des brouillons
    public GridLayoutGroup gridLayoutGroupBrouillon;

    // Liste des brouillons
    public List<CTC_AfficheurVariableBrouillon> listAfficheurBrouillon;

    // Le support de l'afficheur des picto
    public GameObject supportAfficheurPicto;
    // L'afficheur d'une image présente dans l'animation
    public GameObject afficheurPicto;

    // Liste des sprites qui varient pour avoir l'aléatoire
    public List<Sprite> listSpriteVariable;


    // L'afficheur de la zone de correction variable
    public GameObject afficheurCorrectionVariable;
    // L'afficheur vide pour les calculs de la zone de correction
    public GameObject afficheurVide;
    // Endroit pour afficher la zone de correction
    public GameObject supportAfficheurCorrectionVariable;
    // Zone de la scrollView pour la zone de correction
    public RectTransform rectTransformScrollCorrection;
    // GridLayout du tableau de correction
    public GridLayoutGroup gridLayoutGroupCorrection;
    // Texte pour afficher le calcul correction
    public Text affichageTexteCorrectionCalcul;

    // Endroit pour mettre le joker
    public GameObject boutonJoker;
    // Ensemble pour passer a la question suivante
    public GameObject ensemblePasserAquestionSuivante;
    // Endroit pour afficher le texte apres question
    public Text texteApresQuestion;
    // Endroit pour mettre le bouton voirCorrection
    public GameObject boutonVoirCorrection;


    /// <summary>
    /// Shown only in test mode or for the developer account; it starts the two-style screenshot
    /// export.
    /// </summary>
    public GameObject boutonGenererImageGazette;
    public GameObject partieAdeplacerLorsImpression;
    public RectTransform espaceOperationLorsImpression;

    // nom du dossier qui contient les images
    const string nomDossierCasseTeteChiffre = "/CasseTeteChiffre";

    // numéro pour enregistrement des images
    static int numeroImage = 0;

    // script pour mettre aux couleurs oblera et gazette
    public ObjetMiseAuxCouleursGazette scriptModifCouleur;

	// script pour gérer la position dans la hierarchie des comosants graphiques
	public DispacheurVersionGraphique dispacheurVersionGraphique;
	
	/// <summary>
	/// Used for the load-failure message and the skip confirmation.
	/// </summary>
	public DialogueModaleLauncher dialog; // popup

    // Objets a imprimer lors de la generation des images de gazette (pour afficher les numeros sur les operations)
    public List<GameObject> listObjetImpression;

    // Pour simuler l'environement du caseeteChiffre
    public static bool enTest = true;

    // Script d'enregistrement de l'utilisation de l'animation
    RemonterUtilisationAnimationServeur scriptEnregistrement = null;

    // Liste des Afficheur image pour avoir les sprites necessaire a l'animation 
    private List<AfficheurBlocImageSon> listAfficheurBlocQuestion = new List<AfficheurBlocImageSon>();

    // Liste des operations du casse tête 
    private List<CTC_AfficheurOperation> listAfficheurOperation = new List<CTC_AfficheurOperation>();

    /// <summary>
    /// The operation, correction, empty-cell and scratch-pad templates are hidden so only their
    /// clones appear; the templates stay in the hierarchy as prefabs for Instantiate.
    /// </summary>
    void Awake()
    {
        ensembleQuestion.SetActive(true);

        afficheurOperation.SetActive(false);
        afficheurCorrectionVariable.SetActive(false);
        afficheurVide.SetActive(false);

        ensemblePasserAquestionSuivante.SetActive(false);
        afficheurBrouillon.SetActive(false);
        boutonVoirCorrection.SetActive(false);
        boutonJoker.SetActive(true);

        // Reset so that leaving before checking an answer does not count the question as reviewed.
        Score.revoirLaQuestion = false;

		dispacheurVersionGraphique.demandeAttendreFinDeChargementAvantFadeOutPopup();
    }

    void Start()
    {
        // The print-only numbering objects stay hidden during play and are only turned on by the
        // image export.
        for (int i = 0; i < listObjetImpression.Count; i++)
        {
            listObjetImpression[i].SetActive(false);
        }

        // In test mode the scene runs without a loaded animation or options, at the highest
        // difficulty.
        if (!enTest)
        {
            // routine de changement de scene faite avec option
            Option option = Option.recupOptionVsQuestionActuelle();
            // When the option must be chosen first, control goes to the option scene and init is
            // not started here.
            if (option != null && option.doitEtreChoisie && !ModeApplication.isNavigation(3))
            {
                SceneOption.chargementScene(SceneControllerLauncher.getCurrentSceneName(), option);
            }
            else
            {
                // Modification du niveau de difficulté si un mode est activé.
                if (Option.isModeActive(24))
                {
                    // Modes 24, 25 and 26 map to difficulty 0, 1 and 2; the first active mode in
                    // that order wins, otherwise the current difficulty is kept.
                    CasseTeteChiffre.niveauDifficulte = 0;
                }
                else if (Option.isModeActive(25))
                {
                    CasseTeteChiffre.niveauDifficulte = 1;
                }
                else if (Option.isModeActive(26))
                {
                    CasseTeteChiffre.niveauDifficulte = 2;
                }

                StartCoroutine(init());
            }
            if (AccesAppli.estDevPelradex())
            {
                boutonGenererImageGazette.SetActive(true);
            }
            else
            {
                boutonGenererImageGazette.SetActive(false);
            }
        }
        else
        {
            boutonGenererImageGazette.SetActive(true);
            CasseTeteChiffre.niveauDifficulte = 2;
            StartCoroutine(init());
           
        }
    }

    void Update()
    {

    }

    /**
    * \brief Méthode d'initialisation du casse-toechiffre
    *
    * Déclenche la construction de la fonctionCasseTeteChiffre
    * 
    * \details    
    * Cette méthode est appelée par la méthode Start().
    * Le code appelé dépend du mode de jeu que le joueur actuel a choisi.
    * 
    */
    private IEnumerator init()
    {
        // Pictures come from the remaining questions of the running sequence; in test mode
        // listSpriteVariable keeps its Inspector sprites.
        if (!enTest)
        {
            if (AnimationAutomate.animationActuellementUtilisee != null)
            {
                // Initialisation des picto
                for (int i = 0; i < ChargementEnJeu.listQuestionRestanteSequenceEnCours.Count; i++)
                {
                    GameObject objectTemp = Instantiate(afficheurPicto, supportAfficheurPicto.transform);
                    listAfficheurBlocQuestion.Add(objectTemp.GetComponent<AfficheurBlocImageSon>());

                    // Chargement du picto
                    yield return StartCoroutine(listAfficheurBlocQuestion[listAfficheurBlocQuestion.Count - 1].chargeBlocCoroutine(ChargementEnJeu.listQuestionRestanteSequenceEnCours[i].question[0]));
                    scriptModifCouleur.listObjetsModifCouleur.Add(objectTemp.GetComponent<SousObjetMiseAuxCouleursGazette>());
                }

                // Initialisation de la liste des sprites variables
                listSpriteVariable.Clear();
                // The sprites are taken consecutively from a random start, wrapping around; with 5
                // pictures, start 3 and 4 variables the indices are 3, 4, 0, 1. With no pictures
                // Range returns 0 and the modulo divides by zero, so at least one question is
                // needed.
                int randomStart = UnityEngine.Random.Range(0, listAfficheurBlocQuestion.Count);
                for (int i = 0; i < CasseTeteChiffre.nbVariableAtrouver; i++)
                {
                    listSpriteVariable.Add(listAfficheurBlocQuestion[(randomStart + i) % listAfficheurBlocQuestion.Count].image.sprite);
                }
            } else
            {
                // l'animation utilisée n'a pas chargé
                dialog.Open("Impossible de charger l'animation...", () => {
                    // on force le quitter
                    fonctionGeneral.QuitterJeuEnCours(); });
                // Stop here so the puzzle is never built without pictures; the dialog callback
                // quits the game.
                yield break;
            }
        }

        // Construction de la fonction
        CasseTeteChiffre.construction();
  
        // Initilisation des operations a resoudre
        listAfficheurOperation.Clear();

        // Initialisation des opérations
        for (int i = 0; i < CasseTeteChiffre.listOperations.Count; i++)
        {
            // Operations are built only after CasseTeteChiffre.construction(), because their count
            // and content come from it.
            GameObject objectTemp = Instantiate(afficheurOperation, supportAfficheurOperation.transform);
            objectTemp.SetActive(true);
            listAfficheurOperation.Add(objectTemp.GetComponent<CTC_AfficheurOperation>());

            // Initilisation des operations (en signalant la dernière)
            yield return StartCoroutine(listAfficheurOperation[listAfficheurOperation.Count - 1].init(CasseTeteChiffre.listOperations[i], this, i == CasseTeteChiffre.listOperations.Count - 1));
            scriptModifCouleur.listObjetsModifCouleur.Add(objectTemp.GetComponent<SousObjetMiseAuxCouleursGazette>());

        }

        // scale du gridLayout
        yield return StartCoroutine(scaleWithScreenSize());

        // On affiche la correction
        yield return StartCoroutine(affichageCorrection());

        // On affiche le brouillon
        yield return StartCoroutine(affichageBrouillon());

        // Gestion de la sauvegarde de l'utilisation
        StartCoroutine(enregistrementUtilisation());

		// Retirer le popup de chargement si il y a.
		dispacheurVersionGraphique.retirerPopupChargement();
    }

    //fonction pour afficher les cases de brouillons
    IEnumerator affichageBrouillon()
    {

        // The cell size is set before the pads are created, then one frame passes so the layout
        // applies it.
        gridLayoutGroupBrouillon.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScrollBrouillon, gridLayoutGroupBrouillon, CasseTeteChiffre.listVariableAtrouver.Count, true);

        yield return null;

        //On parcourt l'ensemble des variables
        for (int i = 0; i < CasseTeteChiffre.listVariableAtrouver.Count; i++)
        {
            GameObject objectTemp = Instantiate(afficheurBrouillon, supportAfficheurBrouillon.transform);
            objectTemp.SetActive(true);
            listAfficheurBrouillon.Add(objectTemp.GetComponent<CTC_AfficheurVariableBrouillon>());

            yield return StartCoroutine(listAfficheurBrouillon[listAfficheurBrouillon.Count - 1].init(i, this));
        }
    }

    // Affichage de la correction
    IEnumerator affichageCorrection()
    {
        //On parcourt l'ensemble des variables a trouver
        for (int i=0; i < CasseTeteChiffre.listVariableAtrouver.Count; i++) {
            // Affichage de la variable à trouver
            GameObject objectTemp = Instantiate(afficheurCorrectionVariable, supportAfficheurCorrectionVariable.transform);
            // Each variable takes one row of three cells: the variable picture, "=" (type 0) and
            // its value (type 2).
            objectTemp.SetActive(true);
            ElementOperationCasseTete varTemp = new ElementOperationCasseTete();
            varTemp.pointerVariable = i;
            // Type 1 with pointerVariable shows the variable by its index instead of a number.
            varTemp.typeElement = 1;
            objectTemp.GetComponent<CTC_AfficheurElementOperation>().init(varTemp,this,false,false, null);

            // Affichage du symbole "=" 
            GameObject objectTemp2 = Instantiate(afficheurCorrectionVariable, supportAfficheurCorrectionVariable.transform);
            objectTemp2.SetActive(true);
            ElementOperationCasseTete varTemp2 = new ElementOperationCasseTete();
            varTemp2.valeur = 0;
            varTemp2.typeElement = 0;
            objectTemp2.GetComponent<CTC_AfficheurElementOperation>().init(varTemp2,this,false,false, null);
            scriptModifCouleur.listObjetsModifCouleur.Add(objectTemp2.GetComponent<SousObjetMiseAuxCouleursGazette>());

            // Affichage du nombre a trouver
            GameObject objectTemp3 = Instantiate(afficheurCorrectionVariable, supportAfficheurCorrectionVariable.transform);
            objectTemp3.SetActive(true);
            ElementOperationCasseTete varTemp3 = new ElementOperationCasseTete();
            varTemp3.valeur = CasseTeteChiffre.listVariableAtrouver[i];
            varTemp3.typeElement = 2;
            objectTemp3.GetComponent<CTC_AfficheurElementOperation>().init(varTemp3,this,false,false, null);
            scriptModifCouleur.listObjetsModifCouleur.Add(objectTemp3.GetComponent<SousObjetMiseAuxCouleursGazette>());

            //On saute une case après la première ligne d'affichage
            if(i == 0) {
                // One empty cell after the first row only; the rows after it follow from the
                // grid's column count.
                GameObject objectTemp4 = Instantiate(afficheurVide, supportAfficheurCorrectionVariable.transform);
                objectTemp4.SetActive(true);
            }

        }

        yield return null;

        // Integer division: 5 variables give 5/2*7 = 14 elements passed to the sizing helper.
        gridLayoutGroupCorrection.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScrollCorrection, gridLayoutGroupCorrection, CasseTeteChiffre.listVariableAtrouver.Count/2 * 7, true);
 
        affichageTexteCorrectionCalcul.text = "";
        for (int i = 0; i < CasseTeteChiffre.listOperations.Count; i ++) {
            // An extra blank line sets the last operation apart from the others in the correction
            // text.
            if (i == CasseTeteChiffre.listOperations.Count-1) {
                affichageTexteCorrectionCalcul.text += "\n";
            }
            affichageTexteCorrectionCalcul.text += CasseTeteChiffre.listOperations[i].recupTexte()+ "\n";          
        }
          

    }

    IEnumerator scaleWithScreenSize()
    {
        // Waits a frame so the layout has a size before the cell size is computed, then another
        // before each operation resizes its own view.
        yield return null;
        // Redimensionnement de la cellule du layout
        gridLayoutGroupOperation.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScrollOperation, gridLayoutGroupOperation, listAfficheurOperation.Count, true);

        yield return null;
        for (int i = 0; i < listAfficheurOperation.Count; i ++) {
            listAfficheurOperation[i].scaleScrollView(7);
        }
    }

    // Changement de question
    public void clicSuivant()
    {
        SceneControllerLauncher.loadByName("QuestionCasseTeteChiffre");
    }

    public void clicImprimerImage()
    {
        // Exports the current puzzle twice, in the Oblera black-and-white style and then in the
        // Pelradex colour style, each with a question image and a correction image.
        StartCoroutine(imprimerImagesMotsCaches());
    }

    //Fonction permettant d'imprimer les images pour ensuite faire une gazette
    IEnumerator imprimerImagesMotsCaches()
    {

        for (int i = 0; i < listObjetImpression.Count; i++)
        {
            listObjetImpression[i].SetActive(true);
        }

        // Print-only objects are shown and the operation area is moved into the print zone before
        // the screenshots.
        FonctionGraphique.scaleObjetSurUnAutre(partieAdeplacerLorsImpression, espaceOperationLorsImpression);

        yield return null;

        yield return StartCoroutine(scaleWithScreenSize());

        yield return null;

        // A static counter, so several exports in one session do not overwrite each other's files.
        numeroImage++;

        //si le dossier CasseTeteChiffre n'existe pas on le crée, il contiendra les fichiers créés
        if (!System.IO.Directory.Exists(InfoGeneral.repertoireLauncher + nomDossierCasseTeteChiffre))
        {
            System.IO.Directory.CreateDirectory(InfoGeneral.repertoireLauncher + nomDossierCasseTeteChiffre);
        }

        // The export button and the next-question panel are hidden so they do not appear in the
        // captures.
        boutonGenererImageGazette.SetActive(false);
        ensemblePasserAquestionSuivante.SetActive(false);

        // On passe en noir et blanc pour les images de la gazette oblera
        scriptModifCouleur.mettreAuxCouleursOblera();

        // On capture l'image de l'animation et la correction.
        yield return StartCoroutine(genererImageAvecCorrection("casseTeteOblera"));

        // genererImageAvecCorrection leaves the question hidden, so it is shown again before the
        // second capture.
        ensembleQuestion.SetActive(true);

        // On passe en couleur pour les images de la gazette pelradex
        scriptModifCouleur.mettreAuxCouleursGazettePelradex();


       
        // On capture l'image de l'animation et la correction.
        yield return StartCoroutine(genererImageAvecCorrection("casseTetePelradex"));


        ensemblePasserAquestionSuivante.SetActive(true);
        // Shown in the next-question panel, which is reactivated just before so the message can be
        // seen.
        texteApresQuestion.text = "Images crees dans " + InfoGeneral.repertoireLauncher + " /CasseTeteChiffre";
    }

    /// <summary>
    /// Captures the question, then hides it and captures the correction. The frame waits let the
    /// screen refresh between captures. The question stays hidden after the return.
    /// </summary>
    IEnumerator genererImageAvecCorrection(string inNomImage)
    {
        yield return null;

        // On capture l'image de l'animation.
        ScreenCapture.CaptureScreenshot(InfoGeneral.repertoireLauncher + "/CasseTeteChiffre/" + inNomImage + numeroImage.ToString() + ".jpg", 1);

        yield return null;

        ensembleQuestion.SetActive(false);

        yield return null;
        // On capture l'image de la correction.
        ScreenCapture.CaptureScreenshot(InfoGeneral.repertoireLauncher + "/CasseTeteChiffre/" + inNomImage + numeroImage.ToString() + "correction.jpg", 1);

        yield return null;
    }

    public void clicModifChiffre()
    {
        //On recupere l'afficheur de la derniere operation
        CTC_AfficheurOperation lastAfficheurOperation = listAfficheurOperation[listAfficheurOperation.Count - 1];
        //On recupere l'afficheurElementOperation du résultat de la derniere operation
        CTC_AfficheurElementOperation lastAfficheurElementOperation = lastAfficheurOperation.listAfficheurElementOperation[lastAfficheurOperation.listAfficheurElementOperation.Count-1];
        // An empty text means the player has not entered an answer yet, and the check does
        // nothing.
        string textChiffreChoisi = lastAfficheurElementOperation.textChiffreChoisi.text;
        //On test si le resultat n'est pas nul (validation d'essaie pour le joueur)
        if (textChiffreChoisi != "")  {
            //On permet au joeur de passer a la question suivante et de voir la correction
            ensemblePasserAquestionSuivante.SetActive(true);
            Score.revoirLaQuestion = true;
            // int.Parse throws if either text is not a whole number, so both displays must hold
            // digits only.
            int chiffreChoisi = int.Parse(textChiffreChoisi);
            int resultatCorrige = int.Parse(lastAfficheurElementOperation.affichageTexte.text);
            // Si c'est le bon resultat on le déclare a l'utilisateur et on cache la correction
            if(chiffreChoisi == resultatCorrige) {
                texteApresQuestion.text = "Félicitations ! Le résultat est bien " + chiffreChoisi;
                boutonVoirCorrection.SetActive(false);
            // Sinon on affiche également la correction
            } else {
                texteApresQuestion.text = "Dommage ! Le résultat était " + resultatCorrige;
                boutonVoirCorrection.SetActive(true);
            }

            // The outcome is reported again, on top of the report sent at load.
            StartCoroutine(enregistrementUtilisation());
        }
    }

    public void clicVoirCorrection()
    {
        boutonVoirCorrection.SetActive(false);
        for(int i =0; i < listAfficheurOperation.Count; i ++) {
            listAfficheurOperation[i].decouvrirCacheResultat();
        }
        for(int i =0; i < listAfficheurBrouillon.Count; i ++) {
            listAfficheurBrouillon[i].decouvrirCacheResultat();
        }
    }

    /// <summary>
    /// Reveals pads in order up to and including the first one still hidden and not yet correctly
    /// solved. Pads before it are revealed too, even if they were already solved.
    /// </summary>
    public void clicJoker()
    {

        bool jokerDisponible = false;
        for (int i = 0; i < listAfficheurBrouillon.Count; i++)
        {
            if (listAfficheurBrouillon[i].afficheurResultatCache.cacherResultat.activeSelf &&
                !listAfficheurBrouillon[i].afficheurResultatCache.bonResultat())
            {
                listAfficheurBrouillon[i].decouvrirCacheResultat();
                break;
            }
            else
            {
                listAfficheurBrouillon[i].decouvrirCacheResultat();
            }
        }

        //test à true si il y a au moins un affiche de brouillon de particulier
        for (int i = 0; i < listAfficheurBrouillon.Count; i++)
        {
            // The button stays only while at least one pad is still hidden.
            if (listAfficheurBrouillon[i].afficheurResultatCache.cacherResultat.activeSelf)
            {
                jokerDisponible = true;
                break;
            }
        }

        //si pas de particulier on désactive le bouton joker
        if (!jokerDisponible)
        {
            boutonJoker.SetActive(false);
        }

    }

    public void clicPasser()
    {
        // The non-breaking space keeps the question mark from wrapping onto its own line.
        dialog.Open("Êtes-vous sûr de vouloir passer ce casse tête \u00A0?", () => { decouvrirResultatCasseTete();  }, "Oui", () => { }, "Non");

    }

    private void decouvrirResultatCasseTete()
    {
        ensemblePasserAquestionSuivante.SetActive(true);
        clicVoirCorrection();
        texteApresQuestion.text = "Dommage ! La correction s'affiche ci-dessus.";
        // On garde la gestion d'enregistrement en fonction des essaies et jokers utilisés
        StartCoroutine(enregistrementUtilisation());
    }

	 /// <summary>
	 /// The value is pushed to every element of every operation; each element decides whether it
	 /// matches inIndexVariable.
	 /// </summary>
	 public void mettreValeurAlaPlaceDeLogoVariable(int inIndexVariable, string inValeur)
    {
        // Pour changer la valeur d'un élément sur toutes les afficheurs
        for(int i = 0; i < listAfficheurOperation.Count; i ++) {

            for(int j = 0; j < listAfficheurOperation[i].listAfficheurElementOperation.Count; j ++) {
                listAfficheurOperation[i].listAfficheurElementOperation[j].afficherValeurAlaPlaceDeLogoVariable(inIndexVariable,inValeur);
            }
        }
    }

    // Methode permettant de remonté une utilisation de l'animation
    private IEnumerator enregistrementUtilisation()
    {
        // The component is added once and reused for every later report from this scene.
        if (scriptEnregistrement == null)
        {
            scriptEnregistrement = gameObject.AddComponent<RemonterUtilisationAnimationServeur>();
        }

        yield return StartCoroutine(scriptEnregistrement.remonterUtilisationActuelle());
    }
}
