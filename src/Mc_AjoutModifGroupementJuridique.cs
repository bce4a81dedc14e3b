/*
 * Drives a Unity form for adding or editing a legal grouping: it fills input fields, combo boxes
 * and autocomplete lists from server calls, checks the entries, and sends the result back. Mode is
 * taken from the shared InfoMC state: a null InfoMC.GROUPEMENT means adding, otherwise the stored
 * grouping is loaded for editing and InfoMC.ajouterGroupeJuridique is set to false. Server replies
 * arrive through InfoMC.retourServer after each coroutine yields on a helper component. Selection
 * handlers pass ids through InfoMC.IdOuCode, and the edit toggle plus the attendre timestamp hold
 * back handlers that would otherwise clear lists while fields are being filled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Threading;
using System.Globalization;

public class Mc_AjoutModifGroupementJuridique : MonoBehaviour
{
    /// <summary>
    /// Helper components are created in Start rather than assigned in the inspector, so any method
    /// that uses them must run after Start.
    /// </summary>
    Mc_AjoutModifGroupementBDD ajoutModifGroup;
    RemplirMesListes remplirMesListes;
    Mc_RecupObjetUnitBDD recupObjetUnit;

    public GameObject tabGroupeJuridique;
    public GameObject tabFacturation;
    public DialogueModaleLauncher dialog;

    /// <summary>
    /// Autocomplete widgets whose buttons are rebuilt from the InfoMC lists and cleared with
    /// detruireToutBouton when the form is reset.
    /// </summary>
    public AutocompletionListe autocompletionEtablissement,
                               autocompletionGroupeJurique,
                               autocompletionVille;
    public Toggle checkBoxEditer;
    public Text labelTousLesErreurs;
    public ListeDeroulante typetablissement;

    /// <summary>
    /// Input fields for both tabs; each is reset through init and read back through textSaisie in
    /// Recuperer_saisies.
    /// </summary>
    public ControleSaisie groupeJuridique,
                          etablissement,
                          codePostal,
                          ville,
                          longitude,
                          latitude,
                          telephone,
                          adresse,
                          email,
                          url,
                          numeroSiren,
                          nombreDetablissement,
                          dateInscription,
                          dateEngagement,
                          dateFinEngagement,
                          sommeVersee,
                          sommeDue,
                          AutreInformation,
                          niveauUtilisateur;

    /// <summary>
    /// Until this moment Typetablissement_IndexChanged ignores every call; ReInitialisation pushes
    /// it five seconds ahead while the type combo is refilled and set to the stored type.
    /// </summary>
    DateTime attendre = System.DateTime.Now;

    void Start()
    {
        Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");

        ajoutModifGroup = gameObject.AddComponent<Mc_AjoutModifGroupementBDD>() as Mc_AjoutModifGroupementBDD;
        remplirMesListes = gameObject.AddComponent<RemplirMesListes>() as RemplirMesListes;
        recupObjetUnit = gameObject.AddComponent<Mc_RecupObjetUnitBDD>() as Mc_RecupObjetUnitBDD;

        // Opens on the grouping tab; in add mode the lists are emptied so no values from a
        // previous visit remain.
        btnGroupeJuridique_OnClick();
        if (InfoMC.GROUPEMENT != null)
        {
            InfoMC.ajouterGroupeJuridique = false;
            ReInitialisation();
        }
        else
        {
            InfoMC.ListVille.Clear();
            InfoMC.ListGroupement.Clear();
            InfoMC.ListEtablissement.Clear();

            Initialisation();
            if (InfoMC.ajouterGroupeJuridique == false)
            {
                // Initialisation only fills the type combo in add mode, so this branch fills it
                // when adding is off but no grouping is loaded.
                StartCoroutine(typetablissement.RemplirComboBox("type_etablissement", -1));
            }
        }
    }

    /// <summary>
    /// Initialiser quand on est en mode ajout
    /// </summary>
    public void Initialisation()
    {
        InfoMC.ListVille.Clear();
        autocompletionVille.detruireToutBouton();
        InfoMC.listDeSaisie.Clear();
        autocompletionEtablissement.detruireToutBouton();
        InfoMC.IdOuCode = 0;

        // In edit mode the typed name is kept so the text used to look up the grouping is not
        // wiped.
        if (InfoMC.ajouterGroupeJuridique == true)
        {
            groupeJuridique.init("");
        }
        else
        {
            //Pour le nom au début en mode modifier
            groupeJuridique.init(groupeJuridique.textSaisie.text);
        }
        etablissement.init("");
        codePostal.init("");
        ville.init("");
        adresse.init("");
        telephone.init("");
        AutreInformation.init("");
        email.init("");
        url.init("");
        longitude.init("");
        latitude.init("");
        dateInscription.init("");
        dateEngagement.init("");
        dateFinEngagement.init("");
        numeroSiren.init("");
        nombreDetablissement.init("");
        niveauUtilisateur.init("");
        sommeVersee.init("");
        sommeDue.init("");

        labelTousLesErreurs.text = "";

        // The edit toggle is hidden in add mode; ReInitialisation shows it again once a grouping
        // is loaded.
        checkBoxEditer.isOn = false;
        checkBoxEditer.gameObject.SetActive(false);

        //Date à la date d'aujourd'hui par défaut
        dateInscription.textSaisie.text = DateTime.Now.ToString("d");

        if (InfoMC.ajouterGroupeJuridique == true)
        {
            typetablissement.comboBox.value = 0;
            typetablissement.comboBox.ClearOptions();
            StartCoroutine(typetablissement.RemplirComboBox("type_etablissement", -1));
        }
    }

    /// <summary>
    /// Initaliser quand on est en mode modifier.
    /// </summary>
    public void ReInitialisation()
    {
        // Fills every field from InfoMC.GROUPEMENT, so it must only run when that object is set.
        labelTousLesErreurs.text = "";
        InfoMC.listDeSaisie.Clear();

        attendre = DateTime.Now.AddSeconds(5);
        StartCoroutine(Typetablissement_IndexSelected());

        // Establishment suggestions are only requested when the grouping has at least one
        // establishment id.
        if (InfoMC.GROUPEMENT.listIdEtablissement.Count > 0)
        {
            StartCoroutine( AutoCompletionEtablissement() ); 
        }
        groupeJuridique.init(InfoMC.GROUPEMENT.nom.ToLower());
        etablissement.init("");
        codePostal.init(InfoMC.GROUPEMENT.codePostal.ToString());
        ville.init(InfoMC.GROUPEMENT.ville.ToLower());
        adresse.init(InfoMC.GROUPEMENT.adresse.ToLower());
        telephone.init(InfoMC.GROUPEMENT.telephone);
        AutreInformation.init(InfoMC.GROUPEMENT.autreInformation);
        email.init(InfoMC.GROUPEMENT.email.ToLower());
        url.init(InfoMC.GROUPEMENT.url.ToLower());
        longitude.init(InfoMC.GROUPEMENT.longitude.ToString());
        latitude.init(InfoMC.GROUPEMENT.latitude.ToString());


        DateTime myDateTime;
        // Dates that parse are shown as dd/MM/yyyy; text that does not parse is shown unchanged so
        // the user can see and correct it.
        if (DateTime.TryParse(InfoMC.GROUPEMENT.facturation.dateInscription, out myDateTime))
        {
            dateInscription.init(System.Convert.ToDateTime(InfoMC.GROUPEMENT.facturation.dateInscription).ToString("dd/MM/yyyy"));
        }
        else
        {
            dateInscription.init(InfoMC.GROUPEMENT.facturation.dateInscription);
        }

        if (DateTime.TryParse(InfoMC.GROUPEMENT.facturation.dateEngagement, out myDateTime))
        {
            dateEngagement.init(System.Convert.ToDateTime(InfoMC.GROUPEMENT.facturation.dateEngagement).ToString("dd/MM/yyyy"));
        }
        else
        {
            dateEngagement.init(InfoMC.GROUPEMENT.facturation.dateEngagement);
        }

        if (DateTime.TryParse(InfoMC.GROUPEMENT.facturation.dateFinEngagement, out myDateTime))
        {
            dateFinEngagement.init(System.Convert.ToDateTime(InfoMC.GROUPEMENT.facturation.dateFinEngagement).ToString("dd/MM/yyyy"));
        }
        else
        {
            dateFinEngagement.init(InfoMC.GROUPEMENT.facturation.dateFinEngagement);
        }

        
        numeroSiren.init(InfoMC.GROUPEMENT.numSiren.ToString());
        nombreDetablissement.init(InfoMC.GROUPEMENT.nombreEtablissements.ToString());
        niveauUtilisateur.init(InfoMC.GROUPEMENT.facturation.nouveauNiveauUtilisateur.ToString());
        // Amounts are shown in French currency format, e.g. 1234.5 becomes "1 234,50 €";
        // convertirEuroEnDouble later keeps only the digits and the comma, giving "01234,50" and
        // back to 1234.5.
        sommeVersee.init(InfoMC.GROUPEMENT.facturation.sommeVersee.ToString("C", CultureInfo.CreateSpecificCulture("fr-FR")));
        sommeDue.init(InfoMC.GROUPEMENT.facturation.sommeDue.ToString("C", CultureInfo.CreateSpecificCulture("fr-FR")));

        // Loads the towns for the stored postal code so the town/postal-code check in
        // btnEnregistrer_OnClick has a list to compare against.
        CodePostal_EndEdit();

        // The toggle ends unchecked, which lets the grouping and type handlers react to later user
        // changes.
        checkBoxEditer.gameObject.SetActive(true);
        checkBoxEditer.isOn = false;
    }

    /// <summary>
    /// Quand on sélectionne un groupement dans la liste déroulante
    /// </summary>
    public void GroupeJuridique_ValueChanged()
    {
        // Only reacts in edit mode while the edit toggle is off; with it on, changing the name
        // edits the grouping instead of loading another one.
        if (InfoMC.ajouterGroupeJuridique == false)
        {
            if (checkBoxEditer.isOn == false)
            {
                // Input.anyKey separates typing from a selection made in code, so the suggestion
                // list is only rebuilt while the user types.
                if (Input.anyKey == true)
                {
                    autocompletionGroupeJurique.RemplirListBox(groupeJuridique.textSaisie.text, groupeJuridique, InfoMC.ListGroupement,false);
                }
                // InfoMC.IdOuCode is read as the coroutine argument before Initialisation resets
                // it to 0, so this order must be kept.
                StartCoroutine(unObjectUnitGroupeJuridique(InfoMC.IdOuCode, "groupement"));
                Initialisation();
            }
        }
    }

    /// <summary>
    /// Quand on sélectionne un étblissement dans la liste déroulante
    /// </summary>
    public void Etablissement_ValueChanged()
    {
            // An empty establishment field shows every establishment of the grouping again instead
            // of looking one up.
            if (etablissement.textSaisie.text != "")
            {
                if (Input.anyKey == true)
                {
                    autocompletionEtablissement.RemplirListBox(etablissement.textSaisie.text, etablissement, InfoMC.ListEtablissement, false);
                }
                StartCoroutine(unObjectUnitEtablissement(InfoMC.IdOuCode, "etablissement"));
            }
            else
            {
                StartCoroutine(AutoCompletionEtablissement()); 
            }
      
    }

    /// <summary>
    /// Quand on sélectionne un ville dans la liste déroulante
    /// </summary>
    public void Ville_ValueChanged()
    {
        if (Input.anyKey == true)
        {
            autocompletionVille.RemplirListBox(ville.textSaisie.text, ville, InfoMC.ListVille, false);
        }
        // A town picked from the list leaves its postal code in InfoMC.IdOuCode; it is copied into
        // the postal-code field and then reset to 0 so a later edit does not reuse it.
        if (InfoMC.IdOuCode > 0)
        {
            codePostal.textSaisie.text = InfoMC.IdOuCode.ToString();
        }
        InfoMC.IdOuCode = 0;
    }

    /// <summary>
    /// Quand on sélectionne un code postal dans la liste déroulante
    /// </summary>
    public void CodePostal_ValueChanged()
    {
        // Typing a new postal code clears the town, since the two must match when saving.
        if (Input.anyKey == true)
        {
            ville.textSaisie.text = "";
        }
    }

    /// <summary>
    /// Quand on sort du champs de code postal
    /// </summary>
    public void CodePostal_EndEdit()
    {
        int resultat;
        // Only a numeric postal code triggers a town lookup; empty or other text is ignored.
        if (int.TryParse(codePostal.textSaisie.text.Trim(), out resultat))
        {
            StartCoroutine(remplirMesListes.listObjetUnity("ville", resultat, ""));
        }
    }

    #region Les récupérations d'[objetUnit] via BDD.

    /// <summary>
    /// Récupère un groupement via la BDD.
    /// </summary>
    /// <param name="idGroupeJuridique"></param>
    /// <param name="nomDelaTable"></param>
    /// <returns></returns>
    IEnumerator unObjectUnitGroupeJuridique(int idGroupeJuridique, string nomDelaTable)
    {
        // Waits for the fetch, which leaves the server reply in InfoMC.retourServer.
        yield return recupObjetUnit.RecupObjetUnitBDD(idGroupeJuridique, nomDelaTable);

        // An index of 2 matches a JSON object starting with {"ID, taken as a valid record; any
        // other reply is ignored.
        if (InfoMC.retourServer.IndexOf("ID") == 2)
        {
            InfoMC.GROUPEMENT = JsonUtility.FromJson<Groupement>(InfoMC.retourServer);

            // The "name (id)" form matches the suggestion entries, e.g. "ALPHA" with ID 12 gives
            // "ALPHA (12)"; the form is only reloaded when that entry is in the list.
            string monGroupement = InfoMC.GROUPEMENT.nom + " (" + InfoMC.GROUPEMENT.ID.ToString() + ")";
            if (InfoMC.ListGroupement.Contains(monGroupement))
            {
                ReInitialisation();
            }
        }
    }

    /// <summary>
    /// Récupère un établissement via la BDD.
    /// </summary>
    /// <param name="idEtablissement"></param>
    /// <param name="nomDelaTable"></param>
    /// <returns></returns>
    IEnumerator unObjectUnitEtablissement(int idEtablissement, string nomDelaTable)
    {
        yield return recupObjetUnit.RecupObjetUnitBDD(idEtablissement, nomDelaTable);

        if (InfoMC.retourServer.IndexOf("ID") == 2)
        {
            InfoMC.ETABLISSEMENT = JsonUtility.FromJson<Etablissement>(InfoMC.retourServer);
            string monEtablissement = InfoMC.ETABLISSEMENT.raisonSocial+ " (" + InfoMC.ETABLISSEMENT.ID.ToString() + ")";

            if (InfoMC.ListEtablissement.Contains(monEtablissement))
            {
                // Records this scene's name in InfoMC.myScene before opening the establishment
                // scene.
                InfoMC.myScene = "Mc_AjoutModifGroupementJuridique";
                SceneControllerLauncher.loadByName("Mc_AjoutModifEtablissement");
            }
        }        
    }

    /// <summary>
    /// Auto complete les établissements en fonction du groupement.
    /// </summary>
    /// <returns></returns>
    IEnumerator AutoCompletionEtablissement()
    {
        if (InfoMC.GROUPEMENT != null)
        {
            // Waits until the list of establishments filtered by this grouping's ID is in
            // InfoMC.ListEtablissement before showing all of them as buttons.
            yield return StartCoroutine(remplirMesListes.listObjetUnity("etablissement", InfoMC.GROUPEMENT.ID, "groupement"));
            autocompletionEtablissement.ToutRemplirDansListBox(InfoMC.ListEtablissement, etablissement);
        }

    }

    /// <summary>
    /// Index de l'établissement.
    /// </summary>
    /// <returns></returns>
    IEnumerator Typetablissement_IndexSelected()
    {
        // Resets and empties the combo before refilling so the old options and index are not kept.
        typetablissement.comboBox.value = 0;
        typetablissement.comboBox.ClearOptions();
        yield return StartCoroutine(typetablissement.RemplirComboBox("type_etablissement", -1));
        // The stored type is only selected once the list is loaded and a grouping exists in edit
        // mode; otherwise the combo stays at index 0.
        if (InfoMC.ListTypetablissement.Count > 0 && InfoMC.ajouterGroupeJuridique == false && InfoMC.GROUPEMENT != null)
        {
                Selectionner_Index(InfoMC.ListTypetablissement, InfoMC.GROUPEMENT.idStatut, typetablissement);
        }
    }

    #endregion

    #region Les boutons

    /// <summary>
    /// Permet d'ajouter modifier objet(groupement) dans la BDD.
    /// </summary>
    /// <returns></returns>
    public IEnumerator ajoutModifGroupement()
    {
        // Sends the grouping built from the form; the server's answer string selects the branch
        // below.
        Groupement monGroupe = Recuperer_saisies();
        yield return ajoutModifGroup.envoyerAjoutModifEtablissementBDD(monGroupe,"groupement");
        // "ajouter" and "modifie" mean success and reset the form; "echec" and "echoue" are the
        // add and edit failures; any other reply gets a general error.
        if (InfoMC.retourServer == "ajouter")
        {
            btnGroupeJuridique_OnClick();
            btnReinitialiser_OnClick();
            dialog.Open("Ce groupement a été ajouter avec succèes.", () => { });
        }
        else if (InfoMC.retourServer == "echec")
        {
            labelTousLesErreurs.text = "Echec! Ce groupement n'a pas été ajouter.";
        }
        else if (InfoMC.retourServer == "modifie")
        {
            btnGroupeJuridique_OnClick();
            btnReinitialiser_OnClick();
            dialog.Open("Ce groupement a été modifier avec succèes.", () => { });
        }
        else if (InfoMC.retourServer == "echoue")
        {
            labelTousLesErreurs.text = "Echec! Ce groupement n'a pas été modifier.";
        }
        else
        {
            labelTousLesErreurs.text = "Un problème est survenu lors du traitement de cette demande";
        }
    }

    /// <summary>
    /// Permet d'aller sur la page Groupe Juridique
    /// </summary>
    public void btnGroupeJuridique_OnClick()
    {
        tabGroupeJuridique.SetActive(true);
        tabFacturation.SetActive(false);
        // Focuses the name field so the user can type at once on this tab.
        groupeJuridique.textSaisie.ActivateInputField();
    }

    /// <summary>
    /// Permet d'aller sur la page Facturation
    /// </summary>
    public void btnFacturation_OnClick()
    {
        tabFacturation.SetActive(true);
        tabGroupeJuridique.SetActive(false);
        dateInscription.textSaisie.ActivateInputField();
    }

    /// <summary>
    /// Permet d'enregistrer et de contrôler les saisies.
    /// </summary>
    public void btnEnregistrer_OnClick()
    {
        bool resultat = true;
        labelTousLesErreurs.text = "";

        // These two labels are cleared first so the town check below only sees errors from the
        // controls run in this call.
        ville.labelErreur.text = "";
        codePostal.labelErreur.text = "";

        // Runs every registered input control rather than stopping at the first failure, so all
        // faulty fields are marked at once.
        foreach (ControleSaisie laDeSaisie in InfoMC.listDeSaisie)
        {
            if (laDeSaisie.ControleLaSaisie("") == false)
            {
                resultat = false;
                labelTousLesErreurs.text = "Votre formulaire est mal rempli.";
            }
        }

        typetablissement.comboBox.image.color = Color.white;
        // Index 0 counts as no type chosen; the combo is tinted cyan to show it.
        if (typetablissement.comboBox.value <= 0)
        {
            typetablissement.comboBox.image.color = Color.cyan;
            resultat = false;
            labelTousLesErreurs.text = "Votre formulaire est mal rempli.";
        }

        // The town/postal-code pair is only checked when a town list was loaded for the postal
        // code.
        if (InfoMC.ListVille.Count > 0)
        {
            // Builds the list format, e.g. town "lyon" and code "69001" give "LYON (69001)"; the
            // list is searched in upper and lower case.
            string myVillevsCodePostal = ville.textSaisie.text.ToUpper() + " (" + codePostal.textSaisie.text + ")";
            bool villevsCodePostal = InfoMC.ListVille.Contains(myVillevsCodePostal) || InfoMC.ListVille.Contains(myVillevsCodePostal.ToLower());
            // The "not listed" message is only set when neither field already shows an error of
            // its own.
            if (ville.labelErreur.text == "" && codePostal.labelErreur.text == "" && villevsCodePostal == false)
            {
                resultat = false;
                ville.labelErreur.text = "Ville ou Code postal non répertorié.";
                codePostal.labelErreur.text = ville.labelErreur.text;
                labelTousLesErreurs.text = "Votre formulaire est mal rempli.";
            }
        }
      if (resultat)
        { 
            // Nothing is sent until the user confirms; the save coroutine starts only from the
            // "yes" callback.
            dialog.Open("Voulez-vous enregistrer ?", () => { StartCoroutine(ajoutModifGroupement()); }, () => { });
        }
    }
    
    /// <summary>
    /// Permet de réinitialiser.
    /// </summary>
    public void btnReinitialiser_OnClick()
    {

        btnGroupeJuridique_OnClick();

        if (InfoMC.ajouterGroupeJuridique == true)
        {
            Initialisation();
        }
        else
        {
            // In edit mode the grouping is fetched again by its ID; turning the toggle on first
            // stops GroupeJuridique_ValueChanged and Typetablissement_IndexChanged from clearing
            // fields, and ReInitialisation turns it back off.
            if (InfoMC.ListGroupement.Count > 0 && InfoMC.GROUPEMENT != null)
            {
                checkBoxEditer.isOn = true;
                StartCoroutine(unObjectUnitGroupeJuridique(InfoMC.GROUPEMENT.ID, "groupement"));
            }
        }
    }

    /// <summary>
    /// Permet de retourner dans la page "AccueilAdmin".
    /// </summary>
    public void btnRetour_OnClick()
    {
        SceneControllerLauncher.loadByName("AccueilAdmin");
    }

    //Changement de la liste des établissements en cascade en fonction du type établissement.
    public void Typetablissement_IndexChanged(int Index)
    {
        //Remplie le combo des groupements en fonction du type établissement choisit.
        if (attendre <= DateTime.Now)
        {
            // Only reacts to user changes in edit mode with the edit toggle off; while editing,
            // the type is a value to save and not a filter.
            if (InfoMC.ListTypetablissement.Count > 0 && checkBoxEditer.isOn == false && InfoMC.ajouterGroupeJuridique == false)
            {
                // retirerIdOuCode takes the last number of the entry, e.g. "Type A (3)" gives 3,
                // which filters the grouping list.
                int idTypeEtablissement = InfoMC.retirerIdOuCode(InfoMC.ListTypetablissement[Index]);
                StartCoroutine(remplirMesListes.listObjetUnity("groupement", idTypeEtablissement, ""));
                // The typed name and old suggestions are cleared because they may belong to
                // another type.
                groupeJuridique.textSaisie.text = "";
                autocompletionGroupeJurique.detruireToutBouton();
                InfoMC.ListGroupement.Clear();
            }
        }
    }

    #endregion

    #region Les méthodes publiques

    /// <summary>
    /// Permet de sélectionner un Index dans la combo box.
    /// </summary>
    /// <param name="myList"></param>
    /// <param name="myIdOuCode"></param>
    /// <param name="myListBox"></param>
    public void Selectionner_Index(List<string> myList, int myIdOuCode, ListeDeroulante myListBox)
    {
        // Scans the whole list, so if several entries have the same id the last one is selected;
        // with no match the index is unchanged.
        for (int i = 0; i < myList.Count; i++)
        {
            if (InfoMC.retirerIdOuCode(myList[i]) == myIdOuCode)
            {
                myListBox.comboBox.value = i;
            }
        }
    }

    /// <summary>
    /// Permet de recupérer les saisies dans les formulaires.
    /// </summary>
    /// <returns></returns>
    public Groupement Recuperer_saisies()
    {
        // In add mode a new object replaces InfoMC.GROUPEMENT; in edit mode the loaded grouping is
        // changed in place, keeping its ID and any field not set below.
        if (InfoMC.ajouterGroupeJuridique == true)
        {
            InfoMC.GROUPEMENT = new Groupement();
        }
        if (InfoMC.ListTypetablissement.Count>0)
        {
            // The combo index is used straight as an index into InfoMC.ListTypetablissement, so
            // both must list the types in the same order.
            InfoMC.GROUPEMENT.idStatut = InfoMC.retirerIdOuCode(InfoMC.ListTypetablissement[typetablissement.comboBox.value]);
        }
        InfoMC.GROUPEMENT.nom = groupeJuridique.textSaisie.text.ToUpper().Trim();
        InfoMC.GROUPEMENT.ville = ville.textSaisie.text.ToUpper().Trim();
        InfoMC.GROUPEMENT.adresse = adresse.textSaisie.text.ToUpper().Trim();
        InfoMC.GROUPEMENT.email = email.textSaisie.text.ToLower().Trim();
        InfoMC.GROUPEMENT.url = url.textSaisie.text.ToLower().Trim();
        InfoMC.GROUPEMENT.telephone = telephone.textSaisie.text.Trim();
        InfoMC.GROUPEMENT.autreInformation = AutreInformation.textSaisie.text;
        // Convert.ToInt32 and ToInt64 throw a FormatException on empty or non-numeric text, so
        // these fields need a value that passed the input controls.
        InfoMC.GROUPEMENT.codePostal = Convert.ToInt32(codePostal.textSaisie.text);
        InfoMC.GROUPEMENT.longitude = Convert.ToInt64(longitude.textSaisie.text);
        InfoMC.GROUPEMENT.latitude = Convert.ToInt64(latitude.textSaisie.text);
        InfoMC.GROUPEMENT.numSiren = Convert.ToInt64(numeroSiren.textSaisie.text);
        InfoMC.GROUPEMENT.nombreEtablissements = Convert.ToInt32(nombreDetablissement.textSaisie.text);
        InfoMC.GROUPEMENT.facturation.nouveauNiveauUtilisateur = Convert.ToInt32(niveauUtilisateur.textSaisie.text);

        DateTime myDateTime;
        // Dates are stored as yyyy/MM/dd; a date that does not parse leaves the previous value in
        // facturation.
        if (DateTime.TryParse(dateInscription.textSaisie.text, out myDateTime))
        {
            InfoMC.GROUPEMENT.facturation.dateInscription = Convert.ToDateTime(dateInscription.textSaisie.text).ToString("yyyy/MM/dd");
        }
        if (DateTime.TryParse(dateEngagement.textSaisie.text, out myDateTime))
        {
            InfoMC.GROUPEMENT.facturation.dateEngagement = Convert.ToDateTime(dateEngagement.textSaisie.text).ToString("yyyy/MM/dd");
        }
        if (DateTime.TryParse(dateFinEngagement.textSaisie.text, out myDateTime))
        {
            InfoMC.GROUPEMENT.facturation.dateFinEngagement = Convert.ToDateTime(dateFinEngagement.textSaisie.text).ToString("yyyy/MM/dd");
        }
       
        // Amounts typed in currency format such as "1 234,50 €" are reduced to digits and commas
        // and read with the French culture.
        InfoMC.GROUPEMENT.facturation.sommeVersee = InfoMC.convertirEuroEnDouble(sommeVersee.textSaisie.text);
        InfoMC.GROUPEMENT.facturation.sommeDue = InfoMC.convertirEuroEnDouble(sommeDue.textSaisie.text);

        return InfoMC.GROUPEMENT;
    }

    #endregion
}
