using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

/// <summary>
/// Theme cloud. It lists the themes of the animations the catalogue shows, grouped under
/// first-letter headers, each with its animation count.
/// </summary>
public class Ca_NuageDeTheme : MonoBehaviour
{

    #region variable gameobject unity

    public GameObject ensembleVisible;
    public InputField inputRechercheTheme;
    public GameObject afficheurTheme;
    public GameObject afficheurLettre;
    public GameObject supportAfficheurTheme;
    public RectTransform rectTransformScroll;
    public GridLayoutGroup gridLayoutGroup;
    public Ti_CreationTicketClient creationTicketSuggestionAnimation;

    #endregion

    // instance du script de la recherches par libre
    private Ca_RechercheAnimationParTheme scriptRechercheParTheme;

    // liste des themes affiches (selon recherche de l'utilisateur)
    private List<ThemeEnLigne> listDesThemesAffiches = new List<ThemeEnLigne>();

    // dictionnaire contenant le nombre d'animation liee a chaque theme
    // l'int c'est les idTheme comme index du dictionnaire
    private Dictionary<int, List<int>> dicNbAnimationParIdTheme = new Dictionary<int, List<int>>();

    // liste de tous les theme affiche
    private List<GameObject> listAfficheurTheme = new List<GameObject>();

    // liste id des themes au total dans les animations du catalogue
    private List<int> listIdThemeTotalAnimation = new List<int>();

    // liste des themes de toutes les animations sans les colonnes (theme, A, B...)
    private List<ThemeEnLigne> listThemeDeToutAnimations = new List<ThemeEnLigne>();

    // nombre d'afficheur a mettre à la suite pour avoir une colonne
    private const int nbAfficheurParLigne = 6;

    /// <summary>
    /// afficheurTheme and afficheurLettre are templates, so only their clones are made visible. The
    /// suggestion ticket form starts cancelled.
    /// </summary>
    void Awake()
    {
        // on cache l'ensemble visible
        ensembleVisible.SetActive(false);
        afficheurLettre.SetActive(false);
        afficheurTheme.SetActive(false);
        creationTicketSuggestionAnimation.annulerTicket();
    } // fin de la fonction ANwake()

    // Start is called before the first frame update
    void Start()
    {
        
    } // fin de la fonction Start()

    // Update is called once per frame
    void Update()
    {
        
    } // fin de la fonction Update

    #region fonction d'initiation

    public void init(List<AnimationAutomate> listAnimationFiltreAfficheeDansCatalogue, Ca_RechercheAnimationParTheme inScriptRechercheParTheme)
    {
        // on affiche l'ensemble visible
        ensembleVisible.SetActive(true);

        inputRechercheTheme.text = "";

        scriptRechercheParTheme = inScriptRechercheParTheme;

        // on vide les liste et dictionnaire sataument
        listIdThemeTotalAnimation.Clear();
        // Clearing this list makes affichageDesThemesDansScroll rebuild it from the new theme ids.
        listThemeDeToutAnimations.Clear();
        listDesThemesAffiches.Clear();
        dicNbAnimationParIdTheme.Clear();

        // on vient recuperer la liste des ID des themes des animations affiches
        for (int i = 0; i < listAnimationFiltreAfficheeDansCatalogue.Count; i++)
        {
            // Animations with a null theme list contribute nothing.
            if (listAnimationFiltreAfficheeDansCatalogue[i].listThemes != null)
            {
                for (int j = 0; j < listAnimationFiltreAfficheeDansCatalogue[i].listThemes.Count; j++)
                {
                    // A theme's first appearance creates both the id entry and the dictionary key
                    // together. The two stay in step, so the Add below never meets an existing
                    // key.
                    if (!listIdThemeTotalAnimation.Contains(listAnimationFiltreAfficheeDansCatalogue[i].listThemes[j]))
                    {
                        // si le nouveau theme a des problemes
                        if (listAnimationFiltreAfficheeDansCatalogue[i].listThemes[j] == 3741 || listAnimationFiltreAfficheeDansCatalogue[i].listThemes[j] == 3742)
                        {
                            print("probleme theme numero " + j.ToString() + " dans l'animation " + listAnimationFiltreAfficheeDansCatalogue[i].nom);

                        }
                        // on ajoute l'id the theme dans la liste des ids
                        listIdThemeTotalAnimation.Add(listAnimationFiltreAfficheeDansCatalogue[i].listThemes[j]);
                        // on cree le dico entre le theme et l'animation
                        dicNbAnimationParIdTheme.Add(listAnimationFiltreAfficheeDansCatalogue[i].listThemes[j], new List<int> { listAnimationFiltreAfficheeDansCatalogue[i].ID });
                    }
                    else
                    {
                        // sinon on ajoute l'ID d l'animation lié au theme
                        dicNbAnimationParIdTheme[listAnimationFiltreAfficheeDansCatalogue[i].listThemes[j]].Add(listAnimationFiltreAfficheeDansCatalogue[i].ID);
                    }
                }
            }
        } // fin de la boucle sur les animations affichees dans le catalogue


        // An empty theme table means the themes have not arrived yet, so drawing waits for them.
        if (FiltrerTheme.ListToutThemeBDD.Count > 0)
        {
            affichageDesThemesDansScroll();
        }
        else
        {
            // on lance une coroutine pour attendre que les theme en bdd sont recu
            StartCoroutine(lectureThemeEtAffichage());
        }
    } // findela fonction Init

