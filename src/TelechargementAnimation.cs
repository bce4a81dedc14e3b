using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/* ---Explications scripts---
 * Ce script gère le téléchargement des animations du catalogue
 * Il se trouve dans l'objet TelechargementCatalogue qui est le catalogue des animations téléchargées et il permet de lancer le téléchargement
        - si il est présent dans la scene avec l'id de l'animation de la scene Catalogue ou d'une playlist Jukebox
 */

public class TelechargementAnimation : MonoBehaviour {
    public AfficheurTelechargementAnimation     afficheurTelechargement;                                    //Tous les affichages liés au téléchargement des animations
    public TelechargementQuestion               telechargementQuestion;                                     //Script qui récupère les questions
    public PopupChargement                      popupChargement;                                            //Popup de chargement pour ABO lors de clic sur un defi
    public static AnimationAutomate             animationEnCoursDeTelechargement=null;                      //Animation en cours de téléchargement
    public static List<AnimationAutomate>       listAnimationEnAttenteTelechargement = new List<AnimationAutomate>();// Liste des animations que l'utilisateur a demandé de télécharger pendant le téléchargement d'une autre animation
    public static List<AnimationAutomate>       listAnimationTelechargementTermine = new List<AnimationAutomate>();// Liste des Animations téléchargées pendant la même sessions sur la page catalogue

    public const string                 nomFichierAnimation = "/Animation";
    public const string                 nomFichierFormulaire = "/Formulaire";
    public const string                 nomFichierModule = "/Module";
    public const string                 nomFichierVersionGraphique = "/VersionGraphique";
    public const string                 nomFichierFicheTechnique = "/FicheTechnique";
    public static List<int>             listIdFormulaireDejaCharge = new List<int>();               // Liste des TypeUsage déjà chargé pour ne pas le retélécharger
    public static List<int>             listIdVersionGraphique = new List<int>();                   // Liste des versions graphiques déjà chargé pour ne pas les retélécharger
    public static List<string>          listRegleDuJeuDejaCharge = new List<string>();              // Liste des règles du jeu / module déjà chargées pour ne pas les retélécharger
    public static List<string>          listDocumentPDFdejaCharge = new List<string>();             // Liste des noms de PDF déjà chargés pour ne pas les retélécharger
    private static AnimationAutomate    animationEnAttenteDeTelechargement = null;                  // Objet de l'animation qui est en attente de téléchargement en attendant que l'utilisateur supprime une animation téléchargée

    public string                       tempErrorMessage = "";

    private DownloadFileFromServer  downloadFileFromServer;
    private LectureListCommentaireNoteBDD lectureListCommentaireBDD;
    private LectureListUtilisateurBDD lectureUtilisateur;
    private LectureBDD lireTableBDD;
    private LectureListBDD lectureDonneeBibli;
    private ABO_RecuperationDonneesObligatoire  recupDonneeObligatoire;

    void Start () {
        // An ID of -1 is treated as no download. Otherwise a download that was already running
        // when this object loaded, for example after a scene change, is resumed.
        if (animationEnCoursDeTelechargement != null && animationEnCoursDeTelechargement.ID != -1){
            StartCoroutine(telechargementDeLanimation());
        }
    }
    void Update () {
        //Lancement du téléchargement de la prochaine animation dans la liste d'attente
        if (animationEnCoursDeTelechargement == null && listAnimationEnAttenteTelechargement.Count > 0){
            // Downloads run one at a time. The next queued item only starts once the current one
            // has been cleared to null, either at the end of saving or by a cancel.
            animationEnCoursDeTelechargement = listAnimationEnAttenteTelechargement[0];
            listAnimationEnAttenteTelechargement.RemoveAt(0);

            StartCoroutine(telechargementDeLanimation());
            FonctionDebug.Log("Update lance nouveau téléchargement animation !!!");
        }
    }

    /// <summary>
    /// Only the current download and the question data are cleared. The queue and the lists of
    /// shared files already fetched stay as they are.
    /// </summary>
    public static void resetDonneesDeChargement(){
        animationEnCoursDeTelechargement = null;
        TelechargementQuestion.resetDonneesDeChargement();
    }
    /// <summary>
    /// This clears everything, so shared forms, graphics, rules and documents will be downloaded
    /// again.
    /// </summary>
    public static void effacerToutesDemandesDeTelechargement(){
        animationEnCoursDeTelechargement = null;
        animationEnAttenteDeTelechargement = null;

        listAnimationEnAttenteTelechargement.Clear();
        listAnimationTelechargementTermine.Clear();
        listIdFormulaireDejaCharge.Clear();
        listIdVersionGraphique.Clear();
        listRegleDuJeuDejaCharge.Clear();
        listDocumentPDFdejaCharge.Clear();
    }

