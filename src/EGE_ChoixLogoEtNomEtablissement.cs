/*
 * First step of customising a gazette for an establishment: choosing the Pelradex gazette to base
 * it on, the establishment name and its logo. On Start a dropdown is filled from the preloaded
 * gazettes, flagging those that are deactivated, already customised or upcoming, and the name and
 * logo fields are prefilled. Validating checks the choice and saves only what changed. A new logo
 * is uploaded, and switching an already saved gazette to another base creates a fresh record. The
 * result is written to the database before the overview scene loads, and a failure opens a dialog
 * that can retry the whole save.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EGE_ChoixLogoEtNomEtablissement : MonoBehaviour
{
    public InputField choixNomResidence;

    public RechercherImagePC rechercheImage;

    public Toggle choixFondBlancImage;

    public GameObject objetFondBlancImage;

    public Dropdown choixGazettePelradex;

    public DropDownController dropDownController;

    private bool erreurEnregistrement = false;

    /// <summary>
    /// Runs parallel to the dropdown options: option index i stands for the gazette at index i, so
    /// clicValider and the save read the choice through this list.
    /// </summary>
    public List<Gazette> listGazetteDropDown = new List<Gazette>();

    private string ancienNomLogo = "";

    /// <summary>
    /// IDs of Pelradex gazettes that already have a record for the current establishment; rebuilt
    /// each time the dropdown is filled.
    /// </summary>
    private List<int> listIdGazettePelradexDejaPerso = new List<int>();

    private const string labelDejaPersonnalise = " (déjà personnalisée)";

    private const string labelDesactivee = " (désactivée)";

    private const string labelAvenir = " (prochain numéro)";

    /// <summary>
    /// ID of a deactivated gazette met while filling the dropdown; -1 until one is found, and only
    /// the last one met is kept.
    /// </summary>
    private int idGazetteDesactive = -1;

    public DialogueModaleLauncher dialog;

    private void Awake()
    {

    }

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(lancerChoixGazettePelradex());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public IEnumerator lancerChoixGazettePelradex()
    {
        // Both the current establishment and the gazette in edition are required; otherwise a
        // dialog offers only a return to the previous scene.
        if (Etablissement.etablissementActuel != null && GazetteEtablissement.gazetteEnEdition != null)
        {
            choixGazettePelradex.ClearOptions();
            listGazetteDropDown.Clear();

            List<Dropdown.OptionData> listeDesChoix = new List<Dropdown.OptionData>();

            listIdGazettePelradexDejaPerso.Clear();
            for (int i = 0; i < GazetteEtablissement.listPreCharge.Count; i++)
            {
                if (GazetteEtablissement.listPreCharge[i] != null)
                {
                    if (GazetteEtablissement.listPreCharge[i].IDetablissement == Etablissement.etablissementActuel.ID)
                    {
                        listIdGazettePelradexDejaPerso.Add(GazetteEtablissement.listPreCharge[i].IDgazettePelradex);
                    }
                }
            }

            // Dropdown indexes for the controller to disable; each recorded index is the option
            // count before the add, which is the new option's position.
            List<int> listIndexNonSelectionnable = new List<int>();
            // Stays 0 when the edited gazette's base is not listed, so the first option is
            // selected.
            int indexGazetteActuelle = 0;

            for (int i = 0; i < Gazette.listPreCharge.Count; i++)
            {
                if (Gazette.listPreCharge[i] != null)
                {
                    // An inactive gazette is listed only when it is the base of the gazette in
                    // edition, so that the current choice can still be shown.
                    if(Gazette.listPreCharge[i].estActif || GazetteEtablissement.gazetteEnEdition.IDgazettePelradex == Gazette.listPreCharge[i].ID)
                    {
                        // Only gazettes whose editable part holds at least one entry in listApres
                        // are offered.
                        if (Gazette.listPreCharge[i].gazetteEditable != null && Gazette.listPreCharge[i].gazetteEditable.listApres.Count > 0)
                        {
                            string nomChoixGazette = Gazette.listPreCharge[i].nom;
                            Dropdown.OptionData localChoixGazetteDejaPerso = new Dropdown.OptionData(nomChoixGazette);

                            // The labels are exclusive and checked in order: deactivated, then
                            // customised by another record of this establishment, then not yet
                            // public. Only the first two make the option unselectable. Example: an
                            // active, public gazette customised elsewhere becomes "nom (déjà
                            // personnalisée)" and is disabled, while the edited gazette's own base
                            // stays selectable.
                            if (!Gazette.listPreCharge[i].estActif)
                            {
                                localChoixGazetteDejaPerso = new Dropdown.OptionData(nomChoixGazette + labelDesactivee);
                                listIndexNonSelectionnable.Add(listeDesChoix.Count);
                                idGazetteDesactive = Gazette.listPreCharge[i].ID;
                            }
                            else if (listIdGazettePelradexDejaPerso.Contains(Gazette.listPreCharge[i].ID) && GazetteEtablissement.gazetteEnEdition.IDgazettePelradex != Gazette.listPreCharge[i].ID)
                            {
                                localChoixGazetteDejaPerso = new Dropdown.OptionData(nomChoixGazette + labelDejaPersonnalise);
                                listIndexNonSelectionnable.Add(listeDesChoix.Count);
                            }
                            else if (!Gazette.listPreCharge[i].estPublic)
                            {
                                localChoixGazetteDejaPerso = new Dropdown.OptionData(nomChoixGazette + labelAvenir);
                            }

                            if (GazetteEtablissement.gazetteEnEdition.IDgazettePelradex == Gazette.listPreCharge[i].ID)
                            {
                                indexGazetteActuelle = listeDesChoix.Count;
                            }

                            listGazetteDropDown.Add(Gazette.listPreCharge[i]);
                            listeDesChoix.Add(localChoixGazetteDejaPerso);
                        }
                    }
          
                }
            }


            choixGazettePelradex.AddOptions(listeDesChoix);

            // The selection is set one frame after the options are added.
            yield return null;

            choixGazettePelradex.value = indexGazetteActuelle;

            dropDownController.indexesToDisable = listIndexNonSelectionnable;
        }
        else if(Etablissement.etablissementActuel == null)
        {
            dialog.Open("Problème dans la récuperation de l'établissement...", () => { SceneControllerLauncher.loadPrevScene(); });
        }
        else
        {
            dialog.Open("Problème dans la création de la gazette de l'établissement...", () => { SceneControllerLauncher.loadPrevScene(); });
        }

        afficherLogoEtNomEtablissement();
    }

    private void afficherLogoEtNomEtablissement()
    {
        // When the edited gazette has neither a name nor a logo, both are copied from this
        // establishment's preloaded gazette with the highest ID. The search starts from a new
        // instance, so only IDs above its default ID can be picked; if none is found, the new
        // instance's values are copied.
        if (GazetteEtablissement.gazetteEnEdition.nomEtablissement == "" && GazetteEtablissement.gazetteEnEdition.logoEtablissement == "")
        {
            GazetteEtablissement gazetteLaPlusRecent = new GazetteEtablissement();
            for (int i = 0; i < GazetteEtablissement.listPreCharge.Count; i++)
            {
                if (GazetteEtablissement.listPreCharge[i] != null)
                {
                    if (GazetteEtablissement.listPreCharge[i].IDetablissement == Etablissement.etablissementActuel.ID && GazetteEtablissement.listPreCharge[i].ID > gazetteLaPlusRecent.ID)
                    {
                        gazetteLaPlusRecent = GazetteEtablissement.listPreCharge[i];
                    }
                }
            }

            GazetteEtablissement.gazetteEnEdition.nomEtablissement = gazetteLaPlusRecent.nomEtablissement;
            GazetteEtablissement.gazetteEnEdition.logoEtablissement = gazetteLaPlusRecent.logoEtablissement;
        }

        FonctionDebug.Log("Gazette init : " + GazetteEtablissement.gazetteEnEdition.nomEtablissement);
        choixNomResidence.text = GazetteEtablissement.gazetteEnEdition.nomEtablissement;
        // The white background flag is set to true whatever state the toggle is in.
        GazetteEtablissement.gazetteEnEdition.isFondBlancImage = true;
        ancienNomLogo = GazetteEtablissement.gazetteEnEdition.logoEtablissement;

        // The image picker starts on the current logo inside the establishment directory.
        rechercheImage.initialisation(GazetteEtablissement.recupRepertoireEnregistrementEtablissement(), GazetteEtablissement.gazetteEnEdition.logoEtablissement);
    }

    public void clicChoixFondBlancImage()
    {
        objetFondBlancImage.SetActive(choixFondBlancImage.isOn);
    }

    public void clicValider()
    {
        Gazette gazetteSelectionnee = listGazetteDropDown[choixGazettePelradex.value];

        if (gazetteSelectionnee != null)
        {
            // A deactivated base is refused here as well, because it can only be listed as the
            // preselected current choice.
            if (gazetteSelectionnee.ID == idGazetteDesactive)
            {
                dialog.Open("Cette gazette a été désactivée, vous ne pouvez plus la personnaliser...", () => { });
                return;
            }
        }

        // A trial account may only choose the first two options (value 0 or 1).
        if(InfoEU.espaceUtilisateur.compteEssaiActif && choixGazettePelradex.value > 1)
        {
            dialog.Open("Vous avez actuellement un compte d'essai. Vous ne pouvez personnaliser que la dernière gazette.", () => { });
            return;
        }

        // Proceeds when the chosen gazette has no record for this establishment yet, or when it is
        // already the base of the gazette in edition.
        if (!listIdGazettePelradexDejaPerso.Contains(gazetteSelectionnee.ID) || GazetteEtablissement.gazetteEnEdition.IDgazettePelradex == gazetteSelectionnee.ID)
        {
            StartCoroutine(sauvegardeEtPasserEtapeSuivante());
        }
        else
        {
            dialog.Open("Vous avez déjà personnalisé cette gazette. Vous devez en séléctionner une autre.", () => { } );
        }
    }

    public void clicAnnuler()
    {
        SceneControllerLauncher.loadPrevScene();
    }

    IEnumerator sauvegardeEtPasserEtapeSuivante()
    {
        // Tracks whether anything differs from the stored gazette; when nothing does, the database
        // write is skipped and the overview loads directly.
        bool enregistrerChangement = false;

        // A changed name or toggle updates the stored name, and the white background flag is
        // stored as true in both cases.
        if (choixNomResidence.text != GazetteEtablissement.gazetteEnEdition.nomEtablissement || choixFondBlancImage.isOn != GazetteEtablissement.gazetteEnEdition.isFondBlancImage)
        {
            GazetteEtablissement.gazetteEnEdition.isFondBlancImage = true;
            GazetteEtablissement.gazetteEnEdition.nomEtablissement = choixNomResidence.text;
            enregistrerChangement = true;
        }

        //On doit remplacer l'image sur le server
        if (System.IO.File.Exists(rechercheImage.obtenirUrlImage()))
        {
            // A path that exists as a local file means a new logo was picked; it is uploaded and
            // its server name replaces the logo.
            yield return StartCoroutine(modifierLogoEtablissementServeur());
            enregistrerChangement = true;
        }
        else if(rechercheImage.obtenirUrlImage() == "" && GazetteEtablissement.gazetteEnEdition.logoEtablissement != "")
        {
            // An empty picker while a logo is stored means the logo was removed.
            GazetteEtablissement.gazetteEnEdition.logoEtablissement = "";
            enregistrerChangement = true;
        }

        Gazette gazetteSelectionnee = listGazetteDropDown[choixGazettePelradex.value];

        // When switching the base of a gazette that is already saved and linked, it is cloned with
        // ID -1 and no deleted pages, so the save creates a new record instead of rewriting the
        // old one. Example: record 12 based on gazette 5 and switched to gazette 7 yields an
        // unsaved copy based on 7, and that copy replaces record 12 as the gazette in edition.
        if (gazetteSelectionnee.ID != GazetteEtablissement.gazetteEnEdition.IDgazettePelradex)
        {
            if (GazetteEtablissement.gazetteEnEdition.ID != -1 && GazetteEtablissement.gazetteEnEdition.IDgazettePelradex != -1)
            {
                GazetteEtablissement nouvelleGEE = fonctionGeneral.Clone(GazetteEtablissement.gazetteEnEdition);
                nouvelleGEE.listIndexPagesSupprimees.Clear();
                nouvelleGEE.ID = -1;
                GazetteEtablissement.gazetteEnEdition = nouvelleGEE;
            }
            GazetteEtablissement.gazetteEnEdition.IDgazettePelradex = gazetteSelectionnee.ID;
            // The chosen gazette is also set as GazetteEditable's Pelradex gazette in edition.
            GazetteEditable.gazettePelradexEnEdition = gazetteSelectionnee;
            enregistrerChangement = true;
        }

        //On sauvegarde la gazette en local et en serveur
        if (enregistrerChangement)
        {
            EGE_AjoutModifGazetteEtablBDD scriptAjoutModifGazetteEtablBDD;
            scriptAjoutModifGazetteEtablBDD = gameObject.AddComponent<EGE_AjoutModifGazetteEtablBDD>();

            // For an unsaved gazette this write also swaps in the record returned by the server.
            yield return StartCoroutine(scriptAjoutModifGazetteEtablBDD.ajoutModifierGazetteEtablissementEnEdition());

            if (scriptAjoutModifGazetteEtablBDD.erreurEnregistrement)
            {
                // "Réessayer" reruns this whole coroutine; "Annuler" closes the dialog and leaves
                // the user on this screen.
                dialog.Open("Problème dans l'enregistrement de la gazette...", () => { StartCoroutine(sauvegardeEtPasserEtapeSuivante()); },
                "Réessayer", () => { }, "Annuler");
                yield break;
            }
        }

        // Reached when nothing changed or when the write succeeded.
        SceneControllerLauncher.loadByName("EGE_VueEnsemble");
    }

    IEnumerator modifierLogoEtablissementServeur()
    {
        // A new upload component is added on each call and given a frame before it is used.
        UploadImageToServer uploadImageToServerEtablissement = gameObject.AddComponent<UploadImageToServer>();

        yield return null;

        yield return StartCoroutine(uploadImageToServerEtablissement.UploadImageToServerFromLocal("",
            rechercheImage.obtenirUrlImage(), GazetteEtablissement.recupRepertoireEnregistrementEtablissement(), false, 200000));

        // The logo now holds the name the server gave to the uploaded file.
        GazetteEtablissement.gazetteEnEdition.logoEtablissement = uploadImageToServerEtablissement.obtenirNomImageServeur();
    }
}
