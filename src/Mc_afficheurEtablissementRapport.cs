/*
 * Shows one establishment's line in the activity report and keeps the raw values it was built
 * from, so Mc_classementEtablissementRapport can sort rows on them and rebuild rows through init.
 */
using UnityEngine;

public class Mc_afficheurEtablissementRapport : MonoBehaviour
{
    public UnityEngine.UI.Text nomEtablissement;
    public UnityEngine.UI.Text nombreCreationAnimation;
    public UnityEngine.UI.Text nombreCreationQuestion;
    public UnityEngine.UI.Text nombreHeureWeekend;
    public UnityEngine.UI.Text nombreHeureUtilisation;

    /// <summary>
    /// Raw values kept beside the labels; sorting compares these numbers, not the formatted text.
    /// </summary>
    public Etablissement localEtablissement;
    public int localNbCreationAnimation;
    public int localNbCreationQuestion;
    public TripleStatRapport localTripleStatRapportWeekend;
    public TripleStatRapport localTripleStatRapportTotal;


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void init(Etablissement inNomEtablissement, int inNbCreationAnimation, int inNbCreationQuestion,
        TripleStatRapport inTripleStatWeekend, TripleStatRapport inTripleStat)
    {
        // The name cell joins ville, raisonSocial and secteur with " / ".
        nomEtablissement.text = inNomEtablissement.ville + " / " + inNomEtablissement.raisonSocial + " / " + inNomEtablissement.secteur;
        nombreCreationAnimation.text = inNbCreationAnimation.ToString();
        nombreCreationQuestion.text = inNbCreationQuestion.ToString();
        // Minutes are shown as hours with one decimal: 90 minutes gives 1.5, written with the
        // current culture's decimal separator.
        nombreHeureWeekend.text = ((float)inTripleStatWeekend.nbMinuteUtilisation / 60).ToString("F1");
        nombreHeureUtilisation.text = ((float)inTripleStat.nbMinuteUtilisation / 60).ToString("F1");

        localEtablissement = inNomEtablissement;
        localNbCreationAnimation = inNbCreationAnimation;
        localNbCreationQuestion = inNbCreationQuestion;
        localTripleStatRapportWeekend = inTripleStatWeekend;
        localTripleStatRapportTotal = inTripleStat;
    }
}
