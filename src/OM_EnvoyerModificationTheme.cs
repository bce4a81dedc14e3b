/*
 * Sends the pending parent and child link changes for the theme in moderation, taken from four
 * static queues in OM_ModerationTheme and processed in a fixed order: children added, children
 * removed, parents added, parents removed. Each head entry gets up to three attempts and leaves
 * its queue only on success, so after a failure the queues hold only unfinished work. A failure
 * stops all later queues and offers a retry; full success loads the creation scene for the
 * question or animation in progress, otherwise the theme selection scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class OM_EnvoyerModificationTheme : MonoBehaviour
{
    private AjouterRetirerThemeEnfant ajouterRetirerThemeEnfant;
    private ModererTheme modererTheme;
    private int nbTentativeChargement = 0;
    /// <summary>
    /// Shared between the two coroutines: tentativeModificationTheme sets it on failure, and the
    /// loops read it to decide whether to retry, dequeue or stop.
    /// </summary>
    private bool erreurChargement = false;
    void Awake()
    {
        // Both writer components are created once and reused for every attempt.
        ajouterRetirerThemeEnfant = gameObject.AddComponent<AjouterRetirerThemeEnfant>();
        modererTheme = gameObject.AddComponent<ModererTheme>();
    }
    public IEnumerator envoyerThemeModere(DialogueModaleLauncher inDialog)
    {
        erreurChargement = false;
        // For example, a first attempt that fails and a second that succeeds removes the entry and
        // moves to the next one; three failures leave erreurChargement true, which ends this loop
        // and skips all later ones.
        while (OM_ModerationTheme.themeEnfantAjoute.Count > 0 && !erreurChargement)
        {
            nbTentativeChargement = 0;
            do
            {
                nbTentativeChargement += 1;
                // Reset before each attempt so that only the outcome of the current attempt
                // counts.
                erreurChargement = false;
                if (nbTentativeChargement < 2)
                {
                    inDialog.Open("Ajout des themes enfants...");
                }
                else
                {
                    inDialog.Open("Ajout des themes enfants (" + nbTentativeChargement.ToString() + "ième tentative)");
                }
                yield return StartCoroutine(tentativeModificationTheme(inDialog, InfoOM.themeEnModeration.ID, OM_ModerationTheme.themeEnfantAjoute[0], true));
            } while (erreurChargement && nbTentativeChargement < 3);
            if (!erreurChargement)
            {
                OM_ModerationTheme.themeEnfantAjoute.RemoveAt(0);
            }
        }
        while (OM_ModerationTheme.themeEnfantRetire.Count > 0 && !erreurChargement)
        {
            nbTentativeChargement = 0;
            do
            {
                nbTentativeChargement += 1;
                erreurChargement = false;
                if (nbTentativeChargement < 2)
                {
                    inDialog.Open("Retire des themes enfants...");
                }
                else
                {
                    inDialog.Open("Retire des themes enfants (" + nbTentativeChargement.ToString() + "ième tentative)");
                }
                yield return StartCoroutine(tentativeModificationTheme(inDialog, InfoOM.themeEnModeration.ID, OM_ModerationTheme.themeEnfantRetire[0], false));

            } while (erreurChargement && nbTentativeChargement < 3);
            if (!erreurChargement)
            {
                OM_ModerationTheme.themeEnfantRetire.RemoveAt(0);
            }
        }
        while (OM_ModerationTheme.themeParentAjoute.Count > 0 && !erreurChargement)
        {
            nbTentativeChargement = 0;
            do
            {
                nbTentativeChargement += 1;
                erreurChargement = false;
                if (nbTentativeChargement < 2)
                {
                    inDialog.Open("Ajout des themes parents...");
                }
                else
                {
                    inDialog.Open("Ajout des themes parents (" + nbTentativeChargement.ToString() + "ième tentative)");
                }
                // For parents, the arguments are swapped: the queued parent is the theme written
                // to, and the theme in moderation is the child added to it.
                yield return StartCoroutine(tentativeModificationTheme(inDialog, OM_ModerationTheme.themeParentAjoute[0], InfoOM.themeEnModeration.ID, true));

            } while (erreurChargement && nbTentativeChargement < 3);
            if (!erreurChargement)
            {
                OM_ModerationTheme.themeParentAjoute.RemoveAt(0);
            }
        }
        while (OM_ModerationTheme.themeParentRetire.Count > 0 && !erreurChargement)
        {
            nbTentativeChargement = 0;
            do
            {
                nbTentativeChargement += 1;
                erreurChargement = false;
                if (nbTentativeChargement < 2)
                {
                    inDialog.Open("Retire des themes parents...");
                }
                else
                {
                    inDialog.Open("Retire des themes parents (" + nbTentativeChargement.ToString() + "ième tentative)");
                }
                yield return StartCoroutine(tentativeModificationTheme(inDialog, OM_ModerationTheme.themeParentRetire[0], InfoOM.themeEnModeration.ID, false));

            } while (erreurChargement && nbTentativeChargement < 3);
            if (!erreurChargement)
            {
                OM_ModerationTheme.themeParentRetire.RemoveAt(0);
            }
        }
        if (erreurChargement)
        {
            // Retrying restarts the whole coroutine; entries already sent were removed, so only
            // the remaining ones are tried again.
            inDialog.Open("Echec moderation de theme. Voulez vous réessayer?", () => {
                StartCoroutine(envoyerThemeModere(inDialog));
            }, () => {
                
            });
        }
        else
        {
            // The destination is chosen by priority: a question being created, then an animation
            // being created, otherwise the theme selection scene with themeAchercher reset to 0.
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
    }
    private IEnumerator tentativeModificationTheme(DialogueModaleLauncher inDialog, int inIdTheme, int inIdThemeEnfant, bool inAjouter)
    {
        //on ajoute ou on retire l'enfant
        yield return StartCoroutine(ajouterRetirerThemeEnfant.ecrireDansBDD("themes", inIdTheme, inIdThemeEnfant, inAjouter));
        // Success means the PHP reply parses to the same ID as inIdTheme. Another number, or text
        // that does not parse, marks the attempt as failed; on success, the local copy of that
        // theme is marked as moderated by the current moderator.
        try
        {
            int idThemeModifie = int.Parse(ajouterRetirerThemeEnfant.recupRetourPhp());
            if (idThemeModifie != inIdTheme)
            {
                erreurChargement = true;
            }
            else
            {
                ThemeEnLigne lethemeChange = ThemeEnLigne.recupThemeAvecId(inIdTheme, FiltrerTheme.ListToutThemeBDD);
                lethemeChange.ID_Moderateur = InfoOM.moderateurActuel.ID;
                lethemeChange.a_ete_modere = true;
            }
        }
        catch (System.Exception e)
        {
            FonctionDebug.Log(e.ToString());
            erreurChargement = true;
        }
        // After a successful link, a child that is not yet moderated (flag false, or moderator ID
        // 0 or -1) is sent for moderation too. Errors in this second step are only logged and do
        // not set erreurChargement, so they never trigger a retry.
        ThemeEnLigne lethemeEnfantChange = ThemeEnLigne.recupThemeAvecId(inIdThemeEnfant, FiltrerTheme.ListToutThemeBDD);
        if (!erreurChargement)
        {
            if (!lethemeEnfantChange.a_ete_modere || lethemeEnfantChange.ID_Moderateur == 0 || lethemeEnfantChange.ID_Moderateur == -1)
            {
                yield return StartCoroutine(modererTheme.ecrireDansBDD("themes", inIdThemeEnfant));
                try
                {
                    int idThemeModifie = int.Parse(ajouterRetirerThemeEnfant.recupRetourPhp());
                    if (idThemeModifie == inIdTheme)
                    {
                        lethemeEnfantChange.ID_Moderateur = InfoOM.moderateurActuel.ID;
                        lethemeEnfantChange.a_ete_modere = true;
                    }
                }
                catch (System.Exception e)
                {
                    FonctionDebug.Log(e.ToString());
                }
            }
        }
    }
}
