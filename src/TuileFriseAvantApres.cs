/*
 * One tile on a before/after timeline. init stores the owning question script, the tile's position
 * and its question, then shows the question block and the question's date. The hover handlers
 * report a drop slot to the owner: the left half gives the tile's own position and the right half
 * gives position + 1. For example, position 2 yields slots 2 and 3. Nothing is reported while a
 * question is being reviewed. A click opens the full-screen view with the same block and date
 * text.
 */
using UnityEngine;
using UnityEngine.UI;

public class TuileFriseAvantApres : MonoBehaviour
{
    public AfficheurBlocImageSon AfficheurBlocImageSon;
    public Text affichageDate;


    int position = -1;


    public AffichageTuileAvantApresPleinEcran affichageTuilePleinEcran;


    public GameObject fondJoker5050;


    QuestionAvantApres scriptQuestionAvantApres;

    public QuestionEnLigne questionSurTuile;
    // Use this for initialization
    public void init(QuestionAvantApres inScriptQuestionAvantApres, QuestionEnLigne inQuestionAafficherSurFrise, int inPosition)
    {
        scriptQuestionAvantApres = inScriptQuestionAvantApres;
        position = inPosition;
        questionSurTuile = inQuestionAafficherSurFrise;
        // The 50/50 background is hidden on every init until marquerFondTuile5050 is called.
        fondJoker5050.SetActive(false);
        this.AfficheurBlocImageSon.afficherTexte(inQuestionAafficherSurFrise.question[0], inScriptQuestionAvantApres.diffuseurSonAppli, false, false, true, lancerChargementURLsystematiquement: true);
        // Game mode 1 passes one pair of date-text flags and every other mode passes the reverse
        // pair.
        if(QuestionAvantApres.modeJeu == 1)
        {
            affichageDate.text = inQuestionAafficherSurFrise.date.recupTexteToutesLettres(false, true);
            
        }
        else
        {
            affichageDate.text = inQuestionAafficherSurFrise.date.recupTexteToutesLettres(true, false);
        }
    }

    public void marquerFondTuile5050()
    {
        fondJoker5050.SetActive(true);
    }

    public void pointerEntreSurGaucheTuile()
    {
        if(Score.revoirLaQuestion == false)
        {
            scriptQuestionAvantApres.ajouterTempTuilePlacementReponse(position);
        }
        
    }

    public void pointerEntreSurDroiteTuile()
    {
        if(Score.revoirLaQuestion == false)
        {
            scriptQuestionAvantApres.ajouterTempTuilePlacementReponse(position + 1);
        }
        
    }

    public void clicSurImageOuTuile()
    {
        affichageTuilePleinEcran.affiche(AfficheurBlocImageSon, affichageDate.text);
    }
}
