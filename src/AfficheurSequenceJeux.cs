/*
 * At Start, shows the name of the current sequence of the animation in use. The label is left
 * empty when no animation is set, the sequence pointer is past the end of the list, or that entry
 * is null.
 */
using UnityEngine;
using UnityEngine.UI;

public class AfficheurSequenceJeux : MonoBehaviour
{
    public Text afficheurNomSequence;

    // Start is called before the first frame update
    void Start()
    {
        afficheurNomSequence.text = "";

        // The && short-circuit stops the list from being read when the animation is null.
        if (AnimationAutomate.animationActuellementUtilisee != null &&
            AnimationAutomate.pointerSequenceActuelle < AnimationAutomate.animationActuellementUtilisee.listSequences.Count &&
            AnimationAutomate.animationActuellementUtilisee.listSequences[AnimationAutomate.pointerSequenceActuelle] != null)
        {
            afficheurNomSequence.text = AnimationAutomate.animationActuellementUtilisee.listSequences[AnimationAutomate.pointerSequenceActuelle].nom;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
