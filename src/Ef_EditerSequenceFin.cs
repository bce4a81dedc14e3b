/*
 * Drives the last sequence-editing screen, working on the same shared InfoEF.sequenceEnEdition
 * that Ef_EditerSequenceDebut filled. Start writes the stored version, re-edit count, checkboxes,
 * themes and scene list into the controls. The save button reads them back and, only if both
 * numbers parse, runs a coroutine that uploads the image, writes the sequence as JSON into the
 * "sequences" table and returns to Ef_ChoixSequences. Selected themes are shared through
 * ThemeManager's static lists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//Script de l'écran "ÉditeurSéquenceFin", Ajoute le dernier stade des paramètres pour l'edition d'une sequence 
public class Ef_EditerSequenceFin : MonoBehaviour
{
    //------Paramètres------
    public InputField saisiVersion;
    public InputField saisiNbReedition;
    public Toggle saisiOffrirChoixDate;
    public Toggle saisiDateSimple;
    public Toggle saisiFacultatif;
    public ThemeManager themeManager;
    public GA_AffichageListString affichageListeSceneAzapper;

    private UploadImageToServer uploadImageToServer;
    private AjouterCaseBDD ajouterSequenceBDD;
    //---------------Monobehavior---------------
    void Awake()
    {
        // Both helpers are added in Awake, so they exist before any button can start the coroutine
        // that uses them.
        uploadImageToServer = gameObject.AddComponent<UploadImageToServer>();
        ajouterSequenceBDD = gameObject.AddComponent<AjouterCaseBDD>();
    }
    void Start()
    {
        afficheSequenceAreediter();
        // The usable themes are set to every theme in FiltrerTheme.ListToutThemeBDD, after the
        // stored themes have been put back.
        ThemeManager.listThemeUtilisable = FiltrerTheme.ListToutThemeBDD;
    }

   
    void Update()
    {
        
    }
    //------------------Action ecran----------------------
    public void clicEditerSequenceDansBDD()
    {
        

        if (majSequenceEnEdition())
        {
            StartCoroutine(envoyerSequenceBDD());
           
        }
    }
    public void clicAnnulerCreationSequence()
    {
        SceneControllerLauncher.loadByName("Ef_ChoixSequences");
    }
    /// <summary>
    /// Goes back without calling majSequenceEnEdition, so the version, count, checkboxes and scene
    /// list typed here are not kept in InfoEF.sequenceEnEdition.
    /// </summary>
    public void clicRetourPremiereEtape()
    {
        SceneControllerLauncher.loadByName("Ef_EditeurSequenceDebut");
    }
    //----------------interaction bdd-------------------
    private IEnumerator envoyerSequenceBDD()
    {
        // The upload is awaited first because the next line replaces lienImage with the server's
        // name. ToJson then runs, so the record holds that name. Both the original and the edited
        // links are passed, with the folder the first screen used.
        yield return StartCoroutine(uploadImageToServer.UploadImageToServerFromLocal(InfoEF.sequenceBase.lienImage, InfoEF.sequenceEnEdition.lienImage, "upload/Image/Sequence/", true, 200000d));
        InfoEF.sequenceEnEdition.lienImage = uploadImageToServer.obtenirNomImageServeur();
        // ID, version and actif come from the edited sequence. The last three arguments are fixed
        // at true, 0 and 0 for sequences.
        yield return StartCoroutine(
            ajouterSequenceBDD.ecrireDansBDD(
                "sequences",
                InfoEF.sequenceEnEdition.ID,
                JsonUtility.ToJson(InfoEF.sequenceEnEdition),
                InfoEF.sequenceEnEdition.version,
                InfoEF.sequenceEnEdition.actif,
                true,0,0));
        // Loads only after the write coroutine has ended. The choice screen's Start then reads the
        // sequences table again.
        SceneControllerLauncher.loadByName("Ef_ChoixSequences");
    }

    private bool majSequenceEnEdition()
    {
      
        // Version, then re-edit count, are parsed straight into the shared object. A failure stops
        // the method and leaves that field at 0.
        if (!int.TryParse(FonctionGeneral.obtenirSaisiText(saisiVersion), out InfoEF.sequenceEnEdition.version))
        {
            FonctionDebug.Log("ERREUR: Veillez entrer une version valide");
            return false;
        }
        if (!int.TryParse(FonctionGeneral.obtenirSaisiText(saisiNbReedition), out InfoEF.sequenceEnEdition.nbReedition))
        {
            FonctionDebug.Log("ERREUR: Veillez entrer un nombre de reedition valide");
            return false;
        }

     

        

        InfoEF.sequenceEnEdition.offrirChoixDate = FonctionGeneral.obtenirSaisiCheckBox(saisiOffrirChoixDate);
        InfoEF.sequenceEnEdition.dateSimple = FonctionGeneral.obtenirSaisiCheckBox(saisiDateSimple);

        InfoEF.sequenceEnEdition.facultatif = FonctionGeneral.obtenirSaisiCheckBox(saisiFacultatif);


        // Theme IDs are rebuilt from scratch out of ThemeManager.themesUtilises. Their order
        // follows that list, and a theme removed there disappears here.
        InfoEF.sequenceEnEdition.listThemes.Clear();
        for (int i = 0; i < ThemeManager.themesUtilises.Count; i++)
        {
            InfoEF.sequenceEnEdition.listThemes.Add(ThemeManager.themesUtilises[i].ID);

        }
        InfoEF.sequenceEnEdition.listSceneAzapper = affichageListeSceneAzapper.recupListStringAffiche();

        return true;
    }



    //---------------affichage-----------------
    private void afficheSequenceAreediter()
    {

        FonctionGeneral.ecrireSurSaisiText(saisiVersion, InfoEF.sequenceEnEdition.version);
        FonctionGeneral.ecrireSurSaisiText(saisiNbReedition, InfoEF.sequenceEnEdition.nbReedition);

        FonctionGeneral.ecrireSaisiCheckBox(saisiOffrirChoixDate, InfoEF.sequenceEnEdition.offrirChoixDate);
        FonctionGeneral.ecrireSaisiCheckBox(saisiDateSimple, InfoEF.sequenceEnEdition.dateSimple);
        FonctionGeneral.ecrireSaisiCheckBox(saisiFacultatif, InfoEF.sequenceEnEdition.facultatif);



        // Themes are reloaded only when the sequence has some; otherwise
        // ThemeManager.themesUtilises is left as it was. Each stored ID is turned into an index in
        // ListToutThemeBDD, that theme is added, and nouveauThemeSelectionne is called once per
        // theme.
        if (InfoEF.sequenceEnEdition.listThemes.Count > 0)
        {
            ThemeManager.themesUtilises.Clear();
            for (int i = 0; i < InfoEF.sequenceEnEdition.listThemes.Count; i++)
            {
                ThemeManager.themesUtilises.Add(FiltrerTheme.ListToutThemeBDD[FiltrerTheme.indexIdThemeDansListTheme(FiltrerTheme.ListToutThemeBDD, InfoEF.sequenceEnEdition.listThemes[i])]);
                themeManager.nouveauThemeSelectionne();
            }
        }
        affichageListeSceneAzapper.init(InfoEF.sequenceEnEdition.listSceneAzapper);


    }
}
