/*
 * Builds loto cards from a locally stored animation and saves each card as a screen capture. On
 * start it fills a dropdown with the downloaded animations. clicValider takes the chosen one,
 * reloads its questions and media into static preload lists, and draws the requested number of
 * distinct cards of eight question indices. It then shows each card on the image displays and
 * captures the screen. Card drawing reads QuestionEnLigne.listQuestionPreCharge, so loading has to
 * finish before any card is created.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class GenererCartonLoto : MonoBehaviour {
    [SerializeField] public GameObject ensembleChoixAnimation;
    [SerializeField] public InputField choixNombreCarton;
    [SerializeField] public Dropdown choixAnimation;
    [SerializeField] public Text afficheNumeroPage;
    [SerializeField] public List<AfficheurBlocImageSon> listAfficheurBlocImage;
    [SerializeField] public DiffuseurSonAppli diffuseurSon;
    [SerializeField] public DialogueModaleLauncher dialog;
    private ChargementEspaceHorsLigne chargementEspaceHorsLigne;
    private AnimationAutomate animationChoisie;
    private const string dossierEnregistrement = "C:/Pelradex/Jeux/AssetBundle/cartonLoto/";
    private const string nomBaseCarton = "Carton";
    private int nombreCartonAgenerer;
    private const int NB_CONTENUS_PAR_CARTON = 8;
    private List<CartonLoto> listCartonsAGenerer = new List<CartonLoto>();
    public bool avecAuteurMusique = false;
    private const float largeurPage = 2376;
    private const float hauteurPage = 1680;

    // Use this for initialization
    void Awake() {
        // Marks the session as offline and shows the animation selection panel before the first
        // frame.
        InfoMC.sessionHorsLigne = true;
        this.ensembleChoixAnimation.SetActive(true);
    }

    // Use this for initialization
    void Start() {
        StartCoroutine(chargementAnimationEtLancerChoix());
    }

    // Update is called once per frame
    void Update() {

    }
    public void clicValider() {
        // The dropdown index maps straight onto listAnimationDejaTelechargee because
        // chargementAnimationEtLancerChoix built the options from that list in the same order.
        animationChoisie = EspaceAnimationHorsLigne.listAnimationDejaTelechargee[choixAnimation.value];
        StartCoroutine(chargementQuestionEtGenerationCarton());
    }
    private IEnumerator chargementQuestionEtGenerationCarton() {
        string dossierAnimationSurAssetCarton = dossierEnregistrement + animationChoisie.nom;
        // Wipes and recreates the folder named after the animation so each run starts from an
        // empty directory.
        saveOnDisk.supprimerDossier(dossierAnimationSurAssetCarton);
        Directory.CreateDirectory(dossierAnimationSurAssetCarton);
        yield return StartCoroutine(chargementDesObjetsHorsLigne());

        listCartonsAGenerer.Clear();
        // int.Parse throws on non-numeric text, which ends the coroutine before any card is built.
        nombreCartonAgenerer = int.Parse(choixNombreCarton.text);
        for (int i = 0; i < nombreCartonAgenerer; i++) {
            creationNouveauCarton();
        }
        print(listCartonsAGenerer.Count + " cartons ont été créé !");
        this.ensembleChoixAnimation.SetActive(false);
        // For each card, the first yield waits for the displays to load, and the yields around the
        // capture let a frame render with the new content.
        for (int i = 0; i < listCartonsAGenerer.Count; i++) {
            yield return StartCoroutine(afficherCarton(listCartonsAGenerer[i], i));
            yield return null;
            enregistrerLecran(nomBaseCarton + i);
            yield return null;
        }
        yield return null;
        creationPDF();
    }
    private void enregistrerLecran(string inNomCarton) {
        // The second argument is the supersize factor; 1 keeps the capture at screen resolution.
        ScreenCapture.CaptureScreenshot(dossierEnregistrement + inNomCarton + ".jpg", 1);
    }
    public void creationPDF() {
    }
    public IEnumerator afficherCarton(CartonLoto inCarton, int inNumeroPage) {
        // Bounded by both counts, so with eight ids and six displays only the first six questions
        // are shown.
        for (int i = 0; i < inCarton.listIdQuestion.Count && i < listAfficheurBlocImage.Count; i++) {
            int idQuestion = inCarton.listIdQuestion[i];
            QuestionEnLigne QuestionChoisi = QuestionEnLigne.listQuestionPreCharge[idQuestion];
            // Only the first DataBlock of a question feeds the display.
            DataBlock tempDataBloc = QuestionChoisi.question[0];
            yield return StartCoroutine(this.listAfficheurBlocImage[i].chargeBlocCoroutine(tempDataBloc, this.diffuseurSon));
            // Text with a line break is read as title then author. Without one, the title and the
            // Auteur element keep whatever the loading coroutine left.
            if (tempDataBloc.texte.Contains("\n")) {
                string[] titreAuteur = tempDataBloc.texte.Split('\n');
                listAfficheurBlocImage[i].textAvecImage.text = FonctionTexte.recupTexteAvecEspaceInsecable(titreAuteur[0]);
                if (avecAuteurMusique) {
                    listAfficheurBlocImage[i].transform.Find("Auteur").GetComponent<Text>().text = FonctionTexte.recupTexteAvecEspaceInsecable(titreAuteur[1]);
                } else {
                    listAfficheurBlocImage[i].transform.Find("Auteur").gameObject.SetActive(false);
                }
            }

            // Page numbers are 1-based, so card index 0 shows "1".
            this.afficheNumeroPage.text = (inNumeroPage + 1).ToString();
        }
    }
    private void creationNouveauCarton() {
        CartonLoto tempCartonLoto = new CartonLoto();
        // Draws indices until eight distinct ones exist. For example, with 20 preloaded questions,
        // Random.Range(0, 20) yields 0 to 19, and a repeated draw is simply discarded.
        while (tempCartonLoto.listIdQuestion.Count < NB_CONTENUS_PAR_CARTON) {
            int numeroRandomAleatoire = Random.Range(0, QuestionEnLigne.listQuestionPreCharge.Count);
            if (tempCartonLoto.listIdQuestion.Contains(numeroRandomAleatoire) == false) {
                tempCartonLoto.listIdQuestion.Add(numeroRandomAleatoire);
            }
        }
        // A card that cartonEgaux matches to an earlier one is dropped and a fresh one drawn
        // recursively, so the list only grows by unmatched cards.
        if (cartonExisteDeja(tempCartonLoto)) {
            creationNouveauCarton();
            return;
        }
        listCartonsAGenerer.Add(tempCartonLoto);
    }
    private bool cartonExisteDeja(CartonLoto inCarton) {
        for (int i = 0; i < listCartonsAGenerer.Count; i++) {
            if (CartonLoto.cartonEgaux(inCarton, listCartonsAGenerer[i])) {
                return true;
            }
        }
        return false;
    }
    private IEnumerator chargementDesObjetsHorsLigne() {
        yield return null;
        // Publishes the chosen animation and its folder on AnimationAutomate's static fields, and
        // the loads below read that folder.
        AnimationAutomate.animationActuellementUtilisee = this.animationChoisie;
        AnimationAutomate.nomDossierAnimationEnCours = saveOnDisk.recupCheminDoubleSlash(InfoGeneral.repertoireLauncher + EspaceAnimationHorsLigne.recupRepertoireEnsemblePJ() + "/Animation" + this.animationChoisie.ID);

        // Each static list is cleared before refilling, so a second validation does not stack
        // objects from the previous run.
        QuestionEnLigne.listQuestionPreCharge.Clear();
        // All five loads scan the same folder and keep only the files whose path contains the
        // given suffix path.
        yield return StartCoroutine(this.recuperationDesObjetsHorsLigneSurDevice<QuestionEnLigne>(AnimationAutomate.nomDossierAnimationEnCours, QuestionEnLigne.listQuestionPreCharge, AnimationAutomate.nomDossierAnimationEnCours + "/Question"));

        ExtensionGraphiqueQuestion.listPreCharge.Clear();
        yield return StartCoroutine(this.recuperationDesObjetsHorsLigneSurDevice<ExtensionGraphiqueQuestion>(AnimationAutomate.nomDossierAnimationEnCours, ExtensionGraphiqueQuestion.listPreCharge, AnimationAutomate.nomDossierAnimationEnCours + "/ExtensionGraphique"));

        DonneeImage.listPreCharge.Clear();
        yield return StartCoroutine(this.recuperationDesObjetsHorsLigneSurDevice<DonneeImage>(AnimationAutomate.nomDossierAnimationEnCours, DonneeImage.listPreCharge, AnimationAutomate.nomDossierAnimationEnCours + "/DonneeImage"));

        DonneeSon.listPreCharge.Clear();
        yield return StartCoroutine(this.recuperationDesObjetsHorsLigneSurDevice<DonneeSon>(AnimationAutomate.nomDossierAnimationEnCours, DonneeSon.listPreCharge, AnimationAutomate.nomDossierAnimationEnCours + "/DonneeSon"));

        DonneeVideo.listPreCharge.Clear();
        yield return StartCoroutine(this.recuperationDesObjetsHorsLigneSurDevice<DonneeVideo>(AnimationAutomate.nomDossierAnimationEnCours, DonneeVideo.listPreCharge, AnimationAutomate.nomDossierAnimationEnCours + "/DonneeVideo"));
    }
    private IEnumerator chargementAnimationEtLancerChoix() {
        dialog.Open("Chargement en cours...");
        yield return null;
        // The loader component is added once and reused on later calls.
        if (chargementEspaceHorsLigne == null) {
            chargementEspaceHorsLigne = gameObject.AddComponent<ChargementEspaceHorsLigne>();
        }
        ModeApplication.setNavigation(1);
        yield return StartCoroutine(chargementEspaceHorsLigne.recuperationDesAnimationsHorsLigneSurDevice());
        choixAnimation.ClearOptions();
        List<Dropdown.OptionData> listNomADonner = new List<Dropdown.OptionData>();
        for (int i = 0; i < EspaceAnimationHorsLigne.listAnimationDejaTelechargee.Count; i++) {
            listNomADonner.Add(new Dropdown.OptionData(EspaceAnimationHorsLigne.listAnimationDejaTelechargee[i].nom));
        }
        choixAnimation.AddOptions(listNomADonner);
        // The callback is empty, so the dialog only reports how many animations were found.
        dialog.Open(EspaceAnimationHorsLigne.listAnimationDejaTelechargee.Count + " animations chargées !",
         () => { });
    }
    private IEnumerator recuperationDesObjetsHorsLigneSurDevice<T>(string inNomDossier, List<T> listObjetAremplir, string inDossierDoitContenir = "") {
        // Both paths are normalised the same way so the Contains filter compares like with like.
        inNomDossier = saveOnDisk.recupCheminDoubleSlash(inNomDossier);
        inDossierDoitContenir = saveOnDisk.recupCheminDoubleSlash(inDossierDoitContenir);
        // A missing folder is logged and the list is left unchanged rather than throwing.
        if (Directory.Exists(inNomDossier) == false) {
            print("Dossier " + inNomDossier + " introuvable...");
            yield break;
        }
        string[] listeFichiersACharger = Directory.GetFiles(inNomDossier);
        for (int i = 0; i < listeFichiersACharger.Length; i++) {
            listeFichiersACharger[i] = saveOnDisk.recupCheminDoubleSlash(listeFichiersACharger[i]);
            // An empty filter accepts every file in the folder.
            if ((inDossierDoitContenir == "" || listeFichiersACharger[i].Contains(inDossierDoitContenir))) {
                T tempObjet = fonctionGeneral.lireObjetFichierTexte<T>(listeFichiersACharger[i]);
                // Files that lireObjetFichierTexte cannot turn into an object come back null and
                // are skipped.
                if (tempObjet != null) {
                    listObjetAremplir.Add(tempObjet);
                }
            }
        }
    }
}
