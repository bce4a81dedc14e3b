/*
 * Saves the animation being edited, InfoPCA.animationEnCoursDeCreation, to the server through
 * chained coroutines. uploadAnimationAutomate is the central path: it uploads a local icon and
 * swaps in the server name, syncs type and pathology links when in moderation, then calls
 * uploadAnimationBDD, which posts every column as a form to a PHP script. attenteRetourPhp reads
 * the returned id and picks a scene change, a dialog or a retry based on global mode flags. The
 * dialog and popupChargement fields are shared state that must be set before a reply arrives,
 * since the failure paths use them.
 */
using UnityEngine;
using UnityEngine.Networking;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine.UI;
using OpenAI;
using UnityEngine.Events;
using System.Runtime.CompilerServices;

public class PCA_EnregistrementAnimation : MonoBehaviour
{
    
    // hack
    public PCA_CreationArticleSiteInternet scriptCreationArticle;

    /// <summary>
    /// Created in Awake; after an upload it is queried with obtenirNomImageServeur for the name the
    /// icon received on the server.
    /// </summary>
    private UploadImageToServer uploadImageToServer;
	

    private AjouterNiveauExperienceUtilisateur ajouterNiveauExperienceUtilisateur;

    private AjouterRetirerAnimDeTypeAnim ajouterRetirerAnimDeTypeAnim;

    /// <summary>
    /// A second instance of the same component type, used for the pathologie links while the other
    /// one writes type_animation links.
    /// </summary>
    private AjouterRetirerAnimDeTypeAnim ajouterRetirerAnimDePathologie;

	/// <summary>
	/// Set by chargerAnimationDansBDD, suppressionAnimation or a non-null uploadAnimationAutomate
	/// argument; attenteRetourPhp opens it on failures and in several success branches.
	/// </summary>
	private DialogueModaleLauncher dialog;

	/// <summary>
	/// Only closed by the "Annuler" button of the retry dialogs; uploadAnimationAutomate never sets
	/// it, so a call through that entry point relies on an earlier assignment.
	/// </summary>
	private PopupChargement popupChargement;
    #region private

	/// <summary>
	/// The helpers are added at runtime, so no Inspector wiring is needed; they exist before any
	/// public coroutine of this object can run.
	/// </summary>
	private void Awake(){
		uploadImageToServer = gameObject.AddComponent<UploadImageToServer>();
		ajouterNiveauExperienceUtilisateur = gameObject.AddComponent<AjouterNiveauExperienceUtilisateur>();
		ajouterRetirerAnimDeTypeAnim = gameObject.AddComponent<AjouterRetirerAnimDeTypeAnim>();
		ajouterRetirerAnimDePathologie = gameObject.AddComponent<AjouterRetirerAnimDeTypeAnim>();
	}

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

    #endregion

    #region fonction utilisé par autre bout de code

    /// <summary>
    /// Stores the caller's dialog and popup, then runs the full save with default arguments: no
    /// target scene, and scene launching left enabled.
    /// </summary>
    public IEnumerator chargerAnimationDansBDD(DialogueModaleLauncher inDialog, PopupChargement inPopupChargement){
		dialog = inDialog;
		popupChargement = inPopupChargement;
		yield return StartCoroutine(uploadAnimationAutomate());
    }

