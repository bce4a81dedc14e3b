/*
 * Edits the graphic version held in InfoEF.vgraphiqueEnEdition. Start copies its fields into the
 * input widgets. The create/update button validates the inputs, writes them back into that object,
 * then saves the object as JSON to the nouvelle_version_graphique table before returning to the
 * choice scene. Fields are copied into the object only inside verifPasDerreur, so the saved JSON
 * reflects the form only after validation passes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class Ef_EditerVgraphique : MonoBehaviour
{
    public Text affichageIdVersionGraphique;
    public InputField saisiLienAssetBundle;
    public InputField saisiNomVgraphique;
    public Toggle saisiActif;
    public Toggle saisiPublic;
    public Toggle choixPourEhpad;
    public Toggle choixPourRservice;
    AjouterCaseBDD ajouterVgraphiqueBDD;

    void Awake()
    {
        // The writer is added in Awake so it already exists when any button is clicked.
        ajouterVgraphiqueBDD = this.gameObject.AddComponent<AjouterCaseBDD>();
    }

    void Start()
    {
        afficheVgraphiqueAreediter(InfoEF.vgraphiqueEnEdition);
    }

    void Update()
    {

    }

    public void clicCreerMettreAJour()
    {
        if (verifPasDerreur())
        {
            StartCoroutine(uploadVersionGraphiqueBDD());
        }
    }

    public IEnumerator uploadVersionGraphiqueBDD()
    {
        // This saves the object's ID, its JSON and its active and public flags. The scene changes
        // only after the write coroutine ends.
        yield return StartCoroutine(ajouterVgraphiqueBDD.ecrireDansBDD("nouvelle_version_graphique", InfoEF.vgraphiqueEnEdition.ID, JsonUtility.ToJson(InfoEF.vgraphiqueEnEdition), 0, InfoEF.vgraphiqueEnEdition.estActif, InfoEF.vgraphiqueEnEdition.estPublic, 0, 0));
        SceneControllerLauncher.loadByName("Ef_ChoixVgraphique");
    }

    public void clicQuitter()
    {
        SceneControllerLauncher.loadByName("Ef_ChoixVgraphique");
    }

    public void clicTestVersionGraphique()
    {
        SceneControllerLauncher.loadByName("AccueilJeu");
    }

    bool verifPasDerreur()
    {
        // An empty name stops the save before any field is copied into the object.
        if (saisiNomVgraphique.text == "")
        {
            FonctionDebug.Log("ERREUR: Veillez saisi un nom de version graphique");
            return false;
        }

        // The bundle files for both windows and android must exist on the server. The entered text
        // is used as a prefix, so for the text X the files checked are named Xwindows and
        // Xandroid.
        if (!FonctionGeneral.fichierExist(InfoGeneral.adresseServer + "assetBundle3/VersionGraphique/" + saisiLienAssetBundle.text + "windows")
           || !FonctionGeneral.fichierExist(InfoGeneral.adresseServer + "assetBundle3/VersionGraphique/" + saisiLienAssetBundle.text + "android"))
        {
            FonctionDebug.Log("ERREUR: Veillez saisir une url assetbundle de version graphique valide");
            FonctionDebug.Log(InfoGeneral.adresseServer + "assetBundle3/VersionGraphique/" + saisiLienAssetBundle.text + "windows impossible a trouver...");
            return false;

        }
        
        InfoEF.vgraphiqueEnEdition.nomAssetBundleAcharge = saisiLienAssetBundle.text;
        InfoEF.vgraphiqueEnEdition.nom = saisiNomVgraphique.text;
        InfoEF.vgraphiqueEnEdition.estActif = saisiActif.isOn;
        InfoEF.vgraphiqueEnEdition.estPublic = saisiPublic.isOn;
        InfoEF.vgraphiqueEnEdition.pourEhpad = choixPourEhpad.isOn;
        InfoEF.vgraphiqueEnEdition.pourResidenceService = choixPourRservice.isOn;

        return true;
    }

    void afficheVgraphiqueAreediter(VersionGraphique inVgraphique)
    {
        affichageIdVersionGraphique.text = inVgraphique.ID.ToString();
        saisiLienAssetBundle.text = inVgraphique.nomAssetBundleAcharge;
        saisiNomVgraphique.text = inVgraphique.nom;
        saisiActif.isOn = inVgraphique.estActif;
        saisiPublic.isOn = inVgraphique.estPublic;
        choixPourEhpad.isOn = InfoEF.vgraphiqueEnEdition.pourEhpad;
        choixPourRservice.isOn = InfoEF.vgraphiqueEnEdition.pourResidenceService;
    }
}
