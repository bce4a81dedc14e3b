/*
 * Displays one theme as a row in the moderation list and, on click, acts according to the static
 * OM_ChoixTheme.themeAchercher mode: opens moderation of this theme, links it as parent or child
 * of the theme under moderation (InfoOM.themeEnModeration), or merges that theme into this one.
 * The merge is a chain of coroutines: each database write goes through a helper component added in
 * Awake, its PHP reply is parsed, and a bad reply sets the shared erreurChargement flag, which
 * drives retries of up to three attempts and halts later stages. In-memory parent and child links
 * change once the matching write is confirmed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OM_AfficheurThemeAmoderer : MonoBehaviour
{
    public Text afficheurNbQuestion;
    public Text afficherNomTheme;
    public Text nomEditeur;
    public GameObject flagNonModere;

    ThemeEnLigne localTheme;
    DialogueModaleLauncher dialog;
    AjouterRetirerThemeEnfant ajouterRetirerThemeEnfant;
    LectureListBDD lectureQuestion;
    PCA_EnvoyerQuestionBDD envoyerQuestion;
    AjouterRetirerQuestionDeTheme ajouterRetirerQuestionDeTheme;
    SupprimerElementBDD supprimerThemeBDD;

    /// <summary>
    /// Attempt counter for the current retry loop, reset to 0 before each loop; every loop stops
    /// after its third attempt.
    /// </summary>
    int nbTentativeChargement;
    /// <summary>
    /// Shared failure flag, set by tentativeModificationTheme and by the question step when a PHP
    /// reply is not the expected ID or cannot be parsed. Each retry loop clears it before an
    /// attempt, and any stage that ends with it set skips the rest of the merge.
    /// </summary>
    bool erreurChargement;
    /// <summary>
    /// Awake runs before Start, so these helpers exist before any click can start a coroutine that
    /// uses them.
    /// </summary>
    void Awake()
    {
        ajouterRetirerThemeEnfant = gameObject.AddComponent<AjouterRetirerThemeEnfant>();
        lectureQuestion = gameObject.AddComponent<LectureListBDD>();
        envoyerQuestion = gameObject.AddComponent<PCA_EnvoyerQuestionBDD>();
        ajouterRetirerQuestionDeTheme = gameObject.AddComponent<AjouterRetirerQuestionDeTheme>();
        supprimerThemeBDD = gameObject.AddComponent<SupprimerElementBDD>();

    }
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void init( ThemeEnLigne inTheme, DialogueModaleLauncher inDialog)
    {
        dialog = inDialog;
        localTheme = inTheme;
        afficheurNbQuestion.text = inTheme.lienQuestion.Count.ToString();
        afficherNomTheme.text = inTheme.nom;
        // The creator's name is shown only if that user is among the preloaded users; otherwise
        // nomEditeur keeps its prefab text.
        Utilisateur createur = Utilisateur.recupUtilisateurPrecharge(inTheme.ID_Utilisateur);
        if (createur != null) nomEditeur.text = createur.contact.recupNomTexte();
        // ID_Moderateur 0 or -1 marks a theme no moderator has handled, so the flag is shown.
        if (inTheme.ID_Moderateur == 0|| inTheme.ID_Moderateur == -1)
        {
            flagNonModere.SetActive(true);
        }
        else
        {
            flagNonModere.SetActive(false);
        }
        
    }

    public void clicModererTheme()
    {
        // THEME_ASSOCIE links in both directions, making this theme both a parent and a child of
        // the theme in moderation.
        switch (OM_ChoixTheme.themeAchercher)
        {
            case OM_ChoixTheme.THEME_A_MODERER:
                OM_ModerationTheme.lancerModerationTheme(localTheme);
                break;
            case OM_ChoixTheme.THEME_PARENT:
                ajoutAuThemeParent();
                break;
            case OM_ChoixTheme.THEME_ENFANT:
                ajoutAuThemeEnfant();
                break;
            case OM_ChoixTheme.THEME_ASSOCIE:
                ajoutAuThemeParent();
                ajoutAuThemeEnfant();
                break;
            case OM_ChoixTheme.THEME_ABSORBANT:
                // The merge starts only if the user confirms; cancelling does nothing.
                dialog.Open("Etes-vous sur de vouloir fondre '" + InfoOM.themeEnModeration.nom + "' dans '" + localTheme.nom+"'", () => {StartCoroutine(fondreThemeEnModeration()); },()=> { });
                break;
        }
        // Every mode but the merge then loads the moderation scene at once; the merge waits for
        // the dialog and its coroutine.
        if (OM_ChoixTheme.themeAchercher != OM_ChoixTheme.THEME_ABSORBANT)
        {
            SceneControllerLauncher.loadByName("OM_ModerationTheme");
        }

    }


    /// <summary>
    /// Adds the moderated theme to this theme's children in memory and records a pending addition,
    /// unless it cancels an earlier pending removal; for example, removing then re-adding parent 7
    /// leaves 7 in neither list. No database write happens here.
    /// </summary>
    void ajoutAuThemeParent()
    {
        if (!localTheme.lienThemesEnfants.Contains(InfoOM.themeEnModeration.ID))
        {
            localTheme.lienThemesEnfants.Add(InfoOM.themeEnModeration.ID);
            if (OM_ModerationTheme.themeParentRetire.Contains(localTheme.ID))
            {
                OM_ModerationTheme.themeParentRetire.Remove(localTheme.ID);
            }
            else
            {
                OM_ModerationTheme.themeParentAjoute.Add(localTheme.ID);
            }
        }
    }

    /// <summary>
    /// Same bookkeeping in the other direction: this theme becomes a child of the moderated theme,
    /// tracked in themeEnfantAjoute and themeEnfantRetire.
    /// </summary>
    void ajoutAuThemeEnfant()
    {
        if (!InfoOM.themeEnModeration.lienThemesEnfants.Contains(localTheme.ID))
        {
            InfoOM.themeEnModeration.lienThemesEnfants.Add(localTheme.ID);
            if(OM_ModerationTheme.themeEnfantRetire.Contains(localTheme.ID))
            {
                OM_ModerationTheme.themeEnfantRetire.Remove(localTheme.ID);
            }
            else
            {
                OM_ModerationTheme.themeEnfantAjoute.Add(localTheme.ID);
            }
        }
    }

    /// <summary>
    /// Merges the moderated theme into this one in four stages: move every parent link, move every
    /// child link, reassign every question, then delete the moderated theme. Work lists are
    /// consumed from index 0, and an item leaves its list only after success, so a failing item
    /// stops the loop and the items still waiting remain for a rerun.
    /// </summary>
    IEnumerator fondreThemeEnModeration()
    {
        // Parents are found by scanning every cached theme for a child link to the moderated
        // theme.
        List<int> listThemeParentAtransferer = new List<int>();
        for(int i = 0; i< FiltrerTheme.ListToutThemeBDD.Count;i++)
        {
            if(FiltrerTheme.ListToutThemeBDD[i].lienThemesEnfants.Contains(InfoOM.themeEnModeration.ID))
            {
                listThemeParentAtransferer.Add(FiltrerTheme.ListToutThemeBDD[i].ID);
            }
        }
        erreurChargement = false;
        while (listThemeParentAtransferer.Count > 0 && !erreurChargement)
        {
            ThemeEnLigne localThemParent = ThemeEnLigne.recupThemeAvecId(listThemeParentAtransferer[0], FiltrerTheme.ListToutThemeBDD);
            // The add is skipped when the parent is this theme itself or already lists it as a
            // child, so no self-link or duplicate is written; the old link is still removed.
            if (localThemParent.ID != localTheme.ID && !localThemParent.lienThemesEnfants.Contains(localTheme.ID))
            {
                nbTentativeChargement = 0;
                do
                {
                    nbTentativeChargement++;
                    erreurChargement = false;
                    // The first attempt shows the plain message, later ones show the attempt
                    // number, for example attempt 2 of at most 3.
                    if (nbTentativeChargement < 2) dialog.Open("Ajout du nouveau theme dans les parents...");
                    else dialog.Open("Ajout du nouveau theme dans les parents (" + nbTentativeChargement.ToString()+ "ième tentative)");
                    yield return StartCoroutine(tentativeModificationTheme(dialog, listThemeParentAtransferer[0], localTheme.ID, true ));
                }
                while (erreurChargement && nbTentativeChargement < 3 );
                if(!erreurChargement) localThemParent.lienThemesEnfants.Add(localTheme.ID);
            }

            // The old link is removed only after the new one is in place or was not needed, so a
            // failed add leaves the parent still linked to the old theme.
            if (!erreurChargement)
            {
                nbTentativeChargement = 0;
                do
                {
                    nbTentativeChargement++;
                    erreurChargement = false;
                    if (nbTentativeChargement < 2) dialog.Open("Retire ancien theme dans les parents...");
                    else dialog.Open("Retire ancien theme dans les parents (" + nbTentativeChargement.ToString() + "ième tentative)");
                    yield return StartCoroutine(tentativeModificationTheme(dialog, listThemeParentAtransferer[0], InfoOM.themeEnModeration.ID, false));
                }
                while (erreurChargement && nbTentativeChargement < 3);

                if (!erreurChargement)
                {
                    ThemeEnLigne.recupThemeAvecId(listThemeParentAtransferer[0], FiltrerTheme.ListToutThemeBDD).lienThemesEnfants.Remove(InfoOM.themeEnModeration.ID);
                    listThemeParentAtransferer.RemoveAt(0);
                }
                    
            }
        }

        // Each child is linked to this theme unless it is this theme or already one of its
        // children; in those cases it is just dropped from the moderated theme's list in memory,
        // with no database write.
        while(InfoOM.themeEnModeration.lienThemesEnfants.Count>0 && !erreurChargement)
        {
            if (localTheme.ID != InfoOM.themeEnModeration.lienThemesEnfants[0] && !localTheme.lienThemesEnfants.Contains(InfoOM.themeEnModeration.lienThemesEnfants[0]))
            {
                nbTentativeChargement = 0;
                do
                {
                    nbTentativeChargement++;
                    erreurChargement = false;
                    if (nbTentativeChargement < 2) dialog.Open("Retire des themes enfants...");
                    else dialog.Open("Retire des themes enfants (" + nbTentativeChargement.ToString() + "ième tentative)");
                    yield return StartCoroutine(tentativeModificationTheme(dialog, localTheme.ID, InfoOM.themeEnModeration.lienThemesEnfants[0], true));
                }
                while (erreurChargement && nbTentativeChargement < 3);
                if (!erreurChargement)
                {
                    localTheme.lienThemesEnfants.Add(InfoOM.themeEnModeration.lienThemesEnfants[0]);
                    InfoOM.themeEnModeration.lienThemesEnfants.RemoveAt(0);
                }
            }
            else
            {
                InfoOM.themeEnModeration.lienThemesEnfants.RemoveAt(0);
            }
        }

        // Loads every question so that each linked ID can be resolved to a QuestionEnLigne before
        // it is rewritten.
        LectureBDD lecQuestion = gameObject.AddComponent<LectureBDD>();
        yield return StartCoroutine(lecQuestion.lectureToutesQuestionsBDDpourModeration(dialog));
        while (InfoOM.themeEnModeration.lienQuestion.Count > 0 && !erreurChargement)
        {
            nbTentativeChargement = 0;
            do
            {
                nbTentativeChargement++;
                erreurChargement = false;
                if (nbTentativeChargement < 2) dialog.Open("Modification question " + InfoOM.themeEnModeration.lienQuestion[0] + "...");
                else dialog.Open("Modification question " + InfoOM.themeEnModeration.lienQuestion[0] + " (" + nbTentativeChargement.ToString() + "ième tentative)");
                QuestionEnLigne localQuestion = QuestionEnLigne.recupQuestionDansListVsID(InfoOM.themeEnModeration.lienQuestion[0], QuestionEnLigne.listToutesLesQuestionsBDD);
                if (localQuestion != null)
                {
                    // The question swaps the old theme ID for this theme's ID without duplicating
                    // it, and is placed in InfoPCA.questionEnCreation before phpEnvoyerQuestionBDD
                    // runs.
                    localQuestion.Themes.Remove(InfoOM.themeEnModeration.ID);
                    if(!localQuestion.Themes.Contains(localTheme.ID)) localQuestion.Themes.Add(localTheme.ID);
                    envoyerQuestion.erreurChargement = false;
                    InfoPCA.questionEnCreation = localQuestion;
                    yield return StartCoroutine(envoyerQuestion.phpEnvoyerQuestionBDD());
                        
                }
                //Attention : si on ajoute la question à la base de donne il faut egalement créer le lien dans le theme!!!
                if (!erreurChargement && !localTheme.lienQuestion.Contains(localQuestion.ID))
                {
                    //ajoute la question au theme (actuel)
                    yield return StartCoroutine(ajouterRetirerQuestionDeTheme.ecrireDansBDD("themes", localTheme.ID, InfoPCA.questionEnCreation.ID, true));
                    // The PHP reply must equal this theme's ID; any other number or an unparseable
                    // reply counts as a failure and leads to another attempt.
                    try
                    {
                        if (int.Parse(ajouterRetirerQuestionDeTheme.recupRetourPhp()) == localTheme.ID)
                        {
                            //Lien de la question au theme ok
                            localTheme.lienQuestion.Add(InfoPCA.questionEnCreation.ID);
                        }
                        else
                        {
                            erreurChargement = true;
                        }
                    }
                    catch (System.Exception e)
                    {
                        FonctionDebug.Log(e.ToString());
                        erreurChargement = true;
                    }
                }
            }
            while (erreurChargement && nbTentativeChargement < 3);
            // The question ID leaves the moderated theme's list only after its update succeeded.
            if (!erreurChargement)
            {
                InfoOM.themeEnModeration.lienQuestion.RemoveAt(0);
            }
        }

        // Deletion runs only if every earlier stage succeeded; the theme leaves the cached list
        // only when the reply equals its ID, and a parse error is just logged.
        if (!erreurChargement)
        {
            yield return StartCoroutine(supprimerThemeBDD.supprimerDansBDD("themes", InfoOM.themeEnModeration.ID));
            try
            {
                if (int.Parse(supprimerThemeBDD.recupRetourPhp()) == InfoOM.themeEnModeration.ID)
                {
                    FiltrerTheme.ListToutThemeBDD.Remove(InfoOM.themeEnModeration);
                }
            }
            catch (System.Exception e)
            {
                FonctionDebug.Log(e.ToString());
            }
        }
        // Cleared whether or not the merge succeeded.
        InfoPCA.questionEnCreation = null;
        // On failure the user can restart the merge; items already handled have left the work
        // lists or, for parents, already hold the new link, so they are not written again.
        if (erreurChargement)
        {
            dialog.Open("Echec de la fonte de theme. Voulez vous réessayer?", () => {StartCoroutine(fondreThemeEnModeration()); }, () => { });
        }
        else
        {
            OM_ModerationTheme.lancerModerationTheme(localTheme);
        }
        
    }

    /// <summary>
    /// Writes one child-link addition or removal for theme inIdTheme and reads the PHP reply; a
    /// reply equal to inIdTheme marks the cached theme as moderated by the current moderator,
    /// anything else sets erreurChargement.
    /// </summary>
    IEnumerator tentativeModificationTheme(DialogueModaleLauncher inDialog, int inIdTheme, int inIdThemeEnfant, bool inAjouter)
    {
        yield return StartCoroutine(ajouterRetirerThemeEnfant.ecrireDansBDD("themes", inIdTheme, inIdThemeEnfant, inAjouter));
        try
        {
            if (int.Parse(ajouterRetirerThemeEnfant.recupRetourPhp()) == inIdTheme)
            {
                ThemeEnLigne localTheme = ThemeEnLigne.recupThemeAvecId(inIdTheme, FiltrerTheme.ListToutThemeBDD);
                localTheme.ID_Moderateur = InfoOM.moderateurActuel.ID;
                localTheme.a_ete_modere = true;
            }
            else
            {
                erreurChargement = true;
            }
        }
        catch (System.Exception e)
        {
            FonctionDebug.Log(e.ToString());
            erreurChargement = true;
        }
    }

}
