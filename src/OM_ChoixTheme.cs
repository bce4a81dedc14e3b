/*
 * Scene controller that lists themes as OM_AfficheurThemeAmoderer rows under supportTheme,
 * filtered either by typed text or by the moderated and artist toggles. The search text, the
 * toggles and themeAchercher are static, so they persist across scene reloads; themeAchercher also
 * decides what a row click does and where clicRetour goes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class OM_ChoixTheme : MonoBehaviour
{
    public GameObject supportTheme;
    public InputField choixTheme;
    public Toggle choixAfficherModere;
    public Toggle choixAfficherQueArtiste;
    public DialogueModaleLauncher dialog;

    const int minLettreDeclanchementRecherche = 3;

    /// <summary>
    /// Click modes read by OM_AfficheurThemeAmoderer.clicModererTheme; their values must stay
    /// distinct.
    /// </summary>
    public const int THEME_A_MODERER = 0;
    public const int THEME_PARENT = 1;
    public const int THEME_ENFANT = 2;
    public const int THEME_ASSOCIE = 3;
    public const int THEME_ABSORBANT = 4;

    static string entreeTheme = "";
    static bool afficherModere = false;
    static bool afficherArtiste = false;
    public static int themeAchercher = THEME_A_MODERER;

    List<GameObject> listThemeAffiche = new List<GameObject>();

    // Start is called before the first frame update
    void Start()
    {
        // Replaces the in-progress usage list with a copy of every usage type.
        InfoPCA.listTypeUsageSequenceEnCours.Clear();
        for (int i = 0; i < InfoPCA.listTypeUsage.Count; i++)
        {
            InfoPCA.listTypeUsageSequenceEnCours.Add(InfoPCA.listTypeUsage[i]);
        }
        // Restores the previous search and toggles, then marks the session as theme moderation.
        choixTheme.text = entreeTheme;
        choixAfficherModere.isOn = afficherModere;
        choixAfficherQueArtiste.isOn = afficherArtiste;
        InfoOM.moderationQuestion = false;
        InfoOM.moderationAnimation = false;
        InfoOM.moderationTheme = true;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void afficherThemeAModerer()
    {
        viderListThemeAffiche();
        // With text, the search is normalised by FiltrerTheme and matched as a substring of each
        // name, ignoring both toggles; with no text, the toggles filter instead.
        if (choixTheme.text != "")
        {
            entreeTheme = FiltrerTheme.recuperationVersionEpureeTheme(choixTheme.text);
            for (int i = 0; i < FiltrerTheme.ListToutThemeBDD.Count; i++)
            {
                if (FiltrerTheme.ListToutThemeBDD[i].nom.Contains(entreeTheme))
                {
                        ajouterThemeAlaList(FiltrerTheme.ListToutThemeBDD[i]);
                }
            }
        }
        else
        {
            for (int i = 0; i < FiltrerTheme.ListToutThemeBDD.Count; i++)
            {
                // With the artist toggle on, only type 2 is kept; with the moderated toggle off,
                // only themes with ID_Moderateur 0 or -1 are kept.
                if (!afficherArtiste || FiltrerTheme.ListToutThemeBDD[i].type == 2)
                {
                    if (afficherModere || FiltrerTheme.ListToutThemeBDD[i].ID_Moderateur == 0 || FiltrerTheme.ListToutThemeBDD[i].ID_Moderateur == -1)
                    {
                        ajouterThemeAlaList(FiltrerTheme.ListToutThemeBDD[i]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Destroys every row and clears the list so each search starts empty.
    /// </summary>
    void viderListThemeAffiche()
    {
        for (int i = 0; i < listThemeAffiche.Count; i++)
        {
            Destroy(listThemeAffiche[i]);
        }
        listThemeAffiche.Clear();
    }

    void ajouterThemeAlaList(ThemeEnLigne inTheme)
    {
            GameObject localThemeObj = Instantiate(Resources.Load("OM_AfficheurThemeAmoderer", typeof(GameObject)) as GameObject, supportTheme.transform);
            localThemeObj.GetComponent<OM_AfficheurThemeAmoderer>().init(inTheme, dialog);
            listThemeAffiche.Add(localThemeObj);
    }

    public void clicRetour()
    {
        // Back goes to admin home in plain moderation mode, otherwise back to the theme being
        // moderated.
        if(themeAchercher == THEME_A_MODERER)
        {
            SceneControllerLauncher.loadByName("AccueilAdmin");
        }
        else
        {
            SceneControllerLauncher.loadByName("OM_ModerationTheme");
        }
    }

    public void clicAfficherModere()
    {
        afficherModere = choixAfficherModere.isOn;
        afficherArtiste = choixAfficherQueArtiste.isOn;
        afficherThemeAModerer();
    }
}
