/*
 * Offers the resident three jukebox titles at a time from
 * ChargementModeResident.listQuestionUtilisable, preferring titles not yet played in resident-mode
 * usages. selectionEtAffichage3Chansons stops the sound, replaces the previous tiles with clones
 * of a hidden template, and loads their media one after another. It runs at start, from the skip
 * button, and after a title is closed in full screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System;
using System.Collections;

public class MR_JukeBoxResident : MonoBehaviour {

    private const int nbChoixChansons = 3;
    public GameObject afficheursBlocChanson;
    public GameObject supportAfficheursBlocChanson;
    public RectTransform rectTransformScroll3chansons;
    public GridLayoutGroup gridLayoutGroup3chansons;
    public DiffuseurSonAppli diffuseurSon;
    public PopupChargement popup;
    public DialogueModaleLauncher dialog;
    private List<GameObject> listAfficheurTitre = new List<GameObject>();
    


    // Use this for initialization
    void Awake ()
    {
        
        // The template stays inactive; only its clones are shown.
        afficheursBlocChanson.SetActive(false);
    }

    // Use this for initialization
    void Start ()
    {
        StartCoroutine(selectionEtAffichage3Chansons());
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    //verif ne pas reprendre les dernieres jouees
    //s il n y en a pas assez prendre toute les questions
    public IEnumerator selectionEtAffichage3Chansons()
    {
        popup.Open("Chargement des titres...");
        
        diffuseurSon.clicBoutonArret();
        for (int i = 0; i < listAfficheurTitre.Count; i++)
        {
            Destroy(listAfficheurTitre[i]);
        }
        listAfficheurTitre.Clear();
        // Destroy takes effect at the end of the frame, so waiting one frame lets the old tiles
        // disappear before the new ones are built.
        yield return null;
        List<int> listIdQuestionDejaJouee = ChargementModeResident.recupIdQuestionDejaJouee();
        
        List<int> listIdQuestionUtilisableNonJouee = new List<int>();
        for (int i = 0; i < ChargementModeResident.listQuestionUtilisable.Count; i++)
        {

            if (!listIdQuestionDejaJouee.Contains(ChargementModeResident.listQuestionUtilisable[i].ID))
            {
                // Stores the list index, not the question ID, because the selection below indexes
                // listQuestionUtilisable directly.
                listIdQuestionUtilisableNonJouee.Add(i);
            }
        }
        FonctionDebug.Log("Nb titre dispo : "+ listIdQuestionUtilisableNonJouee.Count);
        //selection au hasard nbChoixChansons chansons parmis questions non jouees
        List<int> tempListIdSelectionMR = new List<int>();
        // Example: 8 unplayed titles give 3 distinct picks among them, each removed once taken.
        // With 3 or fewer unplayed, the else branch draws 3 indexes from the whole list, where
        // repeats are possible.
        if(listIdQuestionUtilisableNonJouee.Count > nbChoixChansons)
        {
            while (listIdQuestionUtilisableNonJouee.Count > 0 && tempListIdSelectionMR.Count < nbChoixChansons)
            {
                int tempIndex = UnityEngine.Random.Range(0, listIdQuestionUtilisableNonJouee.Count);
                tempListIdSelectionMR.Add(listIdQuestionUtilisableNonJouee[tempIndex]);

                listIdQuestionUtilisableNonJouee.RemoveAt(tempIndex);

            }
        }
        else
        {
            while (tempListIdSelectionMR.Count < nbChoixChansons)
            {
                int tempIndex = UnityEngine.Random.Range(0, ChargementModeResident.listQuestionUtilisable.Count);
                tempListIdSelectionMR.Add(tempIndex);
            }
        }
        
        
        for (int i = 0; i < tempListIdSelectionMR.Count; i++)
        {
            ajoutAfficheurTitre(ChargementModeResident.listQuestionUtilisable[tempListIdSelectionMR[i]]);
        }
        yield return null;
        //loop pour recup image et texte d'abord puis son
        for(int i = 0; i< listAfficheurTitre.Count; i++)
        {
            yield return StartCoroutine(
                listAfficheurTitre[i].GetComponent<MR_AfficheurTitreJukebox>().affichageMedia());
        }

        popup.ClosePanel();
    }
    private void ajoutAfficheurTitre(QuestionEnLigne inTitre)
    {
        GameObject newAffBloc =
                            Instantiate(afficheursBlocChanson, supportAfficheursBlocChanson.transform) as GameObject;

        newAffBloc.SetActive(true);

        // init fills the tile's text at once; its media load later, in the loop over
        // listAfficheurTitre.
        newAffBloc.GetComponent<MR_AfficheurTitreJukebox>().init(inTitre, diffuseurSon);

        // Kept so the next selection can destroy these tiles.
        listAfficheurTitre.Add(newAffBloc);
    }
    public void clicPasserLes3Chansons()
    {
        StartCoroutine(selectionEtAffichage3Chansons());
    }

}
