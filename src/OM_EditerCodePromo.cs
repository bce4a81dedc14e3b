/*
 * Edits the promo code held in InfoOM.CodePromoEnEdition and writes it back to the code_promo
 * table. Start copies the code into the input fields, toggles and date picker. envoyerCodePromo
 * copies the form back into the same object, then a coroutine sends it through the AjouterCaseBDD
 * component added in Awake and returns to the chooser scene once the write ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OM_EditerCodePromo : MonoBehaviour
{

    AjouterCaseBDD ajouterCaseBDD;

    //pour preparer l'envoi des infos du code promo

    public InputField nomCodePromo;
    public InputField descriptionCodePromo;
    public InputField ifReductionOffertePct;
    public ChoixDate choixDateEcheance;
    public Toggle actif;
    public Toggle isPublic;

    private void Awake()
    {
        ajouterCaseBDD = this.gameObject.AddComponent<AjouterCaseBDD>();
    }

    // Use this for initialization
    void Start ()
    {
        majCodePromo();
       
    }

    // Update is called once per frame
    void Update ()
    {
		
	}

    public void majCodePromo()
    {
        this.nomCodePromo.text=InfoOM.CodePromoEnEdition.nom;
        this.descriptionCodePromo.text = InfoOM.CodePromoEnEdition.description;
        this.actif.isOn = InfoOM.CodePromoEnEdition.actif;
        this.isPublic.isOn = InfoOM.CodePromoEnEdition.isPublic;
        this.ifReductionOffertePct.text = InfoOM.CodePromoEnEdition.reductionOffertePct.ToString();
        // The due date goes through ChoixDate.init, and recupererCodePromo reads it back with
        // recupDate.
        this.choixDateEcheance.init(InfoOM.CodePromoEnEdition.dateEcheance);

    }

    void recupererCodePromo()
    {
        InfoOM.CodePromoEnEdition.nom= this.nomCodePromo.text ;
        InfoOM.CodePromoEnEdition.description = this.descriptionCodePromo.text;
        InfoOM.CodePromoEnEdition.actif = this.actif.isOn;
        InfoOM.CodePromoEnEdition.isPublic=this.isPublic.isOn;
        // int.Parse throws on empty or non-numeric text. That ends envoyerCodePromo before the
        // coroutine starts: the fields above are already written into InfoOM, the date is not, and
        // nothing is sent.
        InfoOM.CodePromoEnEdition.reductionOffertePct = int.Parse( this.ifReductionOffertePct.text);
        InfoOM.CodePromoEnEdition.dateEcheance = choixDateEcheance.recupDate();   
    }

    public void envoyerCodePromo()
    {
        //on recupere les infos dans le codePromo
        recupererCodePromo();
        FonctionDebug.Log("envoi CodePromo");

        StartCoroutine(envoyerDansBDDetRetourEditeur());
    }
    IEnumerator envoyerDansBDDetRetourEditeur()
    {
        // The object is sent whole as JSON, with its version, flags and levels passed as separate
        // values; the chooser scene loads once the write coroutine ends, with no check of its
        // result here.
        yield return StartCoroutine(ajouterCaseBDD.ecrireDansBDD("code_promo", InfoOM.CodePromoEnEdition.ID, JsonUtility.ToJson(InfoOM.CodePromoEnEdition), InfoOM.CodePromoEnEdition.version, InfoOM.CodePromoEnEdition.actif, InfoOM.CodePromoEnEdition.isPublic, InfoOM.CodePromoEnEdition.niveauUtilisateur, InfoOM.CodePromoEnEdition.niveauExperience));
        SceneControllerLauncher.loadByName("OM_ChoixCodePromo");
    }

    public void clicAnnulerCreation()
    {
        SceneControllerLauncher.loadByName("OM_ChoixCodePromo");
    }
}
