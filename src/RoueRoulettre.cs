/*
 * Shows a points wheel after a letter round and scores the current team as points on the wheel
 * times letters found. Each frame it reads the wheel's rotation plus a random start offset, maps
 * it to one of 20 slots of 18 degrees and shows that slot's value. The spin is driven by an
 * Animator; a timer coroutine switches the sound and then opens the summary popup, and clicPasser
 * can cut this short by destroying the Animator. Letter count and letter come in through static
 * fields set by the question scene, and clicSuivant resets them before loading the next scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RoueRoulettre : MonoBehaviour
{
    /// <summary>
    /// Angle covered by one slot; 20 slots of 18 degrees fill the 360 degree turn.
    /// </summary>
    public const float espaceEntreNumero = 18;
    /// <summary>
    /// Shift added to the slot index so the read value lines up with the drawn wheel.
    /// </summary>
    public const int offestNumeroTableau = 5;

    /// <summary>
    /// Value of each of the 20 slots in index order; the same index is used for the shown value and
    /// the score.
    /// </summary>
    public static int[] nbPointSurLaRoue = { 0, 100, 50, 100, 200, 50, 200, 100, 500, 20, 100, 400, 100, 50, 100, 200, 100, 20, 100, 400 };
    /// <summary>
    /// -1 until the first rotation read, which Awake does at once.
    /// </summary>
    public static int nbPointGagneSurLaRoue = -1;
    public Text affichageNbPointSurRoue;

    //affichage du pop-up de resume
    public GameObject ensemblePopupResumePoints;
    /// <summary>
    /// When true, clicSuivant sends the player to the anecdote instead of back to the same
    /// question.
    /// </summary>
    public static bool passerAlastuce=false;
    public Text afficheNbPointsSurResume;
    /// <summary>
    /// Set by the question scene: the letter chosen, "-" for a full proposition or "" for none.
    /// </summary>
    public static string lettreDecouverte = "";
    public Text afficheLettreDecouverte;
    /// <summary>
    /// Set by the question scene: letters revealed, used as the multiplier for the wheel points.
    /// </summary>
    public static int nbLettreDecouverte = 0;
    public Text afficheNbLettreDecouverte;
    public Text afficheNombreTotalDePoint;
    public GameObject animationTitreJackpot;
    public GameObject animationAmpouleJackPot;

    public Text afficheLettreDecouvertebis;
    public Text afficheNbLettreDecouvertebis;

    //valeur pour l'animation de la roue
    public GameObject objetRoue;
    public const float tempsAnimationRoue = 3;
    public const float rapiditeRoue = 1;
    public const float decelartionRoue = 10;
    public GameObject imageRoue;
    public float offsetRoue;

    //variable pour les sons
    public AudioSource audioSource;
    public AudioClip sonApplaudissementFort;
    public AudioClip sonApplaudissementFaible;
    public AudioClip sonApplaudissementDommage;
    public AudioClip sonRoueTourneEnBoucle;
    public AudioClip sonRoueQuiDecelere;
    public AudioClip sonFinRoue;
    private const float seuilVitesseSonDeceleration = 280;
    private bool sonDecelerationEnCours;

    void Awake()
    {
        // Shows the letter and count passed in from the question scene before anything else runs.
        afficheLettreDecouvertebis.text = lettreDecouverte;
        afficheNbLettreDecouvertebis.text = nbLettreDecouverte.ToString();

        ensemblePopupResumePoints.SetActive(false);
        // A random start angle between 0 and 360 degrees; it rotates the wheel image and is also
        // added when reading the slot.
        offsetRoue = Random.Range(0f, 360f);
        imageRoue.GetComponent<RectTransform>().Rotate(new Vector3(0,0,offsetRoue));//on fait tourner l'objet dans son unité
        affichagePointEnFonctionDeRotationRoue();
        // Normally the wheel spins with a looping sound and the timer opens the popup; when option
        // 10 is active, the popup opens at once.
        if (!Option.isModeActive(10))
        {
            audioSource.clip = sonRoueTourneEnBoucle;
            audioSource.loop = true;
            audioSource.Play();
            StartCoroutine(afficheResumeScoreApresTimer());
        } else
        {
            //on detruit l'animator car l'option de stop la roue est utilisée
            Destroy(objetRoue.GetComponent<Animator>());
            //affichage pop-up
            afficherPopupResumePoints();
        }
    }

    /// <summary>
    /// After 2 s the looping sound gives way to the slowing sound; after 7 more seconds the summary
    /// opens.
    /// </summary>
    IEnumerator afficheResumeScoreApresTimer()
    {
        yield return new WaitForSeconds(2f);
        audioSource.clip = sonRoueQuiDecelere;
        audioSource.loop = false;
        audioSource.Play();
        yield return new WaitForSeconds(7f);
        afficherPopupResumePoints();
    }

    // Update is called once per frame
    void Update()
    {
        affichagePointEnFonctionDeRotationRoue();
    }

    private void affichagePointEnFonctionDeRotationRoue()
    {
        // Rotation plus offset ranges from 0 up to 720 degrees; one subtraction of 360 keeps it
        // within 0 to 360.
        float lrotationDansLeRepereAbsolut = objetRoue.GetComponent<RectTransform>().rotation.eulerAngles.z + offsetRoue;
        if (lrotationDansLeRepereAbsolut > 360)
        {
            lrotationDansLeRepereAbsolut -= 360;
        }
        // Example: 100 degrees gives 100/18 = 5, plus 5 = 10, and slot 10 is worth 100; at exactly
        // 360 the modulo turns 25 into slot 5.
        nbPointGagneSurLaRoue = nbPointSurLaRoue[((((int)(lrotationDansLeRepereAbsolut / espaceEntreNumero)) + offestNumeroTableau) % nbPointSurLaRoue.Length)];//18 donc un tour de 360°, 20 éléments
        affichageNbPointSurRoue.text = nbPointGagneSurLaRoue.ToString();
    }

    public void afficherPopupResumePoints()
    {
        ensemblePopupResumePoints.SetActive(true);

        afficheNbPointsSurResume.text = nbPointGagneSurLaRoue.ToString();
        afficheLettreDecouverte.text = lettreDecouverte.ToString();
        afficheNbLettreDecouverte.text = nbLettreDecouverte.ToString();
        // Total shown is points times letters; 200 points with 3 letters gives 600.
        afficheNombreTotalDePoint.text = (nbPointGagneSurLaRoue * nbLettreDecouverte).ToString();

        //on definit quel applaudissement il a faut lancer
        if (nbPointGagneSurLaRoue >= 400)
        {
            // At 400 points or more, strong applause with both jackpot animations.
            FonctionDebug.Log("applaudissement fort");
            audioSource.clip = sonApplaudissementFort;       
            animationTitreJackpot.SetActive(true);
            animationAmpouleJackPot.SetActive(true);
        } else if (nbPointGagneSurLaRoue == 0)
        {
            // A 0 slot gets the consolation sound and no animation.
            audioSource.clip = sonApplaudissementDommage;
            animationTitreJackpot.SetActive(false);
            animationAmpouleJackPot.SetActive(false);
        }
        else
        {
            // Any other value gets faint applause with only the bulb animation.
            audioSource.clip = sonApplaudissementFaible;
            animationTitreJackpot.SetActive(false);
            animationAmpouleJackPot.SetActive(true);
        }

        //on joue le bruit
        audioSource.loop = false;
        audioSource.Play();
    }

    /// <summary>
    /// Adds the winnings to the current team, if any team exists, and counts each letter found as a
    /// correct answer.
    /// </summary>
    public void clicSuivant()
    {
        if (Equipe.listEquipe.Count > 0)
        {
            Equipe.listEquipe[Equipe.pointeurEquipe].score += nbLettreDecouverte * nbPointGagneSurLaRoue;
            Equipe.listEquipe[Equipe.pointeurEquipe].nombreBonneReponse += nbLettreDecouverte;
            if (passerAlastuce)
            {
                // A question only counts toward the total when it ends here, which passerAlastuce
                // marks.
                Equipe.listEquipe[Equipe.pointeurEquipe].nombreTotalDeQuestion++;
            }
        }

        // The shared values are reset so the next question scene starts with no letter recorded.
        lettreDecouverte = "";
        nbLettreDecouverte = 0;

        // Either the question is over and goes to the anecdote in review mode, or the same
        // question is loaded again to keep guessing.
        if (passerAlastuce)
        {
            Score.revoirLaQuestion = true;
            ChargementEnJeu.enregistrementContenusJoues(QuestionEnLigne.questionActuel.ID);
            Anecdote.lancerSceneAnecdote(QuestionEnLigne.questionActuel, "QuestionRoulettre", true);
        }
        else
        {
            ChargementEnJeu.resterContinuerSurMemeQuestion("QuestionRoulettre");
        }
    }

    //stoppe la roue directement
    public void clicPasser()
    {
        // Stops the timer coroutine so its sound change and popup do not run again after this one.
        StopAllCoroutines();
        StartCoroutine(stopLaRoue());
    }

    IEnumerator stopLaRoue()
    {
        // Once the Animator is gone, nothing drives the rotation and the wheel stays where it is.
        Destroy(objetRoue.GetComponent<Animator>());
        // Waits two frames so the Animator's removal takes effect before the rotation is changed.
        yield return 0;
        yield return 0;
        // Turns the wheel by the random offset once more, then reads the slot a frame later and
        // opens the popup after another frame.
        objetRoue.GetComponent<RectTransform>().Rotate(new Vector3(0, 0, offsetRoue));
        yield return 0;
        affichagePointEnFonctionDeRotationRoue();
        yield return 0;
        afficherPopupResumePoints();
    }
}