    public void clicAnnulerTelechargementEnCours(){
        // Stopping every coroutine also stops downloads started by this object and leaves any
        // partly written files in place. The waiting queue is kept, so Update starts the next
        // item.
        StopAllCoroutines();
        resetDonneesDeChargement();
    }
    public void clicReesayerTelechargement(){
        StartCoroutine(telechargementQuestionPuisLeReste());
    }

    IEnumerator telechargementDeLanimation(){
        //Attente que l'affichage du téléchargement sur le catalogue soit terminé
        while (true) {
            // Downloading waits until whichever calling screen is present has finished its
            // display. Only one of these four scripts is expected to be set at a time.
            if ((afficheurTelechargement.scriptCatalogueAnimation != null && afficheurTelechargement.scriptCatalogueAnimation.affichageTermine) ||
                (afficheurTelechargement.scriptCatalogueJukeBox != null && JB_NewCatalogue.affichageTermine)||
                (afficheurTelechargement.scriptRMAccueil != null && afficheurTelechargement.scriptRMAccueil.affichageTermine)||
                (afficheurTelechargement.scriptDefiEspaceAnimation != null && afficheurTelechargement.scriptDefiEspaceAnimation.affichageTermine))
            {break;}
            
            yield return null;
        }

        // récupération de l'utilisateur connecté
        if(recupDonneeObligatoire == null && popupChargement != null){
            recupDonneeObligatoire = gameObject.AddComponent<ABO_RecuperationDonneesObligatoire>();
            yield return StartCoroutine(recupDonneeObligatoire.chargement(popupChargement));
        }
        
        // The popup is closed even when no user lookup ran. This line assumes that a popup is
        // always assigned.
        popupChargement.ClosePanel();

        //Téléchargement des fichiers de l'animation
        TelechargementQuestion.resetDonneesDeChargement();
        if (downloadFileFromServer == null){
            downloadFileFromServer = gameObject.AddComponent<DownloadFileFromServer>();
        }
        //Affichage du texte sur le catalogue comme animation en cours de téléchargement
        yield return null; afficheurTelechargement.majAnimationEnTelechargement(); yield return null;
        
        //Récupération de l'animation déjà téléchargée dans le cas ou une question n'a pas été chargée la dernière fois et qu'on veut la retélécharger
        AnimationAutomate animationTemp = AnimationAutomate.recupAnimationDansListeAnimationVsId(animationEnCoursDeTelechargement.ID, EspaceAnimationHorsLigne.listAnimationDejaTelechargee);
        // An earlier copy of this animation exists on the device. Its question ids are loaded into
        // the already-loaded list so the question step skips them and the folder below is not
        // wiped.
        if (animationTemp != null){
            // Clearing first means that only the ids from the stored copy count as already loaded.
            TelechargementQuestion.listIdQuestionDejaCharge.Clear();
            for(int i = 0 ; i < animationTemp.listSequences.Count ; i++){
                for(int ii = 0 ; ii < animationTemp.listSequences[i].listQuestions.Count ; ii++){
                    TelechargementQuestion.listIdQuestionDejaCharge.Add(animationTemp.listSequences[i].listQuestions[ii]);
                }
            }
        }

        //Création/recréation du dossier animation seulement si il n'y a pas de question déjà chargée
        if (TelechargementQuestion.listIdQuestionDejaCharge.Count == 0 && !saveOnDisk.creerRecreerDossier(recupNomDossierEnregistrement(animationEnCoursDeTelechargement))){
            afficheurTelechargement.afficheMessageErreur("Impossible de creer un nouveau dossier animation...");
            yield break;
        }

        // Téléchargement de l'icone de l'animation
        yield return StartCoroutine(downloadFileFromServer.imageFromServerToDevice("upload/Image/AnimationAuto/", recupNomDossierEnregistrement(animationEnCoursDeTelechargement), animationEnCoursDeTelechargement.lienIcone));
        //Téléchargement du son si c'est un jukebox
        if (animationEnCoursDeTelechargement.idSon != -1){
            DonneeSon donneeSon = DonneeSon.recupDonneeSonPrecharge(animationEnCoursDeTelechargement.idSon);
            if (donneeSon == null){
                if (lectureDonneeBibli == null) lectureDonneeBibli = this.gameObject.AddComponent<LectureListBDD>();
                yield return StartCoroutine(lectureDonneeBibli.lancerLecture("bibliotheque_son", animationEnCoursDeTelechargement.idSon.ToString(),false,""));
                try{
                    // A read that finds nothing, or bad JSON, falls into the catch. The sound is
                    // then skipped without stopping the download.
                    donneeSon = JsonUtility.FromJson<DonneeSon>(lectureDonneeBibli.recupTableauJson()[0]);
                    FonctionDebug.Log("Chargement son bibli ok : "+donneeSon.nom);
                }catch (System.Exception){
                    donneeSon = null;
                }
            }
            if (donneeSon != null){
                yield return StartCoroutine(downloadFileFromServer.fileFromServerToDevice("upload/Sons/BibliothequeSon/", recupNomDossierEnregistrement(animationEnCoursDeTelechargement), donneeSon.nomServeur));
                // The sound's data is only saved, and its id recorded, when the file download
                // reported no problem. An empty problem string means success.
                if (downloadFileFromServer.problemeDetecte == ""){
                    if (saveOnDisk.saveJson(recupNomDossierEnregistrement(animationEnCoursDeTelechargement)+"//DonneeSon"+animationEnCoursDeTelechargement.idSon.ToString(), JsonUtility.ToJson(donneeSon))){
                        TelechargementQuestion.listIdDonneeSonDejaCharge.Add(animationEnCoursDeTelechargement.idSon);
                    }
                }
            }
        } 
        
        // infos sur les themes de l'animation
        List<ThemeEnLigne> tempListTheme = new List<ThemeEnLigne>();
        for (int i = 0; i < animationEnCoursDeTelechargement.listThemes.Count; i++)
        {
            ThemeEnLigne theme = ThemeEnLigne.recupThemeAvecId(animationEnCoursDeTelechargement.listThemes[i], FiltrerTheme.ListToutThemeBDD);
            tempListTheme.Add(theme);
        }

        // Sauvegarde de la fiche technique de l'animation
        FicheTechniqueAnimation fiche = new FicheTechniqueAnimation(animationEnCoursDeTelechargement, tempListTheme);
        saveOnDisk.saveJson(recupNomDossierEnregistrement(animationEnCoursDeTelechargement) + nomFichierFicheTechnique, JsonUtility.ToJson(fiche));

        // Lecture de tous les formulaires pour afficher le bon logo pour les questions de l'animation (Just Dance, point, Audio,posture)
        yield return lectureTousFormulaires();
        FormulaireJeu formulairePrecharge = FormulaireJeu.recupFormulairePrecharge(animationEnCoursDeTelechargement.idFormulaire);
        
        // Sauvegarde du formulaire de jeu
        if (formulairePrecharge != null){
            // The form is saved in a shared folder, not in the animation folder, so several
            // animations can reuse it. A failed save stops the download before anything is
            // recorded.
            if (!saveOnDisk.saveJson(InfoGeneral.repertoireLauncher + "/repertoireGeneral/ensembleFormulaire/Formulaire" + animationEnCoursDeTelechargement.idFormulaire.ToString(), JsonUtility.ToJson(formulairePrecharge))){
                afficheurTelechargement.afficheMessageErreur("Impossible d'enregistrer le formulaire de l'animation...");
                yield break;
            }
            listIdFormulaireDejaCharge.Add(animationEnCoursDeTelechargement.idFormulaire);
            yield return null;

            // Téléchargement des règles du jeu
            if (formulairePrecharge.nomRegleJeu != "" && !listRegleDuJeuDejaCharge.Contains(formulairePrecharge.nomRegleJeu)){
                // The rules name is added to the list even if the asset bundle download failed, so
                // a failed rules file is not tried again in this session.
                yield return StartCoroutine(downloadFileFromServer.assetBundleFromServerToDevice("assetBundle3/RegleDuJeu/", InfoGeneral.repertoireLauncher + "/repertoireGeneral/ensembleRegleDuJeu", formulairePrecharge.nomRegleJeu));
                listRegleDuJeuDejaCharge.Add(formulairePrecharge.nomRegleJeu);
            }

            ModuleJeu moduleExtension = ModuleJeu.recupModulePrechargeVsIdFormulaire(formulairePrecharge.ID);

            if (moduleExtension != null){
                saveOnDisk.saveJson(InfoGeneral.repertoireLauncher + "/repertoireGeneral/ensembleModule/Module" + moduleExtension.ID.ToString(), JsonUtility.ToJson(moduleExtension));
            } 
        }else{ 
            afficheurTelechargement.afficheMessageErreur("Impossible de récupérer le formulaire de l'animation..."); 
            yield break;
        }

        yield return null; afficheurTelechargement.majProgressionTelechargement(); yield return null;
    
        // Téléchargement de la version graphique
        int idGraphique = -1;
        
        // choix de la version graphique : celle de l'animation sinon celle du formulaire
        if (animationEnCoursDeTelechargement.idNouvelleVersionGraphique != -1){
            idGraphique = animationEnCoursDeTelechargement.idNouvelleVersionGraphique;
        }else if(formulairePrecharge != null && formulairePrecharge.idNouvelleVersionGraphique != -1){
            idGraphique = formulairePrecharge.idNouvelleVersionGraphique;
        }
        yield return StartCoroutine(telechargementVersionGraphique(idGraphique));
        // The error comes back through a field because a coroutine cannot return a value. This is
        // why the field is reset at the start of every call.
        if(tempErrorMessage != ""){
            afficheurTelechargement.afficheMessageErreur(tempErrorMessage);
            yield break;
        }

        yield return null; afficheurTelechargement.majProgressionTelechargement(); yield return null;
        
        // Téléchargement des documents PDF associes 
        if(animationEnCoursDeTelechargement.listDocuments.Count > 0){
            for(int i = 0 ; i < animationEnCoursDeTelechargement.listDocuments.Count ; i++){
                // Documents are stored once in a shared folder. A name is only added to the list
                // after a successful download, so failed documents are retried next time.
                if (!listDocumentPDFdejaCharge.Contains(animationEnCoursDeTelechargement.listDocuments[i])){
                    FonctionDebug.Log("TELECHARGEMENT DOCUMENT : "+animationEnCoursDeTelechargement.listDocuments[i]);
                    yield return StartCoroutine(downloadFileFromServer.fileFromServerToDevice("DocumentAnimation/", InfoGeneral.repertoireLauncher + "/repertoireGeneral/ensemblePDF", animationEnCoursDeTelechargement.listDocuments[i]));
                    if (downloadFileFromServer.problemeDetecte == ""){
                        listDocumentPDFdejaCharge.Add(animationEnCoursDeTelechargement.listDocuments[i]);
                    }
                }
            }
        }

        yield return null; afficheurTelechargement.majProgressionTelechargement(); yield return null;
        yield return StartCoroutine(telechargementQuestionPuisLeReste());
    }

