/*
 * Edits the gazette held in the static gazetteEnEdition, which the list scene fills before loading
 * this scene. Start copies its fields into the input controls. On the create/update click the
 * inputs are checked in order, written back into that same object, and a coroutine uploads a local
 * icon file if one exists, swaps the link for the server name, and writes the gazette as JSON to
 * the "gazette" table under its ID. The list scene is loaded only after that write has finished.
 * Opening the editable version requires an ID other than -1.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Ef_EditerGazette : MonoBehaviour
{
    /// <summary>
    /// Static so the chosen gazette survives the scene change from the list scene to this one.
    /// </summary>
    public static Gazette gazetteEnEdition =new Gazette();
    public Text affichageIdGazette;
    public InputField saisiNomGazette;
    public InputField saisiNumeroGazette;
    public InputField saisiDescription;
    public ChoixDate choixDate;
    public RechercherImagePC rechercherImageAnimation;
    public Toggle saisiActif;
    public Toggle saisiPublic;

    public OM_EG_CreationGazetteEditable scriptCreationGazetteEditable;

    private AjouterCaseBDD ajouterGazettteBDD;

    public DialogueModaleLauncher dialog;

    void Awake()
    {
        // Created in Awake so the writer exists before any click can start an upload.
        ajouterGazettteBDD = gameObject.AddComponent<AjouterCaseBDD>();
    }

    // Start is called before the first frame update
    void Start()
    {
        afficheGazetteAreediter(gazetteEnEdition);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void clicCreerMettreAJour()
    {
        if (verifPasDerreur())
        {
            StartCoroutine(uploadGazetteBDD());
        }
    }

    public IEnumerator uploadGazetteBDD()
    {
        // Only a link naming an existing local file is uploaded; a server image name not found on
        // disk is kept as is.
        if (gazetteEnEdition.lienIcone != "" && File.Exists(gazetteEnEdition.lienIcone))
        {
            UploadImageToServer uploadImageToServer = gameObject.AddComponent<UploadImageToServer>();
            yield return StartCoroutine(uploadImageToServer.UploadImageToServerFromLocal("", gazetteEnEdition.lienIcone, "upload/Image/Gazette/", true, 100000d));
            // The local path is replaced by the server's name, so the JSON written next stores the
            // server name.
            gazetteEnEdition.lienIcone = uploadImageToServer.obtenirNomImageServeur();
        }
        // The active and public flags are passed beside the JSON as well as inside it.
        yield return ajouterGazettteBDD.ecrireDansBDD("gazette", gazetteEnEdition.ID, JsonUtility.ToJson(gazetteEnEdition), 0, gazetteEnEdition.estActif, gazetteEnEdition.estPublic, 0, 0);
        SceneControllerLauncher.loadByName("Ef_ChoixGazette");
    }

    public void clicQuitter()
    {
        SceneControllerLauncher.loadByName("Ef_ChoixGazette");
    }

    private bool verifPasDerreur()
    {
        // Checks stop at the first failure and show a dialog; the gazette is left untouched unless
        // all three pass.
        if (saisiNomGazette.text == "")
        {
            dialog.Open("ERREUR: Veillez saisi un nom de Gazette", () => { });
            return false;
        }
        if (saisiNumeroGazette.text == "")
        {
            dialog.Open("ERREUR: Veillez saisi un numero de Gazette", () => { });
            return false;
        }
        DateFiltre dateChoisi = choixDate.recupDate();
        if (!DateFiltre.verifDateChoisi(dateChoisi))
        {
            dialog.Open("ERREUR: Vous devez choisir la date de parution", () => { });
            return false;
        }
        // Fields are copied only after every check has passed, so a failed check never
        // half-updates the shared gazette.
        gazetteEnEdition.nom = saisiNomGazette.text;
        gazetteEnEdition.numero = saisiNumeroGazette.text;
        gazetteEnEdition.description = saisiDescription.text;
        gazetteEnEdition.dateParution = dateChoisi;
        gazetteEnEdition.estActif = saisiActif.isOn;
        gazetteEnEdition.estPublic = saisiPublic.isOn;
        gazetteEnEdition.lienIcone = rechercherImageAnimation.obtenirUrlImage();
        return true;
    }

    private void afficheGazetteAreediter(Gazette inGazette)
    {
        // The ID comes from the parameter but the other fields come from the static gazette;
        // called from Start they are the same object.
        affichageIdGazette.text = inGazette.ID.ToString();
        saisiNomGazette.text = gazetteEnEdition.nom;
        saisiNumeroGazette.text = gazetteEnEdition.numero;
        saisiDescription.text = gazetteEnEdition.description;
        choixDate.init(gazetteEnEdition.dateParution);
        saisiActif.isOn = gazetteEnEdition.estActif;
        saisiPublic.isOn = gazetteEnEdition.estPublic;
        // The image picker uses the same server folder that the upload writes to.
        rechercherImageAnimation.initialisation("upload/Image/Gazette/", gazetteEnEdition.lienIcone);

    }
    public void clicGazetteEditable() {
        // An ID of -1 is the constructor default, marking a gazette that has no table entry yet.
        if(gazetteEnEdition != null && gazetteEnEdition.ID != -1)
        {
            scriptCreationGazetteEditable.init(gazetteEnEdition);

        }
        else
        {
            dialog.Open("Impossible de créer la gazette éditable, il faut d'abord créer la gazette normale.", () => { });
        }
    }
    
}
