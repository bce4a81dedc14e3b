/*
 * Fills one row of a sector report: an establishment's name and town in upper case without
 * accents, then, for each of the three report months, its usage count, its weekend usage count and
 * a background colour. All values come from Mc_GenererRapportDactivite's static lists, indexed by
 * the establishment's position in listEtablissementPourRapport. The colour thresholds come from
 * the OM_genereRapportPDFsecteurTrimestre passed in.
 */
using UnityEngine;
using UnityEngine.UI;

public class OM_AfficheurEtablissementRapportSecteur : MonoBehaviour
{
    public Text nomEtablissement;
    public Text ville;
    public Text utilisationMois1;
    public Text utilisationWeekendMois1;
    public Image fondUtilisationMois1; //couleur en fonction de la bonne uitilisation ou pas
    public Text utilisationMois2;
    public Text utilisationWeekendMois2;
    public Image fondUtilisationMois2; //couleur en fonction de la bonne uitilisation ou pas
    public Text utilisationMois3;
    public Text utilisationWeekendMois3;
    public Image fondUtilisationMois3; //couleur en fonction de la bonne uitilisation ou pas


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void init(int indexEtablissementListRapport, OM_genereRapportPDFsecteurTrimestre inRapportPdf)
    {
        // indexEtablissementListRapport must be valid in listEtablissementPourRapport and in the
        // parallel lists indexMoisInscription, tripleStatParEtablissementParMois and its weekend
        // counterpart.
        Etablissement etablissement = Mc_GenererRapportDactivite.listEtablissementPourRapport[indexEtablissementListRapport];
        nomEtablissement.text = fonctionGeneral.majusculeSansAccents(etablissement.raisonSocial);
        ville.text = fonctionGeneral.majusculeSansAccents(etablissement.ville);
        //affichage utilisation pas l'etablissement
        if(Mc_GenererRapportDactivite.indexMoisInscription[indexEtablissementListRapport] <= 0)
        {
            // indexMoisInscription is the first month (0 to 2) this establishment counts for, and
            // the months before it show "-". With a value of 1, month 1 shows dashes while months
            // 2 and 3 show figures.
            utilisationMois1.text = Mc_GenererRapportDactivite.tripleStatParEtablissementParMois[indexEtablissementListRapport][0].nbUtilisation.ToString();
            // nbMois 1 gives single-month thresholds: more than 7 uses is good, 4 to 7 is medium
            // and 0 to 3 is poor.
            fondUtilisationMois1.color = inRapportPdf.recupCouleurPourUtilisation(Mc_GenererRapportDactivite.tripleStatParEtablissementParMois[indexEtablissementListRapport][0].nbUtilisation,1);
            utilisationWeekendMois1.text = Mc_GenererRapportDactivite.tripleStatParEtablissementParMoisWeekend[indexEtablissementListRapport][0].nbUtilisation.ToString();
        }
        else
        {
            // On the dash branch the background colour is not set, so it keeps the prefab's
            // colour.
            utilisationMois1.text = "-";
            utilisationWeekendMois1.text = "-";
        }
        if (Mc_GenererRapportDactivite.indexMoisInscription[indexEtablissementListRapport] <= 1)
        {
            utilisationMois2.text = Mc_GenererRapportDactivite.tripleStatParEtablissementParMois[indexEtablissementListRapport][1].nbUtilisation.ToString();
            fondUtilisationMois2.color = inRapportPdf.recupCouleurPourUtilisation(Mc_GenererRapportDactivite.tripleStatParEtablissementParMois[indexEtablissementListRapport][1].nbUtilisation, 1);
            utilisationWeekendMois2.text = Mc_GenererRapportDactivite.tripleStatParEtablissementParMoisWeekend[indexEtablissementListRapport][1].nbUtilisation.ToString();
        }
        else
        {
            utilisationMois2.text = "-";
            utilisationWeekendMois2.text = "-";
        }
        if (Mc_GenererRapportDactivite.indexMoisInscription[indexEtablissementListRapport] <= 2)
        {
            utilisationMois3.text = Mc_GenererRapportDactivite.tripleStatParEtablissementParMois[indexEtablissementListRapport][2].nbUtilisation.ToString();
            fondUtilisationMois3.color = inRapportPdf.recupCouleurPourUtilisation(Mc_GenererRapportDactivite.tripleStatParEtablissementParMois[indexEtablissementListRapport][2].nbUtilisation,1);
            utilisationWeekendMois3.text = Mc_GenererRapportDactivite.tripleStatParEtablissementParMoisWeekend[indexEtablissementListRapport][2].nbUtilisation.ToString();
        }
        else
        {
            utilisationMois3.text = "-";
            utilisationWeekendMois3.text = "-";
        }

    }




}
