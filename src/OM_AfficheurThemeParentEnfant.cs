/*
 * Shows one parent or child of the theme under moderation, with its question count and a
 * not-moderated flag. Removing the row edits the link lists in memory and the pending-change lists
 * of OM_ModerationTheme, then destroys the row; clicking the name moves moderation to this theme,
 * asking first when changes are unsaved.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OM_AfficheurThemeParentEnfant : MonoBehaviour
{
    public Text afficheurNbQuestion;
    public Text afficherNomTheme;
    public GameObject flagNonModere;

    /// <summary>
    /// True when the row shows a parent of the moderated theme, false for a child; set by init.
    /// </summary>
    bool parent = true; //ou enfant
    ThemeEnLigne localTheme;
    DialogueModaleLauncher dialog;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void init(ThemeEnLigne inTheme, bool inParent, DialogueModaleLauncher inDialog)
    {
        dialog = inDialog;
        parent = inParent;
        localTheme = inTheme;
        afficheurNbQuestion.text = inTheme.lienQuestion.Count.ToString();
        afficherNomTheme.text = inTheme.nom;
        if (inTheme.ID_Moderateur == 0 || inTheme.ID_Moderateur == -1)
        {
            flagNonModere.SetActive(true);
        }
        else
        {
            flagNonModere.SetActive(false);
        }
    }

    /// <summary>
    /// A removal cancels a pending addition of the same theme instead of being recorded; for
    /// example, adding then removing child 5 leaves 5 in neither list.
    /// </summary>
    public void clicRetirerTheme()
    {
        if (parent)
        {
            localTheme.lienThemesEnfants.Remove(InfoOM.themeEnModeration.ID);
            if (OM_ModerationTheme.themeParentAjoute.Contains(localTheme.ID))
            {
                OM_ModerationTheme.themeParentAjoute.Remove(localTheme.ID);
            }
            else
            {
                OM_ModerationTheme.themeParentRetire.Add(localTheme.ID);
            }
        }
        else
        {
            InfoOM.themeEnModeration.lienThemesEnfants.Remove(localTheme.ID);
            if (OM_ModerationTheme.themeEnfantAjoute.Contains(localTheme.ID))
            {
                OM_ModerationTheme.themeEnfantAjoute.Remove(localTheme.ID);
            }
            else
            {
                OM_ModerationTheme.themeEnfantRetire.Add(localTheme.ID);
            }
        }

        Destroy(gameObject);
    }

    public void clicSurTheme()
    {
        if(OM_ModerationTheme.themeModifie())
        {
            // Continuer opens this theme anyway; Annuler closes the dialog and keeps the current
            // theme.
            dialog.Open("Vous n'avez pas enregistre les modifications du theme. ", ()=> { OM_ModerationTheme.lancerModerationTheme(localTheme); },"Continuer", () => { }, "Annuler");
        }
        else
        {
            OM_ModerationTheme.lancerModerationTheme(localTheme);
        }
    }
}
