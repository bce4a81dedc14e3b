/*
 * Fills one module row of the activity report and keeps the TripleStatRapport and animation count
 * it got, so Mc_classementModuleRapport can sort on them and pass them back to init when
 * rebuilding rows.
 */
using UnityEngine;

public class Mc_afficheurModuleRapport : MonoBehaviour
{
    public UnityEngine.UI.Text nomDuModule;
    public UnityEngine.UI.Text nombreHeureUtilisation;
    public UnityEngine.UI.Text nombreAnimationSortie;
    public UnityEngine.UI.Text nombreUtilisation;
    public UnityEngine.UI.Text tauxParticipation;

    public TripleStatRapport tripleStat;
    /// <summary>
    /// Kept as a number for the catalogue sort; the label holds only its text.
    /// </summary>
    public int nbAnimationSortie;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void init(string inNomModule, TripleStatRapport inTripleStat, int inNbAnimationSortie)
    {
        tripleStat = inTripleStat;
        nbAnimationSortie = inNbAnimationSortie;

        nomDuModule.text = inNomModule;
        nombreHeureUtilisation.text = inTripleStat.ecrireNbHeureUtilisation();
        nombreUtilisation.text = inTripleStat.nbUtilisation.ToString();
        tauxParticipation.text = inTripleStat.ecrirePctEtablissement();
        nombreAnimationSortie.text = inNbAnimationSortie.ToString();
    }
}
