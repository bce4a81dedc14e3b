/*
 * Edits the shared InfoOM.typeAnimationEnEdition. Start copies that object into the input fields
 * and toggles. Sending copies the fields back into the same object, writes it as JSON with a few
 * separate columns to the type_animation table, and returns to the choice scene once the write has
 * finished. Cancelling leaves the object unchanged, because fields are only copied back on send.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OM_EditerTypeAnimation : MonoBehaviour
{
    private AjouterCaseBDD ajouterCaseBDD;

    public InputField nomTypeAnimation;
    public InputField descriptionTypeAnimation;
    public Toggle actif;
    public Toggle isPublic;
    public InputField version;

    void Awake()
    {
        ajouterCaseBDD = gameObject.AddComponent<AjouterCaseBDD>();
    }

    void Start()
    {
        majTypeAnimation();
    }

    void Update()
    {
    }

    public void majTypeAnimation()
    {
        nomTypeAnimation.text = InfoOM.typeAnimationEnEdition.nom;
        descriptionTypeAnimation.text = InfoOM.typeAnimationEnEdition.description;
        actif.isOn = InfoOM.typeAnimationEnEdition.actif;
        isPublic.isOn = InfoOM.typeAnimationEnEdition.isPublic;
        version.text = InfoOM.typeAnimationEnEdition.version.ToString();
    }

    /// <summary>
    /// version must parse as an integer; otherwise int.Parse throws after the name, description and
    /// toggles were already written to the shared object, and no write starts.
    /// </summary>
    private void recupererTypeAnimation()
    {
        InfoOM.typeAnimationEnEdition.nom = nomTypeAnimation.text;
        InfoOM.typeAnimationEnEdition.description = descriptionTypeAnimation.text;
        InfoOM.typeAnimationEnEdition.actif = actif.isOn;
        InfoOM.typeAnimationEnEdition.isPublic = isPublic.isOn;
        InfoOM.typeAnimationEnEdition.version = int.Parse(version.text);
    }

    public void envoyerTypeAnimation()
    {
        recupererTypeAnimation();

        FonctionDebug.Log("envoi type Animation");
        StartCoroutine(envoyerDansBDDetRetourEditeur());
    }

    IEnumerator envoyerDansBDDetRetourEditeur()
    {
        // niveauUtilisateur and niveauExperience are not edited on this screen and are sent with
        // the values they already had.
        yield return StartCoroutine(ajouterCaseBDD.ecrireDansBDD(
            "type_animation",
            InfoOM.typeAnimationEnEdition.ID,
            JsonUtility.ToJson(InfoOM.typeAnimationEnEdition),
            InfoOM.typeAnimationEnEdition.version,
            InfoOM.typeAnimationEnEdition.actif,
            InfoOM.typeAnimationEnEdition.isPublic,
            InfoOM.typeAnimationEnEdition.niveauUtilisateur,
            InfoOM.typeAnimationEnEdition.niveauExperience));

        // Loaded only after the write coroutine ends, whatever its outcome.
        SceneControllerLauncher.loadByName("OM_ChoixTypeAnimation");
    }

    public void clicAnnulerCreation()
    {
        SceneControllerLauncher.loadByName("OM_ChoixTypeAnimation");
    }
}
