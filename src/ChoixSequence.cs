/*
 * Builds the sequence-choice screen. Awake hides the template row and clears data left by a
 * previous game or sequence. init, started from Start, waits for the graphic version to finish
 * displaying. It then clones one AfficheurSequence per entry of
 * AnimationAutomate.animationActuellementUtilisee.listSequences, sizes the grid cells from that
 * count, and loads each row's image one after another before removing the loading popup. The cell
 * size must be set before any cropping, since every crop uses it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChoixSequence : MonoBehaviour
{
    // prefab
    public GameObject afficheurSequence;

    // objects de la scene a recupérer pour plus tard:
    public GameObject supportAfficheurSequence;
    public RectTransform rectTransformScrollSequence;
    public GridLayoutGroup gridLayoutGroupSequence;
    /// <summary>
    /// Rows are kept in creation order, so index i holds the row initialised with sequence index i.
    /// </summary>
    List<AfficheurSequence> listAfficheurSequence = new List<AfficheurSequence> ();
    public DispacheurVersionGraphique dispacheurVersionGraphique;

    void Awake () {
        afficheurSequence.SetActive (false);
        ChargementEnJeu.resetDonneesPrecedantePartieOuSequence ();
        dispacheurVersionGraphique.demandeAttendreFinDeChargementAvantFadeOutPopup ();
    }

    void Start () {
        StartCoroutine (init ());
    }

    // Update is called once per frame
    void Update () {

    }

    IEnumerator init () {
        // on attend que l'affichage de la version graphique soit terminé.
        yield return StartCoroutine (dispacheurVersionGraphique.attendreAffichageVersionGraphiqueTermine ());
        for (int i = 0 ; i < AnimationAutomate.animationActuellementUtilisee.listSequences.Count ; i++) {
            affichageSequence (i);
        }
        yield return null;
        gridLayoutGroupSequence.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement (rectTransformScrollSequence, gridLayoutGroupSequence, AnimationAutomate.animationActuellementUtilisee.listSequences.Count, true);
        yield return null;
        for (int i = 0 ; i < listAfficheurSequence.Count ; i++) {
            // Images load one at a time: each row's coroutine finishes before the next one starts.
            // A row whose sprite stays null is left uncropped.
            yield return StartCoroutine (listAfficheurSequence[i].chargementImageSequence ());
            // on redimensionne l'image si besoin : 
            if (listAfficheurSequence[i].imageSequence.sprite != null) {
                FonctionGraphique.cropImageSurFond (gridLayoutGroupSequence.cellSize, listAfficheurSequence[i].imageSequence);
            }
        }
        dispacheurVersionGraphique.retirerPopupChargement ();
    }

    void affichageSequence (int inPointerSequence) {
        GameObject tempo = Instantiate (afficheurSequence, supportAfficheurSequence.transform);
        tempo.SetActive (true);
        listAfficheurSequence.Add (tempo.GetComponent<AfficheurSequence> ());
        listAfficheurSequence[listAfficheurSequence.Count - 1].init (inPointerSequence);
    }
}
