/*
 * Builds an activity report over a date range for a set of establishments, shows it on screen, and
 * can export it as CSV or PDF. lancerRapport stores the range and starts genererRapportActivite.
 * That coroutine can first reload database data through recuperationDonneesRapport. It then
 * destroys the previous UI rows, computes the establishment filter, and aggregates usage minutes
 * into per-establishment, per-month, per-module, per-game and per-sector statistics in
 * traitementDesDonnees. Finally affichageDesDonnees instantiates the display rows. Filter clicks
 * rerun the same steps without reloading, and several lists are parallel and indexed by position,
 * so the order in which they are filled matters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.Networking;
using System.Runtime.InteropServices;

using System.IO;

using UnityEngine.Events;
using System.Xml.XPath;

/// <summary>
/// listEtablissementPourRapport is the report's input set; if it is still empty when lancerRapport
/// runs, the current establishment is used instead.
/// </summary>
public class Mc_GenererRapportDactivite: MonoBehaviour
{
  /// <summary>
  /// Receives the chosen PDF path, the establishment list and the start date from
  /// generateRapportActivitePDF.
  /// </summary>
  public OM_genereRapportPDFsecteurTrimestre generePdf;
  /// <summary>
  /// Last path chosen in the PDF save dialog; it is set only inside that dialog's callback.
  /// </summary>
  private string emplacementPDF = "";

  /// <summary>
  /// Sums over every shown establishment for the whole period. It is rebuilt at the start of each
  /// traitementDesDonnees and feeds the headline buttons, the Total module row and the CSV total
  /// line.
  /// </summary>
  private TripleStatRapport tripleStatTotal = new TripleStatRapport();
  /// <summary>
  /// Same sums as tripleStatTotal, restricted to usages whose weekday index is 5 or 6.
  /// </summary>
  private TripleStatRapport tripleStatWeekend = new TripleStatRapport();

  // Données récuperé des etablissement concernée
  private List<ListDerniereUtilisation> listHistoriqueRecentEtablissement = new List<ListDerniereUtilisation>();
  /// <summary>
  /// Archived usage per establishment, loaded only while empty. Recent usages are merged into it at
  /// load time, and entries outside the report range are removed from it, so every usage statistic
  /// is computed from this list.
  /// </summary>
  private List<ListAncienneUtilisation> listHistoriqueAncienEtablissement = new List<ListAncienneUtilisation>();
  /// <summary>
  /// Holds one inner list per kept establishment, in the order of listEtablissementPourRapport
  /// after SIEGE entries are removed. Each inner list holds the animations created in the period by
  /// that establishment's users.
  /// </summary>
  private List<List<AnimationAutomate>> listAnimationEtablissement = new List<List<AnimationAutomate>>();
  /// <summary>
  /// Grows in step with listAnimationEtablissement so indexes stay aligned; its inner lists are
  /// created empty.
  /// </summary>
  private List<List<AnimationAutomate>> listPlaylistEtablissement = new List<List<AnimationAutomate>>();
  /// <summary>
  /// Questions authored by each establishment's users, in the same order as
  /// listAnimationEtablissement, with no date filter applied.
  /// </summary>
  private List<List<QuestionEnLigne>> listQuestionEtablissement = new List<List<QuestionEnLigne>>();

  //stat
  public static List<TripleStatRapport[]> tripleStatParEtablissementParMois = new List<TripleStatRapport[]>();
  /// <summary>
  /// Weekend counterpart of the per-month arrays, filled only by usages on weekday index 5 or 6.
  /// </summary>
  public static List<TripleStatRapport[]> tripleStatParEtablissementParMoisWeekend = new List<TripleStatRapport[]>();
  /// <summary>
  /// Holds -1 when the establishment's first qualifying ticket has no date or is older than
  /// dateDebutStat, otherwise the rounded month offset of that ticket; one entry per kept
  /// establishment.
  /// </summary>
  public static List<int> indexMoisInscription = new List<int>();// pour repondre à la problématique des etablissements recemment inscrit
  /// <summary>
  /// One entry per shown establishment, added in the order of listIndexEtablissementAafficher.
  /// </summary>
  public static List<TripleStatRapport> tripleStatParEtablissementTotal = new List<TripleStatRapport>();
  public static List<TripleStatRapport> tripleStatParEtablissementWeekend = new List<TripleStatRapport>();
  /// <summary>
  /// Seven slots of minutes per shown establishment, one per weekday index returned by
  /// recupJourSemaine.
  /// </summary>
  private List<int[]> nombreHeureDutilisationEtablissementParJourSemaine = new List<int[]>();


  /// <summary>
  /// One entry per ModuleJeu.listPreCharge item at the same index, followed by the jukebox entry at
  /// Count - 2 and the remue méninge entry at Count - 1.
  /// </summary>
  private List<TripleStatRapport> listTripleStatParModule = new List<TripleStatRapport>();
  /// <summary>
  /// Keys are animation IDs for animations in state 7 or 8 or tied to a remue méninge. Other
  /// non-public animations use the negated form ID, so they are grouped per form, and
  /// affichageDesDonnees tells the two kinds apart by the key's sign.
  /// </summary>
  private Dictionary<int, TripleStatRapport> tripleStatUtilisationParJeux = new Dictionary<int, TripleStatRapport>();
  /// <summary>
  /// IDs of every animation referenced by a preloaded RemueMeninge, rebuilt in each
  /// traitementDesDonnees.
  /// </summary>
  private List<int> listIdAnimationRemueMeninge = new List<int>();

  //mode d'affichage
  private int choixStatAafficher = 1;// 0=> animation, 1 =>durée, 2 =>nb uti, 3=>PCT uti
  private bool voirAnimation = true;
  /// <summary>
  /// Number of calendar months covered, counting both ends; recomputed in lancerRapport and used as
  /// the length of every per-month array.
  /// </summary>
  private int nbMoisRapport = 12;
  /// <summary>
  /// Recomputed in lancerRapport as an approximate day count divided by 7 with integer division.
  /// </summary>
  private double nbSemaine = 55d;

  //Affichage competence
  private List<string> listSecteurDansRapport = new List<string>();
  
  /// <summary>
  /// Filled only while empty, so once built these static lists keep the values of that run through
  /// later filter changes and reloads.
  /// </summary>
  public static List<TripleStatRapport> tripleStatParSecteurTotal = new List<TripleStatRapport>();
  public static List<TripleStatRapport> tripleStatParSecteurWE = new List<TripleStatRapport>();
 

  

  /// <summary>
  /// Set at the end of affichageDesDonnees from the first report establishment's legal grouping.
  /// </summary>
  public static Groupement groupementPrincipal;
  /// <summary>
  /// Logo sprite downloaded for groupementPrincipal, or null when the grouping is missing or has no
  /// image link.
  /// </summary>
  public static Sprite imageGroupement;


  /// <summary>
  /// Every UI row instantiated by affichageDesDonnees is registered here so
  /// suppressionAncienneDonnees can destroy it before the next render.
  /// </summary>
  public static List<GameObject> listObjetAreset = new List<GameObject>();

  /// <summary>
  /// SIEGE establishments are removed from this list during loading, so indexes into it line up
  /// with the parallel lists only after recuperationDonneesRapport.
  /// </summary>
  public static List<Etablissement> listEtablissementPourRapport = new List<Etablissement>();

  private bool ecriturePDFenCours = false;
  
  /// <summary>
  /// Summed in traitementDesDonnees over the shown establishments only.
  /// </summary>
  private int totalAnimationsCrees = 0;
  private int totalQuestionsCrees = 0;

  
  /// <summary>
  /// For each module, counts the animations in state 7 or 8 that are not tied to a grouping;
  /// indexed like ModuleJeu.listPreCharge.
  /// </summary>
  private int[] tabNbAnimationSortieParModule;

  /// <summary>
  /// Every element receives the same period title once the data is displayed.
  /// </summary>
  public Text[] titreRapportActivite = new Text[3];

  /// <summary>
  /// Index 0 shows hours, 1 activities and 2 participation; their labels are rewritten with the
  /// totals after each processing run.
  /// </summary>
  public Button[] boutonPourFiltrerStat;

  public Text legendeGraphique;
  public Text nombreEtablissementRapport;

  //Objet pour stat par mois
  public GameObject supportGraphiqueHeureUtilisationParMois;
  public GameObject affichageHeureUtilisationParMois;

  // Rapport par jeu (animation)
  public GameObject ensembleStatParJeux;
  public GameObject supportStatParModule;
  public GameObject afficheurModule;
  public GameObject supportStatParJeux;
  public GameObject afficheurJeu;
  
  //Rapport par établissement
  public GameObject ensembleAffichageStatEtablissement;
  public GameObject boutonAfficherStatEtablissement; // visible si fichier excel a créer avec liste etablissement
  public GameObject supportStatParEtablissement;
  public GameObject afficheurEtablissement;
  /// <summary>
  /// Holds positions in listEtablissementPourRapport of the shown establishments, while the
  /// matching IDs go to listIdEtablissementsAffiches. Stat objects receive this same list instance
  /// as listToutEtablissement, so clearing it in calculDesFiltres also empties theirs.
  /// </summary>
  private List<int> listIndexEtablissementAafficher = new List<int>();// Liste des idEtablissements cochés
  private List<int> listIdEtablissementsAffiches = new List<int>();
  

  /// <summary>
  /// Set by the CSV save callback and consumed by Update, which writes the file and then resets the
  /// path to empty.
  /// </summary>
  private string nouveauCheminExcel = "";


  //Rapport par SECTEUR
  public GameObject ensembleAffichageStatSecteur;
  public GameObject boutonAfficherStatSecteur; // visible si fichier excel a créer avec liste etablissement
  public GameObject supportStatParSecteur;
  public GameObject afficheurSecteur;
  /// <summary>
  /// Sector rows of the last render; genererExcel reads their displayed texts to build the sector
  /// CSV.
  /// </summary>
  private List<Mc_afficheurSecteurRapport> listAfficheurSecteur = new List<Mc_afficheurSecteurRapport>();

  //Rapport par établissement
  public GameObject boutonAfficherHistoriqueUtilisation; // Visible que si un seul établissement est sélectionné
  public GameObject ensembleAffichageHistoriqueUtiliation;
  public GameObject supportUilisationHistorique;
  public GameObject afficheurUtilisationHistorique;

  /// <summary>
  /// Option 0 is "Tous"; option k maps to listSecteurDansRapport[k - 1].
  /// </summary>
  public Dropdown ddChoixSecteur;

  private const string texteVoirStatGeneral = "Voir les stats général";
  private const string texteVoirStatParJeu = "Voir les stats par jeux";

  public Ca_AfficherToutCommentaires affichageCommentaireNote;
  public DialogueModaleLauncher dialog;
  public PopupChargement popupChargement;

  private DateFiltre dateDebutStat;
  private DateFiltre dateFinStat;
  private bool voirJukeBox;

  private const double nbSemaineParMois = 4.345d;
  /// <summary>
  /// Cap in minutes for a single usage, applied both when recent usages are merged and again during
  /// aggregation.
  /// </summary>
  private const int tempsMaxUtilisationAnimation = 120;
  /// <summary>
  /// A usage counts as an activity only when it lasts strictly more than this many minutes; shorter
  /// usages still add their minutes to the totals.
  /// </summary>
  public const int nbMinuteMinPourAnimation = 5;

  public OM_MenuRapportActivite menuRapportActivite;

  /// <summary>
  /// The row templates are hidden, so only clones that are activated explicitly appear in the
  /// lists.
  /// </summary>
  void Awake()
  {
    afficheurModule.SetActive(false);
    afficheurJeu.SetActive(false);
  }

  void Start()
  {
    ensembleAffichageHistoriqueUtiliation.SetActive(false);


    // Default range runs from today back to the same day one year earlier; if the menu passes it
    // through unchanged, lancerRapport computes 13 months.
    dateFinStat = new DateFiltre();
    dateFinStat.mettreAaujourdhui(0d);

    dateDebutStat = new DateFiltre();
    dateDebutStat.mettreAaujourdhui(0d);
    // Only the year is decremented, so the start keeps today's day and month.
    dateDebutStat.annee--;

    // The menu gets the default range and options; lancerRapport is called from there with the
    // chosen values.
    menuRapportActivite.init(dateDebutStat, dateFinStat, voirAnimation, voirJukeBox);
  }



  /// <summary>
  /// Stores the range and options, derives the month and week counts, then runs the full pipeline
  /// with data loading.
  /// </summary>
  public void lancerRapport(DateFiltre inDateDebut, DateFiltre inDateFin, bool inLectureAnimation, bool inLectureJukeBox)
  {
    popupChargement.Open();
    dateDebutStat = inDateDebut;
    dateFinStat = inDateFin;
    voirAnimation = inLectureAnimation;
    voirJukeBox = inLectureJukeBox;
    
    // For example, 15/03/2023 to 10/03/2024 gives 1*12 + 0 + 1 = 13 months, because both the start
    // and end months are counted.
    nbMoisRapport = (dateFinStat.annee - dateDebutStat.annee) * 12 + (dateFinStat.mois - dateDebutStat.mois)+1; // calcul du nombre de mois a afficher
    // Uses 365-day years and 30-day months; for the same dates 365 + 0 - 5 = 360 days, and 360 / 7
    // gives 51 weeks with integer division.
    int jour=(dateFinStat.annee - dateDebutStat.annee) * 365 + (dateFinStat.mois - dateDebutStat.mois) * 30 + dateFinStat.jour - dateDebutStat.jour; // calcul du nombre de jours
    nbSemaine = jour / 7;

    // Falls back to the current establishment when no set was chosen before the report opened.
    if (listEtablissementPourRapport.Count==0)
    {
      listEtablissementPourRapport.Add(Etablissement.etablissementActuel);
    }
    ensembleStatParJeux.SetActive(false);

    // Placeholder title until affichageDesDonnees writes the period.
    titreRapportActivite[0].text = "Chargement des données...";
    nombreEtablissementRapport.text = "";

    // Passing true makes the coroutine reload the database data; filter clicks pass false.
    StartCoroutine(genererRapportActivite(true));
  }


    /// <summary>
    /// Polls the path set by the save dialog callback, so the CSV is written once on the next frame
    /// and the path is then cleared.
    /// </summary>
    void Update()
  {
    if (nouveauCheminExcel != "")// si pas vide , genere un excel à la date du jour avec stat vus à l'écran
    {
      genererExcel(nouveauCheminExcel);
      nouveauCheminExcel = "";
    }
  }


  /// <summary>
  /// Opens a save dialog only on platform codes 1 and 2; elsewhere the click does nothing. The file
  /// itself is written later, from Update.
  /// </summary>
  public void clicExportCVS()//lancer l'explorateur windows pour enregistrer un nouveau fichier
  {

    if (PlateformeUtilise.actuelle == 1 || PlateformeUtilise.actuelle == 2)
    {


      FileBrowser.SaveFilePanel("rapport_activite", "rapport_activite", System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop), "rapport_activite", new string[] {"csv"}, null, (
                 (bool canceled, string filePath) =>
                 {
                   if (canceled)
                   {
                     FonctionDebug.Log("[Open File] Canceled");
                     return;
                   }

                   // Only the path is recorded here; writing happens in Update.
                   nouveauCheminExcel = filePath;
                   FonctionDebug.Log("[Open File] Selected file: " + filePath);
                 }
      ));
    }
  }




  /// <summary>
  /// Shows the per-game panel and has the comment viewer display its latest comments.
  /// </summary>
  public void clicVoirStatParJeu()
  {
    ensembleStatParJeux.SetActive(true);
    affichageCommentaireNote.affichageDes100DernierCommentaires();
  }


  /// <summary>
  /// Writes a comma-separated file for whichever panel is visible, with the establishment table
  /// taking priority over the sector table. With neither visible, the file contains only an empty
  /// line.
  /// </summary>
  private void genererExcel(string inFilePath)
  {
    List<string[]> newCsv = new List<string[]>();

    if (ensembleAffichageStatEtablissement.activeSelf )// Si les stats par etablissements sont presentes on les ajoute au rapport
    {
      // The header has 23 columns; the fourth column and the "Mixite" column stay empty in every
      // data row.
      newCsv.Add(new string[] { "Nom etablissement" , "Creation animation", "Creation question", "", "Temps de jeux" , "Temps de jeux Weekend" , "Mixite" , "Secteur", "numeroDepartement","nomDepartement","numSiret", "raisonSocial", "adresse", "codePostal", "ville", "telephone", "url", "nombreLits", "nombreLitsFactures", "nomRegion", "email", "prixNegocieParMois", "nbUtilisateurSupplementaire" });
      for (int i = 0; i < listEtablissementPourRapport.Count; i++)
      {
        // Hours are minutes divided by 60 with one decimal, so 150 minutes gives 2.5. Commas are
        // stripped from the address only, because the comma is the delimiter. Text fields go
        // through majusculeSansAccents.
        newCsv.Add(new string[] { fonctionGeneral.majusculeSansAccents(listEtablissementPourRapport[i].raisonSocial), listAnimationEtablissement[i].Count.ToString(), listQuestionEtablissement[i].Count.ToString(), "", (tripleStatParEtablissementTotal[i].nbMinuteUtilisation / 60f).ToString("F1"), (tripleStatParEtablissementWeekend[i].nbMinuteUtilisation / 60f).ToString("F1"), "", fonctionGeneral.majusculeSansAccents(listEtablissementPourRapport[i].secteur),listEtablissementPourRapport[i].numeroDepartement.ToString(),fonctionGeneral.majusculeSansAccents(listEtablissementPourRapport[i].nomDepartement) ,listEtablissementPourRapport[i].numSiret.ToString(),  fonctionGeneral.majusculeSansAccents(listEtablissementPourRapport[i].raisonSocial), fonctionGeneral.majusculeSansAccents(listEtablissementPourRapport[i].adresse.Replace(",", "")), listEtablissementPourRapport[i].codePostal.ToString(), fonctionGeneral.majusculeSansAccents(listEtablissementPourRapport[i].ville), listEtablissementPourRapport[i].telephone, listEtablissementPourRapport[i].url, listEtablissementPourRapport[i].nombreLits.ToString(), listEtablissementPourRapport[i].nombreLitsFactures.ToString(), fonctionGeneral.majusculeSansAccents(listEtablissementPourRapport[i].nomRegion), listEtablissementPourRapport[i].email, listEtablissementPourRapport[i].prixNegocieParMois.ToString(), listEtablissementPourRapport[i].nbUtilisateurSupplementaire.ToString() });

      }
      // The total row uses the aggregated totals' own hour formatting and fills only six cells.
      newCsv.Add(new string[] { "TOTAL : ", totalAnimationsCrees.ToString(), totalQuestionsCrees.ToString(),"",  tripleStatTotal.ecrireNbHeureUtilisation(), tripleStatWeekend.ecrireNbHeureUtilisation() });
    }
    else
    if (ensembleAffichageStatSecteur.activeSelf)// Si les stats par etablissements sont presentes on les ajoute au rapport
    {
      // Sector columns match the seven text fields of each sector row.
      newCsv.Add(new string[]
      { "SECTEUR", "NB HEURES", "DONT WE","NB ACTIVITES", "DONT WE",  "TAUX PARTICIPATION", "DONT WE"});

      for (int i = 0; i < listAfficheurSecteur.Count; i++)
      {
        // Copies the on-screen texts of each sector row, so the CSV reproduces exactly what was
        // rendered.
        newCsv.Add(new string[] {
      listAfficheurSecteur[i].affichageNomDuSecteur.text,
      listAfficheurSecteur[i].affichageNombreHeure.text,
      listAfficheurSecteur[i].affichageNombreHeureWE.text,
      listAfficheurSecteur[i].affichageNombreUtilisation.text,
      listAfficheurSecteur[i].affichageNombreUtilisationWE.text,
      listAfficheurSecteur[i].affichageTauxParticipation.text,
      listAfficheurSecteur[i].affichageTauxParticipationWE.text});

      }
    }
 
    // The list is copied into a jagged array, and GetLength(0) gives its row count.
    string[][] output = new string[newCsv.Count][];
    for (int i = 0; i < output.Length; i++)
    {
      output[i] = newCsv[i];
    }
    int length = output.GetLength(0);
    string delimiter = ",";

    StringBuilder sb = new StringBuilder();
    for (int index = 0; index < length; index++)
      sb.AppendLine(string.Join(delimiter, output[index]));

    // File.CreateText creates the file or overwrites an existing one at the chosen path.
    StreamWriter outStream = System.IO.File.CreateText(inFilePath);
    // WriteLine adds one extra line break after the last row, which already ends with AppendLine.
    outStream.WriteLine(sb);
    outStream.Close();
  }

  /// <summary>
  /// Asks for confirmation, then loads the scene for the current role: moderation is checked first,
  /// then group admin, and otherwise the establishment admin scene is loaded. Cancel does nothing.
  /// </summary>
  public void clicRetour()
  {
    this.dialog.Open("Êtes-vous sûr de vouloir quitter le rapport d'activité ?", () =>
      {
        if (InfoGeneral.enModeration)
        {
          SceneControllerLauncher.loadByName("AccueilAdmin");
        }
        else
        if (AG_AccueilAdminGroupement.adminGroupementEnCours)
        {
          SceneControllerLauncher.loadByName("AG_AccueilAdminGroupement");
        }
        else
        {
          SceneControllerLauncher.loadByName("Mc_AdminEtablissement");
        }

      }, "Oui", () =>
      {

      },"Annuler");
  }


  /// <summary>
  /// A PDF is saved only in moderation mode; other users get an informational dialog instead.
  /// </summary>
  public void generateRapportActivitePDF()
  {
    if (InfoGeneral.enModeration)
    {

      string nomFichier = "Rapport d'activité ";
      // With a single establishment, its name is appended from Etablissement.etablissementActuel;
      // spaces become underscores in the suggested file name.
      if (listEtablissementPourRapport.Count == 1)
      {
        nomFichier += Etablissement.etablissementActuel.raisonSocial;
      }

      FileBrowser.SaveFilePanel("Save file Title", "Type here your message...", System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop), nomFichier.Replace(" ","_"), new string[] { "pdf" }, null, (
                 (bool canceled, string filePath) =>
                 {
                   if (canceled)
                     return;

                   emplacementPDF = filePath;
                   // Generation starts inside the dialog callback, using the current report set
                   // and start date.
                   generePdf.initCreationPdf(emplacementPDF, listEtablissementPourRapport, dateDebutStat);
                 }
             ));


    }
    else
    {
      this.dialog.Open("Vous pouvez contacter Pelradex pour obtenir un rapport d'activité trimestriel au format PDF ;)", () => { });
    }
  }



  /// <summary>
  /// A value of 0 or less keeps the current statistic mode, so the call only refreshes the
  /// establishment filter and the statistics.
  /// </summary>
  public void clicFiltre(int inChoixStatAafficher)
  {
    if (inChoixStatAafficher > 0) // sinon etablissement select
    {
      choixStatAafficher = inChoixStatAafficher;
    }
   
    // Reruns the pipeline without reloading from the database.
    StartCoroutine(genererRapportActivite(false));
  }


  /// <summary>
  /// The order matters: calculDesFiltres must fill listIndexEtablissementAafficher before
  /// traitementDesDonnees, and old rows must be destroyed before affichageDesDonnees adds new ones.
  /// </summary>
  IEnumerator genererRapportActivite(bool inChargementDonnees)
  {

    if (inChargementDonnees)
    {
      yield return StartCoroutine(recuperationDonneesRapport());
    }
    
    popupChargement.Open();
    // Yielding one frame after opening the popup lets it render before the heavy synchronous work
    // starts.
    yield return 0;
    suppressionAncienneDonnees();
    calculDesFiltres();
    popupChargement.Open();
    yield return 0;

    yield return StartCoroutine(traitementDesDonnees());
    popupChargement.Open();
    yield return 0;

    yield return StartCoroutine(affichageDesDonnees());
    popupChargement.ClosePanel();
  }




  /// <summary>
  /// Resets the per-report lists and loads the shared caches only when they are empty. Animations
  /// and questions are always reread. Per-establishment data is then compiled and the sector
  /// dropdown filled.
  /// </summary>
  IEnumerator recuperationDonneesRapport()
  {
    popupChargement.Open();
    yield return 0;
    menuRapportActivite.gameObject.SetActive(false);

    listAnimationEtablissement = new List<List<AnimationAutomate>>();
    listPlaylistEtablissement = new List<List<AnimationAutomate>>();
    listQuestionEtablissement = new List<List<QuestionEnLigne>>();

    tripleStatParEtablissementTotal = new List<TripleStatRapport>();
    tripleStatParEtablissementWeekend = new List<TripleStatRapport>();

    nombreHeureDutilisationEtablissementParJourSemaine = new List<int[]>();

    tripleStatParEtablissementParMois = new List<TripleStatRapport[]>();
    tripleStatParEtablissementParMoisWeekend = new List<TripleStatRapport[]>();


    indexMoisInscription = new List<int>();

    totalAnimationsCrees = 0;
    totalQuestionsCrees = 0;
    popupChargement.Open();
    // This reader is reused in turn for the remue méninge table and the recent usage table.
    LectureBDD lireEnsembleUtilisation = gameObject.AddComponent<LectureBDD>();


    // Archived usage is fetched in batches of 200 through the large-table reader, only on first
    // use.
    if (listHistoriqueAncienEtablissement.Count == 0)
    {

      LectureGrosseTableBDD lectureAncienneUtilisation = gameObject.AddComponent<LectureGrosseTableBDD>();
      popupChargement.Open();
      yield return null;
      yield return StartCoroutine(lectureAncienneUtilisation.recupListObjetJSONDansGrosseTableBDD<ListAncienneUtilisation>("list_utilisations_anciennes_new_legere", listHistoriqueAncienEtablissement, 200, "utilisations archivées", popupChargement));

    }



    if (RemueMeninge.listPreCharge.Count == 0)
    {
      popupChargement.Open();
      yield return 0;

      yield return StartCoroutine(lireEnsembleUtilisation.lancerLecture("remue_meninge", false));
      if (!FonctionGeneral.tentativeEnregistrementJSONDansList<RemueMeninge>("Remue méninge", lireEnsembleUtilisation.recupTableauJson(), RemueMeninge.listPreCharge, dialog, popupChargement))
      {
        FonctionDebug.Log("erreur chargement des remue meninge");
      }
    }

    // Recent usages are loaded and merged only once; after that, both history lists are reused as
    // they stand.
    if (listHistoriqueRecentEtablissement.Count == 0)
    {
      popupChargement.Open();
      yield return 0;
      yield return StartCoroutine(lireEnsembleUtilisation.lancerLecture("list_utilisations_recentes", false));
      if (!FonctionGeneral.tentativeEnregistrementJSONDansList<ListDerniereUtilisation>("Historique recent", lireEnsembleUtilisation.recupTableauJson(), listHistoriqueRecentEtablissement, dialog, popupChargement))
      {
        FonctionDebug.Log("erreur chargement des historiques recents");
      }

      // Each recent usage becomes an archived entry for the same establishment, and an archive
      // list is created for any establishment that lacks one.
      for (int i = 0; i < listHistoriqueRecentEtablissement.Count; i++)//on ajoute les utilisation recente aux anciennes utilisations
      {
        ListAncienneUtilisation listAncienne = ListAncienneUtilisation.recupListAncienneUtilisationVsIdEtablissement(listHistoriqueRecentEtablissement[i].idEtablissement, listHistoriqueAncienEtablissement);
        if (listAncienne == null)
        {
          listAncienne = new ListAncienneUtilisation();
          listAncienne.idEtablissement = listHistoriqueRecentEtablissement[i].idEtablissement;
          listHistoriqueAncienEtablissement.Add(listAncienne);
        }

        for (int n = 0; n < listHistoriqueRecentEtablissement[i].list50derniereUtilisation.Count; n++)
        {
          AncienneUtilisation anc = new AncienneUtilisation();
          anc.idAnimation = listHistoriqueRecentEtablissement[i].list50derniereUtilisation[n].idAnimation;
          anc.idUtilisateur = listHistoriqueRecentEtablissement[i].list50derniereUtilisation[n].idUtilisateur;

          //l'ensemble des variables impliqués dans la date & heure doivent être dans des variables INT
          anc.dateAnimation=DateFiltre.copierDate(listHistoriqueRecentEtablissement[i].list50derniereUtilisation[n].dateAnimation);
          HeureFiltre debutHeure = listHistoriqueRecentEtablissement[i].list50derniereUtilisation[n].heureDebutAnimation;
          HeureFiltre finHeure = listHistoriqueRecentEtablissement[i].list50derniereUtilisation[n].heureFinAnimation;

          // Minutes between start and end on the same day; for example, 14:10 to 15:05 gives 1*60
          // + 5 - 10 = 55.
          int tpsEntreHeure = (finHeure.heure - debutHeure.heure) * 60 + finHeure.minute - debutHeure.minute;

          // A negative span, where the end precedes the start, is stored as 31 minutes. Spans over
          // 120 are capped, so 13:00 to 16:00 gives 180, stored as 120.
          if (tpsEntreHeure < 0)
          {
            anc.nbMinuteAnimation = 31;
          }
          else
          if (tpsEntreHeure> tempsMaxUtilisationAnimation)
          {
            anc.nbMinuteAnimation = tempsMaxUtilisationAnimation;
          }
          else
          {
            anc.nbMinuteAnimation = tpsEntreHeure;
          }
          listAncienne.listAncienneUtilisationAnimation.Add(anc);


        }


      }

    }

    // Tickets, modules and forms are session caches filled only when empty.
    if (Ticket.listPreCharge.Count == 0)
    {
      LectureBDD lireEnsembleTicket = gameObject.AddComponent<LectureBDD>();

      popupChargement.Open();
      yield return 0;
      yield return StartCoroutine(lireEnsembleTicket.lancerLecture("tickets", false));
      if (!FonctionGeneral.tentativeEnregistrementJSONDansList<Ticket>("Ticket", lireEnsembleTicket.recupTableauJson(), Ticket.listPreCharge, dialog, popupChargement))
      {
        FonctionDebug.Log("erreur chargement des tickets");
      }
    }


    if (ModuleJeu.listPreCharge is null || ModuleJeu.listPreCharge.Count == 0)
    {
      LectureBDD lireEnsembleTicket = gameObject.AddComponent<LectureBDD>();

      popupChargement.Open();
      yield return 0;
      yield return StartCoroutine(lireEnsembleTicket.lancerLecture("module_jeu", false));
      if (!FonctionGeneral.tentativeEnregistrementJSONDansList<ModuleJeu>("Module", lireEnsembleTicket.recupTableauJson(), ModuleJeu.listPreCharge, dialog, popupChargement))
      {
        FonctionDebug.Log("erreur chargement des modules");
      }
    }

    if (FormulaireJeu.listPreCharge is null || FormulaireJeu.listPreCharge.Count == 0)
    { 
      LectureBDD lireEnsembleTicket = gameObject.AddComponent<LectureBDD>();
      popupChargement.Open();
      yield return 0;
      yield return StartCoroutine(lireEnsembleTicket.lancerLecture("formulaire_jeu", false));
      if (!FonctionGeneral.tentativeEnregistrementJSONDansList<FormulaireJeu>("FormulaireJeu", lireEnsembleTicket.recupTableauJson(), FormulaireJeu.listPreCharge, dialog, popupChargement))
      {
        FonctionDebug.Log("erreur chargement des FormulaireJeu");
      }
    }

    // Unlike the caches above, animations are reread on every reload.
    LectureBDD lireEnsembleAnimation = gameObject.AddComponent<LectureBDD>();
    popupChargement.Open();
    yield return 0;

    yield return StartCoroutine(lireEnsembleAnimation.lancerLecture("anim_automate", false));
    if (!FonctionGeneral.tentativeEnregistrementJSONDansList<AnimationAutomate>("Animation", lireEnsembleAnimation.recupTableauJson(), AnimationAutomate.listPreCharge, dialog, popupChargement))
    {
      FonctionDebug.Log("erreur chargement des animations");
    }

    LectureBDD lectureQuestion = gameObject.AddComponent<LectureBDD>();

    popupChargement.Open("Lecture question BDD");
    yield return StartCoroutine(lectureQuestion.lectureToutesQuestionsBDDpourModeration(null));


    //Mise en array du nb d'animation pour chaque module

    popupChargement.Open();
    // An animation whose form belongs to several modules is counted in each of them.
    tabNbAnimationSortieParModule = new int[ModuleJeu.listPreCharge.Count];
    for (int i = 0; i < tabNbAnimationSortieParModule.Length; i++)
    {
      tabNbAnimationSortieParModule[i] = 0;
    }

    for (int i = 0; i < AnimationAutomate.listPreCharge.Count; i++)
    {
      if (AnimationAutomate.listPreCharge[i].recupEtat() == 7 || AnimationAutomate.listPreCharge[i].recupEtat() == 8)
      {
        
        if (AnimationAutomate.listPreCharge[i].idGroupement == -1)//Animation propre a l'etbalissement
        {
          for (int n = 0; n < ModuleJeu.listPreCharge.Count; n++)
          {
            if (ModuleJeu.listPreCharge[n].listFormulaire.Contains(AnimationAutomate.listPreCharge[i].idFormulaire))
            {
              tabNbAnimationSortieParModule[n]++;
            }
          }
        }
      }
    }

    popupChargement.Open();

    // For each kept establishment, one entry is appended to each parallel list before compilation,
    // so the compilation coroutines write to the last entry at Count - 1.
    for (int i = 0; i < listEtablissementPourRapport.Count; i++)
    {
      popupChargement.Open("chargement donnees etablissement : "+ listEtablissementPourRapport[i].raisonSocial);
      if (listEtablissementPourRapport[i].secteur != "SIEGE")
      {
        if (!listSecteurDansRapport.Contains(listEtablissementPourRapport[i].secteur))
        {
          listSecteurDansRapport.Add(listEtablissementPourRapport[i].secteur);
        }

        listAnimationEtablissement.Add(new List<AnimationAutomate>());
        listPlaylistEtablissement.Add(new List<AnimationAutomate>());
        listQuestionEtablissement.Add(new List<QuestionEnLigne>());
        indexMoisInscription.Add(-1);
        yield return StartCoroutine(compilationDonneesEtablissement(listEtablissementPourRapport[i]));
      }
      else
      {
        // SIEGE establishments are dropped from the shared input list, and decrementing i keeps
        // the next element from being skipped.
        listEtablissementPourRapport.RemoveAt(i);
        i--;
      }
    }

    // Dropdown index 0 is "Tous", and an empty sector name is shown as "-". listSecteurDansRapport
    // is only ever appended to, so sectors from earlier reloads remain in it.
    List<string> listDropDown = new List<string>();
    listDropDown.Add("Tous");
    for (int i = 0; i < listSecteurDansRapport.Count; i++)
    {
      if (listSecteurDansRapport[i] == "")
      {
        listDropDown.Add("-");
      }
      else
      {
        listDropDown.Add(listSecteurDansRapport[i]);
      }
    }
    ddChoixSecteur.ClearOptions();
    ddChoixSecteur.AddOptions(listDropDown);
    }

  /// <summary>
  /// The order matters: the two creation passes fill the last entries of the parallel lists, then
  /// the usage pass sets the last indexMoisInscription entry and prunes the archive.
  /// </summary>
  IEnumerator compilationDonneesEtablissement(Etablissement inEtablissement) // crée les listes d'animation etc. propre a l'etablissement selectionné
  {

    yield return StartCoroutine(compilationAnimationCree(inEtablissement));
    yield return StartCoroutine(compilationContenusCree(inEtablissement));
    yield return StartCoroutine(recupDonneesUtilisationAnimation(inEtablissement));
  }

  /// <summary>
  /// Keeps animations edited by any of the establishment's users, not in state 10 or 14, created on
  /// or after dateDebutStat and strictly before dateFinStat. Contains keeps an animation from being
  /// added twice.
  /// </summary>
  IEnumerator compilationAnimationCree(Etablissement inEtablissement) // crée la liste des anim
  {

    for (int y = 0; y < inEtablissement.listIdUtilisateur.Count; y++)
    {

      for (int i = 0; i < AnimationAutomate.listPreCharge.Count; i++)
      {
        int etatAnim = AnimationAutomate.listPreCharge[i].recupEtat();
        if (AnimationAutomate.listPreCharge[i] != null)
        {
          if (AnimationAutomate.listPreCharge[i].idEditeur == inEtablissement.listIdUtilisateur[y]) {

            if (etatAnim != 10 && etatAnim != 14)
            {

              if (!listAnimationEtablissement[listAnimationEtablissement.Count - 1].Contains(AnimationAutomate.listPreCharge[i]))
              {
                if (DateFiltre.date1StrictementPlusAncienne(dateDebutStat, AnimationAutomate.listPreCharge[i].dateCreation) || DateFiltre.verifDateEgale(dateDebutStat, AnimationAutomate.listPreCharge[i].dateCreation))
                {
                  if (DateFiltre.date1StrictementPlusAncienne(AnimationAutomate.listPreCharge[i].dateCreation, dateFinStat))
                  {
                    listAnimationEtablissement[listAnimationEtablissement.Count - 1].Add(AnimationAutomate.listPreCharge[i]);
                  }
                }
              }
            }
          }
        }
      }
    }
    yield break;
  }

  /// <summary>
  /// Questions are kept by editor only, with no date filter, so the count covers every question
  /// those users wrote.
  /// </summary>
  IEnumerator compilationContenusCree(Etablissement inEtablissement) // crée la liste des question
  {
    for (int y = 0; y < inEtablissement.listIdUtilisateur.Count; y++) {

      for (int i = 0; i < QuestionEnLigne.listToutesLesQuestionsBDD.Count; i++)
      {
        if (QuestionEnLigne.listToutesLesQuestionsBDD[i] != null && QuestionEnLigne.listToutesLesQuestionsBDD[i].ID_editeur == inEtablissement.listIdUtilisateur[y] && !listQuestionEtablissement[listQuestionEtablissement.Count - 1].Contains(QuestionEnLigne.listToutesLesQuestionsBDD[i]))
        {
          listQuestionEtablissement[listQuestionEtablissement.Count - 1].Add(QuestionEnLigne.listToutesLesQuestionsBDD[i]);


        }
      }
    }
    yield break;
  }

  /// <summary>
  /// First derives the registration month offset from tickets, then removes archived usages that
  /// fall outside the inclusive range from dateDebutStat to dateFinStat.
  /// </summary>
  IEnumerator recupDonneesUtilisationAnimation(Etablissement inEtablissement)//recupere les données d'utilisation pour le rapport
  {
    indexMoisInscription[indexMoisInscription.Count - 1] = -1;
      // Only the first type-3 ticket of this establishment whose subject contains neither "CGS"
      // nor "Expiration" is considered; both branches break after it.
      for (int z = 0; z < Ticket.listPreCharge.Count; z++)
      {
        if (Ticket.listPreCharge[z].idTypeTicket == 3 && Ticket.listPreCharge[z].idEtablissement == inEtablissement.ID)
        {
        if (!Ticket.listPreCharge[z].sujet.Contains("CGS") && !Ticket.listPreCharge[z].sujet.Contains("Expiration"))// ce n'est pas un ticket d'inscription pour tous
        {
          if (!DateFiltre.verifDateChoisi(Ticket.listPreCharge[z].datePremiereEmission) || DateFiltre.date1StrictementPlusAncienne(Ticket.listPreCharge[z].datePremiereEmission, dateDebutStat)) //Si la date la plus ancienne de l'établissement est INFERIEUR a la date de début du rapport
          {
            indexMoisInscription[indexMoisInscription.Count - 1] = -1;
            break;
          }
          else
          {
            int differenceJour = DateFiltre.jourDate1MoinDate2(Ticket.listPreCharge[z].datePremiereEmission, dateDebutStat);
            // Rounds the day difference to the nearest 30-day month: 44 days gives 59 / 30 = 1,
            // and 45 days gives 60 / 30 = 2.
            indexMoisInscription[indexMoisInscription.Count - 1] = (differenceJour + 15) / 30;
          }
          break;
        }
        
      }
      }

    ListAncienneUtilisation listAncienne = ListAncienneUtilisation.recupListAncienneUtilisationVsIdEtablissement(inEtablissement.ID, listHistoriqueAncienEtablissement);
    if (listAncienne == null || listAncienne.listAncienneUtilisationAnimation == null)
    {
      listAncienne = new ListAncienneUtilisation();
    }

    for (int i = 0; i < listAncienne.listAncienneUtilisationAnimation.Count; i++)
    {
      // Null entries, undated entries and dates outside the inclusive range are removed in place,
      // and i-- keeps the next entry from being skipped. The archive is reloaded only when empty,
      // so a later report with a wider range works on this narrowed data.
      if (listAncienne.listAncienneUtilisationAnimation[i] == null || listAncienne.listAncienneUtilisationAnimation[i].dateAnimation==null || (!DateFiltre.date1StrictementPlusAncienne(dateDebutStat, listAncienne.listAncienneUtilisationAnimation[i].dateAnimation) && !DateFiltre.verifDateEgale(dateDebutStat, listAncienne.listAncienneUtilisationAnimation[i].dateAnimation)) || (!DateFiltre.date1StrictementPlusAncienne(listAncienne.listAncienneUtilisationAnimation[i].dateAnimation, dateFinStat) && !DateFiltre.verifDateEgale(listAncienne.listAncienneUtilisationAnimation[i].dateAnimation, dateFinStat)))
      {
        listAncienne.listAncienneUtilisationAnimation.RemoveAt(i);
        i--;
      }
    }
    yield break;
  }



  /// <summary>
  /// Rebuilds every statistic from the pruned archive for the establishments in
  /// listIndexEtablissementAafficher. Per-establishment entries are appended first and then written
  /// through the Count - 1 index.
  /// </summary>
  IEnumerator traitementDesDonnees()
  {
    totalAnimationsCrees = 0;
    totalQuestionsCrees = 0;
    tripleStatTotal = new TripleStatRapport();
    tripleStatTotal.listToutEtablissement = listIndexEtablissementAafficher;
    tripleStatWeekend = new TripleStatRapport();
    tripleStatWeekend.listToutEtablissement = listIndexEtablissementAafficher;

    tripleStatParEtablissementTotal.Clear();
    tripleStatParEtablissementWeekend.Clear();;
    nombreHeureDutilisationEtablissementParJourSemaine.Clear();

    tripleStatParEtablissementParMois.Clear();
    tripleStatParEtablissementParMoisWeekend.Clear();


    // Module stats are laid out index for index with ModuleJeu.listPreCharge, followed by the two
    // trailing entries.
    listTripleStatParModule.Clear();
    for (int i = 0; i < ModuleJeu.listPreCharge.Count; i++)
    {
      listTripleStatParModule.Add(new TripleStatRapport());
      listTripleStatParModule[i].listToutEtablissement = listIndexEtablissementAafficher;
    }

    listTripleStatParModule.Add(new TripleStatRapport());// jukebox
    listTripleStatParModule[listTripleStatParModule.Count - 1].listToutEtablissement = listIndexEtablissementAafficher;

    listTripleStatParModule.Add(new TripleStatRapport());//remue meninge
    listTripleStatParModule[listTripleStatParModule.Count - 1].listToutEtablissement = listIndexEtablissementAafficher;


    tripleStatUtilisationParJeux = new Dictionary<int, TripleStatRapport>();

    listIdAnimationRemueMeninge.Clear();

    for (int i = 0; i < RemueMeninge.listPreCharge.Count; i++)
    {
      if (RemueMeninge.listPreCharge[i] != null)
      {
        for (int n = 0; n < RemueMeninge.listPreCharge[i].listIdAnimation.Count; n++)
        {
          listIdAnimationRemueMeninge.Add(RemueMeninge.listPreCharge[i].listIdAnimation[n]);
        }
      }
    }

    RemueMeninge.ajouterIdAnimationRemueMeningeDansList(listIdAnimationRemueMeninge);// si la derniere version de l'anim du rm n'est pas téléchargé, l'ajouter ici pour l'afficher comme derniere version

    yield return null;

    FonctionDebug.Log(listIndexEtablissementAafficher.Count.ToString() + " etablissements dans traitement");

    // r is a position in the filtered list; listIndexEtablissementAafficher[r] maps it back to
    // listEtablissementPourRapport and the parallel lists.
    for (int r = 0; r < listIndexEtablissementAafficher.Count; r++)
    {

      tripleStatParEtablissementTotal.Add(new TripleStatRapport());
      tripleStatParEtablissementWeekend.Add(new TripleStatRapport());
      nombreHeureDutilisationEtablissementParJourSemaine.Add(new int[7]);
      tripleStatParEtablissementParMois.Add(new TripleStatRapport[nbMoisRapport]);
      tripleStatParEtablissementParMoisWeekend.Add(new TripleStatRapport[nbMoisRapport]);

      totalAnimationsCrees += listAnimationEtablissement[listIndexEtablissementAafficher[r]].Count;
      totalQuestionsCrees += listQuestionEtablissement[listIndexEtablissementAafficher[r]].Count;



      // Each month slot gets its own stat object, which shares the filtered index list.
      for (int i = 0; i < tripleStatParEtablissementParMois[tripleStatParEtablissementParMois.Count-1].Length; i++)
      {
        tripleStatParEtablissementParMois[tripleStatParEtablissementParMois.Count - 1][i] = new TripleStatRapport();
        tripleStatParEtablissementParMois[tripleStatParEtablissementParMois.Count - 1][i].listToutEtablissement = listIndexEtablissementAafficher;
        tripleStatParEtablissementParMoisWeekend[tripleStatParEtablissementParMoisWeekend.Count - 1][i] = new TripleStatRapport();
        tripleStatParEtablissementParMoisWeekend[tripleStatParEtablissementParMoisWeekend.Count - 1][i].listToutEtablissement = listIndexEtablissementAafficher;
      }

      ListAncienneUtilisation listAncienne = ListAncienneUtilisation.recupListAncienneUtilisationVsIdEtablissement(listEtablissementPourRapport[listIndexEtablissementAafficher[r]].ID, listHistoriqueAncienEtablissement);
      if (listAncienne != null)
      {

        // choixStatAafficher // 0=> animation, 1 =>durée, 2 =>nb uti, 3=>PCT uti
        for (int i = 0; i < listAncienne.listAncienneUtilisationAnimation.Count; i++)
        {
       
          int nbMinuteCetteUtilisation = listAncienne.listAncienneUtilisationAnimation[i].nbMinuteAnimation;
          // Usages of zero or negative duration are ignored entirely.
          if (nbMinuteCetteUtilisation > 0 )
          {
            if (nbMinuteCetteUtilisation > tempsMaxUtilisationAnimation)
            {
              nbMinuteCetteUtilisation = tempsMaxUtilisationAnimation; // pas plus de 2h pour une seule utilisation
            }

            tripleStatTotal.nbMinuteUtilisation += nbMinuteCetteUtilisation;
            tripleStatParEtablissementTotal[tripleStatParEtablissementTotal.Count - 1].nbMinuteUtilisation += nbMinuteCetteUtilisation;
            // Minutes are always added, but the activity count and the list of establishments that
            // used the app only grow above the 5-minute threshold.
            if (nbMinuteCetteUtilisation > nbMinuteMinPourAnimation)
            {
              tripleStatParEtablissementTotal[tripleStatParEtablissementTotal.Count - 1].nbUtilisation += 1;
              tripleStatTotal.nbUtilisation += 1;
              if (!tripleStatTotal.listEtablissementAyantUtilise.Contains(listIndexEtablissementAafficher[r]))
              {
                tripleStatTotal.listEtablissementAyantUtilise.Add(listIndexEtablissementAafficher[r]);
              }
            }

            // Month offset from the start: a usage in 02/2024 with a start in 03/2023 gives 1*12 +
            // 2 - 3 = 11. Offsets outside the report are clamped to the first or last month.
            int indexMois = (listAncienne.listAncienneUtilisationAnimation[i].dateAnimation.annee - dateDebutStat.annee) * 12 + listAncienne.listAncienneUtilisationAnimation[i].dateAnimation.mois - dateDebutStat.mois;
            if (indexMois < 0)
            {
              FonctionDebug.Log("date trop basse : " + listAncienne.listAncienneUtilisationAnimation[i].dateAnimation.recupDateTexte());
              indexMois = 0;
            }
            else if (indexMois > nbMoisRapport - 1)
              {
              FonctionDebug.Log("date trop haute : " + listAncienne.listAncienneUtilisationAnimation[i].dateAnimation.recupDateTexte());
              indexMois = nbMoisRapport - 1;
              indexMois = nbMoisRapport - 1;
              } // si problème de chargement de donnée



            tripleStatParEtablissementParMois[tripleStatParEtablissementParMois.Count - 1][indexMois].nbMinuteUtilisation += nbMinuteCetteUtilisation;
            if (nbMinuteCetteUtilisation > nbMinuteMinPourAnimation)
            {
              tripleStatParEtablissementParMois[tripleStatParEtablissementParMois.Count - 1][indexMois].nbUtilisation += 1;

              if (!tripleStatParEtablissementParMois[tripleStatParEtablissementParMois.Count - 1][indexMois].listEtablissementAyantUtilise.Contains(listIndexEtablissementAafficher[r]))
              {
                tripleStatParEtablissementParMois[tripleStatParEtablissementParMois.Count - 1][indexMois].listEtablissementAyantUtilise.Add(listIndexEtablissementAafficher[r]);
              }
            }



            // Weekday minutes accumulate for every kept usage, and indexes 5 and 6 also feed all
            // the weekend stats.
            int indexJourSemaine = listAncienne.listAncienneUtilisationAnimation[i].dateAnimation.recupJourSemaine();
            nombreHeureDutilisationEtablissementParJourSemaine[nombreHeureDutilisationEtablissementParJourSemaine.Count - 1][indexJourSemaine] += nbMinuteCetteUtilisation;

            if (indexJourSemaine >= 5)//c'etait un jour de weekend
            {
              tripleStatWeekend.nbMinuteUtilisation += nbMinuteCetteUtilisation;
              tripleStatParEtablissementWeekend[tripleStatParEtablissementWeekend.Count - 1].nbMinuteUtilisation += nbMinuteCetteUtilisation;
              tripleStatParEtablissementParMoisWeekend[tripleStatParEtablissementParMoisWeekend.Count - 1][indexMois].nbMinuteUtilisation += nbMinuteCetteUtilisation;

              if (nbMinuteCetteUtilisation > nbMinuteMinPourAnimation)
              {
                tripleStatParEtablissementWeekend[tripleStatParEtablissementWeekend.Count - 1].nbUtilisation += 1;
                tripleStatWeekend.nbUtilisation += 1;

                tripleStatParEtablissementParMoisWeekend[tripleStatParEtablissementParMoisWeekend.Count - 1][indexMois].nbUtilisation += 1;

                if (!tripleStatParEtablissementParMoisWeekend[tripleStatParEtablissementParMoisWeekend.Count - 1][indexMois].listEtablissementAyantUtilise.Contains(listIndexEtablissementAafficher[r]))
                {
                  tripleStatParEtablissementParMoisWeekend[tripleStatParEtablissementParMoisWeekend.Count - 1][indexMois].listEtablissementAyantUtilise.Add(listIndexEtablissementAafficher[r]);
                }
                if (!tripleStatWeekend.listEtablissementAyantUtilise.Contains(listIndexEtablissementAafficher[r]))
                {
                  tripleStatWeekend.listEtablissementAyantUtilise.Add(listIndexEtablissementAafficher[r]);
                }
              }
            }


            // A permanent remue méninge animation missing from the preload is fetched and added to
            // it, so later lookups by ID, including the per-game display, find it.
            AnimationAutomate anim = AnimationAutomate.recupAnimationAutomatePrecharge(listAncienne.listAncienneUtilisationAnimation[i].idAnimation);
            if (anim == null && RemueMeninge.isIdAnimationPermanenteRemueMeninge(listAncienne.listAncienneUtilisationAnimation[i].idAnimation)){
              anim = RemueMeninge.recupAnimationPermanteVsId(listAncienne.listAncienneUtilisationAnimation[i].idAnimation);

              AnimationAutomate.ajoutNewAnimationAutomate(anim);
            }

            if( anim != null )
            { 
              // Module attribution order is remue méninge first, then form 29 as jukebox, then the
              // first module listing the form. An animation matching none of these adds to no
              // module.
              if (listIdAnimationRemueMeninge.Contains(anim.ID))
              {
                listTripleStatParModule[listTripleStatParModule.Count - 1].ajoutMinuteEtablissement(nbMinuteCetteUtilisation, listIndexEtablissementAafficher[r]);
              }
              else
              if (anim.idFormulaire == 29) // si c'est du JUKE BOX
            {
                listTripleStatParModule[listTripleStatParModule.Count - 2].ajoutMinuteEtablissement(nbMinuteCetteUtilisation, listIndexEtablissementAafficher[r]);
            }
              else
              {
                for (int n = 0; n < ModuleJeu.listPreCharge.Count; n++)
                {
                  if (ModuleJeu.listPreCharge[n].listFormulaire.Contains(anim.idFormulaire))
                  {
                    listTripleStatParModule[n].ajoutMinuteEtablissement(nbMinuteCetteUtilisation, listIndexEtablissementAafficher[r]);
                    break;
                  }
                }
              }



            //Jeux qui demande la selection d'un jeux
            if (anim.recupEtat() == 7 || anim.recupEtat() == 8 || listIdAnimationRemueMeninge.Contains(anim.ID) || RemueMeninge.isIdAnimationPermanenteRemueMeninge(listAncienne.listAncienneUtilisationAnimation[i].idAnimation))
                  {

              // Animations in state 7 or 8, or tied to a remue méninge, are tracked by their own
              // ID. The first usage creates the entry and later usages add to it, using the same
              // 5-minute threshold to count an activity.
              TripleStatRapport triStatTemp;
              if (tripleStatUtilisationParJeux.TryGetValue(anim.ID, out triStatTemp))
              {
                triStatTemp.nbMinuteUtilisation += nbMinuteCetteUtilisation;
                if (nbMinuteCetteUtilisation > nbMinuteMinPourAnimation)
                {
                  triStatTemp.nbUtilisation += 1;

                  if (!triStatTemp.listEtablissementAyantUtilise.Contains(listIndexEtablissementAafficher[r]))
                  {
                    triStatTemp.listEtablissementAyantUtilise.Add(listIndexEtablissementAafficher[r]);
                  }
                }
              }
              else
                  {
                TripleStatRapport nouveauTriStat=new TripleStatRapport();

                nouveauTriStat.nbMinuteUtilisation = nbMinuteCetteUtilisation;

                if (nbMinuteCetteUtilisation > nbMinuteMinPourAnimation)
                {
                  nouveauTriStat.nbUtilisation++;
                  nouveauTriStat.listEtablissementAyantUtilise.Add(listIndexEtablissementAafficher[r]);
                }
                nouveauTriStat.listToutEtablissement = listIndexEtablissementAafficher;
                tripleStatUtilisationParJeux.Add(anim.ID, nouveauTriStat);
                      }
                    }
                    else
                    if (!anim.isPublic())// Jeux qui ne demande pas la séléction d'un jeux (et donc pas de module)
                {
                      // Other non-public animations are grouped under the negated form ID, so form
                      // 12 gives key -12. Public animations outside states 7 and 8 add to no
                      // per-game entry.
                      TripleStatRapport triStatTemp;

                      // ID moins ID formulaire

                      if(tripleStatUtilisationParJeux.TryGetValue(-anim.idFormulaire,out triStatTemp))
                      {
                        triStatTemp.nbMinuteUtilisation += nbMinuteCetteUtilisation;
                        if (nbMinuteCetteUtilisation > nbMinuteMinPourAnimation)
                        {
                          triStatTemp.nbUtilisation += 1;
                          if (!triStatTemp.listEtablissementAyantUtilise.Contains(listIndexEtablissementAafficher[r]))
                          {
                            triStatTemp.listEtablissementAyantUtilise.Add(listIndexEtablissementAafficher[r]);
                          }
                        }
                      }
                    else
                      {
                        TripleStatRapport nouveauTriStat=new TripleStatRapport();

                        nouveauTriStat.nbMinuteUtilisation = nbMinuteCetteUtilisation;

                        if (nbMinuteCetteUtilisation > nbMinuteMinPourAnimation)
                        {
                          nouveauTriStat.nbUtilisation++;
                          nouveauTriStat.listEtablissementAyantUtilise.Add(listIndexEtablissementAafficher[r]);
                        }
                        nouveauTriStat.listToutEtablissement = listIndexEtablissementAafficher;

                        tripleStatUtilisationParJeux.Add(-anim.idFormulaire,nouveauTriStat);
                      }
                }
            }
          }
        }
      }
      else
      {
        // Logged when an establishment has no archive list at all; its per-establishment entries
        // stay at zero.
        FonctionDebug.Log("PAS D'UTILISATION POUR " + listEtablissementPourRapport[listIndexEtablissementAafficher[r]].raisonSocial);
      }

    }
    
    // Sector totals are summed from per-establishment stats by position y in
    // listEtablissementPourRapport. An establishment counts as having used the app when it had at
    // least one activity.
    if (tripleStatParSecteurTotal.Count == 0)
    { 
      tripleStatParSecteurTotal.Clear();
      tripleStatParSecteurWE.Clear();
      for (int i = 0; i < listSecteurDansRapport.Count; i++)
      {
        tripleStatParSecteurTotal.Add(new TripleStatRapport());
        tripleStatParSecteurWE.Add(new TripleStatRapport());
        for (int y = 0; y < listEtablissementPourRapport.Count; y++)
        {
          if (listEtablissementPourRapport[y].secteur == listSecteurDansRapport[i] || (listEtablissementPourRapport[y].secteur =="" && listSecteurDansRapport[i]=="-"))
          {
            tripleStatParSecteurTotal[i].listToutEtablissement.Add(y);
            tripleStatParSecteurWE[i].listToutEtablissement.Add(y);
            tripleStatParSecteurTotal[i].nbMinuteUtilisation += tripleStatParEtablissementTotal[y].nbMinuteUtilisation;
            tripleStatParSecteurTotal[i].nbUtilisation += tripleStatParEtablissementTotal[y].nbUtilisation;
            tripleStatParSecteurWE[i].nbMinuteUtilisation += tripleStatParEtablissementWeekend[y].nbMinuteUtilisation;
            tripleStatParSecteurWE[i].nbUtilisation += tripleStatParEtablissementWeekend[y].nbUtilisation;

            if (tripleStatParEtablissementTotal[y].nbUtilisation > 0)
            {
              tripleStatParSecteurTotal[i].listEtablissementAyantUtilise.Add(y);
            }

            if (tripleStatParEtablissementWeekend[y].nbUtilisation > 0)
            {
              tripleStatParSecteurWE[i].listEtablissementAyantUtilise.Add(y);
            }
          }
        }
      }
    }
  

}

  /// <summary>
  /// Marks the active mode by disabling its button, then lists the establishments to show: all of
  /// them for dropdown option 0, otherwise those whose sector equals the chosen one.
  /// </summary>
  private void calculDesFiltres()
  {
    listIndexEtablissementAafficher.Clear();
    listIdEtablissementsAffiches.Clear();
    for (int i = 0; i < boutonPourFiltrerStat.Length; i++)
    {
      if (i == choixStatAafficher - 1)
      {
        boutonPourFiltrerStat[i].interactable = false;
      }
      else
      {
        boutonPourFiltrerStat[i].interactable = true;
      }
    }
    if (ddChoixSecteur.value == 0)
    {
      FonctionDebug.Log("Affichage de tout les secteur");
      for (int i = 0; i < listEtablissementPourRapport.Count; i++)
      {
        listIndexEtablissementAafficher.Add(i);
        listIdEtablissementsAffiches.Add(listEtablissementPourRapport[i].ID);
      }
    }
    else
    {
      string nomSecteur = listSecteurDansRapport[ddChoixSecteur.value - 1];
      FonctionDebug.Log("Affichage secteur " + nomSecteur);

      // "-" stands in the dropdown for the empty sector name, so it is mapped back before
      // comparing.
      if(nomSecteur == "-")
      {
        nomSecteur = "";
      }
      for (int i = 0; i < listEtablissementPourRapport.Count; i++)
      {
        if (listEtablissementPourRapport[i].secteur == nomSecteur)
        {
          listIndexEtablissementAafficher.Add(i);
          listIdEtablissementsAffiches.Add(listEtablissementPourRapport[i].ID);
        }
      }
    }
  }


  /// <summary>
  /// Destroys every row instantiated by the previous render; null entries, already destroyed
  /// elsewhere, are skipped.
  /// </summary>
  private  void suppressionAncienneDonnees() // efface les anciens objet crées pour les afficher à l'ecran
  {


    for (int i = 0; i < listObjetAreset.Count; i++)
    {
      if (listObjetAreset[i] != null)
      {
        Destroy(listObjetAreset[i]);
      }

    }
    listObjetAreset.Clear();
  }




  /// <summary>
  /// Instantiates the per-game rows, headline totals, monthly bar chart, module rows, establishment
  /// or history list and sector rows, then loads the grouping logo.
  /// </summary>
  IEnumerator affichageDesDonnees()
  {


    AnimationAutomate anim = null;
    FormulaireJeu formu=null;
    foreach (KeyValuePair<int, TripleStatRapport> kvp in tripleStatUtilisationParJeux)
    {
      GameObject obj = Instantiate(afficheurJeu, supportStatParJeux.transform);
      obj.SetActive(true);
      // Remue méninge keys are looked up directly, because processing added any missing ones to
      // the preload.
      if (listIdAnimationRemueMeninge.Contains(kvp.Key))
      {
        anim = AnimationAutomate.recupAnimationAutomatePrecharge(kvp.Key);
        obj.GetComponent<Mc_afficheurJeuRapport>().init(anim.nom, "Remue méninge", kvp.Value);
        obj.transform.Find("fondCreation").gameObject.SetActive(false);
      }
      else
      {
        // Positive keys are animation IDs whose module label comes from their form. Other keys are
        // negated form IDs, shown as a free creation named "Création" with the creation background
        // visible.
        if (kvp.Key > 0)
        {
          anim = AnimationAutomate.recupAnimationAutomatePrecharge(kvp.Key);
          
          formu = FormulaireJeu.recupFormulairePrecharge(anim.idFormulaire);

          obj.transform.Find("fondCreation").gameObject.SetActive(false);
        }
        else
        {

          formu = FormulaireJeu.recupFormulairePrecharge(-kvp.Key);

          anim = new AnimationAutomate();
          anim.nom = "Création"; // Le formulaire n'existe pas car c'est une création libre d'une animation
          obj.transform.Find("fondCreation").gameObject.SetActive(true);
        }
        if (formu != null)
        {
          obj.GetComponent<Mc_afficheurJeuRapport>().init(anim.nom, formu.nomModule, kvp.Value);
        }
        else
        {
          obj.GetComponent<Mc_afficheurJeuRapport>().init(anim.nom, " ", kvp.Value);
        }
      }
      
      // Registered so the next render destroys it.
      listObjetAreset.Add(obj);
    }

    popupChargement.Open();
    yield return null;
    for (int i = 0; i < titreRapportActivite.Length; i++)
    {
      titreRapportActivite[i].text = "Statistiques d'utilisation entre le " + dateDebutStat.recupDateTexte() + " et " + dateFinStat.recupDateTexte();
    }
    // Counts the establishments passing the sector filter, not the whole report set.
    nombreEtablissementRapport.text = "Nombre d'établissements : " + listIndexEtablissementAafficher.Count.ToString();

    boutonPourFiltrerStat[0].gameObject.transform.Find("Text").GetComponent<Text>().text = "Nombre d'heures d'utilisation : " + tripleStatTotal.ecrireNbHeureUtilisation() + "\nDont le week-end : " + tripleStatWeekend.ecrireNbHeureUtilisation();
    boutonPourFiltrerStat[1].gameObject.transform.Find("Text").GetComponent<Text>().text = "Nombre d'activités : " + tripleStatTotal.nbUtilisation.ToString() + "\nDont le week-end : " + tripleStatWeekend.nbUtilisation.ToString();
    boutonPourFiltrerStat[2].gameObject.transform.Find("Text").GetComponent<Text>().text = "Taux de participation : " + tripleStatTotal.ecrirePctEtablissement() + "\nDont le week-end : " + tripleStatWeekend.ecrirePctEtablissement();
    popupChargement.Open();
    yield return 0;
  
    /// STAT PAR MOIS
    if (choixStatAafficher == 2)
    {
      // The legend follows choixStatAafficher, with hours as the default for every other value.
      legendeGraphique.text = "Nombre d'utilisations";
    }else if( choixStatAafficher == 3)
    {
      legendeGraphique.text = "Taux de participation ";
    }
    else
    {
      legendeGraphique.text = "Nombre d'heures ";
    }
      float stati = 0;
    float statWE = 0;
    float localStatTotalAfficheMax = 0;

    // The first pass finds the largest monthly total across the shown establishments, which scales
    // every bar so the tallest one reaches 300.
    for (int i = 0; i < nbMoisRapport; i++)
    {
      stati = 0;
     
      for (int y = 0; y < tripleStatParEtablissementParMois.Count; y++)
      {
        if (choixStatAafficher == 2)
        {
          stati += tripleStatParEtablissementParMois[y][i].nbUtilisation;
        }
        else
        if (choixStatAafficher == 3)
        {
            stati += tripleStatParEtablissementParMois[y][i].recupTauxParticipation();
          }
          else
        {
          stati += tripleStatParEtablissementParMois[y][i].nbMinuteUtilisation;
        }

      }
      if (stati > localStatTotalAfficheMax)
      {
        localStatTotalAfficheMax = stati;
      }
    }

    popupChargement.Open();
    yield return 0;

    for (int i = 0; i < nbMoisRapport; i++)
    {
      

      // Month rollover: with start month 11 and i = 3 the month is 14, so the year grows by 13 /
      // 12 = 1 and the month becomes 13 % 12 + 1 = 2.
      DateFiltre dateAafficher = fonctionGeneral.Clone(dateDebutStat);
      dateAafficher.mois = dateAafficher.mois + i;
      if (dateAafficher.mois > 12)
      {
        dateAafficher.annee += (dateAafficher.mois - 1) / 12;
        dateAafficher.mois = ((dateAafficher.mois - 1) % 12) + 1;
      }
      stati = 0;
      statWE = 0;
      for (int y = 0; y < tripleStatParEtablissementParMois.Count; y++)
      {
        
          if (choixStatAafficher == 2)
        {
          stati += tripleStatParEtablissementParMois[y][i].nbUtilisation;// où alors le nombre d utilisation par rapport nb etab par semaine
          statWE += tripleStatParEtablissementParMoisWeekend[y][i].nbUtilisation;
        }
          else
          if (choixStatAafficher == 3)
        {
            stati += tripleStatParEtablissementParMois[y][i].recupTauxParticipation();
            statWE += tripleStatParEtablissementParMoisWeekend[y][i].recupTauxParticipation();
        }
        else
          {
            stati += tripleStatParEtablissementParMois[y][i].nbMinuteUtilisation;
            statWE += tripleStatParEtablissementParMoisWeekend[y][i].nbMinuteUtilisation;
          }

      }

      
      GameObject obj = Instantiate(affichageHeureUtilisationParMois, supportGraphiqueHeureUtilisationParMois.transform);
      obj.SetActive(true);

      // The year is shown as two digits through modulo 2000, so 2024 gives 24.
      obj.transform.Find("date").GetComponent<Text>().text = dateAafficher.mois.ToString() + "\n/\n" + (dateAafficher.annee % 2000).ToString();
      // Bar height is proportional, so a month at half the maximum is 150 high.
      obj.transform.Find("Jauge").GetComponent<RectTransform>().sizeDelta = new Vector2(28, 300f * stati / localStatTotalAfficheMax);
      obj.transform.Find("JaugeWE").GetComponent<RectTransform>().sizeDelta = new Vector2(28, 300f * statWE / localStatTotalAfficheMax);

      // In hours mode, minutes are divided by 60 for the label; counts and rates are shown as they
      // are.
      float diviseurEnMinute = 1;
      if( choixStatAafficher == 1)
      {
        diviseurEnMinute = 60;
      }
      obj.transform.Find("JaugeWE").Find("nbUtilisation").GetComponent<Text>().text = (stati / diviseurEnMinute).ToString("F0");

      //Vérifie si nb uti WE rentre dans objet WE sinon on affiche plus
      if (258f * (statWE / localStatTotalAfficheMax) > 16)
      {
        // The weekend label is written only when its scaled value exceeds 16; otherwise it is left
        // blank.
        obj.transform.Find("JaugeWE").Find("nbUtilisationWE").GetComponent<Text>().text = (statWE / diviseurEnMinute).ToString("F0");
      }
      else
      {
        obj.transform.Find("JaugeWE").Find("nbUtilisationWE").GetComponent<Text>().text = "";
      }


      listObjetAreset.Add(obj);
    }

    popupChargement.Open();
    yield return 0;

    //STAT PAR MODULE

    int nbAnimMax = 0;
    // nbAnimMax sums the per-module animation counts for the Total row.
    for(int i=0;i< ModuleJeu.listPreCharge.Count; i++)
    {
      GameObject obj = Instantiate(afficheurModule, supportStatParModule.transform);
      obj.SetActive(true);
      obj.GetComponent<Mc_afficheurModuleRapport>().init(ModuleJeu.listPreCharge[i].nom, listTripleStatParModule[i], tabNbAnimationSortieParModule[i]);
      nbAnimMax += tabNbAnimationSortieParModule[i];

      listObjetAreset.Add(obj);
    }

    //Jukebox
    GameObject objt = Instantiate(afficheurModule, supportStatParModule.transform);
    // The jukebox and remue méninge rows use the two trailing entries of listTripleStatParModule
    // and show zero animations.
    objt.SetActive(true);
    objt.GetComponent<Mc_afficheurModuleRapport>().init("JukeBox", listTripleStatParModule[listTripleStatParModule.Count - 2], 0);
    listObjetAreset.Add(objt);

    //Remue meninge

    objt = Instantiate(afficheurModule, supportStatParModule.transform);
    objt.SetActive(true);
    objt.GetComponent<Mc_afficheurModuleRapport>().init("Remue méninge", listTripleStatParModule[listTripleStatParModule.Count - 1], 0);
    listObjetAreset.Add(objt);

    //Total

    objt = Instantiate(afficheurModule, supportStatParModule.transform);
    objt.SetActive(true);
    objt.GetComponent<Mc_afficheurModuleRapport>().init("Total", tripleStatTotal, nbAnimMax);
    listObjetAreset.Add(objt);


    FonctionDebug.Log("affichage de " + listIndexEtablissementAafficher.Count.ToString() + " etablissement");

    ensembleAffichageStatEtablissement.SetActive(false);
    // With more than one shown establishment, one row per establishment is listed. The stats are
    // indexed by i because they were filled in filtered order.
    if (listIndexEtablissementAafficher.Count > 1)
    {
      boutonAfficherStatEtablissement.SetActive(true);
      boutonAfficherHistoriqueUtilisation.SetActive(false);
      popupChargement.Open("affichage donnees etablissements"); ;
      for (int i = 0; i < listIndexEtablissementAafficher.Count; i++)
      { 
        GameObject obj = Instantiate(afficheurEtablissement, supportStatParEtablissement.transform);
        obj.SetActive(true);
        obj.GetComponent<Mc_afficheurEtablissementRapport>().init(
          listEtablissementPourRapport[listIndexEtablissementAafficher[i]],
          listAnimationEtablissement[listIndexEtablissementAafficher[i]].Count,
          listQuestionEtablissement[listIndexEtablissementAafficher[i]].Count,
          tripleStatParEtablissementWeekend[i],
          tripleStatParEtablissementTotal[i]);
        listObjetAreset.Add(obj);
      }
    }
    else// Un seul etablissement , donc affichage du "dernière utilisation"
    {
      boutonAfficherStatEtablissement.SetActive(false);
      boutonAfficherHistoriqueUtilisation.SetActive(true);

      // Otherwise the recent usage history of the first establishment in the report list is shown,
      // one row per stored usage.
      ListDerniereUtilisation listDernierePourEtab = ListDerniereUtilisation.recupListDerniereUtilisationVsIdEtablissement(listEtablissementPourRapport[0].ID, listHistoriqueRecentEtablissement);

      popupChargement.Open("affichage donnees etablissements"); ;
      if (listDernierePourEtab!=null)
      {
        for (int i = 0; i < listDernierePourEtab.list50derniereUtilisation.Count; i++)
        {
          GameObject obj = Instantiate(afficheurUtilisationHistorique, supportUilisationHistorique.transform);
          obj.SetActive(true);
          obj.GetComponent<Mc_afficheurUtilisationHistorique>().affichageUtilisationComplete(listDernierePourEtab.list50derniereUtilisation[i]);
          listObjetAreset.Add(obj);
        }
      }
    }

    //Affichage par Secteur

    ensembleAffichageStatSecteur.SetActive(false);
    // One row per sector seen during loading; listAfficheurSecteur is rebuilt so the sector CSV
    // matches these rows.
    if (listSecteurDansRapport.Count > 0)
    {
      boutonAfficherStatSecteur.SetActive(true);
      popupChargement.Open("affichage donnees secteur "); ;
      listAfficheurSecteur.Clear();
      for (int i = 0; i < listSecteurDansRapport.Count; i++)
      {
        GameObject obj = Instantiate(afficheurSecteur, supportStatParSecteur.transform);
        obj.SetActive(true);
        obj.GetComponent<Mc_afficheurSecteurRapport>().init(listSecteurDansRapport[i], tripleStatParSecteurTotal[i], tripleStatParSecteurWE[i]);
        listAfficheurSecteur.Add(obj.GetComponent<Mc_afficheurSecteurRapport>());
        listObjetAreset.Add(obj);
      }



    }
    else
    {
      boutonAfficherStatSecteur.SetActive(false);
    }

   
    // The loading popup closes before the logo download, so the report can be used while the logo
    // loads.
    popupChargement.ClosePanel();

    // The grouping comes from the first establishment. Its logo is downloaded from the server's
    // grouping image folder only when a link is set.
    groupementPrincipal = Groupement.recupGroupementPrecharge(listEtablissementPourRapport[0].idGroupementJuridique);
    if (groupementPrincipal != null && groupementPrincipal.lienImage != "")
    {
      ChargementImage chargementLogo = gameObject.AddComponent<ChargementImage>();
      yield return null;
      FonctionDebug.Log("Chargement image groupe : " + InfoGeneral.adresseServer + "upload/Image/Groupement/" + groupementPrincipal.lienImage);
      yield return StartCoroutine(chargementLogo.chargementImageFlexibleUrl(InfoGeneral.adresseServer + "upload/Image/Groupement/" + groupementPrincipal.lienImage));
      imageGroupement = chargementLogo.spriteRecuperee;
    }
    else
    {
      imageGroupement = null;
    }
    yield return 0;
  }


}
