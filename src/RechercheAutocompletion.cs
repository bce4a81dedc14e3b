/*
 * Runs a search box with autocompletion over a list of item names. Typing calls surSaisiItem,
 * which rebuilds suggestion buttons from listItemUtilisable by a normalized substring match.
 * Pressing Enter runs entrerItem, which takes an exact match, moves it from listItemUtilisable to
 * listItemUtilises and passes it to nouveauItemSelectionne. That method either adds a removable
 * button under contentItemUtilise or, when no such container is set, hands the name to the
 * callback from initAvecAction. Spawned buttons receive this component so they can call back into
 * it, and resetRecherche clears the input after each choice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RechercheAutocompletion : MonoBehaviour
{
    /// <summary>
    /// This is the pool the autocompletion searches; entrerItem removes a name from it once the
    /// name is chosen.
    /// </summary>
    public List<string> listItemUtilisable = new List<string>(); //liste des thèmes disponible + tags
    public List<string> listItemUtilisableAvecMajEtAccent = new List<string>(); // liste identique avec les majuscules et accents
    /// <summary>
    /// Caps the number of suggestion buttons built per keystroke, and also sets the size of the
    /// suggestion grid cells.
    /// </summary>
    public int nbThemeSurAutoCompletion;
    public List<string> listItemUtilises = new List<string>();//Liste des thèmes sélectionnés en fonctionnement du client
    public InputField IF_Saisie;
    public GameObject boutonBlocExterieurRecherche; // objet enfant permettant de fermer la liste

    public GameObject contentAutocompletion; // content des thèmes de la liste des réponses à l'auto complétion

    public GameObject afficheurItemAutocompletion; // prefab thème de la liste des réponses à l'auto complétion

    public RectTransform rectTransformScrollAutoCompletion;
    public GridLayoutGroup gridLayoutGroupAutoCompletion;

    public GameObject contentItemUtilise; // Content des thèmes de la liste des thèmes sélectionnés par l'utilisateur
    public GameObject afficheurItemUtilise; //Afficheur d'items selectionnés sur le content_items_utilises

    public RectTransform rectTransformScrollItemUtilise;
    public GridLayoutGroup gridLayoutGroupItemUtilise;

    //Permet de savoir si l'on affiche la liste des items deja utilisés
    public static bool filtreItemOK;
    /// <summary>
    /// The clones for suggestions and for chosen items are tracked here so they can be destroyed on
    /// the next keystroke or in nettoyer.
    /// </summary>
    private List<GameObject> listAfficheurItemAutoCompletion = new List<GameObject>();
    private List<GameObject> listAfficheurItemSelectionnes = new List<GameObject>();

    private static bool itemEnCoursSaisi;

    //Spécifique admin
    public OM_ChoixThemeUniversel scriptChoixTheme;

    //Action external
    Action<string> actionSurSelectionTheme;
    System.Action actionSurRetraitTheme;

    //Spécifique RED
    public ClavierBorneJAVA clavierBorne;

    private void Awake()
    {
        if (boutonBlocExterieurRecherche != null)
        {
            boutonBlocExterieurRecherche.SetActive(false);
        }

        // The template objects stay inactive in the scene; only their clones are shown.
        afficheurItemAutocompletion.SetActive(false);

        if (afficheurItemUtilise != null)
        {
            afficheurItemUtilise.SetActive(false);
        }

        // Names preset in listItemUtilises are merged back into the usable pool without
        // duplicates, so the chosen list starts empty.
        for (int i = 0; i < listItemUtilises.Count; i++)
        {
            if (!listItemUtilisable.Contains(listItemUtilises[i]))
            {
                listItemUtilisable.Add(listItemUtilises[i]);
            }
        }
        listItemUtilises.Clear();
    }

    void Start()
    {
        StartCoroutine(reglageDesScrollView());
    }

    IEnumerator reglageDesScrollView()
    {
        // Waiting two frames lets the layout system size the scroll views before the cell sizes
        // are computed from them.
        yield return null;
        yield return null;
        if (gridLayoutGroupAutoCompletion != null && rectTransformScrollAutoCompletion != null)
        {
            gridLayoutGroupAutoCompletion.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScrollAutoCompletion, gridLayoutGroupAutoCompletion, nbThemeSurAutoCompletion, false);
        }
        if (gridLayoutGroupItemUtilise != null && rectTransformScrollItemUtilise != null)
        {
            // The grid of chosen items is always sized for 6 cells.
            gridLayoutGroupItemUtilise.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScrollItemUtilise, gridLayoutGroupItemUtilise, 6, false);
        }
    }

    private void Update()
    {
        // Both the main and the keypad Enter keys trigger entrerItem; the check runs every frame.
        if (Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown("enter") || Input.GetKeyDown(KeyCode.Return))
        {
            entrerItem();
        }
    }

    public void initAvecAction(Action<string> inActionSurAjoutTheme, Action inActionSurRetraitTheme)
    {
        actionSurSelectionTheme = inActionSurAjoutTheme;
        actionSurRetraitTheme = inActionSurRetraitTheme;
    }

    public void nettoyer()
    {
        // Resets everything: both sets of buttons are destroyed and both name lists emptied, so
        // the pool must be refilled before searching again.
        for (int i = 0; i < listAfficheurItemAutoCompletion.Count; i++)
        {
            Destroy(listAfficheurItemAutoCompletion[i]);
        }
        listAfficheurItemAutoCompletion.Clear();
        for (int i = 0; i < listAfficheurItemSelectionnes.Count; i++)
        {
            Destroy(listAfficheurItemSelectionnes[i]);
        }
        listAfficheurItemSelectionnes.Clear();
        listItemUtilisable.Clear();
        listItemUtilises.Clear();
    }

    public void surSaisiItem()
    {
        // Earlier suggestions are removed on every call, so only the current text is reflected.
        for (int i = 0; i < listAfficheurItemAutoCompletion.Count; i++)
        {
            Destroy(listAfficheurItemAutoCompletion[i]);
        }
        listAfficheurItemAutoCompletion.Clear();
        if (listItemUtilisable.Count > 0)
        {
            int iNbReel = 0;
            int j = 0;
            if (IF_Saisie.text != "")
            {
                // The typed text goes through the same FiltrerTheme normalization as each
                // candidate, so the match is a substring test between normalized forms.
                string textNomEpure = FiltrerTheme.recuperationVersionEpureeTheme(IF_Saisie.text);
                if (boutonBlocExterieurRecherche != null)
                {
                    boutonBlocExterieurRecherche.SetActive(true);
                }
                while ((j < listItemUtilisable.Count))
                {
                    // Stops once the cap is reached: with nbThemeSurAutoCompletion = 3, the method
                    // returns on the first candidate examined after the third match, and later
                    // names are never checked.
                    if (iNbReel < nbThemeSurAutoCompletion)
                    {
                        if (FiltrerTheme.recuperationVersionEpureeTheme(JB_RechercheAutoCompletion.recupNomTagSansFlag(listItemUtilisable[j])).Contains(textNomEpure))
                        {
                            GameObject monAfficheurItem = Instantiate(afficheurItemAutocompletion, contentAutocompletion.transform);
                            monAfficheurItem.SetActive(true);
                            // The button receives the full stored name, not the normalized one,
                            // along with this component for its click handling.
                            monAfficheurItem.GetComponent<BoutonItem>().majItem( listItemUtilisable[j], this);
                            iNbReel++;
                            listAfficheurItemAutoCompletion.Add(monAfficheurItem);
                        }
                    }
                    else
                    {
                        return;
                    }
                    j++;
                }
            }
            else
            {
                // Empty input shows no suggestions and hides the outside-click blocker.
                if (boutonBlocExterieurRecherche != null)
                {
                    boutonBlocExterieurRecherche.SetActive(false);
                }
            }
        }
    }

    public void nouveauItemSelectionne()
    {
        // Takes the last entry of listItemUtilises, so the caller must add the chosen name first;
        // an empty list throws.
        string itemSelect = listItemUtilises[listItemUtilises.Count - 1];
        if (contentItemUtilise != null)
        {
            creationBoutonItemUtilise(itemSelect);
        }
        else
        {
            //---specifique admin
            listItemUtilises.Clear();
            // Without a container for chosen items nothing is kept: the list is emptied and the
            // name goes only to the external callback.
            if (actionSurSelectionTheme != null) { actionSurSelectionTheme(itemSelect); }
        }

        resetRecherche();
    }

    public void resetRecherche()
    {
        FonctionDebug.Log("Point sur saisi text");
        if (boutonBlocExterieurRecherche != null)
        {
            boutonBlocExterieurRecherche.SetActive(false);
        }
        // Focus goes back to the field and its text is cleared, ready for the next entry.
        IF_Saisie.Select();
        IF_Saisie.text = "";
        IF_Saisie.enabled = true;


        // The on-screen keyboard, if one is assigned, is closed as well.
        if (clavierBorne != null)
        {
            clavierBorne.clicFermerClavier();
        }
    }

    public void ajoutItemUtilise(string inItem)
    {
        if (contentItemUtilise != null)
        {
            // A name that is already chosen is ignored, so no duplicate button appears; unlike
            // entrerItem, this leaves the name in listItemUtilisable.
            if (!listItemUtilises.Contains(inItem))
            {
                listItemUtilises.Add(inItem);
                creationBoutonItemUtilise(inItem);
            }
        }
        else
        {
            //---specifique admin
            if (actionSurSelectionTheme != null) { actionSurSelectionTheme(inItem); }
        }
    }

    private void creationBoutonItemUtilise(string inItem)
    {
        // Each chosen name gets a clone of afficheurItemUtilise, which is given this component so
        // it can ask for removal.
        GameObject monAfficheurItem = Instantiate(afficheurItemUtilise, contentItemUtilise.transform);
        monAfficheurItem.SetActive(true);
        monAfficheurItem.GetComponent<BoutonRetirerItem>().majItem(inItem, this);
        listAfficheurItemSelectionnes.Add(monAfficheurItem);
    }

    public void entrerItem()
    {
        string inputField = IF_Saisie.text;

        // Matching is exact and case-sensitive; if the name is already chosen it is found here and
        // nothing more happens.
        string nomThemeExistantExact = itemInputDansList(inputField, listItemUtilises);
        if ((nomThemeExistantExact == "") && (inputField != ""))
        {
            nomThemeExistantExact = itemInputDansList(inputField, listItemUtilisable);
            if (nomThemeExistantExact != "")
            {
                listItemUtilises.Add(nomThemeExistantExact);
                listItemUtilisable.Remove(nomThemeExistantExact);
                nouveauItemSelectionne();
            }
            else
            {
                //---specifique admin
                if ((InfoGeneral.enModeration || AccesAppli.estAdminPelradex()) && scriptChoixTheme != null)
                {
                    scriptChoixTheme.clicDemandeAjoutTheme(inputField);
                }
            }
        }
    }

    /// <summary>
    /// Returns the matching entry, or "" when there is none; callers treat "" as not found.
    /// </summary>
    private string itemInputDansList(string inNomTheme, List<string> inListItem)
    {
        for (int i = 0; i < inListItem.Count; i++)
        {
            if (inNomTheme == inListItem[i])
            {
                return inListItem[i];
            }
        }
        return "";
    }

    public void clicQuitterRecherche()
    {
        resetRecherche();
    }
}
