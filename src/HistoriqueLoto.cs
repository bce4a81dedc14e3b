/*
 * Shows, in draw order, the contents already drawn in the current loto sequence, one picto per
 * content found among the preloaded questions. Start sets the title and runs initialisation, which
 * waits for the graphic version, keeps only the played content IDs that belong to the current
 * sequence, and builds the pictos. It then sizes the grid cells from their count, loads their
 * media one at a time and removes the loading popup. lancerSceneHistorique stores the return scene
 * in a static field before the load, and clicRetour reads it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Historique du loto : les contenus deja tires dans la sequence en cours, dans l'ordre du tirage.
/// Un clic sur un contenu ouvre son anecdote, qui revient ici.
/// </summary>
public class HistoriqueLoto : MonoBehaviour
{
    public Text affichageTitreJeu;
    public GameObject afficheurPictoHistorique;
    public GameObject supportAfficheurPicto;
    public RectTransform rectTransformScrollListePicto;
    public GridLayoutGroup gridLayoutGroupListePicto;
    public DiffuseurSonAppli diffuseurSonAppli;
    public DispacheurVersionGraphique dispacheurVersionGraphique;

    /// <summary>
    /// Statique pour passer le chargement de la scene ; vide, clicRetour revient a la scene
    /// precedente.
    /// </summary>
    private static string sceneDeRetour = "";

    private List<AfficheurPictoHistoriqueLoto> listAfficheurPicto = new List<AfficheurPictoHistoriqueLoto>();

    void Awake()
    {
        // The static list persists across scene loads, so it is emptied when this scene starts.
        AfficheurBlocImageSon.listToutAfficheurBlocImageSon.Clear();
        afficheurPictoHistorique.SetActive(false);
        // The loading popup stays up until retirerPopupChargement is called at the end of
        // initialisation.
        dispacheurVersionGraphique.demandeAttendreFinDeChargementAvantFadeOutPopup();
    }

    void Start()
    {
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

    void Update()
    {
    }

    private IEnumerator initialisation()
    {
        yield return StartCoroutine(dispacheurVersionGraphique.attendreAffichageVersionGraphiqueTermine());

        listAfficheurPicto.Clear();
        // With no animation or a negative sequence pointer, no picto is built, but the grid is
        // still sized and the popup still removed.
        if (AnimationAutomate.animationActuellementUtilisee != null && AnimationAutomate.pointerSequenceActuelle >= 0)
        {
            List<int> listIdQuestionSequence = AnimationAutomate.animationActuellementUtilisee.listSequences[AnimationAutomate.pointerSequenceActuelle].listQuestions;
            List<int> listIdContenusJoues = ChargementEnJeu.utilisationAnimation.recupListContenusReellementJouee();
            // Looping over the played list rather than the sequence keeps the draw order; contents
            // played outside this sequence, or missing from the preload, are skipped.
            for (int i = 0; i < listIdContenusJoues.Count; i++)
            {
                if (listIdQuestionSequence.Contains(listIdContenusJoues[i]))
                {
                    QuestionEnLigne questionTiree = QuestionEnLigne.recupQuestionPreCharge(listIdContenusJoues[i]);
                    if (questionTiree != null)
                    {
                        afficherQuestion(questionTiree);
                    }
                }
            }
        }

        // The cell size depends on the final picto count, so it is computed only once every picto
        // exists; the next yield waits one frame before the images load.
        gridLayoutGroupListePicto.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScrollListePicto, gridLayoutGroupListePicto, listAfficheurPicto.Count, true);
        yield return null;

        // Les images se chargent une par une, une fois la taille des cellules fixee.
        for (int i = 0; i < listAfficheurPicto.Count; i++)
        {
            yield return StartCoroutine(listAfficheurPicto[i].afficherMedia());
        }

        dispacheurVersionGraphique.retirerPopupChargement();
    }

    private void afficherQuestion(QuestionEnLigne inQuestion)
    {
        GameObject afficheur = Instantiate(afficheurPictoHistorique, supportAfficheurPicto.transform);
        afficheur.SetActive(true);
        AfficheurPictoHistoriqueLoto afficheurPicto = afficheur.GetComponent<AfficheurPictoHistoriqueLoto>();
        afficheurPicto.init(inQuestion, diffuseurSonAppli);
        listAfficheurPicto.Add(afficheurPicto);
    }

    public void clicRetour()
    {
        if (sceneDeRetour != "")
        {
            SceneControllerLauncher.loadByName(sceneDeRetour);
        }
        else
        {
            SceneControllerLauncher.loadPrevScene();
        }
    }

    public static void lancerSceneHistorique(string inSceneRetour)
    {
        ExtensionGraphiqueQuestion.extensionActuellementAffiche = null;
        sceneDeRetour = inSceneRetour;
        SceneControllerLauncher.loadByName("HistoriqueLoto");
    }
}