    IEnumerator telechargementQuestionPuisLeReste(){
        //réafficher le panel loading après une erreur de chargement
        if(ErreurChargementQuestion.isErreur()){
            afficheurTelechargement.resetPopupErreurChargement();
        }
        
        //Téléchargement des questions des types usages de l'animation
        yield return StartCoroutine(telechargementQuestion.telechargementQuestionsTypeUsageDeAnimation(animationEnCoursDeTelechargement, afficheurTelechargement));

        // When questions are still missing, the animation object is never saved. Retrying comes
        // back into this coroutine without downloading the other files again.
        if(ErreurChargementQuestion.isErreur()){afficheurTelechargement.afficheMessageErreur("" + ErreurChargementQuestion.recupNbQuestionNonCharge() + " questions non chargées..."); yield break;}

        yield return null;

        // Enregistrement de l'objet animation (Json) si tout à bien été chargé (ne passe pas à l'enregistrement json si y'a un problème avant)
        enregistrementObjetAnimation();

        yield return null;
    }

    public IEnumerator telechargementVersionGraphique(int inIdVersionGraphique){

        tempErrorMessage = "";
        
        // Téléchargement de la version graphique 
        if (inIdVersionGraphique != -1 && !listIdVersionGraphique.Contains(inIdVersionGraphique)){
            
            VersionGraphique versiongT = VersionGraphique.recupVersionGraphiquePrecharge(inIdVersionGraphique);

            if (versiongT != null){
                if (!saveOnDisk.saveJson(InfoGeneral.repertoireLauncher + "/repertoireGeneral/ensembleVersionGraphique/VersionGraphique" + inIdVersionGraphique.ToString(), JsonUtility.ToJson(versiongT))){
                    tempErrorMessage = ("Impossible d'enregistrer la version graphique de l'animation...");
                    yield break;
                }

                yield return null;
                
                // An empty bundle name means the version needs only its JSON. In that case the id
                // is not added to the list, so the version is saved again next time.
                if (versiongT.nomAssetBundleAcharge != ""){
                    
                    yield return StartCoroutine(downloadFileFromServer.assetBundleFromServerToDevice("assetBundle3/VersionGraphique/", InfoGeneral.repertoireLauncher + "/repertoireGeneral/ensembleVersionGraphique", versiongT.nomAssetBundleAcharge));
                    
                    if (downloadFileFromServer.problemeDetecte == ""){
                        listIdVersionGraphique.Add(inIdVersionGraphique);
                    }else{
                        tempErrorMessage = ("Impossible de récupérer l'assetbundle de la version graphique...");
                        yield break;
                    }
                }
            }else { 
                tempErrorMessage = "Impossible de récupérer la version graphique " + inIdVersionGraphique; yield break;}
            
        } 
    }

    

