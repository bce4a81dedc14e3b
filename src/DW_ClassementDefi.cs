/*
 * Ranking screen for a participant. It runs the ranking coroutine on the current challenge, then
 * hides the full list and keeps only the current establishment's rank out of the participant
 * count, and its score.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DW_ClassementDefi : MonoBehaviour
{
    public Text afficheClassementDelEtablissement;
    public Text afficheScoreEtablissement;
    public DW_AfficherClassement afficherClassement;
    // Start is called before the first frame update
    void Start()
    {

        StartCoroutine(afficherResumeEtClassement());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator afficherResumeEtClassement()
    {
        yield return StartCoroutine(afficherClassement.afficherClassement(DefiPelradex.defiEnCours));
        // Hides the list that the ranking coroutine has just shown.
        afficherClassement.ensembleVisible.SetActive(false);
        // Example: third of 12 gives "Classement  :  3 / 12"; rank 0 means not found or loading
        // failed.
        afficheClassementDelEtablissement.text = "Classement  :  " + afficherClassement.recupClassementEtablissementActuel().ToString() + " / " + DefiPelradex.defiEnCours.listParticipant.Count.ToString();
        // Only a positive score gets the " points" suffix.
        if (afficherClassement.recupScoreEtablissementActuel() > 0)
        {
            afficheScoreEtablissement.text = "Score de votre établissement : " + afficherClassement.recupScoreEtablissementActuel().ToString() + " points";
        }
        else
        {
            afficheScoreEtablissement.text = "Score de votre établissement : " + afficherClassement.recupScoreEtablissementActuel().ToString();
        }
    }

    public void clicRetour()
    {
        SceneControllerLauncher.loadByName("ABO_AccueilBoiteOutil");
    }
}