    /// <summary>
    /// InfoPCA.animationEnCoursDeCreation must be filled in before this runs. Booleans go out as 0
    /// or 1 through Convert.ToInt32, and the whole object is also sent as JSON in OBJET_UNITY next
    /// to the separate columns.
    /// </summary>
    public IEnumerator uploadAnimationBDD(string inNomSceneAcharger = "",bool inLancerSceneApresChargement = true){
        WWWForm form =new WWWForm();     
		form.AddField("ID", InfoPCA.animationEnCoursDeCreation.ID.ToString());
		form.AddField("OBJET_UNITY",JsonUtility.ToJson(InfoPCA.animationEnCoursDeCreation));
		form.AddField("ID_EDITEUR",InfoPCA.animationEnCoursDeCreation.idEditeur);
		form.AddField("NBR_TELECHARGEMENT",InfoPCA.animationEnCoursDeCreation.nombreTelechargement);
		form.AddField("DUREE_MIN",InfoPCA.animationEnCoursDeCreation.dureeMin);
		form.AddField("DUREE_MAX",InfoPCA.animationEnCoursDeCreation.dureeMax);
		form.AddField("DIFFICULTE",InfoPCA.animationEnCoursDeCreation.difficulte);
		form.AddField("JOUR",InfoPCA.animationEnCoursDeCreation.dateCreation.jour);
		form.AddField("MOIS",InfoPCA.animationEnCoursDeCreation.dateCreation.mois);
		form.AddField("ANNEE",InfoPCA.animationEnCoursDeCreation.dateCreation.annee);
		form.AddField("NOTE_GLOBALE",InfoPCA.animationEnCoursDeCreation.noteGlobale.ToString());
		form.AddField("ACTIF",Convert.ToInt32(InfoPCA.animationEnCoursDeCreation.actif));
		form.AddField("PUBLIC",Convert.ToInt32(InfoPCA.animationEnCoursDeCreation.animPublic));
		form.AddField("VERSION",InfoPCA.animationEnCoursDeCreation.version);
        form.AddField("STATUS_MODERATION",Convert.ToInt32(InfoPCA.animationEnCoursDeCreation.estModeree));
		form.AddField("ID_FORMULAIRE",InfoPCA.animationEnCoursDeCreation.idFormulaire);
		form.AddField("ID_MODERATEUR",InfoPCA.animationEnCoursDeCreation.idModerateur);
		form.AddField("ID_GROUPEMENT",InfoPCA.animationEnCoursDeCreation.idGroupement);
		form.AddField("NIVEAU_UTILISATEUR",InfoPCA.animationEnCoursDeCreation.niveauUtilisateur);
		form.AddField("NIVEAU_EXPERIENCE",InfoPCA.animationEnCoursDeCreation.niveauExperience);
		form.AddField("nomServeur",InfoGeneral.nomServerDb);
		form.AddField("nomUtilisateur",InfoGeneral.nomUserBdd);
		form.AddField("motDePasse",InfoGeneral.mdpBdd);
        form.AddField("nomBdd",InfoGeneral.nomBdd);
		// An idAnimationCultureGeneralAleatoire of -1 means a regular animation stored in
		// anim_automate; any other value sends the row to anim_culture_generale.
		if(InfoPCA.animationEnCoursDeCreation.idAnimationCultureGeneralAleatoire == -1){
			form.AddField("nomTable","anim_automate");
		}else{
			form.AddField("nomTable","anim_culture_generale");
		}
		// The WWW request starts when it is built; attenteRetourPhp waits for it to finish.
		WWW w = new WWW(InfoGeneral.adresseServer + "scriptAutomate/ajoutAnimationAutomateGroupementBDD.php", form);			
		yield return StartCoroutine (attenteRetourPhp(w,inNomSceneAcharger,inLancerSceneApresChargement));
	}

