/*
 * Shows one loto question and announces new winners. Start runs only when ChargementEnJeu allows a
 * question. initialisation then displays the question and, in a classic loto with a pending ball,
 * moves that ball into the drawn list, runs infoLotoLotoClas.checkVictory, and compares each win
 * list's length before and after to show new winners and play a sound. It then loads the question
 * block, waits for the graphic version, starts the usage report and removes the loading popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QuestionLoto : MonoBehaviour
{

    public DiffuseurSonAppli diffuseurSonAppli;
    public AfficheurBlocImageSon afficheurQuestion;
    public DispacheurVersionGraphique dispacheurVersionGraphique;

    public GameObject objetGagnantCartonPlein;
    public Text affichageGagnantCartonPlein;
    public GameObject objetGagnantDoubleQuine;
    public Text affichageGagnantDoubleQuine;
    public GameObject objetGagnantSimpleQuine;
    public Text affichageGagnantSimpleQuine;

    public AudioClip sonCartonPlein;
    public AudioClip sonSimpleOuDoubleQuine;
    public PopupChargement popup;
    public DialogueModaleLauncher dialog;

    private int reponseDonnee = -1;
    void Awake()
    {
        // Empties the static display list at scene load, before Start runs.
        AfficheurBlocImageSon.listToutAfficheurBlocImageSon.Clear();
        // Keeps the loading popup until loading ends; initialisation removes it with
        // retirerPopupChargement.
        dispacheurVersionGraphique.demandeAttendreFinDeChargementAvantFadeOutPopup();
    }

    // Start is called before the first frame update
    void Start()
    {
        if(ChargementEnJeu.verifSiQuestionAafficher())
        {
            // Start time is stored before the coroutine; memoTempsFinChargementQuestion at its end
            // marks when loading finished.
            ReponseDonnee.memoTempsLancementQuestion();
            StartCoroutine(initialisation());
        }

        
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator initialisation()
    {

        if (QuestionEnLigne.questionActuel.question != null && QuestionEnLigne.questionActuel.question.Count > 0)
        {
            afficheurQuestion.afficherTexte(QuestionEnLigne.questionActuel.question[0], diffuseurSonAppli, true, true, false, 0,0, null, true);
        }

        Score.revoirLaQuestion = true;
        ChargementEnJeu.enregistrementContenusJoues(QuestionEnLigne.questionActuel.ID);
        // Waits one frame before the loto work.
        yield return null;
        if (infoLotoLotoClas.checkLotoClassique() && infoLotoLotoClas.ballDrawn != -1)
        {
            
            FonctionDebug.Log("Boule piochee = " + infoLotoLotoClas.ballDrawn);


            // List sizes before checkVictory; majAnnonceGagnant treats entries beyond these as new
            // winners.
            int nbQuine = infoLotoLotoClas.quineWinList.Count;
            int nbDoubleQuine = infoLotoLotoClas.doubleQuineWinList.Count;
            int nbCartonPlein = infoLotoLotoClas.cartonPleinWinList.Count;


            // The ball is added only once, even if it is already in the drawn list.
            if (!(infoLotoLotoClas.listBallDrawned.Contains(infoLotoLotoClas.ballDrawn)))
            {
                infoLotoLotoClas.listBallDrawned.Add(infoLotoLotoClas.ballDrawn);
            }
            infoLotoLotoClas.ballDrawn = -1;


            FonctionDebug.Log("Nb boules piochées = " + infoLotoLotoClas.listBallDrawned.Count);

            // The returned dictionary is ignored; new winners are found from how much the lists
            // grew.
            infoLotoLotoClas.checkVictory();

            majAnnonceGagnant(infoLotoLotoClas.cartonPleinWinList, nbCartonPlein, "Carton plein :", "Cartons pleins :", objetGagnantCartonPlein, affichageGagnantCartonPlein);
            majAnnonceGagnant(infoLotoLotoClas.doubleQuineWinList, nbDoubleQuine, "Double quine :", "Doubles quines :", objetGagnantDoubleQuine, affichageGagnantDoubleQuine);
            majAnnonceGagnant(infoLotoLotoClas.quineWinList, nbQuine, "Simple quine :", "Simples quines :", objetGagnantSimpleQuine, affichageGagnantSimpleQuine);
            // The carton plein sound takes priority over the quine sound when both panels are
            // shown.
            if (objetGagnantCartonPlein.activeSelf)
            {
                diffuseurSonAppli.audioSource.clip = sonCartonPlein;
                diffuseurSonAppli.audioSource.Play();
            }
            else if (objetGagnantDoubleQuine.activeSelf || objetGagnantSimpleQuine.activeSelf)
            {
                diffuseurSonAppli.audioSource.clip = sonSimpleOuDoubleQuine;
                diffuseurSonAppli.audioSource.Play();
            }

        }else
        {
            // Outside a classic loto, or with no pending ball, all winner panels are hidden.
            objetGagnantCartonPlein.gameObject.SetActive(false);
            objetGagnantDoubleQuine.gameObject.SetActive(false);
            objetGagnantSimpleQuine.gameObject.SetActive(false);
        }

        //ou bien on est dans le cas d'un loto spécifique, simulé avec des question, alors ballDrawn == -1, mais listQuestion.Count > 1
        if (QuestionEnLigne.questionActuel.question != null && QuestionEnLigne.questionActuel.question.Count >0)
        {
            yield return StartCoroutine(afficheurQuestion.chargeBlocCoroutine(QuestionEnLigne.questionActuel.question[0], diffuseurSonAppli, true, true, false, 0,0, null, true));
        }
        

        // Popup removal and the usage report wait until the graphic version has finished
        // displaying.
        yield return StartCoroutine(dispacheurVersionGraphique.attendreAffichageVersionGraphiqueTermine());

        // Usage reporting runs as its own coroutine and is not awaited.
        StartCoroutine(enregistrementUtilisation());



        dispacheurVersionGraphique.retirerPopupChargement();
        ReponseDonnee.memoTempsFinChargementQuestion();
    }

    /// <summary>
    /// Shows the panel only when the list grew past nbWinAvant, naming each new card as name
    /// (number) from nameCarton. With exactly one new entry the singular title is used. For
    /// example, with 2 entries before and 4 after, the plural title is followed by entries 2 and 3
    /// separated by a comma.
    /// </summary>
    void majAnnonceGagnant(List<int> inListWin, int nbWinAvant, string inTexte1seulGagnant, string inTextePlusieursGagnants, GameObject inSupportAffichage, Text inAffichageGagnant )
    {
        inSupportAffichage.gameObject.SetActive(false);
        if (inListWin.Count > nbWinAvant)
        {
            inSupportAffichage.gameObject.SetActive(true);
            if (inListWin.Count - nbWinAvant == 1)
            {
                inAffichageGagnant.text = inTexte1seulGagnant + "\n";
                inAffichageGagnant.text += infoLotoLotoClas.nameCarton[inListWin[inListWin.Count - 1]] + " (" + inListWin[inListWin.Count - 1] + ")" + "\n ";
            }
            else
            {
                inAffichageGagnant.text = inTextePlusieursGagnants + "\n";
                inAffichageGagnant.text += infoLotoLotoClas.nameCarton[inListWin[nbWinAvant]] + " (" + inListWin[nbWinAvant] + ")";
                for (int i = nbWinAvant + 1; i < inListWin.Count; i++)
                {
                    inAffichageGagnant.text += ", " + infoLotoLotoClas.nameCarton[inListWin[i]] + " (" + inListWin[i] + ")";
                }
                inAffichageGagnant.text += "\n ";
            }
        }
    }

    public void clicVoirAnecdote()
    {
        // The answer is recorded before the scene changes.
        ReponseDonnee.memoReponse();
        Anecdote.lancerSceneAnecdote(QuestionEnLigne.questionActuel, "QuestionLoto", true);
    }

    public void clicBoutonSuivant()
    {
        ReponseDonnee.memoReponse();
        ChargementEnJeu.chargementQuestionSuivante(false, false);
    }

    public void clicVoirHistorique()
    {
        HistoriqueLoto.lancerSceneHistorique("QuestionLoto");
    }

    IEnumerator enregistrementUtilisation()
    {
        // A new reporter component is added to this object on each call.
        RemonterUtilisationAnimationServeur remonterUtilisationAnimationServeur = gameObject.AddComponent<RemonterUtilisationAnimationServeur>();
        yield return StartCoroutine(remonterUtilisationAnimationServeur.remonterUtilisationActuelle());
    }
}
