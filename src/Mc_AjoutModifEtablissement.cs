/*
 * Edits the establishment held in InfoMC.ETABLISSEMENT, creating an empty one when none is set.
 * Start fills the input controls from it. Saving first checks every registered ControleSaisie and
 * every mandatory drop-down, then asks for confirmation. It then copies the trimmed fields back,
 * sends the establishment, and reads InfoMC.retourServer to tell a modification from a creation.
 * Awake empties the static lists so that entries from an earlier visit of the scene are not
 * checked again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Formulaire d'ajout ou de modification de l'etablissement InfoMC.ETABLISSEMENT (un nouvel
/// etablissement quand il est vide). Les listes deroulantes obligatoires s'inscrivent dans
/// listeDeroulante ; leur index 0 est le choix "Veuillez choisir".
/// </summary>
public class Mc_AjoutModifEtablissement : MonoBehaviour
{
    /// <summary>
    /// Static, so it persists across scene loads until Awake empties it.
    /// </summary>
    public static List<ListeDeroulante> listeDeroulante = new List<ListeDeroulante>();

    public ControleSaisie raisonSocial,
                          adresse,
                          codePostal,
                          ville,
                          telephone,
                          email,
                          url,
                          nombreLits;

    public Text labelTousLesErreurs;
    public DialogueModaleLauncher dialog;

    Mc_AjoutModifEtablissementBDD ajoutModifEtablissementBDD;

    void Awake()
    {
        listeDeroulante.Clear();
        InfoMC.listDeSaisie.Clear();
    }

    void Start()
    {
        ajoutModifEtablissementBDD = gameObject.AddComponent<Mc_AjoutModifEtablissementBDD>();

        if (InfoMC.ETABLISSEMENT == null)
        {
            InfoMC.ETABLISSEMENT = new Etablissement();
        }
        Etablissement etablissement = InfoMC.ETABLISSEMENT;
        raisonSocial.init(etablissement.raisonSocial);
        adresse.init(etablissement.adresse);
        // Zero is treated as no value, so the field starts empty rather than showing "0".
        codePostal.init(etablissement.codePostal != 0 ? etablissement.codePostal.ToString() : "");
        ville.init(etablissement.ville);
        telephone.init(etablissement.telephone);
        email.init(etablissement.email);
        url.init(etablissement.url);
        nombreLits.init(etablissement.nombreLits != 0 ? etablissement.nombreLits.ToString() : "");
        labelTousLesErreurs.text = "";
    }

    void Update()
    {
    }

    public void btnEnregistrer_OnClick()
    {
        bool resultat = true;
        labelTousLesErreurs.text = "";

        // The loop does not stop at the first failure, so every control is run on each save
        // attempt.
        foreach (ControleSaisie laDeSaisie in InfoMC.listDeSaisie)
        {
            if (laDeSaisie.ControleLaSaisie("") == false)
            {
                resultat = false;
            }
        }

        // Une liste obligatoire restee sur "Veuillez choisir" est marquee en cyan.
        foreach (ListeDeroulante liste in listeDeroulante)
        {
            // The colour is reset to white first, so a list that has been set since the last
            // attempt loses its cyan mark.
            liste.comboBox.image.color = Color.white;
            if (liste.comboBox.value <= 0)
            {
                liste.comboBox.image.color = Color.cyan;
                resultat = false;
            }
        }

        if (resultat)
        {
            // The save runs only if the user confirms; the second callback does nothing when the
            // user refuses.
            dialog.Open("Voulez-vous enregistrer ?", () => { StartCoroutine(ajoutModifEtablissement()); }, () => { });
        }
        else
        {
            labelTousLesErreurs.text = "Votre formulaire est mal rempli.";
        }
    }

    /// <summary>
    /// Le serveur repond "modifie" pour une modification, ou l'etablissement cree (en JSON, "ID" a
    /// l'index 2) pour un ajout.
    /// </summary>
    private IEnumerator ajoutModifEtablissement()
    {
        Etablissement etablissement = InfoMC.ETABLISSEMENT;
        etablissement.raisonSocial = raisonSocial.textSaisie.text.Trim();
        etablissement.adresse = adresse.textSaisie.text.Trim();
        // TryParse writes 0 when the text is empty or not a number, and Start will again show that
        // 0 as an empty field.
        int.TryParse(codePostal.textSaisie.text.Trim(), out etablissement.codePostal);
        etablissement.ville = ville.textSaisie.text.Trim();
        etablissement.telephone = telephone.textSaisie.text.Trim();
        etablissement.email = email.textSaisie.text.Trim();
        etablissement.url = url.textSaisie.text.Trim();
        int.TryParse(nombreLits.textSaisie.text.Trim(), out etablissement.nombreLits);

        yield return StartCoroutine(ajoutModifEtablissementBDD.envoyerAjoutModifEtablissementBDD(etablissement, "etablissement"));

        // Any other answer, including an empty one, leaves the form open and shows the error
        // message.
        if (InfoMC.retourServer == "modifie")
        {
            dialog.Open("Cet établissement a été modifié avec succès.", () => { });
        }
        else if (InfoMC.retourServer.IndexOf("ID") == 2)
        {
            // The establishment returned by the server replaces the local one, so later saves send
            // that object along with its ID.
            InfoMC.ETABLISSEMENT = JsonUtility.FromJson<Etablissement>(InfoMC.retourServer);
            dialog.Open("Cet établissement a été ajouté avec succès.", () => { });
        }
        else
        {
            labelTousLesErreurs.text = "Un problème est survenu lors du traitement de cette demande";
        }
    }

    public void btnRetour_OnClick()
    {
        // An empty InfoMC.myScene falls back to the admin home scene.
        if (InfoMC.myScene != "")
        {
            SceneControllerLauncher.loadByName(InfoMC.myScene);
        }
        else
        {
            SceneControllerLauncher.loadByName("AccueilAdmin");
        }
    }
}
