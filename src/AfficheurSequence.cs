/*
 * Shows one sequence of the animation in use, read by index from its list of sequences. init fills
 * the name, a remaining/total question count and the finished flag, and clears the image.
 * chargementImageSequence then loads the image as a separate coroutine and must run after init,
 * because it reads the sequence that init stored. A library image id takes priority over the
 * sequence's own image link. That link is read from the device when the session is offline and
 * from the server otherwise. clicSequence records the chosen index in the shared static and starts
 * loading a question.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Une sequence de l'animation en cours dans le choix de sequence : nom, questions restantes et
/// image ; le clic lance la sequence.
/// </summary>
public class AfficheurSequence : MonoBehaviour
{
    public Text nomSequence;
    public Text nbQuestionRestante;
    public Image imageSequence;
    public GameObject flagSequenceTerminee;

    private int localPointerSequence = -1;
    private SequenceAutomate localSequence;

    void Start()
    {
    }

    void Update()
    {
    }

    public void init(int inPointerSequence)
    {
        localPointerSequence = inPointerSequence;
        // inPointerSequence must be a valid index of listSequences of the animation in use, which
        // must already be set.
        localSequence = AnimationAutomate.animationActuellementUtilisee.listSequences[inPointerSequence];

        nomSequence.text = localSequence.nom;
        int nbRestant = localSequence.recupQuestionRestanteDeLaSequence().Count;
        // For example, 3 questions left out of 10 shows "3 / 10".
        nbQuestionRestante.text = nbRestant.ToString() + " / " + localSequence.listQuestions.Count.ToString();
        if (flagSequenceTerminee != null)
        {
            // The flag is shown only when no question is left.
            flagSequenceTerminee.SetActive(nbRestant == 0);
        }
        // The image is cleared so a reused display does not keep the previous sequence's image
        // until the load sets a new one.
        imageSequence.sprite = null;
    }

    /// <summary>
    /// L'image de la bibliotheque passe avant l'image propre de la sequence ; hors ligne elle est lue
    /// dans le dossier de l'animation.
    /// </summary>
    public IEnumerator chargementImageSequence()
    {
        ChargementImage scriptChargementImage = gameObject.AddComponent<ChargementImage>();
        // An id of -1 means no library image; an empty lienImage then leaves the image null.
        if (localSequence.idImageBibli != -1)
        {
            // A DataBlock holding only the image id lets the library image use the same loader as
            // question images.
            DataBlock blocImage = new DataBlock();
            blocImage.idDonneeImage = localSequence.idImageBibli;
            yield return StartCoroutine(scriptChargementImage.chargementImageQuestion(blocImage, imageSequence));
        }
        else if (localSequence.lienImage != "")
        {
            if (InfoMC.sessionHorsLigne)
            {
                // This call is not awaited, and spriteRecuperee is read from the loader right
                // after it.
                scriptChargementImage.chargementImageSurDevice(TelechargementAnimation.recupNomDossierEnregistrement(AnimationAutomate.animationActuellementUtilisee), localSequence.lienImage, null, null);
            }
            else
            {
                yield return StartCoroutine(scriptChargementImage.chargementImageEnLigne("upload/Image/AnimationAuto/", localSequence.lienImage, null, null));
            }
            // Both link branches get their sprite from the loader's spriteRecuperee, and it is set
            // here even when the load returned nothing.
            imageSequence.sprite = scriptChargementImage.spriteRecuperee;
        }
        Destroy(scriptChargementImage);
    }

    public void clicSequence()
    {
        // The index is stored in the shared static before the load is started.
        AnimationAutomate.pointerSequenceActuelle = localPointerSequence;
        ChargementEnJeu.chargementQuestionSuivante(false);
    }
}
