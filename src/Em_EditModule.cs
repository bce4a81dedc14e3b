/*
 * Shows a screen for editing the module held in InfoOM.moduleEnEdition, which stays reachable
 * across scene loads through the type name. Start copies that module into the input fields and, if
 * it lists any form IDs, reads those forms from the database and adds one display prefab per form
 * under supportFormulaire. Saving writes the field values back into the shared module, uploads the
 * icon, stores the module as JSON and then loads Em_ChoixModule. Adding a form writes the same
 * values back before loading Em_SelectionFormulaire, so the edits are still there when this scene
 * starts again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Em_EditModule : MonoBehaviour
{
    public GameObject supportFormulaire;
    public InputField saisiNom;
    public Text idModule;
    public InputField saisiDescription;
    public RechercherImagePC rechercheImage;
    public Toggle saisiPublic;
    public Toggle saisiActif;
    public Toggle choixPourEhpad;
    public Toggle choixPourResidenceService;
    public Toggle choixPourDefi;
    public InputField saisiVersion;
    public InputField saisiNiveauUtilisateur;
    public InputField saisiNiveauExperience;
    public DialogueModaleLauncher dialog;

    /// <summary>
    /// These helpers are added in Awake, which Unity runs before Start, so they exist before
    /// Start's coroutine and the save coroutine use them.
    /// </summary>
    private LectureListBDD lectureListFormulaireBDD;
    private AjouterCaseBDD ajouterModuleBDD;
    private UploadImageToServer uploadImageToServer;

    private void Awake()
    {
        lectureListFormulaireBDD = gameObject.AddComponent<LectureListBDD>() as LectureListBDD;
        ajouterModuleBDD = gameObject.AddComponent<AjouterCaseBDD>() as AjouterCaseBDD;
        uploadImageToServer = gameObject.AddComponent<UploadImageToServer>() as UploadImageToServer;
    }

    private void Start()
    {
        saisiNom.text = InfoOM.moduleEnEdition.nom;
        idModule.text = InfoOM.moduleEnEdition.ID.ToString();
        saisiDescription.text = InfoOM.moduleEnEdition.description;
        // The image picker uses the same server folder that envoyerNouveauModule later passes to
        // the upload.
        rechercheImage.initialisation("upload/Image/Formulaire/", InfoOM.moduleEnEdition.lienIcone);
        saisiPublic.isOn = InfoOM.moduleEnEdition.isPublic;
        saisiActif.isOn = InfoOM.moduleEnEdition.actif;
        choixPourEhpad.isOn = InfoOM.moduleEnEdition.pourEhpad;
        choixPourResidenceService.isOn = InfoOM.moduleEnEdition.pourResidenceService;
        choixPourDefi.isOn = InfoOM.moduleEnEdition.pourDefi;
        saisiVersion.text = InfoOM.moduleEnEdition.version.ToString();
        saisiNiveauUtilisateur.text = InfoOM.moduleEnEdition.niveauUtilisateur.ToString();
        saisiNiveauExperience.text = InfoOM.moduleEnEdition.niveauExperience.ToString();
        // With an empty form list no database read starts, and supportFormulaire stays empty.
        if (InfoOM.moduleEnEdition.listFormulaire.Count > 0)
        {
            StartCoroutine(lireFormulaireEtAfficher());
        }
    }

    private void Update()
    {
    }

    private IEnumerator lireFormulaireEtAfficher()
    {
        // The form IDs are turned into strings for the query. The yield waits for the whole read,
        // so recupTableauJson on the next line gets the finished result.
        yield return StartCoroutine(lectureListFormulaireBDD.lancerLecture("formulaire_jeu", FonctionGeneral.convertirListIntEnListString(InfoOM.moduleEnEdition.listFormulaire), false, ""));
        List<FormulaireJeu> listFormulaire = FonctionGeneral.recupListObjetApartirJson<FormulaireJeu>(lectureListFormulaireBDD.recupTableauJson());
        afficheListFormulaire(listFormulaire);
    }

    public void clicRetour()
    {
        SceneControllerLauncher.loadByName("Em_ChoixModule");
    }

    public void clicEnregistrer()
    {
        // Saving needs at least one form. With none, only a debug message is logged, and neither
        // the shared module nor the database changes.
        if (InfoOM.moduleEnEdition.listFormulaire.Count > 0)
        {
            dialog.Open("Enregistrement du module en cours");
            InfoOM.moduleEnEdition.nom = saisiNom.text;
            InfoOM.moduleEnEdition.description = saisiDescription.text;
            InfoOM.moduleEnEdition.isPublic = saisiPublic.isOn;
            InfoOM.moduleEnEdition.actif = saisiActif.isOn;
            InfoOM.moduleEnEdition.pourEhpad = choixPourEhpad.isOn;
            InfoOM.moduleEnEdition.pourResidenceService = choixPourResidenceService.isOn;
            InfoOM.moduleEnEdition.pourDefi = choixPourDefi.isOn;
            // int.Parse throws a FormatException on empty or non-numeric text. In that case the
            // method stops here, after the dialog has opened and the earlier fields have already
            // been copied, and the save coroutine never starts.
            InfoOM.moduleEnEdition.version = int.Parse(saisiVersion.text);
            InfoOM.moduleEnEdition.niveauUtilisateur = int.Parse(saisiNiveauUtilisateur.text);
            InfoOM.moduleEnEdition.niveauExperience = int.Parse(saisiNiveauExperience.text);
            StartCoroutine(envoyerNouveauModule());
        }
        else
            FonctionDebug.Log("Vous devez avoir minimum 1 formulaire");
    }

    private IEnumerator envoyerNouveauModule()
    {
        //upload de l'image sur le serveur
        yield return StartCoroutine(uploadImageToServer.UploadImageToServerFromLocal(InfoOM.moduleEnEdition.lienIcone, rechercheImage.obtenirUrlImage(), "upload/Image/Formulaire/", true, 50000));
        // The local icon path is replaced by the name the server returned. This happens before the
        // module is serialised, so the stored JSON refers to the uploaded image.
        InfoOM.moduleEnEdition.lienIcone = uploadImageToServer.obtenirNomImageServeur();
        //upload du module dans la BDD
        yield return StartCoroutine(ajouterModuleBDD.ecrireDansBDD("module_jeu", InfoOM.moduleEnEdition.ID, JsonUtility.ToJson(InfoOM.moduleEnEdition), InfoOM.moduleEnEdition.version, InfoOM.moduleEnEdition.actif, InfoOM.moduleEnEdition.isPublic, InfoOM.moduleEnEdition.niveauUtilisateur, InfoOM.moduleEnEdition.niveauExperience));
        // The scene changes only after the database write coroutine has finished.
        SceneControllerLauncher.loadByName("Em_ChoixModule"); 
    }

    public void clicAjouterFormulaire()
    {
        // These are the same write-backs as in clicEnregistrer. Here there is no form-count check
        // and no database write: the values stay only in the shared module, so the next scene and
        // a later return to this one keep them.
        InfoOM.moduleEnEdition.nom = saisiNom.text;
        InfoOM.moduleEnEdition.description = saisiDescription.text;
        InfoOM.moduleEnEdition.isPublic = saisiPublic.isOn;
        InfoOM.moduleEnEdition.actif = saisiActif.isOn;
        InfoOM.moduleEnEdition.pourEhpad = choixPourEhpad.isOn;
        InfoOM.moduleEnEdition.pourResidenceService = choixPourResidenceService.isOn;
        InfoOM.moduleEnEdition.pourDefi = choixPourDefi.isOn;
        InfoOM.moduleEnEdition.version = int.Parse(saisiVersion.text);
        InfoOM.moduleEnEdition.niveauUtilisateur = int.Parse(saisiNiveauUtilisateur.text);
        InfoOM.moduleEnEdition.niveauExperience = int.Parse(saisiNiveauExperience.text);
        SceneControllerLauncher.loadByName("Em_SelectionFormulaire");
    }

    private void afficheListFormulaire(List<FormulaireJeu> inListFormulaire)
    {
        for (int i = 0; i < inListFormulaire.Count; i++)
        {
            afficherFormulaire(inListFormulaire[i]);
        }
    }


    private void afficherFormulaire(FormulaireJeu inFormulaire)
    {
        // The parent is given to Instantiate, so the display prefab is placed straight under
        // supportFormulaire.
        GameObject nouveauFormulaire = Instantiate(Resources.Load("Em_AfficheurFormulaireVisu", typeof(GameObject)), supportFormulaire.transform) as GameObject;
        nouveauFormulaire.GetComponent<Em_AfficheurFormulaireVisu>().majFormulaire(inFormulaire);
    }
}