    /// <summary>
    /// This is the last step. Writing the animation JSON marks the download as complete, so it must
    /// only run after every other file has succeeded.
    /// </summary>
    public void enregistrementObjetAnimation(){
         //Enregistrement de l'objet animation (Json) si tout a bien été chargé (ne passe pas à l'enregistrement json si y'a un problème avant)
        if (!saveOnDisk.saveJson(recupNomDossierEnregistrement(animationEnCoursDeTelechargement) + nomFichierAnimation, JsonUtility.ToJson(animationEnCoursDeTelechargement))){
            afficheurTelechargement.afficheMessageErreur("Impossible d'enregistrer l'animation..."); return;
        }
        // A clone is stored so that later changes to the current object do not change the list of
        // finished downloads.
        listAnimationTelechargementTermine.Add(fonctionGeneral.Clone<AnimationAutomate>(animationEnCoursDeTelechargement));

        //Enregistrement de l'objet animation dans la liste animationDejaTéléchargée
        int idDejaDansLaListe = -1;
        for (int i = 0; i < EspaceAnimationHorsLigne.listAnimationDejaTelechargee.Count; i++){
            if (EspaceAnimationHorsLigne.listAnimationDejaTelechargee[i].ID == animationEnCoursDeTelechargement.ID){
                idDejaDansLaListe = i;
            }
        }

        if (idDejaDansLaListe != -1){
            // This replaces the existing entry with the live object, not a clone, unlike the add
            // branch below.
            EspaceAnimationHorsLigne.listAnimationDejaTelechargee[idDejaDansLaListe] = animationEnCoursDeTelechargement;
        }
        else{
            EspaceAnimationHorsLigne.listAnimationDejaTelechargee.Add(fonctionGeneral.Clone<AnimationAutomate>(animationEnCoursDeTelechargement));
        }

        //Finalisation des opérations
        resetDonneesDeChargement();

        //Affichage des changements sur le catalogue et sur les datas animation
        afficheurTelechargement.majAnimationEnTelechargement();

        if (afficheurTelechargement.scriptCatalogueAnimation != null){
            if (!EspaceAnimationHorsLigne.afficherAnimationDejaTelechargee){
                for(int i = 0 ; i < afficheurTelechargement.scriptCatalogueAnimation.listAfficheurCatalogue.Count ; i++){
                    afficheurTelechargement.scriptCatalogueAnimation.listAfficheurCatalogue[i].afficherFlagDejaTelecharge();
                } 
            }else{
                //Cas ou l'on vient de valider le téléchargement d'une animation qui n'avait pas encore été téléchargée
                SceneControllerLauncher.loadByName("Ca_Catalogue");
            }
        }else if (afficheurTelechargement.scriptCatalogueJukeBox != null){
            afficheurTelechargement.scriptCatalogueJukeBox.majStatusPlaylistTelecharges();
            afficheurTelechargement.scriptCatalogueJukeBox.scriptLecturePlaylistModePro.scriptDescriptionModePro.majStatusTelecharge();
        }else if (afficheurTelechargement.scriptRMAccueil != null){
            // This assumes the finished animation is the last item in the list. That only holds
            // when it was newly added, not when an existing entry was replaced.
            afficheurTelechargement.scriptRMAccueil.afficherAnimationRemueMeninge(EspaceAnimationHorsLigne.listAnimationDejaTelechargee[EspaceAnimationHorsLigne.listAnimationDejaTelechargee.Count - 1]);
        }else if (afficheurTelechargement.scriptDefiEspaceAnimation != null){
            afficheurTelechargement.scriptDefiEspaceAnimation.afficherAnimation(EspaceAnimationHorsLigne.listAnimationDejaTelechargee[EspaceAnimationHorsLigne.listAnimationDejaTelechargee.Count - 1]);
        }
    }

