/*
 * Shows one past animation session as a row: animation name with its total challenge score, date,
 * start and end times, and duration in minutes.
 */
using UnityEngine;

public class Mc_afficheurUtilisationHistorique : MonoBehaviour
{
    public UnityEngine.UI.Text nomDuJeu;
    public UnityEngine.UI.Text dateAnimation;
    public UnityEngine.UI.Text heureDebut;
    public UnityEngine.UI.Text heureFin;
    public UnityEngine.UI.Text duree;

    public UtilisationAnimation localUtilisationAnimation;


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void affichageUtilisationComplete(UtilisationAnimation inUtilisationAnimation)
    {
        localUtilisationAnimation = inUtilisationAnimation;

        // The score follows the name in parentheses with no space; a score of 12 gives "name(12)".
        nomDuJeu.text = inUtilisationAnimation.nomAnimation + "(" + inUtilisationAnimation.recuperationDuScoreTotalDefi().ToString() + ")";
        dateAnimation.text = inUtilisationAnimation.dateAnimation.recupDateTexte();
        heureDebut.text = inUtilisationAnimation.heureDebutAnimation.recupEnTexte();
        heureFin.text = inUtilisationAnimation.heureFinAnimation.recupEnTexte();
        // Duration is the minute count between start and end times from HeureFiltre, followed by "
        // minutes".
        duree.text = HeureFiltre.nbMinutesEntreHeures(inUtilisationAnimation.heureDebutAnimation,
            inUtilisationAnimation.heureFinAnimation).ToString() + " minutes";
    }
}
