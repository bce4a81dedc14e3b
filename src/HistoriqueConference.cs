/*
 * Builds a scene that shows the questions of the current animation's active sequence as picture
 * tiles, and lets the user go back to a chosen scene or to the previous one. Awake hides the tile
 * template and asks the graphics dispatcher to keep the loading popup up. Start sets the title and
 * launches initialisation. initialisation waits for the graphics version display, clones one tile
 * per preloaded question, resizes the grid cells, and loads each tile's image in turn before
 * removing the popup. lancerSceneHistorique stores the return scene in a static field that
 * clicRetour reads later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class HistoriqueConference : MonoBehaviour
{
    [Header("Références")]
    public Text affichageTitreJeu;
    public GameObject afficheurQuestionConference;
    public GameObject supportAfficheurQuestionConf;
    public RectTransform rectTransformScrollListePicto;
    public GridLayoutGroup gridLayoutGroupListePicto;
    public DispacheurVersionGraphique dispacheurVersionGraphique;
    public PopupChargement popup;

    public DialogueModaleLauncher dialog;

    /// <summary>
    /// Static so the value set by lancerSceneHistorique survives the scene load; an empty string
    /// sends clicRetour to the previous scene instead.
    /// </summary>
    private static string sceneDeRetour = "";

    private List<AfficheurPictoHistoriqueConference> listAfficheurPicto = new List<AfficheurPictoHistoriqueConference>();
    private int reponseDonnee = -1;


    void Awake()
    {
        // Nettoyage de la liste des afficheurs d'image
        AfficheurBlocImageSon.listToutAfficheurBlocImageSon.Clear();

        // Par défaut, on masque les afficheurs
        afficheurQuestionConference.SetActive(false);

        // The popup then stays visible until retirerPopupChargement runs at the end of
        // initialisation.
        dispacheurVersionGraphique.demandeAttendreFinDeChargementAvantFadeOutPopup();
    }

    private void Start()
    {
        // Titre du jeu
        if (AnimationAutomate.animationActuellementUtilisee != null)
        {
            affichageTitreJeu.text = AnimationAutomate.animationActuellementUtilisee.nom;
        }
        else
        {
            affichageTitreJeu.text = "";
        }

        StartCoroutine(initialisation());
    }

    // Update is called once per frame
    void Update()
    {

    }

    private IEnumerator initialisation()
    {
        yield return StartCoroutine(dispacheurVersionGraphique.attendreAffichageVersionGraphiqueTermine());

        // Question ids come from the sequence selected by pointerSequenceActuelle in the current
        // animation.
        List<int> listIdQuestionAnimation = AnimationAutomate.animationActuellementUtilisee.listSequences[AnimationAutomate.pointerSequenceActuelle].listQuestions;

        listAfficheurPicto.Clear();
        for (int a = 0; a < listIdQuestionAnimation.Count; a++)
        {
            QuestionEnLigne uneQuestionInfo = QuestionEnLigne.recupQuestionPreCharge(listIdQuestionAnimation[a]);
            // Ids with no preloaded question are skipped, so there can be fewer tiles than ids.
            if (uneQuestionInfo != null)
            {
                yield return StartCoroutine(afficherQuestion(uneQuestionInfo));
            }
        }

        // On ajuste le swipe view pour que les cellules soient toutes visible                
        gridLayoutGroupListePicto.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbLigneEtNbColonne(rectTransformScrollListePicto, gridLayoutGroupListePicto, 2, 4, true);

        yield return null;

        // On on charge toutes les images des afficheurQuestionConference
        for (int a = 0; a < listAfficheurPicto.Count; a++)
        {
            // Each tile's image finishes loading before the next one starts.
            yield return StartCoroutine(listAfficheurPicto[a].chargementImage());
        }

        dispacheurVersionGraphique.retirerPopupChargement();
    }

    private IEnumerator afficherQuestion(QuestionEnLigne inQuestion)
    {
        // The template was deactivated in Awake, so each clone must be activated explicitly.
        GameObject afficheurQuestion = Instantiate(afficheurQuestionConference, supportAfficheurQuestionConf.transform);
        afficheurQuestion.SetActive(true);

        AfficheurPictoHistoriqueConference afficheurPicto = afficheurQuestion.GetComponent<AfficheurPictoHistoriqueConference>();
        afficheurPicto.init(inQuestion);

        listAfficheurPicto.Add(afficheurPicto);

        yield break;
    }


    public void clicRetour()
    {
        if (HistoriqueConference.sceneDeRetour != "")
        {
            SceneControllerLauncher.loadByName(HistoriqueConference.sceneDeRetour);
        }
        else
        {
            SceneControllerLauncher.loadPrevScene();
        }

        
    }

    public static void lancerSceneHistorique(string inSceneRetour)
    {
        // Clears the currently displayed extension before switching to the history scene.
        ExtensionGraphiqueQuestion.extensionActuellementAffiche = null;
        HistoriqueConference.sceneDeRetour = inSceneRetour;
        SceneControllerLauncher.loadByName("HistoriqueConference");
    }
}