    // coroutine pour attendre que les theme en bdd sont recù
    IEnumerator lectureThemeEtAffichage()
    {
        // on affiche la liste avec tous les themes des animations
        yield return 0;

        // Polls once per second. If filtreThemeOK never becomes true, the cloud stays empty.
        while (!ThemeManager.filtreThemeOK)
        {
            yield return new WaitForSeconds(1f);
        } // fin de la boucle d'attente que les theme en bdd sont charger

        affichageDesThemesDansScroll();


        yield break;
    } // fin de la coroutine lectureThemeEtAffichage

    #endregion

    #region fonction d'affichage des themes

    // fonction d'affichage des themes dans le scroll
    private void affichageDesThemesDansScroll()
    {
        // si on a jamais initialiser la liste alors on recupere les theme a partir d'ici, sinon ca sert a rien
        if (listThemeDeToutAnimations.Count == 0)
        {
            // Ids missing from ListToutThemeBDD are logged and left out of the cloud.
            for (int i = 0; i < listIdThemeTotalAnimation.Count; i++)
            {
                ThemeEnLigne tempoTheme = ThemeEnLigne.recupThemeAvecId(listIdThemeTotalAnimation[i], FiltrerTheme.ListToutThemeBDD);
                if (tempoTheme != null)
                {
                    listThemeDeToutAnimations.Add(tempoTheme);
                }
                else
                {
                    print("impossible de recuperer le theme id : " + listIdThemeTotalAnimation[i].ToString());
                }
            } // fin de la deuxieme boucle sur les ids
        } // fin du test si la liste est deja remplie

        afficheurThemeEnFonctionDeInput();
        // The cell size is computed for 4 rows of nbAfficheurParLigne columns, whatever the number
        // of themes.
        gridLayoutGroup.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbLigneEtNbColonne(rectTransformScroll, gridLayoutGroup, 4, nbAfficheurParLigne, true);
    } // fin de la fonction affichageDesThemesDansScroll

