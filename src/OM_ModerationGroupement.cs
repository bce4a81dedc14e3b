/*
 * Runs an editing form for the groupement held in `InfoOM.groupementEnModeration`. `Start` adds
 * the database and upload helpers as components and runs the `init` coroutine, which fills the
 * dropdowns, fields and toggles from the groupement and its facturation. The forfait-heure toggle
 * switches between two billing panels and recomputes the remaining hours. `clicEnregistrer` checks
 * the forfait fields, copies the form back into the groupement and starts
 * `envoyerModifGroupement`. That coroutine uploads a local image if needed, removes duplicate
 * establishment ids, saves the groupement, then relinks or unlinks preloaded establishments before
 * changing scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class OM_ModerationGroupement : MonoBehaviour
{
    public Text afficheIdBdd;
    public Text nombreEtablissement;
    public Text afficheNbLits;
    public Dropdown idReferentPelradex;
    public Text moderateurGroupement;
    public InputField adresse;
    public InputField codePostal;
    public InputField ville;
    public InputField longitude;
    public InputField latitude;

    public InputField numSiren;
    public InputField raisonSocial;
    public Text niveauUtilisateur;
    public RechercherImagePC rechercherImageGroupement;

    public InputField email;
    public InputField telephone;
    public InputField url;
    public Dropdown idModePaiment;
    public Dropdown idRecurrence;
    public Dropdown choixNiveauUtilisateur;
    public Toggle clientAnimation;
    public Toggle clientRemueMeninge;
    public Toggle clientJukeBox;
    public Toggle clientGazette;
    public Toggle clientGazetteEditable;


    public GameObject ensembleAbonnementClassique;
    public ChoixDate dateFinEngagementPrecis;

    public Toggle choixForfaitHeure;
    public GameObject ensembleForfaitHeure;
    public ChoixDate dateDebutContratForfaitHeure;
    public InputField nbHeureTotalPaye;
    public Text nbHeuresRestantes;
    OM_LectureNBHeureUilisation scriptLectureHeureUtilisation;

    public InputField autreInformation;
    public Toggle exclusiviteContenus;
    public Toggle clientDefi;

    public Toggle creationComptePossible;

    public AG_AffichageFactureEtDevisGroupement affichageFactureEtDevis;

    public DialogueModaleLauncher dialog;

    LectureBDD lectureTypeEtabBDD;
    LectureBDD lectureTypeCategorieBDD;
    Mc_AjoutModifEtablissementBDD ajoutModifEtablissementBDD;
    Mc_AjoutModifGroupementBDD ajoutModifGroupementBDD;
    UploadImageToServer uploadImageToServer;

    Groupement localGroupement;

    /// <summary>
    /// Dropdown option i of `idReferentPelradex` stands for element i of this list;
    /// `clicEnregistrer` reads the referent's ID through that same index.
    /// </summary>
    List<Utilisateur> listModerateurPelradex = new List<Utilisateur>();

    /// <summary>
    /// Static, so the true value set by `clicModifModerateur` survives the scene load it triggers.
    /// </summary>
    public static bool definitionModGroupe = false;

    void Start()
    {
        localGroupement = InfoOM.groupementEnModeration;


        // The helpers are added to this GameObject at runtime; `envoyerModifGroupement` runs its
        // saves and upload through `ajoutModifGroupementBDD`, `ajoutModifEtablissementBDD` and
        // `uploadImageToServer`.
        lectureTypeEtabBDD = this.gameObject.AddComponent<LectureBDD>();
        lectureTypeCategorieBDD = this.gameObject.AddComponent<LectureBDD>();
        ajoutModifGroupementBDD = this.gameObject.AddComponent<Mc_AjoutModifGroupementBDD>();
        ajoutModifEtablissementBDD = this.gameObject.AddComponent<Mc_AjoutModifEtablissementBDD>();
        uploadImageToServer = this.gameObject.AddComponent<UploadImageToServer>();

        StartCoroutine(init());

        // Uses the same server folder that `envoyerModifGroupement` passes to the upload.
        rechercherImageGroupement.initialisation("upload/Image/Groupement/", localGroupement.lienImage);
    }


    IEnumerator init ( )
    {
        // "Aucun" stays when `idAdmin` is 0 or less, or when no preloaded establishment has that
        // id.
        moderateurGroupement.text = "Aucun";
        if (localGroupement.idAdmin > 0)
        {
            Etablissement e = Etablissement.recupEtablissementPrecharge (localGroupement.idAdmin);
            if (e != null)
            {
                moderateurGroupement.text = e.raisonSocial;
            }
        }

        this.listModerateurPelradex = Utilisateur.recupModerateurPelradex();
        idReferentPelradex.ClearOptions();
        for ( int i = 0; i < listModerateurPelradex.Count; i++ )
        {
            Dropdown.OptionData d = new Dropdown.OptionData ();
            // Label is the first letter of the first name, a dot and a space, then the last name.
            d.text = listModerateurPelradex[i].contact.prenom[0].ToString() + ". " + listModerateurPelradex[i].contact.nom;
            idReferentPelradex.options.Add ( d );
        }

        nombreEtablissement.text = "Voir etablissement (" + localGroupement.listIdEtablissement.Count.ToString() + ")";
        afficheNbLits.text = "Nbr Lits: " + Groupement.recupNbLitsGroupement(localGroupement).ToString();

        afficheIdBdd.text = localGroupement.ID.ToString();

        // Jumping to the last option, waiting one frame, then setting 0 makes the value actually
        // change, so the Dropdown redraws its caption for the freshly rebuilt options even when
        // index 0 is the one wanted.
        idReferentPelradex.value = idReferentPelradex.options.Count - 1;
        yield return 0;
        idReferentPelradex.value = 0;

        // Ids below 1 mean no referent, and the selection stays on index 0. If no moderator
        // matches, it also stays on index 0.
        if ( localGroupement.idReferentPelradex >= 1 )
        {
            for ( int i = 0; i < listModerateurPelradex.Count; i++ )
            {
                if ( listModerateurPelradex[i].ID == localGroupement.idReferentPelradex )
                {
                    idReferentPelradex.value = i;
                    FonctionDebug.Log ( "Referent pelradex: " + listModerateurPelradex[i].contact.prenom + " " + listModerateurPelradex[i].contact.nom );
                }
            }
        }

        numSiren.text = localGroupement.numSiren.ToString ();
        raisonSocial.text = localGroupement.nom;

        adresse.text = localGroupement.adresse;
        codePostal.text = localGroupement.codePostal.ToString();
        ville.text = localGroupement.ville;

        telephone.text = localGroupement.telephone.ToString();
        url.text = localGroupement.url;

        longitude.text = localGroupement.longitude.ToString();
        latitude.text = localGroupement.latitude.ToString();



        email.text = localGroupement.email;
        autreInformation.text = localGroupement.autreInformation;
        exclusiviteContenus.isOn = localGroupement.exclusiviteContenus;
        clientDefi.isOn = localGroupement.clientDefi;
        creationComptePossible.isOn = localGroupement.creationComptePossible;
        niveauUtilisateur.text = localGroupement.facturation.nouveauNiveauUtilisateur.ToString ();

        choixNiveauUtilisateur.ClearOptions ();
        // Keeps the last index whose threshold in `tableauNiveauUtilisateur` is at or below the
        // stored level. With thresholds {0, 10, 20} and a level of 15, indices 0 and 1 match, so
        // index 1 is selected. `tableauNiveauUtilisateur` is read with the same index as the name
        // table.
        int tmpNumNiv = 0;
        for ( int i = 0; i < AccesAppli.tableauNomNiveauUtilisateur.Length; i++ )
        {
            Dropdown.OptionData d = new Dropdown.OptionData ();
            d.text = AccesAppli.tableauNomNiveauUtilisateur[i];
            choixNiveauUtilisateur.options.Add ( d );

            if ( localGroupement.facturation.nouveauNiveauUtilisateur >= AccesAppli.tableauNiveauUtilisateur[i] )
            {
                tmpNumNiv = i;
            }
        }
        choixNiveauUtilisateur.value = tmpNumNiv;

        clientAnimation.isOn = localGroupement.facturation.accesAnimation;
        clientRemueMeninge.isOn = localGroupement.facturation.accesRemueMeninge;
        clientJukeBox.isOn = localGroupement.facturation.accesJukeBox;
        clientGazette.isOn = localGroupement.facturation.accesGazette;
        clientGazetteEditable.isOn = localGroupement.facturation.accesGazetteEditable;

        choixForfaitHeure.isOn = localGroupement.facturation.forfaitHeure;
        // Called explicitly so the matching billing panel is shown and its fields are filled from
        // facturation once the toggle is set.
        clicChoixForfaitHeure();

    }

    /// <summary>
    /// Turns a 1-based stored value into a 0-based index, clamping anything below 1 to 0. For
    /// example, 3 selects index 2, and 0 or -1 select index 0.
    /// </summary>
    void setDropDownValue(Dropdown inDropDown, int inValue) {
            if (inValue < 1)
            {
                inDropDown.value = 0;
            }
            else
            {
                inDropDown.value = inValue - 1;
            }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Each switch reloads the shown panel's date, and in forfait mode the paid hours, from the
    /// groupement's facturation, so edits not yet saved in that panel are replaced.
    /// </summary>
    public void clicChoixForfaitHeure()
    {

        if (choixForfaitHeure.isOn)
        {
            ensembleAbonnementClassique.SetActive(false);
            ensembleForfaitHeure.SetActive(true);

            dateDebutContratForfaitHeure.init(localGroupement.facturation.dateDebutContratForfaitHeure);
            nbHeureTotalPaye.text = localGroupement.facturation.nbHeureTotalPayee.ToString();
        }
        else
        {
            ensembleForfaitHeure.SetActive(false);
            ensembleAbonnementClassique.SetActive(true);

            dateFinEngagementPrecis.init(localGroupement.facturation.dateFinEngagementPrecis);
        }

        majHeureConsomme();
    }

    /// <summary>
    /// Only forfait mode updates `nbHeuresRestantes`; in the other mode the text is left unchanged.
    /// </summary>
    public void majHeureConsomme()
    {


        if (choixForfaitHeure.isOn)
        {
            DateFiltre dateFiltre = dateDebutContratForfaitHeure.recupDate();
            int nombreHeurePaye = 0;
            // An empty paid-hours field counts as 0, which leads to the blank result below.
            if (nbHeureTotalPaye.text!="")
            {
                nombreHeurePaye = int.Parse(nbHeureTotalPaye.text);
            }

            // Needs a chosen start date and a positive number of paid hours. The remaining hours
            // are then computed from the contract start up to today and shown with two decimals.
            if (dateFiltre != null && DateFiltre.verifDateChoisi(dateFiltre) && nombreHeurePaye > 0)
            {
                nbHeuresRestantes.text = FonctionTexte.recupFloat2ChiffresApresVirgule(OM_LectureNBHeureUilisation.recupNbHeureRestanteGroupement(localGroupement, nombreHeurePaye, dateFiltre, DateFiltre.dateAujourdhui));

            }
            else
            {
                nbHeuresRestantes.text = "";
            }
        }
    }

    #region action des boutons...
    /// <summary>
    /// retour page precedente
    /// </summary>
    public void clicRetour()
    {
        // Goes back to establishment moderation when that flow opened this screen, otherwise to
        // the groupement list.
        if (InfoOM.moderationEtablissement)
        {
            SceneControllerLauncher.loadByName("OM_ModerationEtablissment");
        }
        else
        {
            SceneControllerLauncher.loadByName("OM_ChoixGroupement");
        }
    }

    /// <summary>
    /// voir les etablissement de ce groupement
    /// </summary>
    public void clicVoirEtablissement()
    {
        // Switches `InfoOM` to groupement moderation and clears the establishment in moderation
        // before opening the establishment chooser.
        InfoOM.moderationEtablissement = false;
        InfoOM.moderationGroupement = true;
        InfoOM.etablissementEnModeration = null;
        SceneControllerLauncher.loadByName("OM_ChoixEtablissement");
    }

    /// <summary>
    /// enregistre la fiche groupement
    /// </summary>
    public void clicEnregistrer()
    {
        // Only forfait mode is checked here. Returning before any field is copied leaves the
        // groupement untouched while the dialog is shown.
        if ( choixForfaitHeure.isOn )
        {
            if ( !DateFiltre.verifDateChoisi ( dateDebutContratForfaitHeure.recupDate () )  || nbHeureTotalPaye.text == "" )
            {
                dialog.Open ( "Vous avez coché le forfait heure. Vous devez choisir une date de début de contrat et un nombre d'heures payées.", new UnityEngine.Events.UnityAction(() => { }) );
                return;
            }

        }

        // Relies on the dropdown order built in `init`, so index i maps to
        // `listModerateurPelradex[i]`.
        localGroupement.idReferentPelradex = listModerateurPelradex[idReferentPelradex.value].ID;
        localGroupement.numSiren = long.Parse(numSiren.text);
        localGroupement.nom = raisonSocial.text;

        localGroupement.adresse = adresse.text;
        localGroupement.codePostal = int.Parse(codePostal.text);
        localGroupement.ville = ville.text;

        localGroupement.telephone = telephone.text;
        localGroupement.url = url.text;
        localGroupement.longitude = int.Parse(longitude.text);
        localGroupement.latitude = int.Parse(latitude.text);

        localGroupement.email = email.text;
        localGroupement.autreInformation = autreInformation.text;
        localGroupement.exclusiviteContenus = exclusiviteContenus.isOn;
        localGroupement.clientDefi = clientDefi.isOn;
        localGroupement.creationComptePossible = creationComptePossible.isOn;

        // Stores the threshold value for the chosen level, not the dropdown index. The two current
        // level fields are then reset to 0.
        localGroupement.facturation.nouveauNiveauUtilisateur = AccesAppli.tableauNiveauUtilisateur[choixNiveauUtilisateur.value];
        localGroupement.facturation.niveauUtilisateur = 0;
        localGroupement.facturation.niveauUtilisateurJukeBox = 0;

        localGroupement.facturation.accesAnimation = clientAnimation.isOn;
        localGroupement.facturation.accesRemueMeninge = clientRemueMeninge.isOn;
        localGroupement.facturation.accesJukeBox = clientJukeBox.isOn;
        localGroupement.facturation.accesGazette = clientGazette.isOn;
        localGroupement.facturation.accesGazetteEditable = clientGazetteEditable.isOn;

        localGroupement.lienImage = this.rechercherImageGroupement.obtenirUrlImage ();

        localGroupement.facturation.forfaitHeure = this.choixForfaitHeure.isOn;

        // Only the active mode's date is overwritten; the other mode's stored values are kept as
        // they were.
        if (choixForfaitHeure.isOn)
        {
            localGroupement.facturation.dateDebutContratForfaitHeure = dateDebutContratForfaitHeure.recupDate();
            localGroupement.facturation.nbHeureTotalPayee = int.Parse(nbHeureTotalPaye.text);
        }
        else
        {
            localGroupement.facturation.dateFinEngagementPrecis = dateFinEngagementPrecis.recupDate();
        }

        // Saving and the scene change both happen in the coroutine, so this handler returns before
        // the database calls finish.
        StartCoroutine(envoyerModifGroupement());


    }

    IEnumerator envoyerModifGroupement()
    {
        // Uploads only when `lienImage` names a file on this machine. After the upload, the link
        // is replaced by the name the server returns; a link that is not a local file is kept as
        // is.
        if ( localGroupement.lienImage != "" && System.IO.File.Exists ( localGroupement.lienImage ) )
        {
            yield return StartCoroutine ( uploadImageToServer.UploadImageToServerFromLocal ( "", localGroupement.lienImage, "upload/Image/Groupement/", true, 200000d ) );

            localGroupement.lienImage = uploadImageToServer.obtenirNomImageServeur ();
        }

        // Collects ids in first-seen order without repeats. For example, [4, 7, 4] gives [4, 7],
        // and the log shows " 4 7(2)".
        List<int> listEntException = new List<int> ();
        string tmpLog = "";

        for ( int j = 0; j < localGroupement.listIdEtablissement.Count; j++ )
        {
            if ( !listEntException.Contains ( localGroupement.listIdEtablissement[j] ) )
            {
                listEntException.Add ( localGroupement.listIdEtablissement[j] );
                tmpLog = tmpLog + " " + localGroupement.listIdEtablissement[j].ToString ();
            }
        }


        FonctionDebug.Log ( "Etablissement: " + tmpLog + "(" + listEntException.Count.ToString () + ")" );

        // Refills the existing list in place rather than assigning a new one, so the groupement
        // keeps the same list object.
        localGroupement.listIdEtablissement.Clear ();
        for ( int i = 0; i < listEntException.Count; i++ )
        {
            localGroupement.listIdEtablissement.Add ( listEntException[i] );

        }

        FonctionDebug.Log ( "(" + localGroupement.listIdEtablissement.Count.ToString () + ")" );

        // Waits for the groupement save to finish before any establishment is changed.
        yield return StartCoroutine(ajoutModifGroupementBDD.envoyerAjoutModifEtablissementBDD(localGroupement, "groupement"));

        // Reconciles every preloaded establishment. One that is listed but points elsewhere is
        // attached to this groupement and saved. One that points here but is no longer listed is
        // set to -1 and saved. The ID != -1 test stops a groupement whose ID is -1 from matching
        // establishments already at -1. Each save is awaited in turn.
        for ( int i = 0; i < Etablissement.listPreCharge.Count; i++ )
        {
            if (localGroupement.listIdEtablissement.Contains ( Etablissement.listPreCharge[i].ID ) && Etablissement.listPreCharge[i].idGroupementJuridique != localGroupement.ID )
            {
                FonctionDebug.Log ( localGroupement.nom + " devient de groupement juridique de l'etablissement " + Etablissement.listPreCharge[i].raisonSocial );
                Etablissement.listPreCharge[i].idGroupementJuridique = localGroupement.ID;
                yield return StartCoroutine(ajoutModifEtablissementBDD.envoyerAjoutModifEtablissementBDD(Etablissement.listPreCharge[i], "etablissement"));
            }
            else if (localGroupement.ID != -1 && Etablissement.listPreCharge[i].idGroupementJuridique == localGroupement.ID && !localGroupement.listIdEtablissement.Contains(Etablissement.listPreCharge[i].ID))
            {
                FonctionDebug.Log ( "L'etablissement " + Etablissement.listPreCharge[i].raisonSocial + " n'a plus pour groupement " + localGroupement.nom );
                Etablissement.listPreCharge[i].idGroupementJuridique = -1;
                yield return StartCoroutine(ajoutModifEtablissementBDD.envoyerAjoutModifEtablissementBDD(Etablissement.listPreCharge[i], "etablissement"));
            }
        }


        // Same destination choice as `clicRetour`, reached only after all saves have completed.
        if (InfoOM.moderationEtablissement)
        {
            SceneControllerLauncher.loadByName("OM_ModerationEtablissment");
        }
        else
        {
            SceneControllerLauncher.loadByName("OM_ChoixGroupement");
        }

    }

    public void clicModifModerateur()
    {
        // Sets the static flag before opening the establishment chooser, since the flag outlives
        // the scene change.
        definitionModGroupe = true;
        SceneControllerLauncher.loadByName("OM_ChoixEtablissement");
    }

    #endregion;
}
