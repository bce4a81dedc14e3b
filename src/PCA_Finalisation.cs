/*
 * Drives the last screen of animation creation. Awake copies the shared animation under
 * construction (InfoPCA.animationEnCoursDeCreation) into the form and shows or hides widgets for
 * three audiences: moderation, group administration and ordinary users. A coroutine fills the
 * graphic-version dropdown and, for the first two audiences, loads type and pathology tables into
 * generated toggles. enregistrementDesDonnees copies the form back into the shared animation and
 * derives its moderation state from the audience and the checkboxes. A save runs
 * clicEnregistrerAnimation, then a confirmation dialog, then enregistrementDeLanimation, then the
 * checks in verifEtEnregistrementChamp, then the upload through enregistrementAnimation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PCA_Finalisation : MonoBehaviour
{
    public Dropdown choixVersionGraphique;
    public InputField entreeNomJeu;
    public InputField entreeDescription;
    public RechercherImagePC rechercherImageAnimation;

    public GameObject boutonAppercuVgraphique;

    public Text afficheurUtilisateur;
    public Text afficheurDate;
    public Toggle checkBoxPublic;

    public ChoixDate choixDate;

    /// <summary>
    /// Dropdown index i of entreTempsHestimes stands for tempsPossible[i]. Awake maps a stored
    /// dureeMax back to its index, and enregistrementDesDonnees maps the index forward again.
    /// </summary>
    int[] tempsPossible = { 15, 30, 45, 60, 90, 120 };
    public Dropdown entreTempsHestimes;
    /// <summary>
    /// Labels for choixModeSelectionQuestion. The position of the chosen label, not its text, is
    /// what gets stored as modeSelectionQuestion.
    /// </summary>
    string[] modeSelectionQuestionPossible = { "SELECTION ALEATOIRE", "DANS L'ORDRE" };
    public Dropdown entreDifficulteHestime;

    public GameObject boutonAjouterMusiqueAttente;
    public Text texteBoutonAjouterMusiqueAttente;

    public Toggle choixAdminGroupPublicationTest;
    public InputField entreIdGroupement;

    public Dropdown choixModeSelectionQuestion;

    public GameObject ensembleTypeJeu;
    /// <summary>
    /// Toggles cloned in the same order as TypeAnimation.listPreCharge, so toggle i stands for type
    /// i when recupTypeAnimationEtPatho reads them.
    /// </summary>
    List<Toggle> choixTypeAnimation=new List<Toggle>();
    public GameObject supportToogleTypeAnim;
    public GameObject templateToogleTypeAnim;

    public GameObject ensemblePathologie;
    /// <summary>
    /// Same index pairing as choixTypeAnimation, but with Pathologie.listPreCharge.
    /// </summary>
    List<Toggle> choixPathologie = new List<Toggle>();
    public GameObject supportTooglePathologie;
    public GameObject templateTooglePathologie;

    public PCA_ChoixThemeAnimation choixThemeAnimation;

    /// <summary>
    /// Objects shown in moderation and hidden in every other case, switched as a group in Awake.
    /// </summary>
    public List<GameObject> listExclusifModeration;

    public DialogueModaleLauncher Dialog;
    public PopupChargement popupChargment;

    public PopUpExplication popUpExplication;

    public GameObject tutoFinalisation;

    public Toggle choixPourEhpad;
    public Toggle choixPourResidenceService;

    public PCA_EnregistrementAnimation enregistrementAnimation;

    /// <summary>
    /// Each table read gets its own LectureBDD component, added in Awake, so the type and pathology
    /// results are read back separately in loadVgraphiqueEtAfficheDefilement.
    /// </summary>
    private LectureBDD lectureBDDTypeAnimation;
    private LectureBDD lectureBDDPathologie;

    //mode mod

    public Text idAnimation;

    public Dropdown dDEtatModeration;

    public Text resumeEtat;

    /// <summary>
    /// Awake copies one of these two arrays into etatPossible. The array's order becomes the order
    /// of the dDEtatModeration options.
    /// </summary>
    int[] etatPossibleModerateur = new int[] {6,4,5 };
    int[] etatPossibleEquipePelradex = new int[] {0,4,5,7,10,11,8,6,2,3,9,1,12,13,14 };
    /// <summary>
    /// Assigned only in moderation. dDEtatModeration.value indexes it, and both readers do so only
    /// under InfoGeneral.enModeration.
    /// </summary>
    int[] etatPossible;

    /// <summary>
    /// Stays true from Awake until the end of Start. While it is true, enregistrementDesDonnees
    /// writes nothing back to the animation.
    /// </summary>
    bool initEnCours = true;

     /// <summary>
     /// Fills every widget from the shared animation before the first frame, then adapts visibility
     /// to the audience. The coroutine for the graphic versions and optional toggles is started
     /// last.
     /// </summary>
     void Awake()
    {
        initEnCours = true;
        lectureBDDTypeAnimation=gameObject.AddComponent<LectureBDD>();
        lectureBDDPathologie = gameObject.AddComponent<LectureBDD>();

        //temps
        int pointerTemps = System.Array.IndexOf(tempsPossible, InfoPCA.animationEnCoursDeCreation.dureeMax);
        // IndexOf returns -1 when dureeMax is not in tempsPossible. For example, 60 gives index 3,
        // and an unlisted 50 also falls back to index 3, which shows 60.
        if(pointerTemps != -1)
        {
            entreTempsHestimes.value = pointerTemps;
        }
        else
        {
            entreTempsHestimes.value = 3;
        }

        //difficulte
        if (InfoPCA.animationEnCoursDeCreation.difficulte>=0 && InfoPCA.animationEnCoursDeCreation.difficulte < 3)
        {
            // Only difficulties 0 to 2 are used as dropdown indices; any other value, such as -1
            // or 3, shows index 0.
            entreDifficulteHestime.value = InfoPCA.animationEnCoursDeCreation.difficulte;
        }
        else
        {
            entreDifficulteHestime.value =0;
        }


        //checkBox public
        checkBoxPublic.isOn = InfoPCA.animationEnCoursDeCreation.isPublic();


        // choixDate starts on the stored creation date. In moderation and group-admin mode,
        // enregistrementDesDonnees reads it back as the new dateCreation.
        choixDate.init(InfoPCA.animationEnCoursDeCreation.dateCreation);
        afficheurDate.text = InfoPCA.animationEnCoursDeCreation.dateCreation.recupDateTexte();

        // The test-publication toggle starts on when isAccessible(1000) is false and off when it
        // is true. It only affects the state when a group admin also ticks the public checkbox.
        if (AG_AccueilAdminGroupement.adminGroupementEnCours)
        {
            if (InfoPCA.animationEnCoursDeCreation.isAccessible(1000))
            {
                choixAdminGroupPublicationTest.isOn = false;
            }
            else
            {
                //devient admin groupement et ne veut pas rendre public pour test et saura donc que ne sera pas public
                choixAdminGroupPublicationTest.isOn = true;
            }
        }

        choixPourEhpad .isOn= InfoPCA.animationEnCoursDeCreation.pourEhpad;
        choixPourResidenceService .isOn= InfoPCA.animationEnCoursDeCreation.pourResidenceService;

        entreIdGroupement.text = InfoPCA.animationEnCoursDeCreation.idGroupement.ToString();

        entreeNomJeu.text = InfoPCA.animationEnCoursDeCreation.nom;
        entreeDescription.text = InfoPCA.animationEnCoursDeCreation.description;

        // With an empty pseudo, the author shows as the first name, a space, the first letter of
        // the last name and a dot.
        if(Utilisateur.utilisateurActuel != null)
        {
            if (Utilisateur.utilisateurActuel.contact.pseudo == "")
                afficheurUtilisateur.text = Utilisateur.utilisateurActuel.contact.prenom + " "+ Utilisateur.utilisateurActuel.contact.nom[0] + ".";
            else
            {
                afficheurUtilisateur.text = Utilisateur.utilisateurActuel.contact.pseudo;
            }
        }

        // Moderation layout: exposes the moderator-only objects, the waiting-music button, the
        // group id, the date, the difficulty and the state dropdown.
        if (InfoGeneral.enModeration)
        {

            //affichage moderation
            FonctionDebug.Log("Affichage moderation");
            idAnimation.text = InfoPCA.animationEnCoursDeCreation.ID.ToString();

            //musique attente animation
            boutonAjouterMusiqueAttente.SetActive(true);
            // An idSon of -1 means no waiting music, the same value the Retirer choice in
            // clicAjouterUnMusiqueDattente writes.
            if(InfoPCA.animationEnCoursDeCreation.idSon!=-1)
            {
                // The sound is looked up among preloaded sounds; a null result puts a failure
                // message on the button instead of a name.
                DonneeSon monSon = DonneeSon.recupDonneeSonPrecharge(InfoPCA.animationEnCoursDeCreation.idSon);
                if(monSon != null)
                {
                    texteBoutonAjouterMusiqueAttente.text = "Musique d'attente : " + monSon.nom+" ("+monSon.artiste+")";
                }
                else
                {
                    texteBoutonAjouterMusiqueAttente.text = "Impossible de recuperer musique...";
                }
                
            }
            else
            {
                texteBoutonAjouterMusiqueAttente.text = "Ajouter une musique d'attente";
            }

            //objet exclusif moderateur
            for(int i=0;i< listExclusifModeration.Count; i++)
            {
                listExclusifModeration[i].SetActive(true);
            }

            // Cleared here; enregistrementDesDonnees writes the current moderator's ID before any
            // upload.
            InfoPCA.animationEnCoursDeCreation.idModerateur = 0;

            choixPourEhpad.gameObject.SetActive(true);
            choixPourResidenceService.gameObject.SetActive(true);

            choixDate.gameObject.SetActive(true);

            entreIdGroupement.gameObject.SetActive(true);

            ensembleTypeJeu.SetActive(false);
            ensemblePathologie.SetActive(false);

            entreDifficulteHestime.gameObject.SetActive(true);

            choixAdminGroupPublicationTest.gameObject.SetActive(false);

            if (AccesAppli.estAdminPelradex())
            {
                etatPossible = etatPossibleEquipePelradex;
            }
            else
            {
                etatPossible = etatPossibleModerateur;
            }
            dDEtatModeration.gameObject.SetActive(true);

            dDEtatModeration.ClearOptions();
            // If the current state is not in etatPossible, the dropdown stays on index 0. Example
            // with 6,4,5: state 5 selects index 2, while state 8 selects index 0, so 6 is shown
            // and is what a save would write.
            int pointeurEtatActuel=0;
            List<Dropdown.OptionData> list = new List<Dropdown.OptionData>();
            for(int i = 0; i < etatPossible.Length; i++)
            {
                list.Add(new Dropdown.OptionData( AnimationAutomate.recupEtatTexteAvecEtat(etatPossible[i])));
                if(etatPossible[i] == InfoPCA.animationEnCoursDeCreation.recupEtat())
                {
                    pointeurEtatActuel = i;
                }
            }
            dDEtatModeration.AddOptions(list);

            dDEtatModeration.value = pointeurEtatActuel;

            resumeEtat.text = InfoPCA.animationEnCoursDeCreation.recupDetailEtatText();
        }
        else
        {
            //affichage non moderater
            idAnimation.text = "";

            // Non-moderation layout: the waiting-music button, moderator-only objects, group id
            // and state dropdown are hidden.
            boutonAjouterMusiqueAttente.SetActive(false);

            //objet exclusif moderateur
            for (int i = 0; i < listExclusifModeration.Count; i++)
            {
                listExclusifModeration[i].SetActive(false);
            }

            FonctionDebug.Log("Affichage non moderateur");

            choixPourEhpad.gameObject.SetActive(false);
            choixPourResidenceService.gameObject.SetActive(false);

            entreIdGroupement.gameObject.SetActive(false);

            //condition exclusivité
            if (Groupement.groupementActuel!=null && Groupement.groupementActuel.exclusiviteContenus)
            {
                // With an exclusive current group, only a group admin sees the public checkbox.
                // For others it is hidden but keeps the value loaded from isPublic, which
                // enregistrementDesDonnees still reads.
                if (!AG_AccueilAdminGroupement.adminGroupementEnCours)
                {
                    checkBoxPublic.gameObject.SetActive(false);
                    
                }
            }
            

            dDEtatModeration.gameObject.SetActive(false);

            

            // A group admin gets the difficulty, the date and the test-publication toggle. The
            // type and pathology groups stay hidden in every branch.
            if (AG_AccueilAdminGroupement.adminGroupementEnCours)
            {
                entreDifficulteHestime.gameObject.SetActive(true);

                choixDate.gameObject.SetActive(true);

                ensembleTypeJeu.SetActive(false);
                ensemblePathologie.SetActive(false);

                choixAdminGroupPublicationTest.gameObject.SetActive(true);
            }
            else
            {
                choixDate.gameObject.SetActive(false);

                ensembleTypeJeu.SetActive(false);
                ensemblePathologie.SetActive(false);

                entreDifficulteHestime.gameObject.SetActive(false);

                choixAdminGroupPublicationTest.gameObject.SetActive(false);
            }
        }

        choixModeSelectionQuestion.gameObject.SetActive(true);

        //selection mode selection question
        choixModeSelectionQuestion.ClearOptions();
        // The stored modeSelectionQuestion is used directly as an index; any value outside 0 and 1
        // leaves index 0 selected.
        int pointerModeSelectionQuestionActuelle=0;
        List<Dropdown.OptionData> list2 = new List<Dropdown.OptionData>();
        for (int i = 0; i < modeSelectionQuestionPossible.Length; i++)
        {
            list2.Add(new Dropdown.OptionData(modeSelectionQuestionPossible[i]));
            if (i == InfoPCA.animationEnCoursDeCreation.modeSelectionQuestion)
            {
                pointerModeSelectionQuestionActuelle = i;
            }
        }
        choixModeSelectionQuestion.AddOptions(list2);
        choixModeSelectionQuestion.value = pointerModeSelectionQuestionActuelle;

         // Started after the synchronous setup because it waits a frame and may then wait on two
         // table reads.
         StartCoroutine(loadVgraphiqueEtAfficheDefilement());
    }

    /// <summary>
    /// Runs after Awake. Once the image picker and the explanation popup are set up, initEnCours is
    /// cleared so that form values can be saved.
    /// </summary>
    void Start()
    {
        // The picker gets the upload folder and the animation's current icon link as its starting
        // image.
        rechercherImageAnimation.initialisation("upload/Image/AnimationAuto/", InfoPCA.animationEnCoursDeCreation.lienIcone);

        popUpExplication.lancerExplication();

        // The log indexes listSequences with pointerSequenceEnEdition, so that pointer must be a
        // valid sequence index when this scene opens.
        FonctionDebug.Log("Nb question dans sequence "+InfoPCA.pointerSequenceEnEdition+": "+InfoPCA.animationEnCoursDeCreation.listSequences[InfoPCA.pointerSequenceEnEdition].listQuestions.Count);

        initEnCours = false;
    }

    void Update()
    {
        
    }

    public void clicSurLeBoutonQuitter()
    {
        // Changes scene without copying the form into the animation, so edits made on this screen
        // are not kept.
        SceneControllerLauncher.loadByName("PCA_EspaceProjet");
    }

    public void clicAjouterUnMusiqueDattente()
    {
        //popup
        if (InfoPCA.animationEnCoursDeCreation.idSon != -1)
        {
            // With music already set, the user can remove it, change it or cancel. Removal also
            // resets the excerpt pointer to 0 and the button label, without saving the other
            // fields.
            Dialog.Open("Voulez vous retirer le son existant ? ou modifier le son ?",
                () => {
                    InfoPCA.animationEnCoursDeCreation.idSon = -1;
                    InfoPCA.animationEnCoursDeCreation.pointerExtraitSon = 0;
                    texteBoutonAjouterMusiqueAttente.text = "Ajouter une musique d'attente";
                },"Retirer",
                () => {
                    goAjouterUneMusiquedAttente();
                }, "Modifier",
                () => { }, "Annuler", false
                );
        }
        else
        {
            goAjouterUneMusiquedAttente();
        }
        
    }

    /// <summary>
    /// Prepares the sound library scene through static fields: the flag marks a waiting-music
    /// selection, and the current sound and excerpt preselect the view there.
    /// </summary>
    void goAjouterUneMusiquedAttente()
    {
        BibliothequeSon.musiqueAttenteAnimation = true;
        //preenregistrement pour preparation de l'ecran d'apres
        VisualisationSon.idSonChoisi = InfoPCA.animationEnCoursDeCreation.idSon;
        VisualisationSon.idExtraitChoisi = InfoPCA.animationEnCoursDeCreation.pointerExtraitSon;
        FonctionDebug.Log("Chargement du son : "+VisualisationSon.idSonChoisi+" / Extrait : "+ VisualisationSon.idExtraitChoisi);

        // The form is copied into the shared animation before the scene change, so edits made here
        // are still present on return.
        enregistrementDesDonnees();

        SceneControllerLauncher.loadByName("OM_BibliothequeSons");
    }

    public void clicRetourDansEdition()
    {
        // Returns to editing without copying the form back.
        SceneControllerLauncher.loadByName("PCA_CreationAnimation");
    }

    //enregistrement

    public void clicEnregistrerAnimation()
    {
        

        //popup
        if (InfoGeneral.enModeration)
        {
            // In moderation the choice is between saving this animation and saving a copy of it.
            Dialog.Open("Voulez vous moderer ou dupliquer l'animation ? (cette animation sera mise en 10001)",
                () => StartCoroutine(enregistrementDeLanimation(false)),"Moderer",
                () =>
                {
                    // Duplication drops the ID, the global rating and the five stored notes and
                    // sets state 4 before saving, so the copy does not inherit them.
                    InfoPCA.animationEnCoursDeCreation.ID = -1;

                    //remis à zero
                    InfoPCA.animationEnCoursDeCreation.noteGlobale = -1;
                    InfoPCA.animationEnCoursDeCreation.ensembleNote = new int[5];

                    InfoPCA.animationEnCoursDeCreation.setEtatModeration(4);
                    StartCoroutine(enregistrementDeLanimation(false));
                },"Dupliquer",
                () => { },"Annuler",false
                );
        }
        else
        {
            // Outside moderation only Valider proceeds; the other button just closes the dialog.
            Dialog.Open("Une fois votre animation validée, vous ne pourrez plus la modifier.",
                    () => StartCoroutine(enregistrementDeLanimation(false)),"Valider",
                    () => { },"Retour au projet"
                    );
        }
        
    }

    IEnumerator enregistrementDeLanimation(bool inForcerEnregistrement)
    {
        // The popup opens, then the coroutine yields one frame so it can appear before the
        // synchronous checks. Every check that stops the save closes it again.
        popupChargment.Open("Création de l'animation en cours...");
        yield return null;
        // inForcerEnregistrement is true only when coming from an Ignorer & Enregistrer button. It
        // skips the state warnings but not the empty-name check.
        if (verifEtEnregistrementChamp(inForcerEnregistrement))
        {
            //si pas moderateur et membre pelradex 1er moderation de homologation
            if (!InfoGeneral.enModeration && AccesAppli.membreEquipePelradex())
            {
                // The dialog callbacks start the upload as separate coroutines, so this coroutine
                // ends without waiting for them. Choosing Non uploads with the state
                // enregistrementDesDonnees has already set.
                Dialog.Open("Voulez-vous mettre cette animation en 1er modération ?",
                    ()=> {
                        //1er moderation
                        InfoPCA.animationEnCoursDeCreation.setEtatModeration(4);
                        StartCoroutine(enregistrementAnimation.chargerAnimationDansBDD(Dialog, popupChargment));
                        
                    }, "Oui",()=> {
                        //2emme moderation
                        StartCoroutine(enregistrementAnimation.chargerAnimationDansBDD(Dialog, popupChargment));
                        
                    }, "Non",
                    ()=> { popupChargment.ClosePanel(); },"Annuler",false
                );
            }
            else
            {
                // Here the upload is awaited inside this coroutine.
                yield return StartCoroutine(enregistrementAnimation.chargerAnimationDansBDD(Dialog, popupChargment));
            }
        }
    }

    IEnumerator loadVgraphiqueEtAfficheDefilement()
    {
        // Option 0 is always the default entry, so a graphic version sits one place later than its
        // index in VersionGraphique.listPreCharge. Example: a match at index 2 selects option 3,
        // and enregistrementDesDonnees maps option 3 back to listPreCharge[2].ID.
        choixVersionGraphique.ClearOptions();
        //par defaut
        Dropdown.OptionData lineDefaut = new Dropdown.OptionData();
        lineDefaut.text = "Par défaut";
        // Options are appended straight to the options list rather than through AddOptions.
        choixVersionGraphique.options.Add(lineDefaut);

        int pointerVersionGraphiqueActuelle = 0;
        for (int i = 0; i < VersionGraphique.listPreCharge.Count; i++)
        {
            Dropdown.OptionData line = new Dropdown.OptionData();
            line.text = VersionGraphique.listPreCharge[i].nom;
            choixVersionGraphique.options.Add(line);
            //pour ouvrir le deroulant sur le type selectionner
            if (InfoPCA.animationEnCoursDeCreation.idNouvelleVersionGraphique == VersionGraphique.listPreCharge[i].ID)
            {
                //+1 car decallage du aux option par defaut
                pointerVersionGraphiqueActuelle = i + 1;
            }
        }

        yield return null;

        // The selection is assigned one frame after the options were filled.
        choixVersionGraphique.value = pointerVersionGraphiqueActuelle;

        //enlevé des precharge, uniquement en modération et admin groupement car durée
        if (InfoGeneral.enModeration || AG_AccueilAdminGroupement.adminGroupementEnCours)
        {
            // Type and pathology tables are read only in moderation or group-admin mode. Each
            // result replaces the static listPreCharge that recupTypeAnimationEtPatho later
            // indexes.
            yield return StartCoroutine(lectureBDDTypeAnimation.lancerLecture("type_animation", true, ""));

            List<TypeAnimation> list=FonctionGeneral.recupListObjetApartirJson<TypeAnimation>(lectureBDDTypeAnimation.recupTableauJson());

            TypeAnimation.listPreCharge = list;

            yield return StartCoroutine(lectureBDDPathologie.lancerLecture("pathologie", true, ""));

            List<Pathologie> list2 = FonctionGeneral.recupListObjetApartirJson<Pathologie>(lectureBDDPathologie.recupTableauJson());

            Pathologie.listPreCharge= list2;

            // One toggle is cloned from the template per type and starts on when that type's
            // liensAnimation contains this animation's ID. Its Label child takes the type name.
            choixTypeAnimation.Clear();
            for (int i = 0; i < TypeAnimation.listPreCharge.Count; i++)
            {
                Toggle leToogle = Instantiate(templateToogleTypeAnim, supportToogleTypeAnim.transform).GetComponent<Toggle>();
                leToogle.gameObject.SetActive(true);

                if (TypeAnimation.listPreCharge[i].liensAnimation.Contains(InfoPCA.animationEnCoursDeCreation.ID))
                {
                    leToogle.isOn = true;
                }
                else
                {
                    leToogle.isOn = false;
                }

                leToogle.gameObject.transform.Find("Label").GetComponent<Text>().text = TypeAnimation.listPreCharge[i].nom;

                choixTypeAnimation.Add(leToogle);
            }

            // Same construction for pathologies, using their own template and container.
            choixPathologie.Clear();
            for (int i = 0; i < Pathologie.listPreCharge.Count; i++)
            {
                Toggle leToogle = Instantiate(templateTooglePathologie, supportTooglePathologie.transform).GetComponent<Toggle>();
                leToogle.gameObject.SetActive(true);

                if (Pathologie.listPreCharge[i].liensAnimation.Contains(InfoPCA.animationEnCoursDeCreation.ID))
                {
                    leToogle.isOn = true;
                }
                else
                {
                    leToogle.isOn = false;
                }

                leToogle.gameObject.transform.Find("Label").GetComponent<Text>().text = Pathologie.listPreCharge[i].nom;

                choixPathologie.Add(leToogle);
            }
        }
        
    }

    /// <summary>
    /// Returns true only after copying the form into the animation. A false result has already
    /// closed the loading popup and opened a dialog.
    /// </summary>
    bool verifEtEnregistrementChamp(bool inForcerEnregistrement)
    {
        // An empty name blocks saving even when inForcerEnregistrement is true.
        if(entreeNomJeu.text == "")
        {
            Dialog.Open("Veuillez entrer un nom pour votre animation",
                () => { }
                );
            popupChargment.ClosePanel();
            return false;
        }

        if (!inForcerEnregistrement)
        {
            // In moderation the state checked is the one picked in the dropdown. For a group admin
            // it is the animation's state before enregistrementDesDonnees recomputes it.
            int etatVerif = InfoPCA.animationEnCoursDeCreation.recupEtat();
            if (InfoGeneral.enModeration)
            {
                etatVerif = etatPossible[dDEtatModeration.value];
            }

            if (InfoGeneral.enModeration || AG_AccueilAdminGroupement.adminGroupementEnCours)
            {
                // The three warnings apply only to target states 8 and 7 and stop at the first one
                // that matches. Each offers to retry with inForcerEnregistrement set to true.
                if (etatVerif == 8 || etatVerif == 7)
                {

                    if (InfoPCA.presenceDeContenusNonModere)
                    {
                        popupChargment.ClosePanel();
                        Dialog.Open("Il est déconseiller de rendre cette animation public car des contenus sont privés",
                        () => { },"Ok",
                        () => { StartCoroutine(enregistrementDeLanimation(true)); }, "Ignorer & Enregistrer");
                        return false;
                    }

                    // Warns only when both the theme picker and the stored listThemes are empty.
                    if (choixThemeAnimation.recupListIdThemeAnimation().Count == 0 && InfoPCA.animationEnCoursDeCreation.listThemes.Count == 0)
                    {
                        popupChargment.ClosePanel();
                        Dialog.Open("Il est déconseiller de rendre cette animation public car elle n'a pas de thèmes",
                            () => { },"Ok",
                            () => { StartCoroutine(enregistrementDeLanimation(true)); }, "Ignorer & Enregistrer");
                        return false;
                    }

                    // Warns whenever the animation has more than one sequence.
                    if(InfoPCA.animationEnCoursDeCreation.listSequences.Count > 1)
                    {
                        popupChargment.ClosePanel();
                        Dialog.Open("Attention ! Il y a plusieurs séquences dans votre animation ! Vérifiez que vous avez bien modéré tous les contenus dans chaques séquences.",
                            () => { }, "Ok",
                            () => { StartCoroutine(enregistrementDeLanimation(true)); }, "Ignorer & Enregistrer");
                        return false;
                    }
                }
            }
        }

        enregistrementDesDonnees();

        return true;
    }

    /// <summary>
    /// Copies the form into the shared animation; it is called from goAjouterUneMusiquedAttente and
    /// verifEtEnregistrementChamp and does nothing until Start has finished.
    /// </summary>
    public void enregistrementDesDonnees()
    {
        if(initEnCours == false)
        {
            //version graphique a utilisé
            if (choixVersionGraphique.value == 0)
            {
                // Option 0 maps to -1, the default version; option n maps to listPreCharge[n - 1].
                InfoPCA.animationEnCoursDeCreation.idNouvelleVersionGraphique = -1;
            }
            else
            {
                InfoPCA.animationEnCoursDeCreation.idNouvelleVersionGraphique = VersionGraphique.listPreCharge[choixVersionGraphique.value - 1].ID;
            }

            //mode question
            InfoPCA.animationEnCoursDeCreation.modeSelectionQuestion = choixModeSelectionQuestion.value;

            if (InfoGeneral.enModeration)
            {

                // Moderation writes the current moderator's ID, the state picked from
                // etatPossible, the group id, the audience flags, the date, the type and pathology
                // selections and the themes.
                InfoPCA.animationEnCoursDeCreation.idModerateur = InfoOM.moderateurActuel.ID;

                //dDEtatModeration
                InfoPCA.animationEnCoursDeCreation.setEtatModeration(etatPossible[dDEtatModeration.value]);
                

                //public deja dans InfoPCA

                InfoPCA.animationEnCoursDeCreation.idGroupement = int.Parse(entreIdGroupement.text);

                InfoPCA.animationEnCoursDeCreation.pourEhpad = choixPourEhpad.isOn;
                InfoPCA.animationEnCoursDeCreation.pourResidenceService = choixPourResidenceService.isOn;

                InfoPCA.animationEnCoursDeCreation.dateCreation = choixDate.recupDate();

                //type animation pathologie
                recupTypeAnimationEtPatho();

                // Themes are replaced only by a non-empty selection, so an empty picker keeps the
                // existing listThemes. The group-admin branch follows the same rule.
                if (choixThemeAnimation != null && choixThemeAnimation.recupListIdThemeAnimation().Count > 0)
                {
                    InfoPCA.animationEnCoursDeCreation.listThemes = choixThemeAnimation.recupListIdThemeAnimation();
                }
                else
                {
                    FonctionDebug.Log("pas de theme pour animation");
                }
            }
            else if (AG_AccueilAdminGroupement.adminGroupementEnCours)
            {
                // Group-admin saves use the admin id as moderator and reset niveauExperience and
                // version to 0. The state becomes 6 for public with the test toggle, 8 for public
                // alone, and 9 for private.
                InfoPCA.animationEnCoursDeCreation.idModerateur = AG_AccueilAdminGroupement.idAdmin;
                InfoPCA.animationEnCoursDeCreation.niveauExperience = 0;

                if (AG_AccueilAdminGroupement.adminGroupementEnCours)
                {
                    if (checkBoxPublic.isOn)
                    {
                        if (choixAdminGroupPublicationTest.isOn)
                        {
                            //pour test avant l'envoie à la verification
                            InfoPCA.animationEnCoursDeCreation.setEtatModeration(6);
                        }
                        else
                        {
                            InfoPCA.animationEnCoursDeCreation.setEtatModeration(8);
                        }
                    }
                    else
                    {
                        //prive
                        InfoPCA.animationEnCoursDeCreation.setEtatModeration(9);
                    }
                }

                if (choixThemeAnimation != null && choixThemeAnimation.recupListIdThemeAnimation().Count > 0)
                {
                    InfoPCA.animationEnCoursDeCreation.listThemes = choixThemeAnimation.recupListIdThemeAnimation();
                }
                else
                {
                    FonctionDebug.Log("pas de theme pour animation");
                }

                //version du jeu
                InfoPCA.animationEnCoursDeCreation.version = 0;


                InfoPCA.animationEnCoursDeCreation.dateCreation = choixDate.recupDate();

                //type animation pathologie
                recupTypeAnimationEtPatho();
            }
            else
            {
                // Ordinary users get no moderator (-1), and the public checkbox alone picks state
                // 3 or state 2.
                InfoPCA.animationEnCoursDeCreation.idModerateur = -1;

                if (checkBoxPublic.isOn)
                {
                    //groupement test
                    InfoPCA.animationEnCoursDeCreation.setEtatModeration(3);

                    
                }
                else
                {
                    //prive
                    InfoPCA.animationEnCoursDeCreation.setEtatModeration(2);
                }
            }

            // The icon link comes from whatever the image picker currently holds.
            InfoPCA.animationEnCoursDeCreation.lienIcone = rechercherImageAnimation.obtenirUrlImage();

            // An index beyond tempsPossible leaves dureeMax unchanged.
            if (entreTempsHestimes.value < tempsPossible.Length)
            {
                InfoPCA.animationEnCoursDeCreation.dureeMax = tempsPossible[entreTempsHestimes.value];
            }

            // Difficulty is written in every mode. When its dropdown is hidden, it still holds the
            // value Awake loaded, so the stored difficulty is kept.
            InfoPCA.animationEnCoursDeCreation.difficulte = entreDifficulteHestime.value;

            InfoPCA.animationEnCoursDeCreation.nom = entreeNomJeu.text;
            InfoPCA.animationEnCoursDeCreation.description = entreeDescription.text;
        }
        
    }

    /// <summary>
    /// Rebuilds the static InfoOM selection lists from the toggles. It relies on toggle i matching
    /// listPreCharge[i]; if the toggles were never built, both lists end up empty.
    /// </summary>
    void recupTypeAnimationEtPatho()
    {
        InfoOM.listTypeAnimationSelectionne.Clear();
        for (int i = 0; i < choixTypeAnimation.Count; i++)
        {
            if (choixTypeAnimation[i].isOn)
            {
                FonctionDebug.Log(TypeAnimation.listPreCharge[i].nom+" selectione");
                InfoOM.listTypeAnimationSelectionne.Add(TypeAnimation.listPreCharge[i].ID);
            }
        }
        InfoOM.listPathologieSelectionne.Clear();
        for (int i = 0; i < choixPathologie.Count; i++)
        {
            if (choixPathologie[i].isOn)
            {
                FonctionDebug.Log(Pathologie.listPreCharge[i].nom+" selectione");
                InfoOM.listPathologieSelectionne.Add(Pathologie.listPreCharge[i].ID);
            }
        }
    }
}
