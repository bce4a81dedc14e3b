/*
 * Fills one game row of the activity report from a TripleStatRapport and keeps that object in
 * tripleStat, which Mc_classementJeuxRapport reads to sort rows and passes back to init when
 * rebuilding them.
 */
using UnityEngine;

public class Mc_afficheurJeuRapport : MonoBehaviour
{
    public UnityEngine.UI.Text nomDuJeu;
    public UnityEngine.UI.Text nomDuModule;
    public UnityEngine.UI.Text nombreHeureUtilisation;
    public UnityEngine.UI.Text nombreUtilisation;
    public UnityEngine.UI.Text pctEtablissementUtilisateur;

    public TripleStatRapport tripleStat;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void init(string inNomJeu, string inNomModule, TripleStatRapport inTripleStatRapport)
    {
        nomDuJeu.text = inNomJeu;
        nomDuModule.text = inNomModule;
        // Hours and percentage text come already formatted from TripleStatRapport.
        nombreHeureUtilisation.text = inTripleStatRapport.ecrireNbHeureUtilisation();
        nombreUtilisation.text = inTripleStatRapport.nbUtilisation.ToString();
        pctEtablissementUtilisateur.text = inTripleStatRapport.ecrirePctEtablissement();

        tripleStat = inTripleStatRapport;
    }
}