    // fonction d'affichage des theme en fonction d'une entree utilisateur
    public void afficheurThemeEnFonctionDeInput()
    {
        // on lit l'entree en lisant l'entre en minuscule sans espace et sans caractere bizarres
        string entreeOptimise = FiltrerTheme.recuperationVersionEpureeTheme(inputRechercheTheme.text);

        // on initialise la liste des themes a afficher
        listDesThemesAffiches.Clear();

        // on test si on doit afficher juste les themes correspondants à l'entree
        // ou tous les themes correspondants a toutes les animations
        for (int i = 0; i < listThemeDeToutAnimations.Count; i++)
        {
            // An empty input shows every theme.
            if ((entreeOptimise == "") || (listThemeDeToutAnimations[i].nom.Contains(entreeOptimise)))
            {
                listDesThemesAffiches.Add(listThemeDeToutAnimations[i]);
            }
        } // fin de la bou<t pour recuperer les theme a afficher
        //Tri des themes
        listDesThemesAffiches = ThemeEnLigne.organiserListThemeDansOrdreAlphabetique(listDesThemesAffiches);

        // on detruit tous les afficheur de themes
        for (int i = 0; i < listAfficheurTheme.Count; i++)
        {
            Destroy(listAfficheurTheme[i]);
        }
        listAfficheurTheme.Clear();

        // trouLigne counts the cells still free in the current grid row. Two themes under "A" take
        // it from 6 to 4. "B" then adds 4 blanks to finish that row, and a header row of "B" plus
        // 5 blanks.
        string premiereLettreThemeAffiche = "";
        int trouLigne = 0;
        // This local copy hides the class constant. The padding only lines up while it equals the
        // column count passed to the resize call.
        int nbAfficheurParLigne = 6;
        // on affiche chaque thèmes
        for (int i = 0; i < listDesThemesAffiches.Count; i++)
        {
            // nom must not be empty, since its first character is read.
            if (listDesThemesAffiches[i].nom[0].ToString() != premiereLettreThemeAffiche)
            {
                // on affiche un nouvel afficheur de theme
                premiereLettreThemeAffiche = listDesThemesAffiches[i].nom[0].ToString();
                // on affiche le trou de ligne pour pas avoir les lettre en fin de lignes
                for(int j = 0; j < trouLigne; j++)
                {
                    afficherLettre("");
                }

                // on affiche la lettre
                afficherLettre(fonctionGeneral.majusculeSansAccents(premiereLettreThemeAffiche));

                // il faut rajouter des bloc vides pour que les theme soit charger sur la premiere colonne  de la nouvelle lettre
                for (int j = 1; j < nbAfficheurParLigne; j++)
                {
                    afficherLettre("");
                }

                // il va pas avoir besoin de trou first on peut mettre direct le premier afficheur de theme
                trouLigne = nbAfficheurParLigne;
            }

            // on affiche le theme
            GameObject tempoAfficheurTheme = Instantiate(afficheurTheme, supportAfficheurTheme.transform);
            tempoAfficheurTheme.SetActive(true);

            listAfficheurTheme.Add(tempoAfficheurTheme);

            // Every displayed theme came from listIdThemeTotalAnimation, so its ID is always a key
            // of the dictionary.
            tempoAfficheurTheme.GetComponent<Ca_AfficheurThemeNuage>().init(listDesThemesAffiches[i], dicNbAnimationParIdTheme[listDesThemesAffiches[i].ID].Count, this);

            // on retire un a l'index du trou
            trouLigne --;
            // si on attend zero alors on dit 6 pour raoutter une colonne
            if (trouLigne < 0)
            {
                trouLigne = nbAfficheurParLigne - 1;
            }
        }
    } // fin de la fonction afficheurThemeEnFonctionDeInput

    // function d'affichage de lettre pour le debut d'une colonne
    private void afficherLettre(string inLettre)
    {
        GameObject tempo = Instantiate(afficheurLettre, supportAfficheurTheme.transform);
        tempo.SetActive(true);

        listAfficheurTheme.Add(tempo);

        // The letter template needs a child named "Text" carrying a Text component.
        tempo.transform.Find("Text").GetComponent<Text>().text = inLettre;
    } // fin de la fonction afficherLettre

    #endregion


    // fonction de gestion d'un clique sur un afficheur de theme
    public void setThemeAnimation(ThemeEnLigne inTheme)
    {
        // clicChoixTag ignores a tag already chosen, but the cloud closes either way.
        scriptRechercheParTheme.clicChoixTag(inTheme.recupNomTheme());

        // on retire l'ensemble visible
        ensembleVisible.SetActive(false);
    } // fin de la methode setThemeAnimation

    public void clicSuggestionAnimationTicket()
    {
        Ticket unTicket = new Ticket();
        unTicket.idContactPelradex = 8;
        unTicket.idTypeTicket = 9;
        unTicket.sujet = "Suggestion animation";
        creationTicketSuggestionAnimation.init(unTicket, 1);
    }

} // fin de la class Ca_NuageDeTheme
