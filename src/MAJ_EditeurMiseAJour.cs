/*
 * Provides an admin screen that loads one update record from the mise_a_jour table, shows its
 * fields in input boxes, and writes the edited record back. Start runs init, which reads the
 * record into localMiseAjour and fills the fields. A click then validates the inputs into that
 * same object, saves it as JSON and returns to the AccueilAdmin scene. The writer component is
 * created in Awake, so it exists before any click.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MAJ_EditeurMiseAJour : MonoBehaviour {
    public InputField
        saisiLienServeur,
        saisiNomVlgoiciel,
        saisiDate,
        saisiDescription,
        saisiVersion,
        saisiVersionObsolete,
        saisiVersionModeration;
    
    AjouterCaseBDD ajouterVlogicielBDD;
    LectureListBDD lectureListBDD;
    /// <summary>
    /// This object is shared between loading, validation and saving. Validation writes the version
    /// numbers into it directly, and int.TryParse sets a field to 0 when parsing fails.
    /// </summary>
    MiseAJour localMiseAjour = new MiseAJour();

    public DialogueModaleLauncher dialog;

    void Awake() {
        ajouterVlogicielBDD = gameObject.AddComponent<AjouterCaseBDD>();
    }
    // Use this for initialization
    void Start() {
        StartCoroutine(init());
    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// The loading dialog is opened and one frame is yielded before the read, so the message can be
    /// drawn.
    /// </summary>
    IEnumerator init() {
        dialog.Open("Chargement en cours...");
        lectureListBDD = gameObject.AddComponent<LectureListBDD>();
        yield return null;
        yield return StartCoroutine(lectureListBDD.lancerLecture("mise_a_jour", "21", false, ""));
        // Indexing [0] throws when the parsed list is empty; the catch turns this, and any parse
        // error, into a null record.
        try {
            localMiseAjour = (FonctionGeneral.recupListObjetApartirJson<MiseAJour>(lectureListBDD.recupTableauJson())) [0];
            FonctionDebug.Log(localMiseAjour.nom);
        } catch (System.Exception pException) {
            FonctionDebug.Log(pException.ToString());
            localMiseAjour = null;
        }
        // With no record, the error dialog stays up with an empty callback, and the fields are
        // left unfilled.
        if (localMiseAjour == null) {
            dialog.Open("Impossible de recuperer la mise à jour...", () => { });
        } else {
            affichageMaj();
            dialog.ClosePanel();
        }
    }

    void affichageMaj() {
        saisiLienServeur.text = localMiseAjour.lienZipAppli;
        saisiNomVlgoiciel.text = localMiseAjour.nom;
        saisiDate.text = localMiseAjour.date;
        saisiDescription.text = localMiseAjour.description;
        saisiVersion.text = localMiseAjour.version.ToString();
        saisiVersionObsolete.text = localMiseAjour.versionObsolete.ToString();
        saisiVersionModeration.text = localMiseAjour.versionModeration.ToString();
    }

    /// <summary>
    /// The save coroutine starts only when every check passes.
    /// </summary>
    public void clicEditerVlogicielDansBDD() {
        if (majVlogicielEnEdition()) {
            StartCoroutine(lancerChargementImageEtBDD());
        }
    }

    public void clicRetour() {
        SceneControllerLauncher.loadByName("AccueilAdmin");
    }
    /// <summary>
    /// The record is written under its own ID together with its version number, and then the scene
    /// changes to AccueilAdmin.
    /// </summary>
    public IEnumerator lancerChargementImageEtBDD() {
        yield return ajouterVlogicielBDD.ecrireDansBDD("mise_a_jour", localMiseAjour.ID, JsonUtility.ToJson(localMiseAjour), localMiseAjour.version, true, true, 0, 0);
        SceneControllerLauncher.loadByName("AccueilAdmin");
    }


    /// <summary>
    /// The checks run in order, and the first failure logs and returns false. The link is checked
    /// by testing whether the file exists at InfoGeneral.adresseServer plus the entered text. The
    /// date field is not checked.
    /// </summary>
    bool majVlogicielEnEdition() {
        FonctionDebug.Log(FonctionGeneral.obtenirSaisiText(saisiLienServeur));
        if (!FonctionGeneral.fichierExist(InfoGeneral.adresseServer + FonctionGeneral.obtenirSaisiText(saisiLienServeur))) {
            FonctionDebug.Log("ERREUR: Veillez saisir une url de version graphique valide");
            return false;
        }else if (saisiNomVlgoiciel.text == "") {
            FonctionDebug.Log("ERREUR: Veillez saisi un nom de version graphique");
            return false;
        }else if (saisiDescription.text == "") {
            FonctionDebug.Log("ERREUR: Veillez saisir une description");
            return false;
        }else if (saisiDescription.text == "") {
            FonctionDebug.Log("ERREUR: Veillez saisir une description");
            return false;
        } else if (!int.TryParse(FonctionGeneral.obtenirSaisiText(saisiVersion), out localMiseAjour.version)) {
            FonctionDebug.Log("ERREUR: Veillez entrer une version valide");
            return false;
        } else if (!int.TryParse(FonctionGeneral.obtenirSaisiText(saisiVersionModeration), out localMiseAjour.versionModeration)) {
            FonctionDebug.Log("ERREUR: Veillez entrer une version moderation valide");
            return false;
        } else if (!int.TryParse(FonctionGeneral.obtenirSaisiText(saisiVersionObsolete), out localMiseAjour.versionObsolete)) {
            FonctionDebug.Log("ERREUR: Veillez entrer une version obsolete valide");
            return false;
        } else {
            // The text fields are copied only after all three version numbers parse. The link is
            // stored as typed, without the server prefix.
            localMiseAjour.lienZipAppli = saisiLienServeur.text;
            localMiseAjour.nom = saisiNomVlgoiciel.text;
            localMiseAjour.date = saisiDate.text;
            localMiseAjour.description = saisiDescription.text;
            return true;
        }
    }
}
