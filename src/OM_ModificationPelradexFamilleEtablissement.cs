/*
 * Panel that edits an establishment's family-mode settings (access flag, latitude, longitude). It
 * sends the whole establishment as JSON by HTTP POST to a separate family database, then re-runs
 * the parent moderation screen's save. init must come first: it borrows the dialog and loading
 * popup from OM_ModerationEtablissment and reads InfoOM.etablissementEnModeration. The save
 * coroutine validates the input, writes the fields into that shared object and posts it. A checker
 * coroutine then inspects the reply and reports the outcome through erreurEnregistrement.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;
public class OM_ModificationPelradexFamilleEtablissement : MonoBehaviour
{
    //Affichage ensemble visible 
    public GameObject ensembleVisible;

    //Atribut visuel
    public Text nomEtablissementAffiche;
    public Toggle choixActivationAccesFamille;
    public InputField choixLatitude;
    public InputField choixLongitude;
    public InputField urlModeFamilleEtablissement;

    //Scripts
    private OM_ModerationEtablissment scriptModerationEtablissment;

    private DialogueModaleLauncher dialog;
    private PopupChargement popupChargement;

    //Elements de travails
    private Etablissement etablissementEnModeration;
    /// <summary>
    /// Set by envoiDemandeTransfertFichier and read by the save coroutine after the post completes.
    /// </summary>
    private bool erreurEnregistrement;

    private void Awake()
    {
        ensembleVisible.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void init(OM_ModerationEtablissment inScriptModerationEtablissment)
    {
        scriptModerationEtablissment = inScriptModerationEtablissment;
        dialog = inScriptModerationEtablissment.dialog;
        popupChargement = inScriptModerationEtablissment.popupChargement;
        ensembleVisible.SetActive(true);

        etablissementEnModeration = InfoOM.etablissementEnModeration;

        ensembleVisible.SetActive(true);
        nomEtablissementAffiche.text = etablissementEnModeration.raisonSocial;
        choixActivationAccesFamille.isOn = etablissementEnModeration.facturation.accesPelradexFamille;
        choixLatitude.text = etablissementEnModeration.latitude;
        choixLongitude.text = etablissementEnModeration.longitude;
        // The link is the parents' space address plus "?e=" and the establishment ID. For example,
        // ID 42 ends in "?e=42".
        urlModeFamilleEtablissement.text = InfoPelradexFamille.adresseEspaceParents + "?e=" + etablissementEnModeration.ID;
    }

    public void clicModifier()
    {
        StartCoroutine(enregistrerModificationModeFamille());
    }

    //Enregistrer etablissement
    private IEnumerator enregistrerModificationModeFamille()
    {
        popupChargement.Open();
        yield return null;

        //Verrif latitude et longitude
        if (choixLatitude.text == "" || choixLongitude.text == "")
        {
            dialog.Open("Vous devez choisir la latitude et la longitude de l'établissement.", () =>
            {
                return;
            }, "OK");
            popupChargement.ClosePanel();
            yield break;

        }

        etablissementEnModeration.facturation.accesPelradexFamille = choixActivationAccesFamille.isOn;
        // Commas become dots, so "45,76" is stored as "45.76". These writes change the shared
        // InfoOM object even if the post later fails.
        etablissementEnModeration.latitude = choixLatitude.text.Replace(",",".");
        etablissementEnModeration.longitude = choixLongitude.text.Replace(",", ".");

        yield return StartCoroutine(ajoutModifObjetJSONwivyFamille(UnityEngine.JsonUtility.ToJson(etablissementEnModeration), "etablissement"));
        // "Réessayer" restarts the whole coroutine, including validation, against the current
        // field values.
        if(erreurEnregistrement == true)
        {
            dialog.Open("Erreur dans l'enregistrement de l'etablissement dans la BDD Famille.", () =>
            {
                StartCoroutine(enregistrerModificationModeFamille());
                return;
            }, "Réessayer", () =>
            {
                return;
            }, "Annuler");
            popupChargement.ClosePanel();
            yield break;
        }

        //Ok fermer
        ensembleVisible.SetActive(false);
        popupChargement.ClosePanel();
        // Mirrors the new access flag onto the parent screen before triggering its own save.
        scriptModerationEtablissment.clientPelradexFamille.isOn = etablissementEnModeration.facturation.accesPelradexFamille;
        scriptModerationEtablissment.clicEnregistrer();
    }

    //Cliquer annuler
    public void clicAnnuler()
    {
        ensembleVisible.SetActive(false);
    }

    //Demande enregistrement sur server
    private IEnumerator ajoutModifObjetJSONwivyFamille(string inObjetJSON, string inNomTable)
    {
        // Reset here so a failure from an earlier attempt does not carry over.
        erreurEnregistrement = false;

        //Formulaire
        WWWForm form = new WWWForm();
        // The form carries the serialised object, the connection fields for the family database
        // and the target table name.
        form.AddField("OBJET_UNITY", inObjetJSON);
        form.AddField("nomServeur", "base-donnees.example");
        form.AddField("nomUtilisateur", "base_parents");
        form.AddField("motDePasse", "MOT_DE_PASSE_BDD");
        form.AddField("nomBdd", "base_parents");
        form.AddField("nomTable", inNomTable);

        FonctionDebug.Log("Utilisation de " + InfoPelradexFamille.adresseEspaceParents + InfoPelradexFamille.scriptEnregistrementObjetUnityBDD + " sur base-donnees.example");

        //Communication
        using (UnityWebRequest www = UnityWebRequest.Post(InfoPelradexFamille.adresseEspaceParents + InfoPelradexFamille.scriptEnregistrementObjetUnityBDD, form))
        {
            yield return www.SendWebRequest();

            //Verification du retour du serveur
            yield return StartCoroutine(envoiDemandeTransfertFichier(www));
        }
    }

    //Verification de la reponse du serveur
    private IEnumerator envoiDemandeTransfertFichier(UnityWebRequest w)
    {
        // The request has already been sent here. Any non-success result, a null body, or any body
        // other than exactly "OK" counts as an error; in the last case the body is logged.
        yield return w;

        if (w.result != UnityWebRequest.Result.Success)
        {
            Debug.Log("ERREUR PHP: " + w.error);
            erreurEnregistrement = true;
        }
        else if (w.downloadHandler.text == null)
        {
            Debug.Log("ERREUR PHP: pas de retour");
            erreurEnregistrement = true;
        }
        else if (w.downloadHandler.text != "OK")
        {
            erreurEnregistrement = true;
            Debug.Log(w.downloadHandler.text);
        }
    }

}
