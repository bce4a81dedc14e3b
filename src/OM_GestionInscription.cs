/*
 * Loads quote requests and then registration requests from their databases, creates one on-screen
 * entry per request under a shared parent, and exports free-gazette registrations to a CSV file.
 * Start runs the loading coroutine. That coroutine fills both lists, draws them, and passes the
 * registrations to the statistics script. A redraw through the toggles destroys every tracked
 * entry, then draws quotes before registrations, with the two toggles choosing which requests
 * appear. The export takes two steps: the save dialog's callback only stores the chosen path, and
 * Update writes the file on the next frame and then resets the path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Timers;
using System.Net.Mail;
using System.Text;
using System.IO;

using Timer = System.Timers.Timer;

public class OM_GestionInscription : MonoBehaviour {

    /// <summary>
    /// When on, quotes and registrations show only closed or already-handled requests; when off,
    /// only open ones. The gazette toggle takes precedence for registrations.
    /// </summary>
    public Toggle choixVoirDemandeDejaTraitee;
    /// <summary>
    /// When on, registrations are filtered only on the free-gazette flag, whatever their handled
    /// state, and the export button is shown.
    /// </summary>
    public Toggle choixVoirDemandeDeGazette;
    public GameObject boutonRecupListeEmailGazette;

    public OM_StatInscription scriptStatInscription;

    /// <summary>
    /// Hidden templates that are cloned for each entry; Awake deactivates them so the originals
    /// never show, and each clone is activated after it is created.
    /// </summary>
    public GameObject objetDemandeDinscription;
    public GameObject objetDemandeDevis;
    public GameObject supportSignalerProbleme;
    public DialogueModaleLauncher dialog;

    /// <summary>
    /// Filled once by the loading coroutine, then read by the display, the statistics and the
    /// export without being reloaded.
    /// </summary>
    List<DemandeInscription> listDemandeInscription = new List<DemandeInscription>();
    List<Devis> listDemandeDevis = new List<Devis>();
    /// <summary>
    /// Every entry created for either kind of request, so that a single pass can destroy them all
    /// before a redraw.
    /// </summary>
    List<GameObject> listObjetAffiche = new List<GameObject>();


    /// <summary>
    /// Empty means no export is pending; the save-dialog callback sets it, and Update consumes it
    /// and resets it.
    /// </summary>
    string nouveauCheminExcel = "";


    public static DemandeInscription demandeInscriptionEnTraitement;

    private void Awake() {
        objetDemandeDinscription.SetActive(false);  
        objetDemandeDevis.SetActive(false);  
    }
    void Start() {
        dialog.Open("Chargement des inscriptions en cours...");
        StartCoroutine(LectureToutesInscriptions());
    }

    // Update is called once per frame
    void Update() {
        if (nouveauCheminExcel != "") {
            genererExcelInscriptionGazetteHorsSerie(nouveauCheminExcel);
            nouveauCheminExcel = "";
        }
    }



    /// <summary>
    /// Awaits the quote load before starting the registration read, so both lists are filled when
    /// the first draw runs. Statistics are initialised from the registrations only after drawing.
    /// Each read adds a new reader component to this object.
    /// </summary>
    IEnumerator LectureToutesInscriptions() {

        yield return StartCoroutine(LectureToutesDemandeDevis());

        LectureSpecificBDD lireDemandeServer = gameObject.AddComponent<LectureSpecificBDD>();

        dialog.Open("Chargement des demandes d'inscription en cours...");

        yield return StartCoroutine(lireDemandeServer.lancerLecture(InfoGeneral.nomServerDbInscription,
                                        InfoGeneral.nomUserBddInscription,
                                        InfoGeneral.mdpBddInscription,
                                        InfoGeneral.nomBddInscription,
                                        "demande_inscription",
                                        true));

        // Replaces the whole list with the rows parsed from the reader's JSON.
        listDemandeInscription = FonctionGeneral.recupListObjetApartirJson<DemandeInscription>(lireDemandeServer.recupTableauJson());

        afficherToutesLesDemandeInscription();
       
        scriptStatInscription.init(listDemandeInscription);
        dialog.ClosePanel();
    }

    IEnumerator LectureToutesDemandeDevis() {

        LectureSpecificBDD lireDemandeServer = gameObject.AddComponent<LectureSpecificBDD>();

        dialog.Open("Chargement des demandes de devis en cours...");

        yield return StartCoroutine(lireDemandeServer.lancerLecture(InfoGeneral.nomServerDbDevis,
                                        InfoGeneral.nomUserBddDevis,
                                        InfoGeneral.mdpBddDevis,
                                        InfoGeneral.nomBddDevis,
                                        "demande_devis",
                                        true));

        listDemandeDevis = FonctionGeneral.recupListObjetApartirJson<Devis>(lireDemandeServer.recupTableauJson());

        dialog.Open("Chargement des devis");

        dialog.ClosePanel();
    }

    void afficherToutesLesDemandeDevis() {
        // Walks the list backwards, so entries appear in reverse of load order. The toggle selects
        // closed quotes when on and open ones when off.
        for (int i = listDemandeDevis.Count - 1; i >= 0; i--) {
            if ((choixVoirDemandeDejaTraitee.isOn && listDemandeDevis[i].ferme) || (!choixVoirDemandeDejaTraitee.isOn && !listDemandeDevis[i].ferme)) {

                afficherDemandeDevis(listDemandeDevis[i]);
            }
        }
    }
    void afficherDemandeDevis(Devis inDevis) {
        GameObject nouveauAffichage = Instantiate(objetDemandeDevis, supportSignalerProbleme.transform);
        nouveauAffichage.SetActive(true);
        nouveauAffichage.GetComponent<OM_AfficheurDemandeDevis>().maj(inDevis, this);
        listObjetAffiche.Add(nouveauAffichage);
    }

    public void clicAnnuler() {
        SceneControllerLauncher.loadByName("AccueilAdmin");
    }



    public void clicGenererExcelGazetteHorsSerie() {

        // The save dialog opens only when the platform value is not 3; otherwise the click does
        // nothing.
        if (PlateformeUtilise.actuelle !=3) { 
        FileBrowser.SaveFilePanel("rapport_activite", "rapport_activite",
            Environment.GetFolderPath(Environment.SpecialFolder.Desktop),
            "rapport_activite", new string[] { "csv" },
            null,
            (bool canceled, string filePath) => {
                // Cancelling leaves the pending path empty, so Update writes nothing.
                if (canceled) {
                    FonctionDebug.Log("[Open File] Canceled");
                    return;
                }
                nouveauCheminExcel = filePath;
                FonctionDebug.Log("[Open File] Selected file: " + filePath);
            });
        }
    }

    /// <summary>
    /// Builds one header row plus one row per kept registration, joins each row's fields with
    /// commas, and writes the whole text to the path, creating or overwriting the file.
    /// </summary>
    void genererExcelInscriptionGazetteHorsSerie(string inFilePath) {

        List<string[]> listLigneCSV = new List<string[]>();
        listLigneCSV.Add(new string[] { "ID BDD", "Prénom", "Nom", "Fonction", "Email", "Téléphone", "Date demande", "Nom établissement", "Code postal", "Autres informations", "Note équipe Pelradex"});

        List<string> listEmail = new List<string>();

        for (int i = 0; i < listDemandeInscription.Count; i++) {
            // Only registrations flagged for the free gazette are exported.
            if (listDemandeInscription[i].demandeGazetteGratuite) {

                // An address is kept only if it contains an '@', contains none of three excluded
                // substrings (a case-sensitive match), and has not been written already. The first
                // registration with a given address therefore wins: two registrations sharing one
                // address give a single row, taken from the earlier one in the list.
                if (!listEmail.Contains(listDemandeInscription[i].contact.email) &&
                    listDemandeInscription[i].contact.email.Contains("@") &&
                    !listDemandeInscription[i].contact.email.Contains("test") &&
                    !listDemandeInscription[i].contact.email.Contains("pelradex") &&
                    !listDemandeInscription[i].contact.email.Contains("martel")
                    ) {

                    listLigneCSV.Add(new string[] { listDemandeInscription[i].ID.ToString(), listDemandeInscription[i].contact.prenom, listDemandeInscription[i].contact.nom, listDemandeInscription[i].contact.fonction, listDemandeInscription[i].contact.email, listDemandeInscription[i].contact.telephone, listDemandeInscription[i].dateDemande, listDemandeInscription[i].nomEtablissement, listDemandeInscription[i].villeCP, listDemandeInscription[i].autreInformation, listDemandeInscription[i].notesEquipewivy });
                    listEmail.Add(listDemandeInscription[i].contact.email);
                }
            }
        }

        // The header is row 0, so an empty selection still writes the header line.
        string[][] output = new string[listLigneCSV.Count][];

        for (int i = 0; i < output.Length; i++) {
            output[i] = listLigneCSV[i];
        }

        int length = output.GetLength(0);
        string delimiter = ",";

        StringBuilder sb = new StringBuilder();

        for (int index = 0; index < length; index++)
            sb.AppendLine(string.Join(delimiter, output[index]));


        StreamWriter outStream = File.CreateText(inFilePath);
        // The builder already ends each row with a newline, so WriteLine leaves one extra blank
        // line at the end of the file.
        outStream.WriteLine(sb);
        outStream.Close();
    }

    public void clicCheckReafficherLesDemdandes() {

        // The export button is shown or hidden to match the gazette toggle.
        boutonRecupListeEmailGazette.SetActive(choixVoirDemandeDeGazette.isOn);
        detruireListObjetAffiche();
        afficherToutesLesDemandeInscription();
    
    }

    /// <summary>
    /// Draws quotes first, then registrations in one of three modes: gazette, open, or handled.
    /// </summary>
    void afficherToutesLesDemandeInscription() {

        afficherToutesLesDemandeDevis();

        if (choixVoirDemandeDeGazette.isOn) {

            for (int i = 0; i < listDemandeInscription.Count; i++) {
                if (listDemandeInscription[i].demandeGazetteGratuite) {
                    afficherDemandeInscription(listDemandeInscription[i]);
                }
            }
        } else if (!choixVoirDemandeDejaTraitee.isOn) {

            // Open registrations are collected in display order. Those without a chosen treatment
            // date come first, in reverse of load order, followed by those with one, sorted by
            // date.
            List<DemandeInscription> listInscriptionAffiche = new List<DemandeInscription>();

            //on affiche d'abord celles qui n'ont pas de date de traitement
            for (int i = listDemandeInscription.Count - 1; i >= 0; i--) {
                if (!listDemandeInscription[i].dejaTraite && !DateFiltre.verifDateChoisi(listDemandeInscription[i].dateTraitement)) {
                    listInscriptionAffiche.Add(listDemandeInscription[i]);
                }
            }

            // Index where the dated entries begin. The insertion below only searches from here, so
            // undated entries stay at the front.
            int indexPourTrierListDateTraitement = listInscriptionAffiche.Count;


            //on affiche ensuite celles qui ont une date de traitement, triées par date
            for (int i = 0; i < listDemandeInscription.Count; i++) {
                if (!listDemandeInscription[i].dejaTraite && DateFiltre.verifDateChoisi(listDemandeInscription[i].dateTraitement)) {

                    bool trouver = false;
                    // Inserts before the first entry with a strictly later date, so equal dates
                    // keep load order. For example, treatment dates on days 5, 3, 5 end up as 3,
                    // 5, 5, with the two 5s in load order.
                    for (int e = indexPourTrierListDateTraitement; e < listInscriptionAffiche.Count && !trouver; e++) {

                        if (DateFiltre.date1StrictementPlusAncienne(listDemandeInscription[i].dateTraitement, listInscriptionAffiche[e].dateTraitement)) {
                            listInscriptionAffiche.Insert(e, listDemandeInscription[i]);
                            trouver = true;
                        }
                    }
                    if (!trouver) {
                        listInscriptionAffiche.Add(listDemandeInscription[i]);
                    }
                }
            }


            for (int i = 0; i < listInscriptionAffiche.Count; i++) {
                afficherDemandeInscription(listInscriptionAffiche[i]);
            
            }


        } else {
            // Handled mode shows every handled registration, in reverse of load order.
            for (int i = listDemandeInscription.Count - 1; i >= 0; i--) {
                if (listDemandeInscription[i].dejaTraite) {
                    afficherDemandeInscription(listDemandeInscription[i]);
                }
            }

        }
    }

    void afficherDemandeInscription(DemandeInscription inSignalerProblemeEnJeu) {
        GameObject nouveauAffichage = Instantiate(objetDemandeDinscription, supportSignalerProbleme.transform);
        nouveauAffichage.SetActive(true);
        nouveauAffichage.GetComponent<OM_AfficheurDemandeInscription>().maj(inSignalerProblemeEnJeu, this);
        listObjetAffiche.Add(nouveauAffichage);
    }


    /// <summary>
    /// Destroys every tracked entry and empties the list, so the next draw starts from nothing.
    /// </summary>
    void detruireListObjetAffiche() {
        for (int i = 0; i < listObjetAffiche.Count; i++) {
            Destroy(listObjetAffiche[i]);
        }
        listObjetAffiche.Clear();
    }
}