    public void clicSurBoutonReessayer() {
        // Relance du téléchargement
        StartCoroutine(telechargementDeLanimation());
    }

    /// <summary>
    /// This returns null when no animation is given. Callers that build paths from the result must
    /// have a current download.
    /// </summary>
    public static string recupNomDossierEnregistrement(AnimationAutomate inAnimation) {
        if (inAnimation != null)
            return InfoGeneral.repertoireLauncher + EspaceAnimationHorsLigne.recupRepertoireEnsemblePJ() + nomFichierAnimation + inAnimation.ID;
        else
            return null;
    }

    public static string recupNomDossierAnimationEnCoursTelechargement() {
        return recupNomDossierEnregistrement(animationEnCoursDeTelechargement);
    }

    /// <summary>recupere le pourcentage de progression du téléchargemetn de l'animation en cours</summary>
    public static int recupProgressionTelechargementActuel() {
        int progression = 0;
        
        int total = 3; // icone, formulaire, module 

        // This reads the current download without a null check, so call it only while a download
        // is running.
        total += animationEnCoursDeTelechargement.listDocuments.Count;

        // sequences
        for (int i = 0; i < animationEnCoursDeTelechargement.listSequences.Count; i++){
            total += 1;

            // questions
            for (int ii = 0; ii < animationEnCoursDeTelechargement.listSequences[i].listQuestions.Count; ii++){
                total +=1;
            } 
        }

        // The completed count mixes different units from the total: it counts forms, documents,
        // graphic versions and questions, while the total counts three fixed items, documents,
        // sequences and questions. The total counts sequences, but the completed count never does.
        int aFaire = listIdFormulaireDejaCharge.Count + listDocumentPDFdejaCharge.Count + listIdVersionGraphique.Count + TelechargementQuestion.listIdQuestionDejaCharge.Count;

        // The result is capped at 99 so the bar never shows 100 while the download is still
        // running. For example, with 3 fixed items, 2 documents, 2 sequences and 8 questions, the
        // total is 15, and 6 finished items give 6*100/15 = 40.
        if (aFaire >= total){
            progression = 99;
        }else{
            progression = (aFaire * 100) / total;
        }
        return progression;
    }

