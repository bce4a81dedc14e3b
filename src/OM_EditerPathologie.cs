/*
 * Edits the pathology held in InfoOM.pathologieEnEdition and saves it to the pathologie table.
 * Start fills the name, description, toggles and version field from that object. envoyerPathologie
 * writes the form back into the same object and starts a coroutine that sends it through the
 * AjouterCaseBDD component added in Awake, then loads the chooser scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OM_EditerPathologie : MonoBehaviour
{

    AjouterCaseBDD ajouterCaseBDD;

    //pour preparer l'envoi des infos sur la pathologie en cours d'edition

    public InputField nomPathologie;
    public InputField descriptionPathologie;
    public Toggle actif;
    public Toggle isPublic;
    public InputField version;

    private void Awake()
    {
        ajouterCaseBDD = this.gameObject.AddComponent<AjouterCaseBDD>();
    }

    // Use this for initialization
    void Start ()
    {
        majPathologie();
       
    }

    // Update is called once per frame
    void Update ()
    {
		
	}

    public void majPathologie()
    {
        this.nomPathologie.text=InfoOM.pathologieEnEdition.nom;
        this.descriptionPathologie.text = InfoOM.pathologieEnEdition.description;
        this.actif.isOn = InfoOM.pathologieEnEdition.actif;
        this.isPublic.isOn = InfoOM.pathologieEnEdition.isPublic;
        this.version.text = InfoOM.pathologieEnEdition.version.ToString();
    }

    void recupererPathologie()
    {
        InfoOM.pathologieEnEdition .nom= this.nomPathologie.text ;
        InfoOM.pathologieEnEdition.description = this.descriptionPathologie.text;
        InfoOM.pathologieEnEdition.actif = this.actif.isOn;
        InfoOM.pathologieEnEdition.isPublic=this.isPublic.isOn;
        // A version that is not an integer makes int.Parse throw, so envoyerPathologie stops
        // before starting the send, with the fields above already copied into InfoOM.
        InfoOM.pathologieEnEdition.version = int.Parse( this.version.text);
    }

    public void envoyerPathologie()
    {
        //on recupere les infos dans la pathologie
        recupererPathologie();
        FonctionDebug.Log("envoi type Animation");

        StartCoroutine(envoyerDansBDDetRetourEditeur());
    }
    IEnumerator envoyerDansBDDetRetourEditeur()
    {
        // Sends the whole object as JSON, with its version, flags and levels as separate values;
        // the chooser scene loads after the write coroutine ends, and no result is checked here.
        yield return StartCoroutine(ajouterCaseBDD.ecrireDansBDD("pathologie", InfoOM.pathologieEnEdition.ID, JsonUtility.ToJson(InfoOM.pathologieEnEdition), InfoOM.pathologieEnEdition.version, InfoOM.pathologieEnEdition.actif, InfoOM.pathologieEnEdition.isPublic, InfoOM.pathologieEnEdition.niveauUtilisateur, InfoOM.pathologieEnEdition.niveauExperience));
        SceneControllerLauncher.loadByName("OM_ChoixPathologie");
    }

    public void clicAnnulerCreation()
    {
        SceneControllerLauncher.loadByName("OM_ChoixPathologie");
    }
}
