/*
 * Moderation panel for one problem reported in-game. It lets the moderator edit the description
 * and the "treated" flag, and jump to the linked user, question or animation. init fills the panel
 * and, when the report names a question, starts recupQuestionEtAffiche; chargementEnCours stays
 * true until that coroutine finishes. While it is true, the three click handlers refuse to
 * navigate. Before leaving, each handler stores the report in
 * OM_AfficheurProblemeHorsLigne.problemeEnEdition and sets static globals
 * (Utilisateur.utilisateurActuel, InfoPCA fields) that the destination reads. Saving serialises
 * the report to JSON and writes it through AjouterCaseBDD, but only after the moderator confirms.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
public class OM_EditerSignalerProbleme : MonoBehaviour
{
    //Atribut visuel
    public GameObject ensembleVisible;

    public Text sceneDuProbleme;
    public Text versionPelradex;
    public InputField descriptionProbleme;
    public Toggle problemeTraite;

    //Actuel
    private SignalerProblemeEnJeu localSignalerProblemeEnJeu;
    private AnimationAutomate localAnimationAutomate;
    private QuestionEnLigne localQuestionEnLigne;
    private Utilisateur localUtilisateur;

    //Annexe
    public GameObject boutonVoirAnimation;
    public Text textBoutonAnimation;
    public Text textSequenceActuel;
    public GameObject boutonVoirQuestion;
    public Text textBoutonQuestion;
    public GameObject boutonEnvoyerMessageUtilisateur;
    public Text textBoutonMessageUtilisateur;

    //Util
    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;
    /// <summary>
    /// Added in Start, so clicSurAnimation depends on Start having run before it is clicked.
    /// </summary>
    private PCA_InitPostCreationAnimation initPostCreationAnimation;
    /// <summary>
    /// Blocks navigation while the question lookup is still running.
    /// </summary>
    private bool chargementEnCours;

    /// <summary>
    /// Keeps the panel hidden until init supplies a report.
    /// </summary>
    private void Awake()
    {
        ensembleVisible.SetActive(false);
      
    }
    // Start is called before the first frame update
    void Start()
    {
        initPostCreationAnimation = gameObject.AddComponent<PCA_InitPostCreationAnimation>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// inModule only adds to the animation button label. For example, animation "Quiz" in module
    /// "Jardin" shows "Quiz (Jardin)". Passing a null animation hides that button, and passing a
    /// null user hides the message button.
    /// </summary>
    public void init(SignalerProblemeEnJeu inSignalerProblemeEnJeu, AnimationAutomate inAnimationAutomate, ModuleJeu inModule,Utilisateur inUtilisateur)
    {
        chargementEnCours = true;
        localSignalerProblemeEnJeu = inSignalerProblemeEnJeu;
        localAnimationAutomate = inAnimationAutomate;
        localUtilisateur = inUtilisateur;

        if (localSignalerProblemeEnJeu != null)
        {
            ensembleVisible.SetActive(true);
            descriptionProbleme.text = localSignalerProblemeEnJeu.descriptionDuProbleme;
            sceneDuProbleme.text = localSignalerProblemeEnJeu.sceneOuverte;
            versionPelradex.text = localSignalerProblemeEnJeu.vPelradex;
            problemeTraite.isOn = localSignalerProblemeEnJeu.problemeTraite;

            if (inAnimationAutomate != null)
            {
                boutonVoirAnimation.SetActive(true);
                textBoutonAnimation.text = inAnimationAutomate.nom;
                if(inModule != null)
                {
                    textBoutonAnimation.text += " (" + inModule.nom + ")";
                }
            }
            else
            {
                boutonVoirAnimation.SetActive(false);
            }

            if(inUtilisateur != null)
            {
                boutonEnvoyerMessageUtilisateur.SetActive(true);
                textBoutonMessageUtilisateur.text = inUtilisateur.contact.recupNomTexte();
            }
            else
            {
                boutonEnvoyerMessageUtilisateur.SetActive(false);
            }
            

            // An idQuestion of -1 means no question is linked. In that case there is nothing to
            // load, so the lock is released at once.
            if(localSignalerProblemeEnJeu.idQuestion != -1)
            {
                StartCoroutine(recupQuestionEtAffiche(localSignalerProblemeEnJeu.idQuestion, inAnimationAutomate));
            }
            else
            {
                //Masquer bouton question
                boutonVoirQuestion.SetActive(false);
                textSequenceActuel.text = "";
                chargementEnCours = false;
            }
        }
        else
        {
            // With no report, only a dialog appears and the panel is not made visible here.
            dialog.Open("Impossible d'ouvrir le problème...", () =>
            {
                return;
            });
            chargementEnCours = false;
        }
    }

    /// <summary>
    /// Fills in the question button and the sequence label. It loads every question from the
    /// database only when the shared static list is empty, and stops with a dialog if the list is
    /// still empty after loading.
    /// </summary>
    private IEnumerator recupQuestionEtAffiche(int inIdQuestion, AnimationAutomate inAnimation)
    {
        //Verrif si la liste est dispo
        if(QuestionEnLigne.listToutesLesQuestionsBDD.Count == 0)
        {
            LectureBDD localLecBDD =  gameObject.AddComponent<LectureBDD>();
            yield return StartCoroutine(localLecBDD.lectureToutesQuestionsBDDpourModeration(null));
            if(QuestionEnLigne.listToutesLesQuestionsBDD.Count == 0)
            {
                dialog.Open("Impossible de recuperer les questions dans la BDD pelradex...", () =>
                {
                    return;
                });
                yield break;
            }
        }

        //Recup question
       localQuestionEnLigne = QuestionEnLigne.recupQuestionDansListVsID(inIdQuestion, QuestionEnLigne.listToutesLesQuestionsBDD);

        //Affichage du nom de la question
        if(localQuestionEnLigne != null)
        {
            boutonVoirQuestion.SetActive(true);

            // The label prefers the first question text. Otherwise it joins every answer with a
            // trailing separator, so answers "Oui" and "Non" give "Oui / Non / ". With neither,
            // the button is hidden.
            if(localQuestionEnLigne.question != null && localQuestionEnLigne.question.Count > 0)
            {
                textBoutonQuestion.text = localQuestionEnLigne.question[0].texte;
            }
            else if(localQuestionEnLigne.reponses != null && localQuestionEnLigne.reponses.Count > 0)
            {
                textBoutonQuestion.text = "";
                for(int u = 0;u < localQuestionEnLigne.reponses.Count; u++)
                {
                    textBoutonQuestion.text += localQuestionEnLigne.reponses[u].texte + " / ";
                }
            }
            else
            {
                boutonVoirQuestion.SetActive(false);
            }
            
        }
        else
        {
            boutonVoirQuestion.SetActive(false);
        }

        
        // The sequence label appears only when there are at least two sequences. The loop never
        // breaks, so the last sequence containing the question wins, and "-" remains if none
        // contains it.
        if(inAnimation != null && inAnimation.listSequences.Count > 1)
        {
            textSequenceActuel.text = "-";
            for (int u = 0; u < inAnimation.listSequences.Count; u++)
            {
                if (inAnimation.listSequences[u].listQuestions.Contains(inIdQuestion))
                {
                    textSequenceActuel.text = "Séquence : " + inAnimation.listSequences[u].nom;
                }
            }
        }
        else
        {
            textSequenceActuel.text = "";
        }


        // Lifts the navigation lock once both labels are set.
        chargementEnCours = false;
    }


    /// <summary>
    /// Makes the reporting user the current user, with their preloaded establishment, before
    /// opening the personal space scene.
    /// </summary>
    public void clicSurUtilisateur()
    {
        if (!chargementEnCours)
        {
            OM_AfficheurProblemeHorsLigne.problemeEnEdition = localSignalerProblemeEnJeu;
            Utilisateur.utilisateurActuel = localUtilisateur;
            Etablissement.etablissementActuel = Etablissement.recupEtablissementPrecharge(Utilisateur.utilisateurActuel.idEtablissement);
           
            SceneControllerLauncher.loadByName("Mc_espacepersonnel");
        }
        else
        {
            dialog.Open("Chargement en cours...", () =>
            {
                return;
            });
        }
    }

    /// <summary>
    /// Prepares the question editor. It copies every usage type into the current-sequence list and
    /// builds a new sequence holding the question's first usage type. The editor's user becomes the
    /// question's author. It expects localQuestionEnLigne to be set and to have at least one usage
    /// type.
    /// </summary>
    public void clicSurQuestion()
    {
        if (!chargementEnCours)
        {
            OM_AfficheurProblemeHorsLigne.problemeEnEdition = localSignalerProblemeEnJeu;
            PCA_CreationQuestion.localTypeUsageSelectionne = -1;
            InfoPCA.listTypeUsageSequenceEnCours.Clear();
            for (int u = 0; u < InfoPCA.listTypeUsage.Count; u++)
            {
                InfoPCA.listTypeUsageSequenceEnCours.Add(InfoPCA.listTypeUsage[u]);
            }
            InfoPCA.questionEnCreation = localQuestionEnLigne;
            InfoPCA.sequenceUtilisee = new Sequence();
            InfoPCA.sequenceUtilisee.typesUsages.Add(localQuestionEnLigne.listTypeUsage[0]);


            Utilisateur.utilisateurActuel = Utilisateur.recupUtilisateurAvecId(InfoPCA.questionEnCreation.ID_editeur, Utilisateur.listPreCharge);
            ThemeManager.adapterThemeUtilisable(FiltrerTheme.ListToutThemeBDD);

            SceneControllerLauncher.loadByName("PCA_CreationQuestion");
        }
        else
        {
            dialog.Open("Chargement en cours...", () =>
            {
                return;
            });
        }
    }

    /// <summary>
    /// Unlike the other handlers, this one does not load a scene itself. After setting the
    /// animation, its author and its form as globals, it hands off to the
    /// PCA_InitPostCreationAnimation coroutine along with this panel's dialog and popup.
    /// </summary>
    public void clicSurAnimation()
    {
        if (!chargementEnCours)
        {
            OM_AfficheurProblemeHorsLigne.problemeEnEdition = localSignalerProblemeEnJeu;
            PCA_AfficheurJeuPermanent.enCreationAnimationAleatoire = false;
            InfoPCA.animationEnCoursDeCreation = localAnimationAutomate;

            Utilisateur.utilisateurActuel = Utilisateur.recupUtilisateurAvecId(InfoPCA.animationEnCoursDeCreation.idEditeur, Utilisateur.listPreCharge);
            ThemeManager.adapterThemeUtilisable(FiltrerTheme.ListToutThemeBDD);
            ThemeManager.themesUtilises.Clear();
            InfoPCA.formulaireChoisi = FormulaireJeu.recupFormulairePrecharge(InfoPCA.animationEnCoursDeCreation.idFormulaire);

            StartCoroutine(initPostCreationAnimation.recupDonnesFormulaireAdataptionAutomate(dialog, popupChargement));
            
        }
        else
        {
            dialog.Open("Chargement en cours...", () =>
            {
                return;
            });
        }
    }

    /// <summary>
    /// The write only happens after "Confirmer"; "Annuler" does nothing.
    /// </summary>
    public void clicEnvoyerModification()
    {
        dialog.Open("Vous allez modifier le sigalement du problème !", () =>
        {
            StartCoroutine(enregistrerEtEnvoyerModif());
            return;

        }, "Confirmer", () =>
        {
            return;
        }, "Annuler");
    }

    /// <summary>
    /// UI values are copied into the report first, so the JSON sent reflects the moderator's edits.
    /// The coroutine waits one frame after adding the writer component before starting the write.
    /// </summary>
    private IEnumerator enregistrerEtEnvoyerModif()
    {
        //Maj Actuel en fonction de l'interface
        localSignalerProblemeEnJeu.problemeTraite = problemeTraite.isOn;
        localSignalerProblemeEnJeu.descriptionDuProbleme = descriptionProbleme.text;


        AjouterCaseBDD localModifCaseBDD = gameObject.AddComponent<AjouterCaseBDD>();

        yield return 0;
        yield return StartCoroutine(localModifCaseBDD.ecrireDansBDD(
        "probleme_animation",
        localSignalerProblemeEnJeu.ID,
         JsonUtility.ToJson(localSignalerProblemeEnJeu),
          localSignalerProblemeEnJeu.idAnimation,
        localSignalerProblemeEnJeu.problemeTraite,
        localSignalerProblemeEnJeu.problemeTraite,
        localSignalerProblemeEnJeu.idUtilisateur,
        localSignalerProblemeEnJeu.idQuestion));

        // Dismissing the success dialog clears the report held for other scenes and hides the
        // panel.
        dialog.Open("Modification effectuée ! ", () =>
        {
            OM_AfficheurProblemeHorsLigne.problemeEnEdition = null;
            ensembleVisible.SetActive(false);
            return;
        });
    }


}