    public void clicTelechargerAnimation(AnimationAutomate inAnimation, DialogueModaleLauncher inDialog, bool inFinirTelechargement=false){
        //Si l'animation est déjà dans la liste des animations téléchargées
        if (!inFinirTelechargement && EspaceAnimationHorsLigne.isAnimationDejaTelechargee(inAnimation.ID)){
            if (ModeApplication.isNavigation(2))
                inDialog.Open("Cette playlist a déjà été téléchargée.",() => {},"OK"); 
            else {
                inDialog.Open("Cette animation a déjà été téléchargée.",() => {},"OK"); 

            }
        }else if (animationEnCoursDeTelechargement != null && animationEnCoursDeTelechargement.ID == inAnimation.ID){
            if (ModeApplication.isNavigation(2))
                inDialog.Open("Cette playlist est déjà en cours de téléchargement.",() => {},"OK");
            else
                inDialog.Open("Cette animation est déjà en cours de téléchargement.",() => {},"OK");
        }else if (AnimationAutomate.recupAnimationDansListeAnimationVsId(inAnimation.ID, listAnimationEnAttenteTelechargement) != null){
            if (ModeApplication.isNavigation(2))
                inDialog.Open("Cette playlist est déjà en attente de téléchargement.",() => {},"OK"); 
            else
                inDialog.Open("Cette animation est déjà en attente de téléchargement.",() => {},"OK");
        }else{
            // The limit counts stored animations, waiting ones and the current one. The check uses
            // >=, so adding one more could go past the limit.
            int nbAnimationDejaTelechargeeetEnCours = EspaceAnimationHorsLigne.listAnimationDejaTelechargee.Count + listAnimationEnAttenteTelechargement.Count;

            if (animationEnCoursDeTelechargement != null) nbAnimationDejaTelechargeeetEnCours += 1; 
                        
            // bloque le téléchargement si trop d'animations déjà téléchargées
            if (!inFinirTelechargement && ModeApplication.isNavigation(1) && nbAnimationDejaTelechargeeetEnCours >= 10){
                inDialog.Open("Vous avez atteint la limite de 10 animations téléchargées. Vous devez supprimer des animations téléchargées avant de pouvoir en télécharger des nouvelles.", 
                              () => mettreAnimationEnAttenteEnAttendantSuppression(inAnimation),"Supprimer une animation",
                              () => {},"Annuler"   );
            // bloque le téléchargement si trop de playlist téléchargés
            }else if(!inFinirTelechargement && ModeApplication.isNavigation(2) && nbAnimationDejaTelechargeeetEnCours >= 6){
                inDialog.Open(  "Vous avez atteint la limite de 6 playlists téléchargées. Vous devez supprimer des playlists téléchargées avant de pouvoir en télécharger des nouvelles.", 
                                () => mettreAnimationEnAttenteEnAttendantSuppression(inAnimation),"Supprimer une playlist",
                                () => {},"Annuler"  );
            }else{
                //Execution du téléchargement de l'animation sur le logiciel ou des playlists en attente
                ajouterUneAnimationAtelecharger(inAnimation, inFinirTelechargement);
            }
        }
    }

