/*
 * Shows reported in-game problems filtered by date range and resolved state, and on request
 * detects users whose recorded usages overlap. The establishment, problem-report and usage lists
 * are static and read only while empty. The filter choices are also static, so they survive
 * leaving and reopening the scene. The problem list is rebuilt from the filters on each refresh.
 * The fraud view groups usages by user, compares every pair within each user, merges overlapping
 * pairs into Fraude records, then sorts all records by date for display.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class OM_StatAnimHL : MonoBehaviour{

    /// <summary>
    /// Filter state kept across scene loads; Awake pushes it into the controls, and the refresh
    /// reads it back.
    /// </summary>
    public static bool voirLesResolus = false;
    public static DateFiltre dateDebutStat = new DateFiltre(1,1,2023);
    /// <summary>
    /// Starts unset; Awake replaces it with today's date when no date has been chosen.
    /// </summary>
    public static DateFiltre dateFinStat = new DateFiltre();

    public Toggle choixVoirLesResolus;
    public ChoixDate choixDateDebut;
    public ChoixDate choixDateFin;
    public GameObject objetSignalerProbleme;
    public GameObject supportSignalerProbleme;
    public DialogueModaleLauncher dialog;
    /// <summary>
    /// Static caches shared by every instance of the scene; each one is read from the database only
    /// while it is empty.
    /// </summary>
    static List<UtilisationAnimation> listUtilisationAnimation = new List<UtilisationAnimation>();
    static List<SignalerProblemeEnJeu> listSignalerProblemeEnJeu = new List<SignalerProblemeEnJeu>();
    List<GameObject> listObjetAffiche = new List<GameObject>();

    //fraude
    List<List<UtilisationAnimation>> listUtilisationVsUtilisateur = new List<List<UtilisationAnimation>>();
    /// <summary>
    /// Parallel to listUtilisationVsUtilisateur: index k holds the id of the user whose usages sit
    /// at index k there.
    /// </summary>
    List<int> listUtilisateur = new List<int>();

    List<List<Fraude>> listFraudeVsUtilisateur = new List<List<Fraude>>();
    /// <summary>
    /// Parallel to listFraudeVsUtilisateur in the same way, with one fraud list for each user who
    /// has at least one overlap.
    /// </summary>
    List<int> listFraudeur = new List<int>();

    public GameObject ensembleAfficheurFraude;
    public GameObject afficheurFraude;
    public GameObject supportAfficheurFraude;

    public OM_afficheurFraudeDetail afficheurDetailFraude;


    const int nbUtilisationAffiche = 100; 


    void Awake() {
        ensembleAfficheurFraude.SetActive(false);

        if (!DateFiltre.verifDateChoisi(dateFinStat)) {
            dateFinStat = fonctionGeneral.Clone(DateFiltre.dateAujourdhui);
        }
        choixDateDebut.init(dateDebutStat);
        choixDateFin.init(dateFinStat);
        choixVoirLesResolus.isOn = voirLesResolus;
    }





    // Start is called before the first frame update
    void Start() {


        dialog.Open("Chargement des questions en cours...");
        StartCoroutine(LectureUtilisationAnimationHL());
    }

    // Update is called once per frame
    void Update() {
        
    }

    /// <summary>
    /// Loads establishments, then problem reports, then usages, each only if its cache is empty,
    /// then draws the problem list and closes the dialog.
    /// </summary>
    IEnumerator LectureUtilisationAnimationHL() {


        if (Etablissement.listPreCharge.Count==0) {
            LectureBDD lireEtablissement = gameObject.AddComponent<LectureBDD>();

            dialog.Open("Chargement des etablissements en cours...");
            yield return StartCoroutine(lireEtablissement.lancerLecture("etablissement", true, ""));
            Etablissement.listPreCharge = FonctionGeneral.recupListObjetApartirJson<Etablissement>(lireEtablissement.recupTableauJson());
        }

        dialog.Open("Chargement des utilisations");
        if (listSignalerProblemeEnJeu.Count == 0) {
            yield return null;

            LectureBDD lireEtablissement = gameObject.AddComponent<LectureBDD>();
            yield return null;
            yield return StartCoroutine(lireEtablissement.lancerLecture("probleme_animation", false, ""));
            listSignalerProblemeEnJeu = FonctionGeneral.recupListObjetApartirJson<SignalerProblemeEnJeu>(lireEtablissement.recupTableauJson());
        }
        // The usages the fraud detection compares.
        if (listUtilisationAnimation.Count == 0) {
            LectureBDD lireUtilisations = gameObject.AddComponent<LectureBDD>();
            yield return StartCoroutine(lireUtilisations.lancerLecture("utilisations", false, ""));
            listUtilisationAnimation = FonctionGeneral.recupListObjetApartirJson<UtilisationAnimation>(lireUtilisations.recupTableauJson());
        }

        clicAfficherTousLesProblemesSignales();

        dialog.ClosePanel();
    }


    public void clicAnnuler() {
        // Clears the static problem being edited before returning to the admin home.
        OM_AfficheurProblemeHorsLigne.problemeEnEdition = null;
        SceneControllerLauncher.loadByName("AccueilAdmin");
    }

    /// <summary>
    /// Destroys the current entries, copies the controls' values into the static filters, then
    /// draws the matching reports from last to first.
    /// </summary>
    public void clicAfficherTousLesProblemesSignales() {

        for (int i = 0; i < listObjetAffiche.Count; i++) {
            Destroy(listObjetAffiche[i]);
        }
        listObjetAffiche.Clear();
     

        dateDebutStat = choixDateDebut.recupDate();
        dateFinStat = choixDateFin.recupDate();
        voirLesResolus = choixVoirLesResolus.isOn;

        for (int i = listSignalerProblemeEnJeu.Count - 1; i >= 0; i--) {
            // A report is shown when resolved reports are allowed or it is untreated, and its date
            // lies between start and end inclusive. For example, with a start on day 1 and an end
            // on day 31 of a month, a report from day 31 shows and one from the following day does
            // not.
            if (choixVoirLesResolus.isOn || !listSignalerProblemeEnJeu[i].problemeTraite) {
                if (DateFiltre.date1PlusAncienneOuEgal(listSignalerProblemeEnJeu[i].dateProbleme, dateFinStat) && DateFiltre.date1PlusAncienneOuEgal(dateDebutStat, listSignalerProblemeEnJeu[i].dateProbleme)) {
                    afficherSignalerProblemeEnJeu(listSignalerProblemeEnJeu[i]);
                }
            }
        }
    }

    void afficherSignalerProblemeEnJeu(SignalerProblemeEnJeu inSignalerProblemeEnJeu) {
        GameObject nouveauAffichage = Instantiate(objetSignalerProbleme, supportSignalerProbleme.transform);
        nouveauAffichage.SetActive(true);
        nouveauAffichage.GetComponent<OM_AfficheurProblemeHorsLigne>().maj(inSignalerProblemeEnJeu);
        listObjetAffiche.Add(nouveauAffichage);
    }



    public void clicAfficherLesFraudes() {

        // A second click hides the panel; only opening it runs the detection and draws the
        // results.
        if (ensembleAfficheurFraude.activeSelf) {
            ensembleAfficheurFraude.SetActive(false);
        } else {
            ensembleAfficheurFraude.SetActive(true);
            // Every usage is grouped by user before any comparison, so overlaps are looked for
            // only within one user's usages.
            for (int i = 0; i < listUtilisationAnimation.Count; i++) {
                classerUtilisationDansUtilisateur(listUtilisationAnimation[i]);
            }

            //on parcourt les utilisations de chaque utilisateur pour detecter les deux connexions simultanées
            for (int i = 0; i < listUtilisationVsUtilisateur.Count; i++) {
                detection2connexionSimultaneUtilisateur(listUtilisateur[i], listUtilisationVsUtilisateur[i]);
            }

            //on affiche toutes les fraudes classées à valeurs utilisateur par dates puis horairmenet 

            //on trie les fraudes par dates
            //pour l'affichage puis par heures
            List<Fraude> listFraudeATerminer = new List<Fraude>();

            bool trouverPlacePourLaFraude = false;
            // Insertion sort of all users' frauds by date: each fraud goes before the first one
            // with a strictly later date, so the list ends up oldest first, with equal dates in
            // arrival order.
            for (int i = 0; i < listFraudeVsUtilisateur.Count; i++) {
                for (int e = 0; e < listFraudeVsUtilisateur[i].Count; e++) {
                    trouverPlacePourLaFraude = false;
                    for (int n = 0; n < listFraudeATerminer.Count && !trouverPlacePourLaFraude; n++) {

                        if (DateFiltre.date1StrictementPlusAncienne(listFraudeVsUtilisateur[i][e].date, listFraudeATerminer[n].date)) {
                            listFraudeATerminer.Insert(n, listFraudeVsUtilisateur[i][e]);
                            trouverPlacePourLaFraude = true;
                        }
                    }
                    if (!trouverPlacePourLaFraude) {
                        listFraudeATerminer.Add(listFraudeVsUtilisateur[i][e]);
                    }
                }
            }

            // Walks the sorted list backwards, so display entries are created from newest to
            // oldest.
            for (int i = listFraudeATerminer.Count - 1; i >= 0; i--) {
                GameObject nouveauAffichage = Instantiate(afficheurFraude, supportAfficheurFraude.transform);
                
                
                nouveauAffichage.SetActive(true);
                nouveauAffichage.GetComponent<OM_afficheurFraude>().init(listFraudeATerminer[i], afficheurDetailFraude);
            }
        }
    }


    /// <summary>
    /// Appends the usage to its user's bucket. A new id and its bucket are created together, so the
    /// two lists keep matching indexes.
    /// </summary>
    void classerUtilisationDansUtilisateur(UtilisationAnimation inUtilisationAnimation) {

        if (listUtilisateur.Contains(inUtilisationAnimation.idUtilisateur)) {
            listUtilisationVsUtilisateur[listUtilisateur.IndexOf(inUtilisationAnimation.idUtilisateur)].Add(inUtilisationAnimation);
        } else {
            listUtilisateur.Add(inUtilisationAnimation.idUtilisateur);
            listUtilisationVsUtilisateur.Add(new List<UtilisationAnimation>());
            listUtilisationVsUtilisateur[listUtilisationVsUtilisateur.Count - 1].Add(inUtilisationAnimation);
        }
    }


    /// <summary>
    /// Compares each usage with every earlier one, so each pair is checked exactly once: n usages
    /// give n(n-1)/2 checks, for example 6 checks for 4 usages.
    /// </summary>
    void detection2connexionSimultaneUtilisateur(int inIdUtilisateur, List<UtilisationAnimation> inListUtilisationAnimation) {
         


        for (int numUtilisation = 0; numUtilisation < inListUtilisationAnimation.Count; numUtilisation++) {
            for (int numUtilisationDejaVerifie = 0; numUtilisationDejaVerifie < numUtilisation; numUtilisationDejaVerifie++) {
                if (UtilisationAnimation.verifUtilisationSimultanee(inListUtilisationAnimation[numUtilisation], inListUtilisationAnimation[numUtilisationDejaVerifie])) {
                    FonctionDebug.Log("detection fraude " + Utilisateur.recupUtilisateurPrecharge(inListUtilisationAnimation[numUtilisation].idUtilisateur).contact.recupNomTexte() + " : "
                        + inListUtilisationAnimation[numUtilisation].idAnimation.ToString() + "(" + inListUtilisationAnimation[numUtilisation].dateAnimation.recupDateTexte() + ")"
                        + inListUtilisationAnimation[numUtilisationDejaVerifie].idAnimation.ToString() + "(" + inListUtilisationAnimation[numUtilisationDejaVerifie].dateAnimation.recupDateTexte() + ")"
                    );

                    //on met les deux dans une fraude (celle deja créee si les deux sont déjà dans une fraude
                    int indexFonctionFraude = 0;
                    // Finds or creates this user's fraud list, keeping listFraudeur and
                    // listFraudeVsUtilisateur aligned.
                    if (listFraudeur.Contains(inIdUtilisateur)) {
                        indexFonctionFraude = listFraudeur.IndexOf(inIdUtilisateur);
                    } else {
                        listFraudeur.Add(inIdUtilisateur);
                        listFraudeVsUtilisateur.Add(new List<Fraude>());
                        indexFonctionFraude = listFraudeur.Count - 1;
                    }

                    //on verifie que des utilisations ne sont pas deja dans une fraude
                    bool deDejaDansUneFraude = false;
                    // If an existing fraud already holds either usage of the pair, the other usage
                    // is added to it, which chains overlaps together. With A overlapping B and B
                    // overlapping C, checking B against A creates {B, A}; later, checking C
                    // against B finds B and adds C, giving {B, A, C}.
                    for (int i = 0; i < listFraudeVsUtilisateur[indexFonctionFraude].Count; i++) {
                        if (UtilisationAnimation.recupIndexUtilisationAnimationDansList(inListUtilisationAnimation[numUtilisation], listFraudeVsUtilisateur[indexFonctionFraude][i].listUtilisations) != -1) {
                            listFraudeVsUtilisateur[indexFonctionFraude][i].listUtilisations.Add(inListUtilisationAnimation[numUtilisationDejaVerifie]);
                            deDejaDansUneFraude = true;
                        }
                        if (UtilisationAnimation.recupIndexUtilisationAnimationDansList(inListUtilisationAnimation[numUtilisationDejaVerifie], listFraudeVsUtilisateur[indexFonctionFraude][i].listUtilisations) != -1) {
                            listFraudeVsUtilisateur[indexFonctionFraude][i].listUtilisations.Add(inListUtilisationAnimation[numUtilisation]);
                            deDejaDansUneFraude = true;
                        }
                    }

                    // Otherwise a new fraud is created from the pair, dated with the later-indexed
                    // usage's date.
                    if (!deDejaDansUneFraude) {
                        Fraude nouvelleFraude = new Fraude();
                        nouvelleFraude.listUtilisations.Add(inListUtilisationAnimation[numUtilisation]);
                        nouvelleFraude.listUtilisations.Add(inListUtilisationAnimation[numUtilisationDejaVerifie]);
                        nouvelleFraude.listIdUtilisateur.Add(inListUtilisationAnimation[numUtilisation].idUtilisateur);
                        nouvelleFraude.date = DateFiltre.copierDate(inListUtilisationAnimation[numUtilisation].dateAnimation);
                        listFraudeVsUtilisateur[indexFonctionFraude].Add(nouvelleFraude);

                    }
                }
            }
        }
    }
}