    /// <summary>
    /// The branches are tested in order: a failed parse, a plain user saving normally, a plain user
    /// saving a project, a group admin, then moderation. Only the first one that matches runs.
    /// </summary>
    private IEnumerator attenteRetourPhp(WWW w,string inNomSceneAcharger = "",bool inLancerSceneApresChargement = true){
		yield return  w;
		if (w.error == null) {
			if (w.text == null) {							//Si le scripte PHP ne retourne rien...
					FonctionDebug.Log ("pas de retour php");
			}else{											//Scriptes executé et retourne qqch !									
				FonctionDebug.Log("Retour chargement nouvelle anim BDD: " + w.text);
				int idAnim = -1;								//Nouvelle anim Id pour la mettre dans le lien du dossier
				try{
					// Any body that is not a plain integer throws, and the catch turns that into
					// -1. For a reply of "42" with ID -1, ID becomes 42. If ID was already 7, it
					// stays 7, because only -1 is replaced.
					idAnim = int.Parse (w.text);				//Recuperation ID retourné par PHP
                    if(InfoPCA.animationEnCoursDeCreation.ID == -1){
                        InfoPCA.animationEnCoursDeCreation.ID = idAnim;
                    }
					FonctionDebug.Log ("recuperation id animation : "+idAnim.ToString ());
				}catch(Exception e){
					FonctionDebug.Log (e.ToString());
					idAnim = -1;								//Si probleme idAnim = -1...
				}
                
				//si le nouvel id est -1 c'est un problème. 
				//A ce stade : l'ajout dans la BDD ne s'est pas parfaitement déroulé. On va recommencé.
				if(idAnim == -1){													//d'un probleme lors de la création de l'animation.....
					// "Réessayer" restarts the whole uploadAnimationAutomate with default
					// arguments, so the scene name given to the first attempt is not passed on.
					dialog.Open("Enregistrement de l'animation impossible...",()=>{
								StartCoroutine(uploadAnimationAutomate());
							},"Réessayer",()=>{
								popupChargement.ClosePanel();
							},"Annuler");
				}else if(!InfoGeneral.enModeration && !AG_AccueilAdminGroupement.adminGroupementEnCours && !InfoPCA.enregistrementProjet){				//il va a l'espace animation automate.
					FonctionDebug.Log("go espace animation");
					if(inLancerSceneApresChargement){
						if(AG_AccueilAdminGroupement.adminGroupementEnCours){
							SceneControllerLauncher.loadByName("OM_ChoixAnimation");						
						}else if(ModeApplication.isNavigation(1)){	
							// On ajoute une copie dans le precharge de l'animation pour avoir une mise à jour.
							AnimationAutomate.ajoutNewAnimationAutomate(fonctionGeneral.Clone(InfoPCA.animationEnCoursDeCreation));
							// In navigation mode 1, no scene is loaded while the culture générale
							// display is active.
							if(!AffichageEspaceCultureGenerale.afficherAnimationCultureGenerale){
								InfoCA.dansHistorique = true;    
								EspaceAnimationHorsLigne.afficherAnimationDejaTelechargee = false;
								SceneControllerLauncher.loadByName("Ca_Catalogue");                                						
							}						
						}else if(ModeApplication.isNavigation(2)){
							// On ajoute une copie dans le precharge de l'animation pour avoir une mise à jour.
							AnimationAutomate.ajoutNewAnimationAutomate(fonctionGeneral.Clone(InfoPCA.animationEnCoursDeCreation));
							// On met l'animation pour la télécharger.
							TelechargementAnimation.listAnimationEnAttenteTelechargement.Add(AnimationAutomate.listPreCharge[AnimationAutomate.listPreCharge.Count-1]);
							// Pour recherger la liste pour afficher l'animation dans la liste des animations de la liste en offline.
							EspaceAnimationHorsLigne.afficherAnimationDejaTelechargee = true;
							// Before this load, the last entry of listPreCharge is queued for
							// download. That entry is taken to be the clone added just above.
							SceneControllerLauncher.loadByName("JB_Catalogue");
						}
					}else{
						FonctionDebug.Log("pas de changement de scene");
					}
					
				}else if(!InfoGeneral.enModeration && !AG_AccueilAdminGroupement.adminGroupementEnCours && InfoPCA.enregistrementProjet){
					// The flag is reset so the next save from this user does not take the project
					// branch again.
					InfoPCA.enregistrementProjet = false;
					FonctionDebug.Log("enregistrement projet d'animation ok");
					// charge la scene.
					
					if(inNomSceneAcharger != ""){
						// For the two editing scenes, the user gets a confirmation and stays where
						// they are instead of reloading.
						if(inNomSceneAcharger == "PCA_CreationAnimation" || inNomSceneAcharger == "PCA_Finalisation"){
							dialog.Open("Votre projet vient d'être enregistré.",()=>{});
							
						}else{
							SceneControllerLauncher.loadByName(inNomSceneAcharger);						
						}
					}

				} else if (AG_AccueilAdminGroupement.adminGroupementEnCours){
                    SceneControllerLauncher.loadByName("OM_ChoixAnimation");                    
                } else if (InfoGeneral.enModeration){
                    // Leaving here without any navigation lets the running automatic question-list
                    // creation choose the next scene.
                    if(GPT_ParametrageCreationAnimation.enCoursCreationListeQuestionSimplifie){
                        // ne veux pas interférer sur le process de création auto sinon il ne va pas à la bonne scene.
                        yield break;                    
                    }
                    else if(InfoPCA.animationEnCoursDeCreation.isAccessibleClient() && scriptCreationArticle != null && !PCA_CreationArticleSiteInternet.articleDejaCree){
                        // An article is offered only when the animation is open to clients, an
                        // article script is assigned and no article has been created yet. "Oui"
                        // hands the animation to that script with no scene change here; "Non"
                        // returns to moderation.
                        dialog.Open("Voulez-vous publier l'article correspondant à l'animation sur le site internet ?",()=>{scriptCreationArticle.init(InfoPCA.animationEnCoursDeCreation);},"Oui",()=>{retourSceneModeration();},"Non");
						yield break;
					}else if(!InfoPCA.animationEnCoursDeCreation.isAccessibleClient() && InfoPCA.animationEnCoursDeCreation.articleSiteInternet != null && InfoPCA.animationEnCoursDeCreation.articleSiteInternet.ID >0 && InfoPCA.animationEnCoursDeCreation.ID != -1){
						// This covers pulling a stored animation (ID not -1) out of the catalogue
						// while it has an article with a positive ID. The return to moderation
						// waits until the message is acknowledged.
						dialog.Open("Attention ! Vous retirez une animation du catalogue qui a un article sur le site internet. Il faut envoyer un email à redacteur@site.example pour qu'il redirige l'article correspondant.",()=>{retourSceneModeration();},"J'ai envoyé un email au rédacteur");
						yield break;
                    }else{
						retourSceneModeration();
					}
                }
			}
		} else {							//Erreur de connexion au script PHP								
			// A network or HTTP error offers the same retry and cancel choices as a failed parse.
			FonctionDebug.Log (w.error);					
			FonctionDebug.Log("ERREUR: chargement nouvelle anim BDD: " + w.error);
            dialog.Open("Enregistrement impossible...",()=>{
						StartCoroutine(uploadAnimationAutomate());
					},"Réessayer",()=>{
						popupChargement.ClosePanel();
					},"Annuler");
		}        
	}

