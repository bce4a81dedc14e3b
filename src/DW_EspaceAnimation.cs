/*
 * Shows the current challenge's animations that are already on the device, deletes downloaded
 * animation folders that are not part of it, and offers to fetch the missing ones. Awake discards
 * pending download requests and game data, then computes the challenge's progress percentage
 * before Start runs. The display coroutine first waits for the offline animations and shared
 * content to be read. It then compares EspaceAnimationHorsLigne.listAnimationDejaTelechargee with
 * DefiPelradex.defiEnCours.listIdAnimation. Missing animations are queued on
 * telechargementAnimation after the module, form and graphic-version catalogues are reloaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DW_EspaceAnimation : MonoBehaviour
{
    public GameObject afficheurAnimation;
    public GameObject supportAnimations;

    public DialogueModaleLauncher Dialog;
    public PopupChargement popupChargement;

    public static bool enCoursDutilisation;

    public TelechargementAnimation telechargementAnimation;

    //reference
    public ChargementEspaceHorsLigne chargementEspaceHorsLigne;

    /// <summary>
    /// Becomes true once the downloaded animations are shown, before the check for missing ones;
    /// nothing in this class sets it back.
    /// </summary>
    public bool affichageTermine = false;

    //defi
    int localProgressionDefi;

    /// <summary>
    /// Created on the first download request and reused by later ones.
    /// </summary>
    LectureListBDD lectureListBDD;

    void Awake()
    {
        // Pending download requests from earlier scenes are discarded before anything is queued
        // here.
        TelechargementAnimation.effacerToutesDemandesDeTelechargement();

        ChargementEnJeu.resetDesDonneesJeux();

        afficheurAnimation.SetActive(false);

        enCoursDutilisation = true;

        ChargementEnJeu.nomRepertoirePJ = "";

        ModeApplication.setNavigation(3);

        //mise a jour de l'historique de navigation
        HistoriqueUtilisation.updateDernierHistoriqueAvecNouveauFichierHL();

        //on calcule le pourcentage de progression du defi
        localProgressionDefi = HistoriqueUtilisation.historiqueDefi.pctProgressionTotalDefi(DefiPelradex.defiEnCours);

        FonctionGeneral.mettreEcranEnFenetre();
    }

    // Start is called before the first frame update
    void Start()
    {
        popupChargement.Open();

        StartCoroutine(afficheToutesLesAnimations());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator afficheToutesLesAnimations()
    {
        yield return null;

        //on recupere toutes les animations dispo hors lignes
        yield return StartCoroutine(chargementEspaceHorsLigne.recuperationDesAnimationsHorsLigneSurDevice());

        //on recupere aussi les parties partagees et videothequivey si dispo
        yield return StartCoroutine(chargementEspaceHorsLigne.recuperationPartieGeneralSurDevice());

        //on affiche maintenant toutes les animations finies qui sont dans le defi
        for (int i=0; i< EspaceAnimationHorsLigne.listAnimationDejaTelechargee.Count; i++)
        {
            //est ce que l'animation est bien dans Defi
            if(DefiPelradex.defiEnCours.listIdAnimation.Contains(EspaceAnimationHorsLigne.listAnimationDejaTelechargee[i].ID))
            {
                // Only animations listed in the challenge get a displayer.
                afficherAnimation(EspaceAnimationHorsLigne.listAnimationDejaTelechargee[i]);
            }
            else
            {
                // A downloaded animation that is not in the challenge has its folder under
                // repertoireDefi/ensemblePJ deleted, so its files must be fetched again if it is
                // later added.
                saveOnDisk.supprimerDossier(InfoGeneral.repertoireLauncher + "/repertoireDefi/ensemblePJ/Animation" + EspaceAnimationHorsLigne.listAnimationDejaTelechargee[i].ID.ToString(), false);
            }
        }
        
        // The message appears only at exactly 100 percent, and only when an establishment is set.
        if(localProgressionDefi == 100 && Etablissement.etablissementActuel != null)
        {
            FonctionDebug.Log("DETECTION DEFI TERMINE");
            Dialog.Open("Félicitations, vous avez terminé le défi ! Éteignez l’application puis reconnectez-vous pour que votre score soit pris en compte.", () =>
            {
                return;

            }, "OK");
        }

        //on signal l'arret du chargement
        affichageTermine = true;

        //on verifie si il y a des anim a charger
        yield return null;
        // Challenge IDs not yet on the device are gathered once each. For listIdAnimation [4, 9,
        // 4] with only 9 downloaded, the result is [4].
        List<int> listIdDesAnimationsACharger = new List<int>();
        for (int i = 0; i < DefiPelradex.defiEnCours.listIdAnimation.Count; i++)
        {
            if (!EspaceAnimationHorsLigne.isAnimationDejaTelechargee(DefiPelradex.defiEnCours.listIdAnimation[i]))
            {
                if (!listIdDesAnimationsACharger.Contains(DefiPelradex.defiEnCours.listIdAnimation[i]))
                {
                    listIdDesAnimationsACharger.Add(DefiPelradex.defiEnCours.listIdAnimation[i]);
                }
            }
        }

        if (listIdDesAnimationsACharger.Count > 0)
        {
            // An offline session is only told about the gap; an online one may start the download,
            // which receives this list.
            if (InfoMC.sessionHorsLigne)
            {
                Dialog.Open("Vous n'avez pas téléchargé toutes les animations du défi. Connectez-vous pour télécharger les animations manquantes.", () =>
                {
                    return;

                }, "OK");
            }
            else
            {
                Dialog.Open("Vous n'avez pas téléchargé toutes les animations du défi. Voulez-vous télécharger les animations manquantes tout de suite ?", () =>
                {
                    StartCoroutine(lancerTelechargementAnimationManquante(listIdDesAnimationsACharger));


                }, "Oui", () =>
                {
                    return;

                }, "Non");
            }
        }

        // The popup closes here whatever the dialog outcome; the download coroutine reopens it if
        // it is started.
        popupChargement.ClosePanel();
    }

    public void afficherAnimation(AnimationAutomate inAnimation)//(de la section telechargee)
    {
        GameObject instanceInteraction = Instantiate(afficheurAnimation, supportAnimations.transform) as GameObject;
        instanceInteraction.SetActive(true);
        // Each clone receives the animation plus this scene's dialog and popup through
        // majAnimation.
        instanceInteraction.GetComponent<DW_AfficheurJeu>().majAnimation(inAnimation, Dialog, popupChargement);
    }

    public void clicRetour()
    {
        // Confirmation is asked only while a download is running; otherwise the home scene loads
        // at once.
        Dialog.demandeConfirmationSiCondition(TelechargementAnimation.isTelechargementEnCours(), "Le ou les téléchargements en cours vont être annulés.", () =>
        {
            SceneControllerLauncher.loadByName("DW_AccueilDefi");

        });
    }

    IEnumerator lancerTelechargementAnimationManquante(List<int> inListIdAnimationACharger)
    {
        popupChargement.Open();

        LectureBDD lireEnsembleModule = gameObject.AddComponent<LectureBDD>();
        yield return StartCoroutine(lireEnsembleModule.lancerLecture("module_jeu"));
        // A failed catalogue load leaves that preloaded list empty.
        if (!FonctionGeneral.tentativeEnregistrementJSONDansList<ModuleJeu>("Module", lireEnsembleModule.recupTableauJson(), ModuleJeu.listPreCharge, Dialog, popupChargement))
        {
            FonctionDebug.Log("problème chargement module...");
            ModuleJeu.listPreCharge.Clear();
        }

        popupChargement.Open();

        LectureBDD lireEnsembleFormulaire = gameObject.AddComponent<LectureBDD>();
        yield return StartCoroutine(lireEnsembleFormulaire.lancerLecture("formulaire_jeu"));
        if (!FonctionGeneral.tentativeEnregistrementJSONDansList<FormulaireJeu>("Formulaire", lireEnsembleFormulaire.recupTableauJson(), FormulaireJeu.listPreCharge, Dialog, popupChargement))
        {
            FonctionDebug.Log("problème chargement formulaire...");
            FormulaireJeu.listPreCharge.Clear();
        }

        LectureBDD lireEnsemblVersionGraphique = gameObject.AddComponent<LectureBDD>();
        yield return StartCoroutine(lireEnsemblVersionGraphique.lancerLecture("nouvelle_version_graphique"));
        if (!FonctionGeneral.tentativeEnregistrementJSONDansList<VersionGraphique>("Version graphique", lireEnsemblVersionGraphique.recupTableauJson(), VersionGraphique.listPreCharge, Dialog, popupChargement))
        {
            FonctionDebug.Log("problème chargement version graphique...");
            VersionGraphique.listPreCharge.Clear();
        }


        //on recupere les animations a telecharger
        if(lectureListBDD == null)
        {
            lectureListBDD = gameObject.AddComponent<LectureListBDD>();
        }

        // Only the requested IDs are read, passed as a list of strings.
        yield return StartCoroutine(lectureListBDD.lancerLecture("anim_automate", FonctionGeneral.convertirListIntEnListString(inListIdAnimationACharger)));

        List<AnimationAutomate> localListeAnimATelecharger = FonctionGeneral.recupListObjetApartirJson<AnimationAutomate>(lectureListBDD.recupTableauJson());
        
        //je les envois au telechargement
        for (int i = 0; i < localListeAnimATelecharger.Count; i++)
        {
            if(localListeAnimATelecharger[i] != null)
            {
                // Null entries are logged with their index and skipped, and the rest are queued
                // with false as the second argument.
                telechargementAnimation.ajouterUneAnimationAtelecharger(localListeAnimATelecharger[i], false);
            }
            else
            {
                FonctionDebug.Log("Impossible de trouver animation " + i.ToString());
            }
        }
    }
}
