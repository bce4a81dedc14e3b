/*
 * Bridges the global theme list and an autocompletion widget. initAvecListIdThemesDejaSelectionnes
 * splits every known theme name into "usable" or "used" according to the preselected IDs, and
 * recupListIdThemeSelectionne maps the used names back to theme IDs. When a name is not found,
 * clicDemandeAjoutTheme asks for confirmation. creationNouveauTheme then builds a theme and posts
 * it to the server; on a numeric reply, the theme is added to the global list and selected.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class OM_ChoixThemeUniversel : MonoBehaviour
{

    public RechercheAutocompletion scriptAutocompletionTexte;
    public DialogueModaleLauncher dialog;
    void Awake()
    {
    }
    void Start()
    {
    }
    void Update()
    {
    }
    /// <summary>
    /// The widget is emptied first, so calling this again replaces the previous state rather than
    /// adding to it.
    /// </summary>
    public void initAvecListIdThemesDejaSelectionnes(List<int> inListThemeDejaSelectionne)
    {
        scriptAutocompletionTexte.nettoyer();
        for (int i = 0; i < FiltrerTheme.ListToutThemeBDD.Count; i++)
        {
            if (!inListThemeDejaSelectionne.Contains(FiltrerTheme.ListToutThemeBDD[i].ID))
            {
                scriptAutocompletionTexte.listItemUtilisable.Add(FiltrerTheme.ListToutThemeBDD[i].nom);
            }
            else
            {
                scriptAutocompletionTexte.ajoutItemUtilise(FiltrerTheme.ListToutThemeBDD[i].nom);
            }
        }
    }
    public List<int> recupListIdThemeSelectionne()
    {
        List<int> listId = new List<int>();
        for (int i = 0; i < scriptAutocompletionTexte.listItemUtilises.Count; i++)
        {
            if (scriptAutocompletionTexte.listItemUtilises[i] != "")
            {
                ThemeEnLigne leTheme = ThemeEnLigne.recupThemeAvecNom(scriptAutocompletionTexte.listItemUtilises[i], FiltrerTheme.ListToutThemeBDD);
                if (leTheme != null)
                {
                    if (leTheme.ID != -1)
                    {
                        if (!listId.Contains(leTheme.ID))
                        {
                            listId.Add(leTheme.ID);
                        }

                    }
                }
            }
        }
        FonctionDebug.Log("recup de " + listId.Count.ToString() + " theme");
        return listId;
    }
    public void clicDemandeAjoutTheme(string inNomTheme)
    {
        dialog.Open("Le Theme " + inNomTheme + " n'existe pas. Voulez-vous le créer ?",()=> {
            StartCoroutine(creationNouveauTheme(inNomTheme));
        },"Oui",()=> {

        },"Non");
    }
    private IEnumerator creationNouveauTheme(string inNomTheme)
    {
        ThemeEnLigne nouveauTheme = new ThemeEnLigne();
        // The typed text is kept as the display name, while nom stores the form returned by
        // recuperationVersionEpureeTheme, the same field the other methods match names against.
        nouveauTheme.nomAvecMajEtAccent = inNomTheme;
        nouveauTheme.nom = FiltrerTheme.recuperationVersionEpureeTheme(inNomTheme);
        // The owner is chosen by priority: the current moderator in moderation mode, otherwise the
        // group admin when one is active, otherwise the current user.
        if (InfoGeneral.enModeration)
        {
            nouveauTheme.ID_Utilisateur = InfoOM.moderateurActuel.ID;
        }
        else if (AG_AccueilAdminGroupement.adminGroupementEnCours)
        {
            nouveauTheme.ID_Utilisateur = AG_AccueilAdminGroupement.idAdmin;
        }
        else
        {
            nouveauTheme.ID_Utilisateur = Utilisateur.utilisateurActuel.ID;
        }

        yield return StartCoroutine(UploadTheme(nouveauTheme));
    }
    IEnumerator UploadTheme(ThemeEnLigne inTheme)
    {
        int id = -1;
        string json = JsonUtility.ToJson(inTheme);
        WWWForm form = new WWWForm();
        form.AddField("UnityObject", json);
        form.AddField("nomServeur", InfoGeneral.nomServerDb);
        form.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        form.AddField("motDePasse", InfoGeneral.mdpBdd);
        form.AddField("nomBdd", InfoGeneral.nomBdd);
        form.AddField("nomTable", "themes");
        string adresse = InfoGeneral.adresseServer;
        // ID_EDITEUR is always the current user's ID, even when the owner set above is a moderator
        // or group admin.
        form.AddField("ID_EDITEUR", Utilisateur.utilisateurActuel.ID);
        WWW w = new WWW(adresse + "scriptEditeurContenu/envoieThemeBDD.php", form);
        yield return w;
        try
        {
            // The reply text must be the new integer ID. If parsing fails, the exception is logged
            // and the theme is neither added to the list nor selected.
            id = int.Parse(w.text);
            inTheme.ID = id;
            FiltrerTheme.ListToutThemeBDD.Add(inTheme);
            scriptAutocompletionTexte.listItemUtilises.Add(inTheme.nom);
            scriptAutocompletionTexte.nouveauItemSelectionne();
        }
        catch (System.Exception e)
        {
            FonctionDebug.Log(e.ToString());
        }
    }
}