    /// <summary>
    /// An open offline problem takes priority and leads to OM_StatAnimHL. Otherwise the scene
    /// changes only when a finalisation scene is open; in any other case nothing happens.
    /// </summary>
    public void retourSceneModeration(){
        if(OM_AfficheurProblemeHorsLigne.problemeEnEdition != null){
            SceneControllerLauncher.loadByName("OM_StatAnimHL");
            return;
        }
        if(SceneControllerLauncher.isSceneOpen("PCA_Finalisation") || SceneControllerLauncher.isSceneOpen("JB_Finalisation")){
            SceneControllerLauncher.loadByName("OM_ChoixAnimation");
        }
    }

    
    /// <summary>
    /// inDialog replaces the stored dialog only when it is non-null, so a null argument keeps the
    /// one set by an earlier caller.
    /// </summary>
    public IEnumerator uploadAnimationAutomate(string inNomSceneAcharger = "",DialogueModaleLauncher inDialog = null){
		if(inDialog != null){
			dialog = inDialog;
		}	
        // The icon is uploaded only when lienIcone is non-empty and names an existing local file.
        // After the upload, lienIcone holds the server-side name instead.
        if(InfoPCA.animationEnCoursDeCreation.lienIcone != "" && File.Exists(InfoPCA.animationEnCoursDeCreation.lienIcone)){
			yield return StartCoroutine(uploadImageToServer.UploadImageToServerFromLocal("",InfoPCA.animationEnCoursDeCreation.lienIcone,"upload/Image/AnimationAuto/",true,50000d));
			InfoPCA.animationEnCoursDeCreation.lienIcone = uploadImageToServer.obtenirNomImageServeur();
        } 

		// rajouter ici la ligne dans anim_vers_type_animation.
		if(InfoGeneral.enModeration){
			// on parcours chaque type d'anim
			for (int i = 0; i < TypeAnimation.listPreCharge.Count; i++)
			{
				// Each type is synced against the moderator's selection. A type that is selected
				// but not linked gets a link added; one that is linked but not selected has it
				// removed (false). For selection {3}, type 3 without the link is added and a
				// linked type 5 is removed. Types matching the selection are skipped, and each
				// write finishes before the next starts.
				if(InfoOM.listTypeAnimationSelectionne.Contains(TypeAnimation.listPreCharge[i].ID) && !TypeAnimation.listPreCharge[i].liensAnimation.Contains(InfoPCA.animationEnCoursDeCreation.ID)){
					FonctionDebug.Log("Ajout a "+TypeAnimation.listPreCharge[i].nom);
					yield return StartCoroutine(ajouterRetirerAnimDeTypeAnim.ecrireDansBDD("type_animation",TypeAnimation.listPreCharge[i].ID,InfoPCA.animationEnCoursDeCreation.ID));
				}else if(!InfoOM.listTypeAnimationSelectionne.Contains(TypeAnimation.listPreCharge[i].ID) && TypeAnimation.listPreCharge[i].liensAnimation.Contains(InfoPCA.animationEnCoursDeCreation.ID)){
					FonctionDebug.Log("retire a "+TypeAnimation.listPreCharge[i].nom);
					yield return StartCoroutine(ajouterRetirerAnimDeTypeAnim.ecrireDansBDD("type_animation",TypeAnimation.listPreCharge[i].ID,InfoPCA.animationEnCoursDeCreation.ID,false));
				}
			}

			// Pareil avec pathologie.
			for (int i = 0; i < Pathologie.listPreCharge.Count; i++)
			{
				// Same add and remove rule as the type loop, applied to pathologies through the
				// second helper.
				if(InfoOM.listPathologieSelectionne.Contains(Pathologie.listPreCharge[i].ID) && !Pathologie.listPreCharge[i].liensAnimation.Contains(InfoPCA.animationEnCoursDeCreation.ID)){
					FonctionDebug.Log("Ajout a "+Pathologie.listPreCharge[i].nom);
					yield return StartCoroutine(ajouterRetirerAnimDePathologie.ecrireDansBDD("pathologie",Pathologie.listPreCharge[i].ID,InfoPCA.animationEnCoursDeCreation.ID));
				}else if(!InfoOM.listPathologieSelectionne.Contains(Pathologie.listPreCharge[i].ID) && Pathologie.listPreCharge[i].liensAnimation.Contains(InfoPCA.animationEnCoursDeCreation.ID)){
					FonctionDebug.Log("retire a "+Pathologie.listPreCharge[i].nom);
					yield return StartCoroutine(ajouterRetirerAnimDePathologie.ecrireDansBDD("pathologie",Pathologie.listPreCharge[i].ID,InfoPCA.animationEnCoursDeCreation.ID,false));
				}
			}


		}
		// The scene name is passed through, while inLancerSceneApresChargement keeps its default
		// of true.
		yield return StartCoroutine(uploadAnimationBDD(inNomSceneAcharger));

    }
	#endregion

