/*
 * Drives the theme moderation screen. It shows the theme held in InfoOM.themeEnModeration, its
 * parents (themes listing it as a child) and its children, and turns clicks into scene changes or
 * server writes. lancerModerationTheme must run first: it snapshots the theme into
 * InfoOM.themeAvantModeration, clears the four static change lists and loads this scene. Pending
 * parent and child link changes live in those static lists so they survive trips to the
 * OM_ChoixTheme scene, whose mode is set through OM_ChoixTheme.themeAchercher before each load.
 * Writes go through helper components added in Start, whose coroutines are awaited before their
 * reply is read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class OM_ModerationTheme : MonoBehaviour
{
    #region attribut
    /// <summary>
    /// Pending link changes as theme IDs. They are static so they survive scene loads, and any
    /// non-empty list makes themeModifie return true.
    /// </summary>
    public static List<int> themeEnfantAjoute = new List<int>();
    public static List<int> themeEnfantRetire = new List<int>();
    public static List<int> themeParentAjoute = new List<int>();
    public static List<int> themeParentRetire = new List<int>();

    private OM_EnvoyerModificationTheme envoyerModificationTheme;
    private SupprimerElementBDD supprimerThemeBDD;
    private ModifierNomElementBDD modifierNomElementBDD;
    private ModifierCaseBDD modifierCaseBDD;
    private UploadImageToServer uploadImageToServer;
    /// <summary>
    /// Unlike the helpers added in Start, these two are created lazily by the deletion coroutines
    /// on first use.
    /// </summary>
    private AjoutModifQuestionBDD scriptModifQuestion;
    private AjoutModifCaseBDDgeneric scriptModifAnimation;
    #endregion

    #region attribut gameObject
    public GameObject supportThemeParent;
    public GameObject supportThemeEnfant;
    public Text affichageIDTheme;
    public Text affichageTitreTheme;
    public Text affichageNbQuestionDirect;
    public Text affichageNbQuestionTotal;
    public InputField entreeNouveauNomTheme;
    public InputField nomApparitionTheme;
    public DialogueModaleLauncher dialog;
    public Toggle choixArtiste;
    public RechercherImagePC rechercheImage;

    private const int minLettreDeclanchementRecherche = 3;
    #endregion

    // Start is called before the first frame update
    void Start()
    {
        // The helpers are added to this object so their coroutines can be started from here, and
        // every click handler that writes to the server relies on them existing.
        envoyerModificationTheme = gameObject.AddComponent<OM_EnvoyerModificationTheme>();
        supprimerThemeBDD = gameObject.AddComponent<SupprimerElementBDD>();
        modifierNomElementBDD = gameObject.AddComponent<ModifierNomElementBDD>();
        uploadImageToServer = gameObject.AddComponent<UploadImageToServer>();
        modifierCaseBDD = gameObject.AddComponent<ModifierCaseBDD>();
        afficherThemeAModerer();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// permet d'affiche le theme a afficher
    /// </summary>
    public void afficherThemeAModerer()
    {
        // Reads the static theme set by lancerModerationTheme; this scene must not be loaded
        // without it.
        affichageIDTheme.text = InfoOM.themeEnModeration.ID.ToString();
        // The choixArtiste toggle mirrors whether type equals 2, and only in that case is the
        // image picker initialised with the theme upload folder and the current icon path.
        if (InfoOM.themeEnModeration.type == 2)
        {
            choixArtiste.isOn = true;
            rechercheImage.initialisation("upload/Image/Theme/", InfoOM.themeEnModeration.lienIcone);
        }
        else
        {
            choixArtiste.isOn = false;
        }
        affichageTitreTheme.text = InfoOM.themeEnModeration.nom;
        nomApparitionTheme.text = InfoOM.themeEnModeration.nomAvecMajEtAccent;
        // Counts only the questions linked directly to this theme, hence the " direct" suffix.
        affichageNbQuestionDirect.text = InfoOM.themeEnModeration.lienQuestion.Count.ToString() + " direct";
        // Rows are cleared before rebuilding so repeated calls do not duplicate them. Destroy only
        // takes effect at the end of the frame.
        viderListThemeAffiche();
        // Parents are not stored on the theme. They are found by scanning every loaded theme for
        // one whose child list contains this ID.
        for (int i = 0; i < FiltrerTheme.ListToutThemeBDD.Count; i++)
        {
            if (FiltrerTheme.ListToutThemeBDD[i].lienThemesEnfants.Contains(InfoOM.themeEnModeration.ID))
            {
                ajouterThemeAlaList(FiltrerTheme.ListToutThemeBDD[i], true);
            }
        }
        for (int i = 0; i < InfoOM.themeEnModeration.lienThemesEnfants.Count; i++)
        {
            // Child IDs that do not resolve to a loaded theme are skipped without a message.
            ThemeEnLigne leTheme = ThemeEnLigne.recupThemeAvecId(InfoOM.themeEnModeration.lienThemesEnfants[i], FiltrerTheme.ListToutThemeBDD);
            if (leTheme != null)
            {
                ajouterThemeAlaList(leTheme, false);
            }
        }
    }
    /// <summary>
    /// permet de vide les listes des themes affiche
    /// </summary>
    void viderListThemeAffiche()
    {
        foreach (Transform enfant in supportThemeParent.transform)
        {
            Destroy(enfant.gameObject);
        }
        foreach (Transform enfant in supportThemeEnfant.transform)
        {
            Destroy(enfant.gameObject);
        }
    }
    /// <summary>
    /// permet d'ajouter un thmes a la list
    /// </summary>
    /// <param name="inTheme">le theme a ajouter</param>
    /// <param name="inParent">si il representera ou son parents</param>
    void ajouterThemeAlaList(ThemeEnLigne inTheme, bool inParent)
    {
        GameObject supportDuTheme;
        if (inParent)
        {
            supportDuTheme = supportThemeParent;
        }
        else
        {
            supportDuTheme = supportThemeEnfant;
        }
        // The row prefab is loaded from Resources by name on every call and placed under the
        // chosen container. It receives the theme, its side and the shared dialog.
        GameObject leThemeInstancie = Instantiate(Resources.Load("OM_AfficheurThemeParentEnfant", typeof(GameObject)) as GameObject, supportDuTheme.transform);
        leThemeInstancie.GetComponent<OM_AfficheurThemeParentEnfant>().init(inTheme, inParent, dialog);
    }
    /// <summary>
    /// permet de revenir en arriere
    /// </summary>
    public void clicRetour()
    {
        // Returns to a creation scene in progress, checking question creation before animation
        // creation. Only when neither is active does it go to theme selection with mode 0.
        if (InfoPCA.questionEnCreation != null)
        {
            SceneControllerLauncher.loadByName("PCA_CreationQuestion");
        }
        else if (InfoPCA.animationEnCoursDeCreation != null)
        {
            SceneControllerLauncher.loadByName("PCA_CreationAnimation");
        }
        else
        {
            OM_ChoixTheme.themeAchercher = 0;
            SceneControllerLauncher.loadByName("OM_ChoixTheme");
        }
    }

    #region clicChangementTheme
    /// <summary>
    /// permet d'ajouter un theme parent
    /// </summary>
    public void clicAjouterParent()
    {
        // Each entry point gives OM_ChoixTheme its own mode: 1 here, 2 for a child, 3 for
        // association, 4 for a merge target and 0 for a plain return.
        OM_ChoixTheme.themeAchercher = 1;
        SceneControllerLauncher.loadByName("OM_ChoixTheme");
    }

    /// <summary>
    /// permet d'ajouter un theme enfant
    /// </summary>
    public void clicAjouterEnfant()
    {
        OM_ChoixTheme.themeAchercher = 2;
        SceneControllerLauncher.loadByName("OM_ChoixTheme");
    }
    /// <summary>
    /// permet de le theme a questions ou animation
    /// </summary>
    public void clicAssocierTheme()
    {
        OM_ChoixTheme.themeAchercher = 3;
        SceneControllerLauncher.loadByName("OM_ChoixTheme");
    }

    /// <summary>
    /// permet de choisir le theme a afficher
    /// </summary>
    public void clicNomTheme()
    {
        // Unsaved link changes only raise a warning. Choosing Continuer leaves without clearing
        // the static lists.
        if (themeModifie())
        {
            dialog.Open("Vous n'avez pas enregistre les modifications du theme. ",()=> {
                OM_ChoixTheme.themeAchercher = 0;
                SceneControllerLauncher.loadByName("OM_ChoixTheme"); 
            }, "Continuer", () => { }, "Annuler");

        }
        else
        {
            OM_ChoixTheme.themeAchercher = 0;
            SceneControllerLauncher.loadByName("OM_ChoixTheme");
        }
    }
    #endregion

    /// <summary>
    /// permet de confirmer les changements
    /// </summary>
    public void clicValider()
    {
        // Set to true when a field of the theme record itself changes and must be written back.
        // The cases are tested in order, and only the first match applies.
        bool modifieAucuneCase = false;
        // Toggle switched on: the type becomes 2, and the picked image and the display name are
        // copied in.
        if(choixArtiste.isOn && InfoOM.themeEnModeration.type != 2)
        {
            InfoOM.themeEnModeration.type = 2;
            InfoOM.themeEnModeration.lienIcone = rechercheImage.obtenirUrlImage();
            InfoOM.themeEnModeration.nomAvecMajEtAccent = nomApparitionTheme.text;
            modifieAucuneCase = true;
        }
        else if (!choixArtiste.isOn && InfoOM.themeEnModeration.type == 2)
        {
            // Toggle switched off: the type falls back to 0 and the stored icon path is left
            // unchanged.
            InfoOM.themeEnModeration.type = 0;
            InfoOM.themeEnModeration.nomAvecMajEtAccent = nomApparitionTheme.text;
            modifieAucuneCase = true;
        }
        else if(choixArtiste.isOn && rechercheImage.obtenirUrlImage() != InfoOM.themeAvantModeration.lienIcone)
        {
            // Toggle already on, but the picked image differs from the icon held before moderation
            // began.
            InfoOM.themeEnModeration.type = 2;
            InfoOM.themeEnModeration.lienIcone = rechercheImage.obtenirUrlImage();
            InfoOM.themeEnModeration.nomAvecMajEtAccent = nomApparitionTheme.text;
            modifieAucuneCase = true;
        }
        else if (nomApparitionTheme.text != InfoOM.themeEnModeration.nomAvecMajEtAccent)
        {
            // Only the display name changed.
            InfoOM.themeEnModeration.nomAvecMajEtAccent = nomApparitionTheme.text;
            modifieAucuneCase = true;
        }

        // A record change is saved at once, without confirmation, and sauvegarderModificationTheme
        // is not started in that case. Link changes alone go through a confirmation, and with
        // neither kind of change the dialog just says there is nothing to save.
        if (modifieAucuneCase)
        {
            StartCoroutine(modificationDuTheme());
        }
        else if (themeModifie())
        {
            dialog.Open("Etes-vous sûr de vouloir sauvegarder les changements?", ()=> { StartCoroutine(sauvegarderModificationTheme()); }, "Oui", () => { }, "Non");
        }
        else
        {
            dialog.Open("Aucune modification sur le theme",()=> { });
        }
    }

    /// <summary>
    /// permet de sauvegarder les modification du theme
    /// </summary>
    IEnumerator sauvegarderModificationTheme()
    {
        // Waits for the helper's send coroutine to finish, passing it the dialog, before logging.
        yield return StartCoroutine(envoyerModificationTheme.envoyerThemeModere(dialog));
        FonctionDebug.Log("Theme modere envoye");
    }

    /// <summary>
    /// permet d'affiche les question relatif au theme sans avoir les enfants 
    /// </summary>
    public void clicQuestionDirect()
    {
        // Filters are reset before the theme ID is set so that earlier filters from that scene do
        // not combine with this one.
        OM_ChoixQuestion.resetFiltre();
        OM_ChoixQuestion.idQuestionThemeChoisi = InfoOM.themeEnModeration.ID;
        OM_ChoixQuestion.filtreTexteTheme = true;
        SceneControllerLauncher.loadByName("OM_ChoixQuestion");
    }

    /// <summary>
    /// permet de supprimer le theme courant,(question et sous theme close)
    /// </summary>
    public void clicSupprimer()
    {
        // Deletion is refused while the theme has children, has displayed parent rows, or has a
        // pending parent removal.
        if (InfoOM.themeEnModeration.lienThemesEnfants.Count == 0 && supportThemeParent.transform.childCount == 0 && OM_ModerationTheme.themeParentRetire.Count == 0)
        {
            dialog.Open("Etes-vous sur de vouloir de supprimer: '" + InfoOM.themeEnModeration.nom + "' ?",()=> { StartCoroutine(suppressionTheme()); }, () => {  });
        }
        else
        {
            dialog.Open("Vous ne pouvez pas supprimer le theme car il contient des themes enfant ou parent", () => { }); 
        }
    }

    IEnumerator suppressionThemeDansQuestions()
    {
        // The full question list is loaded only when it is empty. If it is still empty afterwards,
        // the coroutine stops before touching any question.
        if (QuestionEnLigne.listToutesLesQuestionsBDD.Count == 0)
        {
            dialog.Open("Chargement de toutes les questions BDD...");
            LectureBDD lecteurBDD = gameObject.AddComponent<LectureBDD>();
            yield return StartCoroutine(lecteurBDD.lectureToutesQuestionsBDDpourModeration(null));
            if (QuestionEnLigne.listToutesLesQuestionsBDD.Count == 0)
            {
                dialog.Open("Impossible de recuperer les questions dans la BDD pelradex...",()=> { });
                yield break;
            }
        }
        // Each linked question loses this theme and is rewritten. On success (idRetourne not -1)
        // the link is removed and q is decremented so the entry shifted into slot q is not
        // skipped. Example: links [5,8]; 5 succeeds, the list becomes [8], and q goes from 0 to -1
        // and back to 0, so 8 is processed next. Links whose question is not found stay in the
        // list.
        for (int q = 0; q < InfoOM.themeEnModeration.lienQuestion.Count; q++)
        {
            QuestionEnLigne questionAmodif = QuestionEnLigne.recupQuestionDansListVsID(InfoOM.themeEnModeration.lienQuestion[q], QuestionEnLigne.listToutesLesQuestionsBDD);
            if (questionAmodif != null)
            {
                if (scriptModifQuestion == null)
                {
                    scriptModifQuestion = gameObject.AddComponent<AjoutModifQuestionBDD>();
                }
                questionAmodif.Themes.Remove(InfoOM.themeEnModeration.ID);
                yield return StartCoroutine(scriptModifQuestion.ecrireQuestionEnCreationDansBDD(questionAmodif));
                if (scriptModifQuestion.idRetourne != -1)
                {
                    InfoOM.themeEnModeration.lienQuestion.RemoveAt(q);
                    q--;
                }
            }
        }
    }

    IEnumerator suppressionThemeDansAnimations()
    {
        // Only preloaded animations are scanned. When a write returns -1, the theme ID is put back
        // on the in-memory animation so the check in suppressionTheme detects the failure.
        for (int a = 0; a < AnimationAutomate.listPreCharge.Count; a++)
        {
            if (AnimationAutomate.listPreCharge[a] != null)
            {
                if (AnimationAutomate.listPreCharge[a].listThemes.Contains(InfoOM.themeEnModeration.ID))
                {
                    if (scriptModifAnimation == null)
                    {
                        scriptModifAnimation = gameObject.AddComponent<AjoutModifCaseBDDgeneric>();
                    }
                    AnimationAutomate.listPreCharge[a].listThemes.Remove(InfoOM.themeEnModeration.ID);
                    yield return StartCoroutine(scriptModifAnimation.ecrireDansBDD("anim_automate", AnimationAutomate.listPreCharge[a].ID, JsonUtility.ToJson(AnimationAutomate.listPreCharge[a])));
                    if (scriptModifAnimation.idRetourne == -1)
                    {
                        AnimationAutomate.listPreCharge[a].listThemes.Add(InfoOM.themeEnModeration.ID);
                    }
                }
            }
        }
    }

    IEnumerator suppressionTheme()
    {
        // The order is questions, then animations, then the theme row. Each step stops with a
        // retry dialog if any link remains, and Réessayer restarts the whole sequence from the
        // questions.
        yield return StartCoroutine(suppressionThemeDansQuestions());
        if (InfoOM.themeEnModeration.lienQuestion.Count > 0)
        {
            dialog.Open("Echec de la suppression du themes dans les questions.", () => { StartCoroutine(suppressionTheme()); },"Réessayer" ,()=> { },"Annuler");
            yield break;
        }
        yield return StartCoroutine(suppressionThemeDansAnimations());
        for (int a = 0; a < AnimationAutomate.listPreCharge.Count; a++)
        {
            if (AnimationAutomate.listPreCharge[a] != null)
            {
                if (AnimationAutomate.listPreCharge[a].listThemes.Contains(InfoOM.themeEnModeration.ID))
                {
                    dialog.Open("Echec de la suppression du themes dans les animations.", () => { StartCoroutine(suppressionTheme()); }, "Réessayer", () => { }, "Annuler");
                    yield break;
                }
            }
        }
        // The PHP reply is expected to be the deleted ID, and only an exact match removes the
        // theme from the local list. A non-numeric reply makes int.Parse throw and is only logged.
        // In every case the scene then returns to theme selection.
        yield return StartCoroutine(supprimerThemeBDD.supprimerDansBDD("themes", InfoOM.themeEnModeration.ID));
        try
        {
            int idRetour = int.Parse(supprimerThemeBDD.recupRetourPhp());
            if (idRetour == InfoOM.themeEnModeration.ID)
            {
                FiltrerTheme.ListToutThemeBDD.Remove(InfoOM.themeEnModeration);
            }
        }
        catch (System.Exception e)
        {
            FonctionDebug.Log(e.ToString());
        }
        OM_ChoixTheme.themeAchercher = 0;
        SceneControllerLauncher.loadByName("OM_ChoixTheme");
    }

    public void clicModificationNomTheme()
    {
        // The lookup uses the raw input text. A match means the name is already taken, so merging
        // is suggested instead.
        if (ThemeEnLigne.recupThemeAvecNom(entreeNouveauNomTheme.text, FiltrerTheme.ListToutThemeBDD) == null)
        {
            dialog.Open("Etes-vous sur que '" + InfoOM.themeEnModeration.nom + "' devienne '" + entreeNouveauNomTheme.text + "'",()=> { StartCoroutine(modifierNomTheme()); },()=> { });
        }
        else
        {
            dialog.Open("Ce nom de theme existe deja (vous pouvez fusionner les themes)",()=> { });
        }
    }

    IEnumerator modifierNomTheme()
    {
        dialog.Open("Modification du nom en cours...");
        // The stored name is the reduced form produced by
        // FiltrerTheme.recuperationVersionEpureeTheme, while the in-memory and displayed name keep
        // the raw input.
        yield return StartCoroutine(modifierNomElementBDD.modifierDansBDD("themes", InfoOM.themeEnModeration.ID, FiltrerTheme.recuperationVersionEpureeTheme(entreeNouveauNomTheme.text)));
        try
        {
            // Success requires the reply to parse to this theme's ID. A different ID or a parse
            // error shows no success message.
            int idRetour = int.Parse(modifierNomElementBDD.recupRetourPhp());
            if (idRetour == InfoOM.themeEnModeration.ID)
            {
                InfoOM.themeEnModeration.nom = entreeNouveauNomTheme.text;
                affichageTitreTheme.text = entreeNouveauNomTheme.text;
                dialog.Open("Modification du nom effectue avec succes ! ", () => {});
            }
        }
        catch (System.Exception e)
        {
            FonctionDebug.Log(e.ToString());
        }
    }

    IEnumerator modificationDuTheme()
    {
        // A new image is uploaded only when the icon path changed and is not empty. The path is
        // then replaced by the server-side name so the saved JSON refers to the uploaded file.
        if(InfoOM.themeEnModeration.lienIcone != InfoOM.themeAvantModeration.lienIcone && InfoOM.themeEnModeration.lienIcone != "")
        {
            yield return StartCoroutine(uploadImageToServer.UploadImageToServerFromLocal(InfoOM.themeAvantModeration.lienIcone, InfoOM.themeEnModeration.lienIcone, "upload/Image/Theme/", true, 0.2 * 1000 * 1000));
            InfoOM.themeEnModeration.lienIcone = uploadImageToServer.obtenirNomImageServeur();
        }
        // The whole record is serialised with JsonUtility and written by ID. clicRetour runs
        // whatever the server replied.
        yield return StartCoroutine(modifierCaseBDD.modifierDansBDD("themes", JsonUtility.ToJson(InfoOM.themeEnModeration), InfoOM.themeEnModeration.ID));
        clicRetour();
    }

    #region fonction fusion de themes
    public void clicFondreDansAutreTheme()
    {
        // Merging requires no pending link changes and no preloaded animation using the theme.
        if (!themeModifie())
        {
            List<AnimationAutomate> listAnimUtilisantLeTheme = new List<AnimationAutomate>();
            for (int a = 0; a < AnimationAutomate.listPreCharge.Count; a++)
            {
                if (AnimationAutomate.listPreCharge[a] != null)
                {
                    if (AnimationAutomate.listPreCharge[a].listThemes.Contains(InfoOM.themeEnModeration.ID))
                    {
                        listAnimUtilisantLeTheme.Add(AnimationAutomate.listPreCharge[a]);
                    }
                }
            }
            if (listAnimUtilisantLeTheme.Count == 0)
            {
                dialog.Open("Etes-vous sur vouloir fondre le theme '" + InfoOM.themeEnModeration.nom + "' dans un autre theme? ", () => { choisirThemeAfondre(); }, () => { });
            }
            else
            {
                string message = "Vous ne pouvez pas fondre le thème '"+ InfoOM.themeEnModeration.nom + "' car il est utilisé par les animations suivantes :\n";
                // Only the first blocking animation is named. If no module matches its form ID,
                // the ?. yields null, which concatenates as empty text instead of throwing.
                message += listAnimUtilisantLeTheme[0].nom + "/" + ModuleJeu.recupModulePrechargeVsIdFormulaire(listAnimUtilisantLeTheme[0].idFormulaire)?.ToString() + " / " + listAnimUtilisantLeTheme[0].recupEtatTexte();
                dialog.Open(message,()=> { });
            }
        }
        else
        {
            dialog.Open("Fusion impossible car une modification du theme est en cours...", () => { });
        }
    }

    void choisirThemeAfondre()
    {
        OM_ChoixTheme.themeAchercher = 4;
        SceneControllerLauncher.loadByName("OM_ChoixTheme");
    }
    #endregion

    public static bool themeModifie()
    {
        if (OM_ModerationTheme.themeEnfantAjoute.Count > 0)
        { return true; }
        if (OM_ModerationTheme.themeEnfantRetire.Count > 0)
        { return true; }
        if (OM_ModerationTheme.themeParentAjoute.Count > 0)
        { return true; }
        if (OM_ModerationTheme.themeParentRetire.Count > 0)
        { return true; }
        return false;
    }
    public static void lancerModerationTheme(ThemeEnLigne inTheme)
    {
        FonctionDebug.Log("lance moderation theme '" + inTheme.nom + "' (" + inTheme.ID.ToString() + ")");
        // The clone is the reference for the icon comparisons in clicValider and
        // modificationDuTheme, while inTheme itself is edited in place, so the edits also show in
        // any list that holds that object.
        InfoOM.themeAvantModeration = FonctionGeneral.Clone(inTheme);
        InfoOM.themeEnModeration = inTheme;
        // Clearing before loading starts each moderation session with no pending changes.
        resetListModificationTheme();
        SceneControllerLauncher.loadByName("OM_ModerationTheme");
    }
    private static void resetListModificationTheme()
    {
        themeEnfantAjoute.Clear();
        themeEnfantRetire.Clear();
        themeParentAjoute.Clear();
        themeParentRetire.Clear();
    }

    public void clicChoixArtiste()
    {
        // Initialisation is run again every time the toggle turns on, using the currently stored
        // icon path.
        if (choixArtiste.isOn) {
            rechercheImage.gameObject.SetActive(true);
            rechercheImage.initialisation("upload/Image/Theme/", InfoOM.themeEnModeration.lienIcone);
        }
        else { rechercheImage.gameObject.SetActive(false); }
    }
}
