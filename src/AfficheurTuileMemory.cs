/*
 * Drives one memory-game card. init loads the card's image/sound block through a coroutine, labels
 * the card with a 1-based number and leaves it face down. A click reveals the face and reports to
 * QuestionMemory, which later either turns the card back or removes it. A card's state is held
 * only by which of its two face objects is active, and QuestionMemory reads those flags to find
 * the revealed cards.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;


public class AfficheurTuileMemory : MonoBehaviour
{
    public AfficheurBlocImageSon afficheurBloc;
    public GameObject afficheurFaceDecouverte;
    public GameObject afficheurFaceCacheCarte;
    public Text afficheurNumeroCarte;
    /// <summary>
    /// Identifier shared by both cards of a pair; QuestionMemory compares it to detect a match.
    /// </summary>
    public int localNumeroReponseCarteTuile;

    private QuestionMemory scriptMemory;

    void Start()
    {
       
    }

    void Update()
    {
       
    }

    public IEnumerator init(int inNumeroPointerCarte, DataBlock inDataBloc, DiffuseurSonAppli inDiffuseurSon, int inNumeroReponseTuile, QuestionMemory inScriptMemory)
    {
        scriptMemory = inScriptMemory;
        localNumeroReponseCarteTuile = inNumeroReponseTuile;
        afficheurNumeroCarte.text = (inNumeroPointerCarte + 1).ToString();
        yield return StartCoroutine(afficheurBloc.chargeBlocCoroutine(inDataBloc, inDiffuseurSon, false, false, true, 0.0f, 0.0f, null, true));

        afficheurFaceDecouverte.SetActive(false);
        afficheurFaceCacheCarte.SetActive(true);
    }

    public void clicSurCarte()
    {
        // If the result message of the previous pair is still showing, clicking a new card
        // validates it first, so the previous two cards are resolved before this one is revealed.
        if (scriptMemory.messageApresReponse.activeSelf)
        {
            scriptMemory.clicValiderCarte();
        }
        

        afficheurBloc.clicImage();
        // An empty full-screen caption is filled with the block's own text.
        if (afficheurBloc.affichagePleinEcran.legende.text == "")
        {
            afficheurBloc.affichagePleinEcran.legende.text = afficheurBloc.recupDataBloc().texte;
        }
        afficheurFaceDecouverte.SetActive(true);
        afficheurFaceCacheCarte.SetActive(false);

        scriptMemory.clicSurCarte();
    }

    public void remettreCarteEnJeu()
    {
        afficheurFaceDecouverte.SetActive(false);
        afficheurFaceCacheCarte.SetActive(true);
    }

    public void retirerCarte()
    {
        afficheurFaceDecouverte.SetActive(false);
        afficheurFaceCacheCarte.SetActive(false);
    }



}