    #region fonction script partner

    /// <summary>
    /// Deleting goes through a normal save. The animation is taken out of the in-progress list,
    /// given moderation state 10, made current and flagged as a project save. For a plain user, the
    /// reply then lands in the project branch with an empty scene name, so no scene loads and no
    /// dialog opens.
    /// </summary>
    public IEnumerator suppressionAnimation(AnimationAutomate inAnimationAutomate,DialogueModaleLauncher inDialog,PopupChargement inPopupChargement){
		dialog = inDialog;
		popupChargement = inPopupChargement;
		// on le retire de la liste des créations en cours.
		int idFind = -1;
		// The loop does not stop at the first hit; the last entry with a matching ID is the one
		// removed.
		for(int i=0;i<InfoPCA.listAnimationEnCreation.Count;i++){
			if(InfoPCA.listAnimationEnCreation[i].ID == inAnimationAutomate.ID){
				idFind = i;
			}
		}
		if(idFind != -1){
			InfoPCA.listAnimationEnCreation.RemoveAt(idFind);
		}

		// on le met en suppression.
		inAnimationAutomate.setEtatModeration(10);
		InfoPCA.animationEnCoursDeCreation = inAnimationAutomate;
		
        InfoPCA.enregistrementProjet = true;
		yield return StartCoroutine(chargerAnimationDansBDD(dialog,popupChargement));
	}

    #endregion
}
