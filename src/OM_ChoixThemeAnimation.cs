/*
 * Lets an admin choose the current themes and current animations. On start, init loads animations
 * and animation types from the database, keeps only the catalogue animations, and creates a theme
 * widget for each theme flagged themeDuMoment and an animation widget for each catalogue animation
 * linked to type_animation record 23. After that, majAnimationAffichee rebuilds the animation
 * widgets from the theme widgets that are not removed: an animation stays shown if it shares at
 * least one theme with them. Saving writes each animation's added or removed flag to record 23 and
 * each theme's themeDuMoment value, then reloads the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class OM_ChoixThemeAnimation : MonoBehaviour
{
    public OM_RechercheThemeAnimationMoment scriptRechercheTheme;
    public GameObject afficheurAnimation;
    public GameObject supportAfficheurAnimation;
    public Text texteRecapAnimation;
    public GameObject afficheurTheme;
    public GameObject supportAfficheurTheme;
    private LectureBDD lectureAnimation;
    private LectureBDD lectureTypeAnimation;
    private AjouterRetirerAnimDeTypeAnim ajouterRetirerAnimDeTypeAnim;
    private ModifierCaseBDD modifierThemeBDD;
    /// <summary>
    /// Holds at most one widget per animation ID, because ajouterAnimationMoment reuses a widget it
    /// finds instead of cloning another; entries can test as null once their object is destroyed,
    /// so every loop checks them.
    /// </summary>
    private List<OM_AfficheurAnimationDuMoment> listAfficheurAnimationDuMomment = new List<OM_AfficheurAnimationDuMoment>();
    /// <summary>
    /// Holds one widget per theme ID, on the same reuse rule as the animation list, with the same
    /// null checks.
    /// </summary>
    private List<OM_afficheurThemeDuMomment> listAfficheurThemeDuMomment = new List<OM_afficheurThemeDuMomment>();
    public DialogueModaleLauncher dialog;
    /// <summary>
    /// Filled by init with the preloaded animations whose isInCatalogue() is true; both refresh
    /// passes and the initial selection read only this subset.
    /// </summary>
    private List<AnimationAutomate> listAnimationCatalogue = new List<AnimationAutomate>();
    /// <summary>
    /// When set to true, the next Update starts one refresh and clears the flag, so several
    /// settings within one frame give a single refresh.
    /// </summary>
    public bool lancerMajAnimationAffiche;
    void Awake()
    {
        // The two templates are only cloned, so they are hidden and only their clones appear in
        // the containers.
        afficheurAnimation.SetActive(false);
        afficheurTheme.SetActive(false);
    }
    void Start()
    {
        StartCoroutine(init());
    }
    void Update()
    {
        if (lancerMajAnimationAffiche)
        {
            StartCoroutine(majAnimationAffichee());
            lancerMajAnimationAffiche = false;
        }
    }
    public IEnumerator init()
    {
        // The animation list is static and is loaded only when it is still empty, so it is read
        // once per run, while the animation types are read again on every init.
        if (AnimationAutomate.listPreCharge.Count == 0)
        {
            lectureAnimation = gameObject.AddComponent<LectureBDD>();
            // Waiting one frame lets the newly added LectureBDD component run its Start before it
            // is used.
            yield return null;
            yield return StartCoroutine(lectureAnimation.lancerLecture("anim_automate", false, ""));
            AnimationAutomate.listPreCharge = FonctionGeneral.recupListObjetApartirJson<AnimationAutomate>(lectureAnimation.recupTableauJson());
        }
        lectureTypeAnimation = gameObject.AddComponent<LectureBDD>();
        yield return null;
        yield return StartCoroutine(lectureTypeAnimation.lancerLecture("type_animation", false, ""));
        TypeAnimation.listPreCharge = FonctionGeneral.recupListObjetApartirJson<TypeAnimation>(lectureTypeAnimation.recupTableauJson());
        // Cleared so that calling init again does not add duplicates to the catalogue subset.
        listAnimationCatalogue.Clear();
        for (int i = 0; i < AnimationAutomate.listPreCharge.Count; i++)
        {
            if (AnimationAutomate.listPreCharge[i].isInCatalogue())
            {
                listAnimationCatalogue.Add(AnimationAutomate.listPreCharge[i]);
            }
        }
        scriptRechercheTheme.initThemeAvecAnimationCatalogue(listAnimationCatalogue, this);
        // Themes already flagged as current are added with inThemeDejaMoment true, which stops
        // clicChoixAjoutTheme from starting a refresh for each one.
        for (int i = 0; i < FiltrerTheme.ListToutThemeBDD.Count; i++)
        {
            if (FiltrerTheme.ListToutThemeBDD[i].themeDuMoment)
            {
                clicChoixAjoutTheme(FiltrerTheme.ListToutThemeBDD[i], true);
            }
        }
        for (int i = 0; i < listAnimationCatalogue.Count; i++)
        {
            // A catalogue animation is treated as current when its ID is in liensAnimation of
            // record 23; it is added with false, the same value the widget gets for an existing
            // selection.
            if (TypeAnimation.recupTypeAnimationPrecharge(23).liensAnimation.Contains(listAnimationCatalogue[i].ID))
            {
                ajouterAnimationMoment(listAnimationCatalogue[i], false);
            }
        }
        // One refresh after all initial widgets exist aligns the animations with the loaded
        // themes.
        StartCoroutine(majAnimationAffichee());
    }
    public IEnumerator majAnimationAffichee()
    {

        // Waiting one frame lets objects destroyed during the current frame test as null in the
        // checks below.
        yield return null;
        // Active themes are those whose widget is still alive and whose flagRetire is hidden; each
        // ID is collected once.
        List<int> idThemeActif = new List<int>();
        for (int j = 0; j < listAfficheurThemeDuMomment.Count; j++)
        {
            if (listAfficheurThemeDuMomment[j] != null && listAfficheurThemeDuMomment[j].gameObject != null)
            {
                if (!listAfficheurThemeDuMomment[j].flagRetire.activeSelf)
                {
                    if (!idThemeActif.Contains(listAfficheurThemeDuMomment[j].localTheme.ID))
                    {
                        idThemeActif.Add(listAfficheurThemeDuMomment[j].localTheme.ID);
                    }
                }
            }
        }
        // First pass: an existing widget stays shown if any of its animation's themes is active.
        // For example, themes [4, 9] with active [9] keep it shown, and themes [4] with active [9]
        // make it call retirerAnimationDuMoment.
        List<int> idAnimationActif = new List<int>();
        for (int j = 0; j < listAfficheurAnimationDuMomment.Count; j++)
        {
            if (listAfficheurAnimationDuMomment[j] != null)
            {
                bool activer = false;
                for (int i = 0; i < listAfficheurAnimationDuMomment[j].localAnimation.listThemes.Count; i++)
                {
                    if (idThemeActif.Contains(listAfficheurAnimationDuMomment[j].localAnimation.listThemes[i]))
                    {
                        activer = true;
                        break;
                    }
                }
                if (activer)
                {
                    listAfficheurAnimationDuMomment[j].flagAnimationRetire.SetActive(false);
                    if (!idAnimationActif.Contains(listAfficheurAnimationDuMomment[j].localAnimation.ID))
                    {
                        idAnimationActif.Add(listAfficheurAnimationDuMomment[j].localAnimation.ID);
                    }
                }
                else
                {
                    listAfficheurAnimationDuMomment[j].retirerAnimationDuMoment();
                }
            }

        }
        // Second pass: catalogue animations not kept in the first pass get a widget, passing true,
        // when one of their themes is active; ajouterAnimationMoment reuses any existing widget
        // for that ID.
        for (int j = 0; j < listAnimationCatalogue.Count; j++)
        {
            if (!idAnimationActif.Contains(listAnimationCatalogue[j].ID))
            {
                bool ajouter = false;
                for (int i = 0; i < listAnimationCatalogue[j].listThemes.Count; i++)
                {
                    if (idThemeActif.Contains(listAnimationCatalogue[j].listThemes[i]))
                    {
                        ajouter = true;
                        break;
                    }
                }
                if (ajouter)
                {
                    ajouterAnimationMoment(listAnimationCatalogue[j], true);
                }
            }
        }

        majRecapAnimationMoment();

    }
    /// <summary>
    /// The added count is independent of the other two, while each non-null widget counts as either
    /// removed or displayed. For example, 5 widgets with 2 removed and 1 added give 3 displayed, 1
    /// added and 2 removed.
    /// </summary>
    private void majRecapAnimationMoment()
    {
        int nbAnimeAffiche = 0;
        int nbAnimeRetire = 0;
        int nbAnimeAjoute = 0;
        for (int j = 0; j < listAfficheurAnimationDuMomment.Count; j++)
        {
            if (listAfficheurAnimationDuMomment[j] != null)
            {
                if (listAfficheurAnimationDuMomment[j].flagAnimationAjoute.activeSelf)
                {
                    nbAnimeAjoute += 1;
                }
                if (listAfficheurAnimationDuMomment[j].flagAnimationRetire.activeSelf)
                {
                    nbAnimeRetire += 1;
                }
                else
                {
                    nbAnimeAffiche += 1;
                }
            }
        }
        texteRecapAnimation.text = nbAnimeAffiche.ToString() + " animations du moment\n" + nbAnimeAjoute.ToString() + " animations ajoutées\n" + nbAnimeRetire.ToString() + " animations retirées";
    }
    /// <summary>
    /// Looks up a widget by animation ID. A match only hides its removal flag, so no duplicate
    /// appears; otherwise the template is cloned into the container and initialised with the
    /// animation.
    /// </summary>
    public void ajouterAnimationMoment(AnimationAutomate inAnimation, bool inDejaAnimationMoment)
    {
        int indexAnimation = -1;
        for (int i = 0; i < listAfficheurAnimationDuMomment.Count; i++)
        {
            if (listAfficheurAnimationDuMomment[i] != null)
            {
                if (listAfficheurAnimationDuMomment[i].localAnimation.ID == inAnimation.ID)
                {
                    indexAnimation = i;
                    break;
                }
            }
        }
        if (indexAnimation == -1)
        {
            GameObject go = Instantiate(afficheurAnimation, supportAfficheurAnimation.transform);
            go.SetActive(true);
            listAfficheurAnimationDuMomment.Add(go.GetComponent<OM_AfficheurAnimationDuMoment>());
            listAfficheurAnimationDuMomment[listAfficheurAnimationDuMomment.Count - 1].init(inAnimation, inDejaAnimationMoment);
        }
        else
        {
            listAfficheurAnimationDuMomment[indexAnimation].flagAnimationRetire.SetActive(false);
        }

        return;
    }
    /// <summary>
    /// Looks up a widget by theme ID in the same way as ajouterAnimationMoment. A theme picked by
    /// the user (inThemeDejaMoment false) also triggers a refresh, so matching animations appear at
    /// once.
    /// </summary>
    public void clicChoixAjoutTheme(ThemeEnLigne inTheme, bool inThemeDejaMoment)
    {
        int indexAfficheur = -1;
        for (int i = 0; i < listAfficheurThemeDuMomment.Count; i++)
        {
            if (listAfficheurThemeDuMomment[i] != null)
            {
                if (listAfficheurThemeDuMomment[i].gameObject != null)
                {
                    if (listAfficheurThemeDuMomment[i].localTheme.ID == inTheme.ID)
                    {
                        indexAfficheur = i;
                        break;
                    }
                }
            }
        }
        if (indexAfficheur == -1)
        {
            GameObject go = Instantiate(afficheurTheme, supportAfficheurTheme.transform);
            go.SetActive(true);
            listAfficheurThemeDuMomment.Add(go.GetComponent<OM_afficheurThemeDuMomment>());
            listAfficheurThemeDuMomment[listAfficheurThemeDuMomment.Count - 1].init(inTheme, inThemeDejaMoment, this);
        }
        else
        {
            listAfficheurThemeDuMomment[indexAfficheur].flagRetire.SetActive(false);
        }

        if (!inThemeDejaMoment)
        {
            StartCoroutine(majAnimationAffichee());
        }
        return;
    }
    public void clicQuitter()
    {
        // Leaving discards all unsaved flags; the cancel callback does nothing and keeps the page
        // open.
        dialog.Open("Etes-vous certain de vouloir quitter sans enregistrer ?",()=> {
            SceneControllerLauncher.loadByName("AccueilAdmin");
        }, "Quitter",()=> {
        }, "Annuler");
    }
    public void clicEnregistrer()
    {
        dialog.Open("Etes-vous certain de vouloir enregistrer ?", () => {
            StartCoroutine(enregistrerModification());
        }, "Enregistrer", () => {
        }, "Annuler");
    }
    /// <summary>
    /// The two writer components are added at the first save and reused by later saves.
    /// </summary>
    private IEnumerator enregistrerModification()
    {
        
        if (ajouterRetirerAnimDeTypeAnim==null)
        {
            ajouterRetirerAnimDeTypeAnim = gameObject.AddComponent<AjouterRetirerAnimDeTypeAnim>();
        }
        if (modifierThemeBDD == null)
        {
            modifierThemeBDD = gameObject.AddComponent<ModifierCaseBDD>();
        }
        yield return null;
        // Each write is awaited before the next one. If both flags are visible, the added flag
        // wins because it is tested first.
        for (int j = 0; j < listAfficheurAnimationDuMomment.Count; j++)
        {
            if (listAfficheurAnimationDuMomment[j] != null)
            {
                if (listAfficheurAnimationDuMomment[j].flagAnimationAjoute.activeSelf)
                {
                    yield return StartCoroutine(ajouterRetirerAnimDeTypeAnim.ecrireDansBDD("type_animation", 23, listAfficheurAnimationDuMomment[j].localAnimation.ID, true));
                    FonctionDebug.Log(listAfficheurAnimationDuMomment[j].localAnimation.nom + " ajoutee aux animations du momment");
                }
                else if (listAfficheurAnimationDuMomment[j].flagAnimationRetire.activeSelf)
                {
                    yield return StartCoroutine(ajouterRetirerAnimDeTypeAnim.ecrireDansBDD("type_animation", 23, listAfficheurAnimationDuMomment[j].localAnimation.ID, false));
                    FonctionDebug.Log(listAfficheurAnimationDuMomment[j].localAnimation.nom + " retiree des animations du momment");
                }
            }
        }
        // themeDuMoment is set on the widget's theme object, and that whole object, serialized to
        // JSON, is sent for the row with its ID.
        for (int j = 0; j < listAfficheurThemeDuMomment.Count; j++)
        {
            if (listAfficheurThemeDuMomment[j] != null)
            {
                ThemeEnLigne leTheme = listAfficheurThemeDuMomment[j].localTheme;
                if (listAfficheurThemeDuMomment[j].flagAjoute.activeSelf)
                {
                    leTheme.themeDuMoment = true;
                    yield return StartCoroutine(modifierThemeBDD.modifierDansBDD("themes", JsonUtility.ToJson(leTheme), leTheme.ID));
                    FonctionDebug.Log(leTheme.nom + " ajoutee aux themes du momment");
                }
                else if (listAfficheurThemeDuMomment[j].flagRetire.activeSelf)
                {
                    leTheme.themeDuMoment = false;
                    yield return StartCoroutine(modifierThemeBDD.modifierDansBDD("themes", JsonUtility.ToJson(leTheme), leTheme.ID));
                    FonctionDebug.Log(leTheme.nom + " retiree aux themes du momment");
                }
            }
        }
        // Reloading the scene rebuilds every widget from the database, which clears all added and
        // removed flags.
        SceneControllerLauncher.loadByName("OM_ChoixThemeAnimation");
    }
}
