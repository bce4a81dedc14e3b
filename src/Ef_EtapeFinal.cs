/*
 * Drives the final step of form editing. Awake writes a read-only recap of
 * InfoEF.formulaireEnEdition into text fields, and Start puts the publishing settings into the
 * inputs. The save button validates those inputs, copies them into the form and writes the whole
 * form as JSON into the "formulaire_jeu" table before loading AccueilAdmin. Cancel goes to
 * Ef_AccueilEditeurJeu without writing anything.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Ef_EtapeFinal : MonoBehaviour
{

    //---------Parametre-----------------
    public InputField niveauExperience;
    public InputField niveauUtilisateur;
    public InputField saisiVersion;
    public Toggle saisiPublic;
    public Toggle saisiActif;
    public Toggle choixPourEhpad;
    public Toggle choixPourResidenceService;

    //------Recap formulaire---------
    public Text NomModule;
    public Text Description;
    public Image ImageModule;
    public Text NomParDefautDesJeux;
    public Text TempsParDefaut;
    public Text Difficulte;

    public GameObject ListContainer;

    private UploadImageToServer uploadImageToServer;
    private AjouterCaseBDD ajouterFormulaireBDD;

    //--------------Monobehavior-----------------------

    // Awake is called when the script instance is being loaded
    void Awake()
    {
        // The writer is added in Awake, before any click can start the save coroutine.
        ajouterFormulaireBDD = gameObject.AddComponent<AjouterCaseBDD>();

        NomModule.text = InfoEF.formulaireEnEdition.afficherNomFormulaire();
        Description.text = InfoEF.formulaireEnEdition.description;
        NomParDefautDesJeux.text = InfoEF.formulaireEnEdition.nomJeuDefaut;
        // The time line joins the stored minutes and an editable flag. For example, tempsDefaut 30
        // with choixTemps true gives "30min (Modifiable : oui)".
        TempsParDefaut.text = InfoEF.formulaireEnEdition.tempsDefaut.ToString() + "min";
        if (InfoEF.formulaireEnEdition.choixTemps)
            TempsParDefaut.text += " (Modifiable : oui)";
        else
            TempsParDefaut.text += " (Modifiable : non)";
        // Indexes 0 to 3 map to labels. Any other value leaves Difficulte.text as the scene set
        // it, and the editable suffix is still appended.
        switch (InfoEF.formulaireEnEdition.difficulteDefaut)
        {
            case 0:
                Difficulte.text = "Sans difficulté";
                break;
            case 1:
                Difficulte.text = "Facile";
                break;
            case 2:
                Difficulte.text = "Moyen";
                break;
            case 3:
                Difficulte.text = "Difficile";
                break;
        }
        if (InfoEF.formulaireEnEdition.choixDifficulte)
            Difficulte.text += " (Modifiable : oui)";
        else
            Difficulte.text += " (Modifiable : non)";





    }
    // Start is called before the first frame update
    void Start()
    {
        afficherParametreParDefaut();
        uploadImageToServer = gameObject.AddComponent<UploadImageToServer>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    //--------------ecriture bdd------------

    public void clicEditerFormulaireDansBDD()
    {
        if (verifFormulaireEnEdition())
        {
          
            StartCoroutine(lancerChargementImageEtBDD());
         

        }
    }
    public IEnumerator lancerChargementImageEtBDD()
    {
        // The JSON is built here, so it includes the version, levels and flags that
        // verifFormulaireEnEdition has just copied into the form.
        yield return StartCoroutine(
        ajouterFormulaireBDD.ecrireDansBDD(
            "formulaire_jeu",
            InfoEF.formulaireEnEdition.ID,
            JsonUtility.ToJson(InfoEF.formulaireEnEdition),
            InfoEF.formulaireEnEdition.version,
            InfoEF.formulaireEnEdition.actif,
            InfoEF.formulaireEnEdition.formulairePublic,
            InfoEF.formulaireEnEdition.niveauUtilisateur,
            InfoEF.formulaireEnEdition.niveauExperience));
        // The scene change waits for the write coroutine to end.
        SceneControllerLauncher.loadByName("AccueilAdmin");
    }
    /// <summary>
    /// Version, user level and experience level are parsed in that order straight into the form.
    /// The first bad value stops the check and is left at 0 by int.TryParse, while values parsed
    /// before it stay stored. The four toggles are copied only when all three numbers parse.
    /// </summary>
    private bool verifFormulaireEnEdition()
    {
        if (!int.TryParse(saisiVersion.text, out InfoEF.formulaireEnEdition.version))
        {
            FonctionDebug.Log("ERREUR: Veuillez entrer une version valide");
            return false;
        }
        if (!int.TryParse(niveauUtilisateur.text, out InfoEF.formulaireEnEdition.niveauUtilisateur))
        {
            FonctionDebug.Log("ERREUR: Veuillez entrer un niveau d'utilisateur valide");
            return false;
        }
        if (!int.TryParse(niveauExperience.text, out InfoEF.formulaireEnEdition.niveauExperience))
        {
            FonctionDebug.Log("ERREUR: Veuillez entrer un niveau d'experience valide");
            return false;
        }
        InfoEF.formulaireEnEdition.formulairePublic = saisiPublic.isOn;
        InfoEF.formulaireEnEdition.actif = saisiActif.isOn;
        InfoEF.formulaireEnEdition.pourEhpad = choixPourEhpad.isOn;
        InfoEF.formulaireEnEdition.pourResidenceService = choixPourResidenceService.isOn;
        return true;
    }

    //--------------aglo------------------
    public void annulerSaisiFormulaire()
    {
        SceneControllerLauncher.loadByName("Ef_AccueilEditeurJeu");

    }
    //--------------affichage----------------
    void afficherParametreParDefaut()
    {
        // Prefills every setting from the form, so saving without edits writes the stored values
        // back.
        saisiVersion.text = InfoEF.formulaireEnEdition.version.ToString();
        niveauUtilisateur.text = InfoEF.formulaireEnEdition.niveauUtilisateur.ToString();
        niveauExperience.text = InfoEF.formulaireEnEdition.niveauExperience.ToString();
        saisiPublic.isOn = InfoEF.formulaireEnEdition.formulairePublic;
        saisiActif.isOn = InfoEF.formulaireEnEdition.actif;
        choixPourEhpad.isOn = InfoEF.formulaireEnEdition.pourEhpad;
        choixPourResidenceService.isOn = InfoEF.formulaireEnEdition.pourResidenceService;

    }
}
