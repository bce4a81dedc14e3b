/*
 * Fills one sector row of the activity report with two sets of figures side by side, one from
 * inTripleStat and one from inTripleStatWE. Each set gives hours, use count and participation
 * rate. Both stat objects are kept in public fields.
 */
using UnityEngine;

public class Mc_afficheurSecteurRapport : MonoBehaviour
{
    public UnityEngine.UI.Text affichageNomDuSecteur;
    public UnityEngine.UI.Text affichageNombreHeure;
    public UnityEngine.UI.Text affichageNombreHeureWE;
    public UnityEngine.UI.Text affichageNombreUtilisation;
    public UnityEngine.UI.Text affichageNombreUtilisationWE;
    public UnityEngine.UI.Text affichageTauxParticipation;
    public UnityEngine.UI.Text affichageTauxParticipationWE;

    public TripleStatRapport tripleStat;
    public TripleStatRapport tripleStatWE;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void init(string inNomSecteur, TripleStatRapport inTripleStat, TripleStatRapport inTripleStatWE)
    {
        tripleStat = inTripleStat;
        tripleStatWE = inTripleStatWE;

        affichageNomDuSecteur.text = inNomSecteur;
        // Each pair of labels is formatted the same way, so the WE column differs only by its
        // source object.
        affichageNombreHeure.text = tripleStat.ecrireNbHeureUtilisation();
        affichageNombreHeureWE.text = tripleStatWE.ecrireNbHeureUtilisation();
        affichageNombreUtilisation.text = tripleStat.nbUtilisation.ToString();
        affichageNombreUtilisationWE.text = tripleStatWE.nbUtilisation.ToString();
        affichageTauxParticipation.text = tripleStat.ecrirePctEtablissement();
        affichageTauxParticipationWE.text = tripleStatWE.ecrirePctEtablissement();
    }
}
