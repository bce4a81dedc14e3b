/*
 * Shows one song proposal and launches it. init stores the question and sound player, then writes
 * the question's first block and its artist/title line. chargementImage lets the caller wait until
 * that block has loaded. A click makes the question current and opens the karaoke scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Afficheur3ChansonJukeBox : MonoBehaviour
{
    //gameObject
    public AfficheurBlocImageSon afficheurBloc;
    public Text affichageDesArtistes;

    //var local
    QuestionEnLigne localQuestionEnLigne;
    DiffuseurSonAppli localDiffuseurSon;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Must run before chargementImage or clicSurAfficheur, because both read the stored question.
    /// </summary>
    public void init(QuestionEnLigne inQuestionEnLigne, DiffuseurSonAppli inDiffuseurSon)
    {
        localQuestionEnLigne = inQuestionEnLigne;
        localDiffuseurSon = inDiffuseurSon;

        //afficheur

        afficheurBloc.afficherTexte(inQuestionEnLigne.question[0], inDiffuseurSon, false, false, false, 0f, 0f, null, true);

        affichageDesArtistes.text = inQuestionEnLigne.recupArtisteTitre();
    }

    public IEnumerator chargementImage()
    {

        yield return StartCoroutine(afficheurBloc.chargeBlocCoroutine(localQuestionEnLigne.question[0], localDiffuseurSon, false, false, false, 0f, 0f, null, true));
    }

    public void clicSurAfficheur()
    {
        QuestionEnLigne.questionActuel = localQuestionEnLigne;

        // Mode 2 returns to "QuestionDLP" with 1 and records nothing here; other modes first
        // record the content as played, then return to the song choice with 0.
        if (ChoixModeJukeBox.modeJeuActuel == 2)
        {
            SceneKaraoke.lancerQuestionJukeBox(localQuestionEnLigne, 1, "QuestionDLP");
        }
        else
        {
            ChargementEnJeu.enregistrementContenusJoues(QuestionEnLigne.questionActuel.ID);
            SceneKaraoke.lancerQuestionJukeBox(localQuestionEnLigne, 0, "Choix3ChansonJukeBox");
        }
    }
}
