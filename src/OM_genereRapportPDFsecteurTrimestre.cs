/*
 * Turns the activity report into one captured page per sector. initCreationPdf derives an output
 * folder from the chosen file path, groups the establishments by secteur and sets initTermine.
 * Update then handles one sector per frame: affichageSecteur fills the page with one
 * OM_AfficheurEtablissementRapportSecteur row per establishment, and a screenshot of the page is
 * saved as a JPG in that folder. Once every sector has been captured, Update hides the page,
 * clears initTermine and calls creationPDF. recupCouleurPourUtilisation supplies the good, medium
 * or poor colour used on the page and its rows, and genererExcel writes a CSV of per-establishment
 * counts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;



public class OM_genereRapportPDFsecteurTrimestre : MonoBehaviour
{
    [Tooltip("Ensemble des objets affichant la page a enregistrer en PDF")]
    public GameObject ensembleAffichageSecteur;

    [Tooltip("image du groupement")]
    public Image imageGroupement;
    [Tooltip("nom du secteur sur l'entete")]
    public Text affichageNomSecteurEntete;
    [Tooltip("nom du groupement")]
    public Text affichageNomGroupe;
    [Tooltip("nombre d'utilisation moyenne du groupement")]
    public Text affichageNbUtilisationGroupe;
    [Tooltip("nom du secteur affiché")]
    public Text affichageNomSecteur;
    [Tooltip("nombre d'utilisation pour le secteur")]
    public Text affichageNbUtilisationSecteur;


    [Tooltip("prefab pour afficher un etablissement dans la liste avec son nombre d'utilisation")]
    public GameObject afficheurEtablissement;
    [Tooltip("objet pour placer les prefabs afficheurEtablissement")]
    public GameObject supportAfficheurEtablissement;
    /// <summary>
    /// Rows created for the current sector, kept so that the next sector's page can destroy them
    /// first.
    /// </summary>
    private List<GameObject> listAfficheurEtablissement = new List<GameObject>();

    [Tooltip("si le groupement choisi est Restauration Exemple, on affiche les coordonnées de mme Calvilia")]
    public GameObject contactMmeCalvilia;

    [Tooltip("nom des mois de stat")]
    public Text nomMois1;
    public Text nomMois2;
    public Text nomMois3;

    [Header("Couleurs d'utilisation")]
    public Color couleurBien;
    public Color couleurMoyen;
    public Color couleurMauvais;



    private const float largeurPage = 1680;
    private const float hauteurPage = 2376;

    /// <summary>
    /// Per-month thresholds, scaled by nbMois in recupCouleurPourUtilisation: above 7 per month is
    /// good, 4 to 7 is medium and below 4 is poor.
    /// </summary>
    private const int nbUtilisationParMoisMauvais = 4;
    private const int nbUtilisationParMoisBon = 7;


    /// <summary>
    /// Maps a sector name to its establishments. It is built by initCreationPdf, and Update walks
    /// it by position using nbSecteurEnregistre.
    /// </summary>
    private Dictionary<string, List<Etablissement>> listEtablissementParSecteur;


    private string repertoireAvecImageEtPdf = "";

    private string cheminPdf = "";
    private string cheminExcel = "";

    private DateFiltre dateDebutPDf;

    /// <summary>
    /// Gate for Update: true from the end of initCreationPdf until every sector has been captured.
    /// </summary>
    private bool initTermine;


    /// <summary>
    /// Number of sectors already captured, which is also the position of the next sector in
    /// listEtablissementParSecteur.
    /// </summary>
    private int nbSecteurEnregistre;

    // Start is called before the first frame update
    void Start()
    {
        // The page stays hidden until Update shows it for the first sector.
        ensembleAffichageSecteur.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // One sector is handled per frame, so each screenshot captures a page holding a single
        // sector.
        if(initTermine)
        {
            if(nbSecteurEnregistre < listEtablissementParSecteur.Count)
            {
                // mois is read as 1-based: mois 1 labels the columns from entries 0, 1 and 2. The
                // check requires mois+1 to be a valid index; if the quarter would run past the end
                // of DateFiltre.moisTexte, generic labels are shown instead.
                if(dateDebutPDf.mois-1 < DateFiltre.moisTexte.Length && dateDebutPDf.mois+1 < DateFiltre.moisTexte.Length)
                {
                    nomMois1.text = DateFiltre.moisTexte[dateDebutPDf.mois-1];
                    nomMois2.text = DateFiltre.moisTexte[dateDebutPDf.mois];
                    nomMois3.text = DateFiltre.moisTexte[dateDebutPDf.mois+1];
                }
                else
                {
                    nomMois1.text = "mois 1";
                    nomMois2.text = "mois 2";
                    nomMois3.text = "mois 3";
                }
                

                ensembleAffichageSecteur.SetActive(true);
                affichageSecteur(listEtablissementParSecteur.ElementAt(nbSecteurEnregistre).Key, listEtablissementParSecteur.ElementAt(nbSecteurEnregistre).Value);
                // CaptureScreenshot writes the file after the frame has rendered, so the page
                // filled just above is what gets saved.
                enregistrerLecran(listEtablissementParSecteur.ElementAt(nbSecteurEnregistre).Key);
                FonctionDebug.Log("enregistrement secteur " + listEtablissementParSecteur.ElementAt(nbSecteurEnregistre).Key);
                nbSecteurEnregistre++;

                // Only the grouping with this ID shows the dedicated contact block. The toggle
                // happens before the frame renders, so it already appears in this sector's
                // capture.
                if(Mc_GenererRapportDactivite.groupementPrincipal.ID==12345) //groupement avec contact dédié
                {
                    contactMmeCalvilia.SetActive(true);
                }
                else
                {
                    contactMmeCalvilia.SetActive(false);
                }
            }
            else
            {
                // Reached on the frame after the last capture; clearing initTermine stops Update
                // from repeating this branch.
                ensembleAffichageSecteur.SetActive(false);
                initTermine = false;
                creationPDF();
            }
            
        }
    }


    private void affichageSecteur(string inNomSecteur, List<Etablissement> inListEtablissement)
    {
        //on enleve tout
        for (int n = 0; n < listAfficheurEtablissement.Count; n++)
        {
            // Destroy takes effect at the end of the frame, so the old rows are gone before this
            // sector's page is rendered.
            Destroy(listAfficheurEtablissement[n]);
        }
        listAfficheurEtablissement.Clear();

        int nbTotalUtilisationSecteur = 0;
        int nbEtablissementSecteur = 0;

        int nbTotalUtilisationTotal = 0;
        int nbEtablissementTotal = 0;



        imageGroupement.sprite = Mc_GenererRapportDactivite.imageGroupement;

        affichageNomSecteurEntete.text = "SECTEUR " + inNomSecteur;
        // Walks every report establishment. Those in the sector add to the sector totals and to
        // the row list, while every establishment adds to the grouping totals.
        for (int n=0; n < Mc_GenererRapportDactivite.listEtablissementPourRapport.Count;n++)
        {
            // Membership is tested by ID, and the row is initialised with index n so that it reads
            // the same position in the parallel stat lists.
            if (Etablissement.recupEtablissementDansList(Mc_GenererRapportDactivite.listEtablissementPourRapport[n].ID, inListEtablissement) != null)
            {
                //cet etablissement est dans le secteur
                nbEtablissementSecteur++;
                nbTotalUtilisationSecteur += Mc_GenererRapportDactivite.tripleStatParEtablissementTotal[n].nbUtilisation;

                //affichage d'un etablissement avec le nombre d'utilisation
                GameObject nouvelAfficheurEtablissement;
                nouvelAfficheurEtablissement = Instantiate(afficheurEtablissement, supportAfficheurEtablissement.transform);
                nouvelAfficheurEtablissement.SetActive(true);

                nouvelAfficheurEtablissement.GetComponent<OM_AfficheurEtablissementRapportSecteur>().init(n,this);

                listAfficheurEtablissement.Add(nouvelAfficheurEtablissement);

            }
            //divise par le nombre d'etablissment pour avoir le nombre d'utilisation moyen
            nbEtablissementTotal++;
            nbTotalUtilisationTotal += Mc_GenererRapportDactivite.tripleStatParEtablissementTotal[n].nbUtilisation;

        }
        // Integer averages of total usage: three establishments with 10, 20 and 25 uses give 55 /
        // 3 = 18.
        int nbUtilisationMoyenSecteur = nbTotalUtilisationSecteur / nbEtablissementSecteur;
        int nbUtilistionMoyenGroupement = nbTotalUtilisationTotal / nbEtablissementTotal;


        //on affiche le nombre d'utilisation pour le groupement
        affichageNomGroupe.text = Mc_GenererRapportDactivite.groupementPrincipal.nom;
        affichageNbUtilisationGroupe.text = nbUtilistionMoyenGroupement.ToString();
        //on affiche le nombre d'utilisation moyen pour ce secteur.
        affichageNomSecteur.text = inNomSecteur;
        affichageNbUtilisationSecteur.text = nbUtilisationMoyenSecteur.ToString();
        // nbMois is 3 because the value covers the quarter: 18 falls between 12 and 21, so it gets
        // couleurMoyen.
        affichageNbUtilisationSecteur.color = recupCouleurPourUtilisation(nbUtilisationMoyenSecteur, 3);


    }


    public void creationPDF()
    {
    }


    /// <summary>
    /// on prepare simeplment les variables qui servent a l'enregistrement du PDF
    /// </summary>
    /// <param name="inEmplacementEnregistrementPdf"></param>
    /// <param name="inListEtablissement"></param>
    public void initCreationPdf(string inEmplacementEnregistrementPdf, List<Etablissement> inListEtablissement, DateFiltre inDateDebut)
    {
        // Cleared first so that Update does nothing while the state below is rebuilt; the reset
        // counter restarts at the first sector.
        initTermine = false;
        nbSecteurEnregistre = 0;
        dateDebutPDf = inDateDebut;

        //il faut créer un repertoire pour enregistrer toutes les images qui seront dans le pdf


        string repertoire = System.IO.Path.GetDirectoryName(inEmplacementEnregistrementPdf);
        // The folder is named after the file: choosing .../out/rapport.pdf gives the folder
        // .../out/rapport, which holds rapport.pdf, rapport.csv and the sector JPGs.
        string nom = System.IO.Path.GetFileNameWithoutExtension(inEmplacementEnregistrementPdf);

        repertoireAvecImageEtPdf = repertoire + "/" + nom;

        cheminPdf = repertoireAvecImageEtPdf + "/" + nom + ".pdf";
        cheminExcel = repertoireAvecImageEtPdf + "/" + nom + ".csv";
            
        // Directory.CreateDirectory does nothing when the folder already exists, so rerunning with
        // the same path reuses that folder.
        Directory.CreateDirectory(repertoireAvecImageEtPdf);
        FonctionDebug.Log("repertoire pdf = " + repertoireAvecImageEtPdf);

        listEtablissementParSecteur = new Dictionary<string, List<Etablissement>>();

        // Groups establishments by secteur; each sector's list keeps the order its establishments
        // have in inListEtablissement.
        for (int n = 0; n < inListEtablissement.Count; n++)
        {
            if (!listEtablissementParSecteur.ContainsKey(inListEtablissement[n].secteur))
            {
                listEtablissementParSecteur.Add(inListEtablissement[n].secteur, new List<Etablissement>());
            }
            listEtablissementParSecteur[inListEtablissement[n].secteur].Add(inListEtablissement[n]);
        }

        // Set last, so the next Update starts capturing with every field ready.
        initTermine = true;
    }


    private void enregistrerLecran(string inNomSecteur)
    {
        // One file per sector, named after it, so sector NORD becomes secteurNORD.jpg; sector
        // names are used in the file name as they are.
        string cheminEnregistrement = repertoireAvecImageEtPdf + "/secteur" + inNomSecteur + ".jpg";


        // A scale factor of 1 saves the image at the game view's resolution.
        ScreenCapture.CaptureScreenshot(cheminEnregistrement, 1);
    }

    public Color recupCouleurPourUtilisation(int nbUtilisation, int nbMois)
    {
        // Strictly above 7 × nbMois is good, and from 4 × nbMois up to that bound is medium. With
        // nbMois 1, 8 or more is good, 4 to 7 is medium and 0 to 3 is poor.
        if(nbUtilisation> nbUtilisationParMoisBon*nbMois)
        {
            return couleurBien;
        }
        else if(nbUtilisation >= nbUtilisationParMoisMauvais * nbMois)
        {
            return couleurMoyen;
        }
        else
        {
            return couleurMauvais;
        }
    }



    private void genererExcel(string inFilePath)
    {

        List<string[]> rowData = new List<string[]>();

        // Creating First row of titles manually..
        string[] rowDataTemp = new string[9];
        // Header row; every data row below fills the same nine columns in this order.
        rowDataTemp[0] = "etablissement";
        rowDataTemp[1] = "ville";
        rowDataTemp[2] = "secteur";
        rowDataTemp[3] = "mois 1";
        rowDataTemp[4] = "mois 2";
        rowDataTemp[5] = "mois 3";
        rowDataTemp[6] = "weekend";
        rowDataTemp[7] = "total";
        rowDataTemp[8] = "mixite";

        rowData.Add(rowDataTemp);


        for (int n = 0; n < Mc_GenererRapportDactivite.listEtablissementPourRapport.Count; n++)
        {
            rowDataTemp = new string[9];
            rowDataTemp[0] = fonctionGeneral.majusculeSansAccents(Mc_GenererRapportDactivite.listEtablissementPourRapport[n].raisonSocial);

            rowDataTemp[1] = fonctionGeneral.majusculeSansAccents(Mc_GenererRapportDactivite.listEtablissementPourRapport[n].ville);
            rowDataTemp[2] = fonctionGeneral.majusculeSansAccents(Mc_GenererRapportDactivite.listEtablissementPourRapport[n].secteur);

            //mois 1
            if (Mc_GenererRapportDactivite.indexMoisInscription[n] <= 0)
            {
                // Month columns follow the same rule as OM_AfficheurEtablissementRapportSecteur:
                // months before indexMoisInscription are written as "-".
                rowDataTemp[3] = Mc_GenererRapportDactivite.tripleStatParEtablissementParMois[n][0].nbUtilisation.ToString();
            }
            else
            {
                rowDataTemp[3] = "-";
            }
            if (Mc_GenererRapportDactivite.indexMoisInscription[n] <= 1)
            {
                rowDataTemp[4] = Mc_GenererRapportDactivite.tripleStatParEtablissementParMois[n][1].nbUtilisation.ToString();
            }
            else
            {
                rowDataTemp[4] = "-";
            }
            if (Mc_GenererRapportDactivite.indexMoisInscription[n] <= 2)
            {
                rowDataTemp[5] = Mc_GenererRapportDactivite.tripleStatParEtablissementParMois[n][2].nbUtilisation.ToString();
            }
            else
            {
                rowDataTemp[5] = "-";
            }

            rowDataTemp[6] = Mc_GenererRapportDactivite.tripleStatParEtablissementWeekend[n].nbUtilisation.ToString();
            rowDataTemp[7] = Mc_GenererRapportDactivite.tripleStatParEtablissementTotal[n].nbUtilisation.ToString();
            // 3 - index < 1 means the index is 3 or more, so the establishment counts for none of
            // the three months and its weekend and total columns become "-" as well.
            if (3 - Mc_GenererRapportDactivite.indexMoisInscription[n] < 1)
            {
                rowDataTemp[6] = "-";
                rowDataTemp[7] = "-";
            }
            // The mixite column is left empty.
            rowDataTemp[8] = "";

            rowData.Add(rowDataTemp);
        }

        // Creating and Writing to the csv file
        string[][] output = new string[rowData.Count][];

        for (int i = 0; i < output.Length; i++)
        {
            output[i] = rowData[i];
        }

        int length = output.GetLength(0);
        String delimiter = ",";



        StringBuilder sb = new StringBuilder();

        // Fields are joined with commas as they are, one line per row, with the header first.
        for (int index = 0; index < length; index++)
            sb.AppendLine(string.Join(delimiter, output[index]));

        // CreateText creates or overwrites the file, and WriteLine adds one more line break after
        // the last row.
        StreamWriter outStream = System.IO.File.CreateText(inFilePath);
        outStream.WriteLine(sb);
        outStream.Close();

    }
}
