/*
 * Builds the animation-project workspace by loading shared data and then laying out one tile per
 * project. It loads the sound, image and video libraries, the usage types, the private and group
 * questions, and finally the user's projects, in that order. Questions and projects each get up to
 * three attempts, and the projects step runs only if the questions step succeeded. Projects in
 * state 1 are then deleted or re-saved before tiles for a new project, the existing projects and
 * empty placeholders are instantiated under supportProjet.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PCA_EspaceProjet : MonoBehaviour
{

    public GameObject supportProjet;
    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;
    public GameObject tutorialEspaceProjet;

    /// <summary>
    /// Reader components are added at runtime in Awake, so they share this GameObject and its
    /// coroutine lifetime.
    /// </summary>
    private LectureListAnimationUser lectureListProjetAnimation;
    private LectureQuestionUtilisateurBDD lectureListQuestionPriveeBDD;
    private LectureQuestionGroupementBDD lectureQuestionGroupement;
 
    /// <summary>
    /// Set by the two attempt coroutines and read by the retry loops in afficherToutLesProjets,
    /// which run them one after another, never at the same time.
    /// </summary>
    private bool erreurChargementBDD;
    private int nbTentativeLectureBDD;
    private LectureBDD lectureBDD;
   
    /// <summary>
    /// Static, so the result of the last layout stays readable without a reference to this
    /// instance: true when the project count has reached InfoPCA.nbMaxProjetAnimation.
    /// </summary>
    public static bool espaceProjetPlein;

    private PCA_EnregistrementAnimation enregistrementAnimation;

    void Awake()
    {
        // Created before any coroutine runs because Start immediately uses it to read the
        // libraries.
        lectureBDD = gameObject.AddComponent<LectureBDD>();
        FonctionGeneral.mettreEcranEnFenetre();
        PCA_AfficheurJeuPermanent.enCreationAnimationAleatoire = false;
        AffichageEspaceCultureGenerale.afficherAnimationCultureGenerale = false;
        lectureListProjetAnimation = gameObject.AddComponent<LectureListAnimationUser>();
        lectureListQuestionPriveeBDD = gameObject.AddComponent<LectureQuestionUtilisateurBDD>();
        lectureQuestionGroupement = gameObject.AddComponent<LectureQuestionGroupementBDD>();

        // Resets the shared editing state so a new visit to this scene starts with no questions
        // and the first sequence selected.
        PCA_AffichageAnimationEnCreation.toutesLesQuestions.Clear();
        InfoPCA.pointerSequenceEnEdition = 0;
        InfoPCA.premierAccesCreationAnimation = true;
        InfoPCA.premierQuestionInseree = false;
    }

    // Use this for initialization
    void Start()
    {
        // A fresh list on each Start; the project-loading attempts write into it and later
        // filtering removes entries in place.
        InfoPCA.listAnimationEnCreation = new List<AnimationAutomate>();
        StartCoroutine(afficherToutLesProjets());

        // SystemInfo.systemMemorySize is in megabytes, so devices under about 1.8 GB outside WebGL
        // free every cached attachment image and get a warning. Loading already started above and
        // keeps running.
        if (SystemInfo.systemMemorySize< 1800 && !(PlateformeUtilise.isWebGL()))
        {
            for (int i = 0; i < PieceJointeLocal.listPieceJointe.Count; i++)
            {
                // Destroys the texture asset itself, not just the reference, then nulls the slot
                // before the list is cleared.
                DestroyImmediate(PieceJointeLocal.listPieceJointe[i].image, true);
                PieceJointeLocal.listPieceJointe[i] = null;
            }
            PieceJointeLocal.listPieceJointe.Clear();
            dialog.Open("Votre appareil n'a pas la configuration minimale requise pour utiliser l'éditeur d'animation", () => { return; }, "Continuer");
        }

        
    }

    public IEnumerator afficherToutLesProjets()
    {
        // chargement bibliothèque son
        popupChargement.Open("Chargement bibliothèque son...");
        
        // Each library list is emptied before reading, and emptied again if parsing fails, so a
        // failed read leaves an empty list rather than stale or partial data.
        DonneeSon.listPreCharge.Clear();
        yield return null;

        yield return StartCoroutine(lectureBDD.lancerLecture("bibliotheque_son"));

        if(!FonctionGeneral.tentativeEnregistrementJSONDansList<DonneeSon>("DonneeSon", lectureBDD.recupTableauJson(), DonneeSon.listPreCharge, dialog, popupChargement))
        {
            DonneeSon.listPreCharge.Clear();
        }
        popupChargement.Open();
        
        // chargement bibliothèque image
        popupChargement.Open("Chargement bibliothèque image...");
       
        DonneeImage.listPreCharge.Clear();
        yield return null;
        yield return StartCoroutine(lectureBDD.lancerLecture("bibliotheque_image"));
        
        if(!FonctionGeneral.tentativeEnregistrementJSONDansList<DonneeImage>("DonneeImage", lectureBDD.recupTableauJson(), DonneeImage.listPreCharge, dialog, popupChargement))
        {
            DonneeImage.listPreCharge.Clear();
        }
        popupChargement.Open();

        // chargement bibliothèque Video
        popupChargement.Open("Chargement bibliothèque vidéo...");

        DonneeVideo.listPreCharge.Clear();
        yield return null;
        yield return StartCoroutine(lectureBDD.lancerLecture("bibliotheque_video"));

        if (!FonctionGeneral.tentativeEnregistrementJSONDansList<DonneeVideo>("DonneeVideo", lectureBDD.recupTableauJson(), DonneeVideo.listPreCharge, dialog, popupChargement))
        {
            DonneeVideo.listPreCharge.Clear();
        }
        popupChargement.Open();

        // chargement type usages
        popupChargement.Open("Chargement des types d'usage...");

        // Usage types are read only when the list is empty, so a filled list from an earlier visit
        // is reused.
        if (TypeUsage.listPrecharge.Count == 0)
        {
            yield return StartCoroutine(lectureBDD.lancerLecture("type_usage"));

            try
            {
                TypeUsage.listPrecharge = FonctionGeneral.recupListObjetApartirJson<TypeUsage>(lectureBDD.recupTableauJson());
                // Reading the first element throws on an empty result, which sends an empty
                // response into the catch block along with parse errors, leaving an empty list.
                string test = TypeUsage.listPrecharge[0].nom;
            }
            catch (System.Exception e)
            {
                // si pas de connexion internet : initialisation liste vide
                FonctionDebug.Log(e.ToString());
                TypeUsage.listPrecharge = new List<TypeUsage>();
            }
        }

        // chargement questions
        nbTentativeLectureBDD = 0;
        // Up to three attempts: each one clears the error flag, and the loop stops on the first
        // success. From the second attempt on, the popup shows the attempt number.
        do
        {
            nbTentativeLectureBDD++;
            erreurChargementBDD = false;

            if (nbTentativeLectureBDD < 2) popupChargement.Open("Chargement des questions privées...");
            else popupChargement.Open("Chargement des questions privées (" + nbTentativeLectureBDD.ToString() + "ième tentative)");
            yield return StartCoroutine(tentativeChargementQuestionPrive());

        } while (erreurChargementBDD && nbTentativeLectureBDD < 3);
        // Projects are loaded only after private questions succeed. Otherwise the user can retry
        // the whole sequence or close the application.
        if (!erreurChargementBDD)
        {

            // chargement et affichage projet
            nbTentativeLectureBDD = 0;
            do
            {
                nbTentativeLectureBDD++;
                erreurChargementBDD = false;

                if (nbTentativeLectureBDD < 2) popupChargement.Open("Chargement des projets...");
                else popupChargement.Open("Chargement des projets (" + nbTentativeLectureBDD.ToString() + "ième tentative)");
                yield return StartCoroutine(tentativeChargementEtAffichageProjet());

            } while (erreurChargementBDD && nbTentativeLectureBDD < 3);
            if (erreurChargementBDD)
            {
                popupChargement.ClosePanel();
                dialog.Open(
                    "Impossible de charger les projets",
                    () => 
                    {
                        // Retrying restarts the full coroutine, including the sound, image and
                        // video libraries and the usage types.
                        StartCoroutine(afficherToutLesProjets());
                    },
                    "Réessayer",
                    () =>
                    {
                        dialog.fermetureAppli();
                    },
                    "Fermer Pelradex"
                );
            }
            else
            {
                // Started without waiting, so the loading popup closes while projects in state 1
                // may still be deleted or saved.
                StartCoroutine(afficherLesProjets());
                popupChargement.ClosePanel();
            }
        }
        else
        {
            dialog.Open(
                "Impossible de charger les questions privées",
                () =>
                {
                    StartCoroutine(afficherToutLesProjets());
                },
                "Réessayer",
                () =>
                {
                    dialog.fermetureAppli();
                },
                "Fermer Pelradex"
            );
        }
    }

    private IEnumerator tentativeChargementEtAffichageProjet()
    {
        // Reads the current user's projects into InfoPCA.listAnimationEnCreation. A failed parse
        // sets the flag the retry loop checks.
        yield return StartCoroutine(lectureListProjetAnimation.lancerLecture("anim_automate", false, true, false, Utilisateur.utilisateurActuel.ID));

        if (!FonctionGeneral.tentativeEnregistrementJSONDansList<AnimationAutomate>("Projet", lectureListProjetAnimation.recupTableauJson(), InfoPCA.listAnimationEnCreation, dialog, popupChargement))
        {
            erreurChargementBDD = true;
        }
        else
        {
            popupChargement.Open();
        }

        // supprimer les projets null ou finalisés
        for (int i = 0; i < InfoPCA.listAnimationEnCreation.Count; i++)
        {
            // && binds tighter than ||, so an entry is removed when it is null, when its state is
            // neither 1 nor 14, or when its idFormulaire is 29. The null test comes first, so the
            // later calls never run on a null entry.
            if (InfoPCA.listAnimationEnCreation[i] == null || InfoPCA.listAnimationEnCreation[i].recupEtat() != 1 && InfoPCA.listAnimationEnCreation[i].recupEtat() != 14 || InfoPCA.listAnimationEnCreation[i].idFormulaire == 29)
            {
                InfoPCA.listAnimationEnCreation.RemoveAt(i);
                // Steps back after RemoveAt so the element shifted into index i is checked too.
                i--;
            }
        }
    }
    private IEnumerator tentativeChargementQuestionPrive()
    {
        // reccup question privée
        if (InfoPCA.listQuestionPrivee.Count == 0)
        {
            yield return StartCoroutine(lectureListQuestionPriveeBDD.lancerLecture("questions", Utilisateur.utilisateurActuel.ID));
            if (!FonctionGeneral.tentativeEnregistrementJSONDansList<QuestionEnLigne>("Questions privees", lectureListQuestionPriveeBDD.recupTableauJson(), InfoPCA.listQuestionPrivee, dialog, popupChargement))
            {
                InfoPCA.listQuestionPrivee.Clear();
                erreurChargementBDD = true;
            }
            else
            {
                popupChargement.Open();
            }
        }
        for (int i = 0; i < InfoPCA.listQuestionPrivee.Count; i++)
        {
            // Drops null, publicly moderated and inactive questions. IDs of kept questions are
            // added to listIDQuestionsPrivees without duplicates.
            if (InfoPCA.listQuestionPrivee[i] == null || InfoPCA.listQuestionPrivee[i].estModererPublic() || !InfoPCA.listQuestionPrivee[i].est_active)
            {
                InfoPCA.listQuestionPrivee.RemoveAt(i);
                i--;
            }
            else if (!InfoPCA.listIDQuestionsPrivees.Contains(InfoPCA.listQuestionPrivee[i].ID))
            {
                InfoPCA.listIDQuestionsPrivees.Add(InfoPCA.listQuestionPrivee[i].ID);
            }
        }

        // reccup des questions du groupement
        if (Groupement.groupementActuel != null && InfoPCA.listQuestionGroupement.Count == 0)
        {

            yield return StartCoroutine(lectureQuestionGroupement.lancerLecture("questions", true, true, true, Groupement.groupementActuel.ID));

            if (!FonctionGeneral.tentativeEnregistrementJSONDansList<QuestionEnLigne>("Questions groupement", lectureQuestionGroupement.recupTableauJson(), InfoPCA.listQuestionGroupement, dialog, popupChargement))
            {
                FonctionDebug.Log("Pas de question groupement");
            }
            else
            {
                FonctionDebug.Log("Nb questions groupement : " + InfoPCA.listQuestionGroupement.Count);
            }
        }
    }

    private IEnumerator afficherLesProjets()
    {
        // vérifier si les projet sont toujours utilisé
        for (int i = 0; i < InfoPCA.listAnimationEnCreation.Count; i++)
        {
            // Only projects in state 1 are handled. The saving component is created once, on the
            // first such project.
            if (InfoPCA.listAnimationEnCreation[i].recupEtat() == 1)
            {
                if (enregistrementAnimation == null)
                {
                    enregistrementAnimation = gameObject.AddComponent<PCA_EnregistrementAnimation>();
                }
                // A state-1 project whose ID is not in the user's listAnimationEnProjet is
                // deleted. The index is then stepped back so the same position is read again after
                // the deletion coroutine finishes.
                if (!Utilisateur.utilisateurActuel.listAnimationEnProjet.Contains(InfoPCA.listAnimationEnCreation[i].ID))
                {
                    yield return StartCoroutine(enregistrementAnimation.suppressionAnimation(InfoPCA.listAnimationEnCreation[i], dialog, popupChargement));
                    i--;
                }
                else
                {
                    // récupération de l'animation et passage en etat enregistrement api
                    InfoPCA.animationEnCoursDeCreation = InfoPCA.listAnimationEnCreation[i];
                    // Otherwise the project becomes the current animation, is marked state 14 with
                    // the save flag set, and is sent to the database before the loop moves on.
                    InfoPCA.animationEnCoursDeCreation.setEtatModeration(14);
                    InfoPCA.enregistrementProjet = true;
                    yield return StartCoroutine(enregistrementAnimation.chargerAnimationDansBDD(dialog, popupChargement));
                }
            }
        }
        
        // The "new project" tile appears only while there is room. Otherwise the space is flagged
        // full and the user is told to delete or finalise a project.
        if (InfoPCA.listAnimationEnCreation.Count < InfoPCA.nbMaxProjetAnimation)
        {
            espaceProjetPlein = false;
            afficherAnimation(new AnimationAutomate());
        }
        else
        {
            espaceProjetPlein = true;
            dialog.Open("Vous avez actuellement trop de projets en cours. Si vous souhaitez en créer un nouveau, vous devez supprimer ou finaliser un de vos projets existants.", () => { return; });
        }

        affichageAnimationAutomate(InfoPCA.listAnimationEnCreation);


        // Espaces projet de base pour les exemples d'animations
        for (int i = InfoPCA.listAnimationEnCreation.Count + 1; i < InfoPCA.nbMaxProjetAnimation; i++)
        {
            GameObject espaceExempleAnimation = (GameObject)Instantiate(UnityEngine.Resources.Load("PCA_ProjetPointille", typeof(GameObject)) as GameObject);
            Vector3 echelleEspace = espaceExempleAnimation.transform.localScale;
            // SetParent keeps the world scale by default, which changes localScale under a scaled
            // parent, so the prefab's local scale is saved first and restored after.
            espaceExempleAnimation.transform.SetParent(supportProjet.transform);
            espaceExempleAnimation.transform.localScale = echelleEspace;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    private void affichageAnimationAutomate(List<AnimationAutomate> listProjetAnimation)
    {
        for (int i = 0; i < listProjetAnimation.Count; i++)
        {
            afficherAnimation(listProjetAnimation[i]);
        }
    }

    private void afficherAnimation(AnimationAutomate inAnimation)
    {
        GameObject afficheurAnimation = (GameObject)Instantiate(Resources.Load("AfficheurJeu_PCA", typeof(GameObject)) as GameObject);
        // The tile gets this workspace and the shared dialog and popup, so its actions can use the
        // same UI as this class.
        afficheurAnimation.GetComponent<PCA_AfficheurJeu>().majAnimation(this, inAnimation, dialog, popupChargement);
        Vector3 echelleAfficheurAnimation = afficheurAnimation.transform.localScale;
        afficheurAnimation.transform.SetParent(supportProjet.transform);
        afficheurAnimation.transform.localScale = echelleAfficheurAnimation;
    }

    //----------------------------------------
    // fonction de changement d'interface
    //----------------------------------------
    public void clicBoutonRetour()
    {
        // Leaves the workspace by loading the Ca_Catalogue scene.
        SceneControllerLauncher.loadByName("Ca_Catalogue");
    }
}
