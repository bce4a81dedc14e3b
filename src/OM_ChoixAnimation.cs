/*
 * Drives the moderation screen: loads all animations once, then fills three
 * OM_AffichageListAnimation columns and handles the module dropdown, two group toggles and the
 * back button. Static fields keep the loaded flag, the chosen module, the chosen group and each
 * column's state across scene reloads, and the toggles work by changing idGroupementSelectionne
 * and reloading this scene. Start opens a loading dialog and runs LectureAnimationAmoderer, which
 * reads the anim_automate table while animationDejaChargee is false, parses it into
 * AnimationAutomate.listPreCharge and sets up the columns. Click handlers do nothing until that
 * coroutine sets initTermine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OM_ChoixAnimation : MonoBehaviour
{

    /// <summary>
    /// Null means all modules, and this value is read by the column filter in
    /// OM_AffichageListAnimation.
    /// </summary>
    public static ModuleJeu moduleSelectionne = null;

    /// <summary>
    /// animationDejaChargee skips the database read on later loads, and dejaAffiche makes the
    /// columns reopen on their remembered states.
    /// </summary>
    public static bool animationDejaChargee = false;
    public static bool dejaAffiche = false;
    /// <summary>
    /// Last state shown in each column, written by miseAjourDesPreferences on every column refresh.
    /// </summary>
    public static int etatModListAnimation1 = 0;
    public static int etatModListAnimation2 = 0;
    public static int etatModListAnimation3 = 0;

    /// <summary>
    /// Dropdown index, not a module index: 0 is all modules, i maps to ModuleJeu.listPreCharge[i -
    /// 1], and one past the list is JUKEBOX.
    /// </summary>
    public static int memoChoixModule = 0;
    /// <summary>
    /// -1 means no group. Otherwise it holds one of the two group constants, which makes the
    /// columns use the group states and filter on that group.
    /// </summary>
    public static int idGroupementSelectionne = -1;

    public OM_AffichageListAnimation affichageListAnimation1;
    public OM_AffichageListAnimation affichageListAnimation2;
    public OM_AffichageListAnimation affichageListAnimation3;
    public Dropdown dDChoixModule;
    public Toggle choixVoirAnimationBraroRel;
    public Toggle choixVoirAnimationBravivel;

    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;

    LectureBDD lectureToutAnimation;
    

    public const int ID_GROUPE_BRAVIVEL = 12349;
    public const int ID_GROUPE_BRAROREL = 12345;



    /// <summary>
    /// Handlers return at once until this is true. Any change events raised while Awake sets the
    /// dropdown and toggles, or before the columns are set up, therefore have no effect.
    /// </summary>
    private bool initTermine = false;

    private void Awake()
    {
        // Options follow the order clicChangementModule decodes: all modules at 0, then each
        // preloaded module, then JUKEBOX in moderation mode only.
        dDChoixModule.ClearOptions();
        List<Dropdown.OptionData> listModule = new List<Dropdown.OptionData>();
        listModule.Add(new Dropdown.OptionData("Tous les modules"));
        for (int animationPos = 0; animationPos < ModuleJeu.listPreCharge.Count; animationPos++)
        {
            listModule.Add(new Dropdown.OptionData(ModuleJeu.listPreCharge[animationPos].nom));
        }
        if(InfoGeneral.enModeration)
        {
            listModule.Add(new Dropdown.OptionData("JUKEBOX"));
        }

        dDChoixModule.AddOptions(listModule);
        dDChoixModule.value = memoChoixModule;

        // In moderation mode the toggles reflect the remembered group. Outside it they are hidden
        // and off.
        if(InfoGeneral.enModeration)
        {
            if(idGroupementSelectionne == ID_GROUPE_BRAROREL)
            {
                choixVoirAnimationBraroRel.isOn = true;
                choixVoirAnimationBravivel.isOn = false;
            }
            else if (idGroupementSelectionne == ID_GROUPE_BRAVIVEL)
            {
                choixVoirAnimationBraroRel.isOn = false;
                choixVoirAnimationBravivel.isOn = true;
            }
            else
            {
                choixVoirAnimationBraroRel.isOn = false;
                choixVoirAnimationBravivel.isOn = false;
            }
        }
        else
        {
            choixVoirAnimationBraroRel.gameObject.SetActive(false);
            choixVoirAnimationBravivel.gameObject.SetActive(false);
            choixVoirAnimationBraroRel.isOn = false;
            choixVoirAnimationBravivel.isOn = false;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        dialog.Open("Chargement des animations en cours...");

        StartCoroutine(LectureAnimationAmoderer());
 
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator LectureAnimationAmoderer()
    {
        // The read happens only while the flag is false. Later visits reuse
        // AnimationAutomate.listPreCharge, so newer database rows are not read again.
        if (!animationDejaChargee)
        {
            lectureToutAnimation = gameObject.AddComponent<LectureBDD>();
            // Gives the newly added LectureBDD a frame, so its Start has run before lancerLecture
            // begins.
            yield return 0;
            yield return StartCoroutine(lectureToutAnimation.lancerLecture("anim_automate", false, ""));

            AnimationAutomate.listPreCharge = FonctionGeneral.recupListObjetApartirJson<AnimationAutomate>(lectureToutAnimation.recupTableauJson());

        }

        dialog.ClosePanel();
        yield return 0;


        // First display uses default states, 3, 6 and 8 for group views and 4, 5 and 6 otherwise.
        // Later displays reuse the remembered states.
        if (!dejaAffiche)
        {
            if (AG_AccueilAdminGroupement.adminGroupementEnCours || idGroupementSelectionne != -1)
            {
                affichageListAnimation1.initAffichageAnimation(3, dialog, popupChargement);
                affichageListAnimation2.initAffichageAnimation(6, dialog, popupChargement);
                affichageListAnimation3.initAffichageAnimation(8, dialog, popupChargement);
            }
            else
            {
                affichageListAnimation1.initAffichageAnimation(4, dialog, popupChargement);
                affichageListAnimation2.initAffichageAnimation(5, dialog, popupChargement);
                affichageListAnimation3.initAffichageAnimation(6, dialog, popupChargement);
            }
        }
        else
        {
            // States 2 and 3 are copied first because each initAffichageAnimation call ends in
            // miseAjourDesPreferences, which overwrites all three statics. Without the copies,
            // refreshing column 1 would replace the remembered states of columns 2 and 3 with
            // whatever those columns showed before.
            int etat2 = etatModListAnimation2;
            int etat3 = etatModListAnimation3;
            affichageListAnimation1.initAffichageAnimation(etatModListAnimation1, dialog, popupChargement);
            affichageListAnimation2.initAffichageAnimation(etat2, dialog, popupChargement);
            affichageListAnimation3.initAffichageAnimation(etat3, dialog, popupChargement);
        }

        dejaAffiche = true;
        animationDejaChargee = true;
        initTermine = true;

    }

    public void clicVoirLesBraroRel()
    {
        if(initTermine)
        {
            // Clearing dejaAffiche makes the reloaded scene use default states for the new group.
            // animationDejaChargee stays true, so no new read happens.
            dejaAffiche = false;
            if (choixVoirAnimationBraroRel.isOn)
            {
                idGroupementSelectionne = ID_GROUPE_BRAROREL;
            }
            else
            {
                idGroupementSelectionne = -1;
            }

            SceneControllerLauncher.loadByName("OM_ChoixAnimation");
        }
    }

    public void clicVoirLesBravivel()
    {
        if (initTermine)
        {
            dejaAffiche = false;
            if (choixVoirAnimationBravivel.isOn)
            {
                idGroupementSelectionne = ID_GROUPE_BRAVIVEL;
            }
            else
            {
                idGroupementSelectionne = -1;
            }

            SceneControllerLauncher.loadByName("OM_ChoixAnimation");
        }
    }

    public void clicAnnuler()
    {
        // Goes back to RMM editing when that is in progress, otherwise to the admin home in
        // moderation mode or to the group admin home.
        if (RMM_EditionRemueMeninge.enCoursEditionRemueMeninge)
        {
            SceneControllerLauncher.loadByName("RMM_EditionRemueMeninge");
        }
        else
        {
            if (InfoGeneral.enModeration)
            {
                SceneControllerLauncher.loadByName("AccueilAdmin");
            }
            else
            {
                SceneControllerLauncher.loadByName("AG_AccueilAdminGroupement");
            }
        }
    }

    public void miseAjourDesPreferences()
    {
        etatModListAnimation1 = affichageListAnimation1.localEtatAnimationSouhaite;
        etatModListAnimation2 = affichageListAnimation2.localEtatAnimationSouhaite;
        etatModListAnimation3 = affichageListAnimation3.localEtatAnimationSouhaite;
    }

    public void clicChangementModule()
    {
        if (initTermine)
        {
            memoChoixModule = dDChoixModule.value;
            if (memoChoixModule == 0)
            {
                moduleSelectionne = null;
            }
            else
            {
                // An index past the preloaded modules is the JUKEBOX option. Example: with 3
                // modules, index 4 gives 3, which is not below 3, so a new ModuleJeu is built
                // whose listFormulaire holds only 29.
                if(memoChoixModule - 1 < ModuleJeu.listPreCharge.Count)
                {
                    moduleSelectionne = ModuleJeu.listPreCharge[memoChoixModule - 1];
                }
                else
                {
                    moduleSelectionne = new ModuleJeu();
                    moduleSelectionne.nom = "JUKEBOX";
                    moduleSelectionne.listFormulaire.Add(29);
                }
                
            }

            // Copied for the same reason as in LectureAnimationAmoderer, because each column
            // refresh rewrites all three statics.
            int etat2 = etatModListAnimation2;
            int etat3 = etatModListAnimation3;
            affichageListAnimation1.initAffichageAnimation(etatModListAnimation1, dialog, popupChargement);
            affichageListAnimation2.initAffichageAnimation(etat2, dialog, popupChargement);
            affichageListAnimation3.initAffichageAnimation(etat3, dialog, popupChargement);

        }
    }
}