    /// <summary>met en attente une animation en attendant que l'utulisateur supprime une animation téléchargée</summary>
    public static void mettreAnimationEnAttenteEnAttendantSuppression(AnimationAutomate inAnimationAtelecharger){
        //Affichage des animations déjà téléchargées avec l'animation en attente dans le script pour la supprimer
        animationEnAttenteDeTelechargement = inAnimationAtelecharger;
        EspaceAnimationHorsLigne.voirLesAnimationsDejaTelechargees();
    }

    public void ajouterUneAnimationAtelecharger(AnimationAutomate inAnimation, bool inFinirTelechargement=false){
        // A partial download that is being finished is queued even though the animation is already
        // marked as downloaded.
        if (inFinirTelechargement || (!EspaceAnimationHorsLigne.isAnimationDejaTelechargee(inAnimation.ID)  )){
            if (animationEnCoursDeTelechargement == null || animationEnCoursDeTelechargement.ID != inAnimation.ID){
                //Ajout de l'animation dans la liste des animations en attente de téléchargement
                listAnimationEnAttenteTelechargement.Add(inAnimation);
                
                //Affichage du message d'avertissement sur le catalogue
                afficheurTelechargement.majAnimationEnTelechargement();
            }
        }
    }

    /// <summary>Lancement d'une animation en attente après avoir supprimé une animation téléchargée</summary>
    public void lancerTelechargementAnimationEnAttente(){
        //Là on peut lancer le téléchargement de l'animation en attente
        if (animationEnAttenteDeTelechargement != null){
            // This is called without the finish flag, so the already-downloaded check applies
            // again here.
            ajouterUneAnimationAtelecharger(animationEnAttenteDeTelechargement);
            animationEnAttenteDeTelechargement = null;
        }
    }

    /// <summary>Lecture de tous les formulaires pour récupérer les versions graphiques à télécharger</summary>
    IEnumerator lectureTousFormulaires() {
        //Lecture de tous les formulaires
        if (FormulaireJeu.listPreCharge.Count == 0) {
            if (lireTableBDD == null) 
                lireTableBDD = this.gameObject.AddComponent<LectureBDD>();
            
            yield return StartCoroutine(lireTableBDD.lancerLecture("formulaire_jeu",false,""));
            FonctionGeneral.tentativeEnregistrementJSONDansList<FormulaireJeu>("Formulaire", lireTableBDD.recupTableauJson(), FormulaireJeu.listPreCharge, null, null);
        }
    }

    /// <summary> retourne si le telechargement est en cours ou pas </summary>
    public static bool isTelechargementEnCours(){
        return (animationEnCoursDeTelechargement != null || listAnimationEnAttenteTelechargement.Count > 0);
    }
}
