/*
 * Loads animations, builds a paged, horizontally scrolled grid of animation tiles and lets the
 * user scroll through it or go to moderation. affichageDuCatalogue opens the loading popup and
 * runs lectureTouteAnimation, which scans the offline animations on the device and then makes up
 * to three database attempts through tentativeLectureAnimationAuto. That attempt fills the shared
 * static AnimationAutomate.listPreCharge and hands control either to the theme search or straight
 * to filtreAfficheAnimation. filtreAfficheAnimation destroys the previous tiles, takes the ordered
 * list from Ca_FiltreCatalogue, and afficherAnimationFiltree clones one tile per animation on the
 * current page before afficheImageJeu loads the icons one frame at a time. Update shows or hides
 * the arrow buttons from the scrollbar position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Ca_Catalogue : MonoBehaviour
{
    // variables d'une animation
    const bool isPublic = true;
    const bool isActif = true;
    const bool isModere = true;

    // les gameObjects concernet
    public GameObject boutonModeration;
    public GameObject afficheurAnimation;
    public GameObject supportAnimations;

    // transform du support des images
    private RectTransform rectSupportAnimations;

    // le scrollBar horizontal pour naviguer dans le catalogue
    public Scrollbar scrollBar;

    // var libre de droit
    public GameObject boutonFlecheGauche;
    public GameObject boutonFlecheDroite;

    //bouton pour passez une page des animation affichés, package historique
    public GameObject boutonPageSuivante;
    public GameObject boutonPagePrecedant;
    /// <summary>
    /// Zero-based page index read by afficherAnimationFiltree; at zero the previous-page button is
    /// not created.
    /// </summary>
    public int numPageActuelle = 0;
    /// <summary>
    /// Page size: page n shows indexes n*30 to n*30+29 of listAnimationsAffichees, so page 2 covers
    /// 60 to 89.
    /// </summary>
    const int maxAnimationCatalogue = 30;

    // pour calculer le redimensionnement des tuiles dans le GridLayout en fonction du nombre demandé
    public RectTransform rectTransformScrollCatalogue;
    public GridLayoutGroup gridLayoutGroupCatalogue;

    //liste des affichages catalogue
    public List<Ca_AfficheurJeu> listAfficheurCatalogue = new List<Ca_AfficheurJeu>();

    // autres objets crée comme les autres boutons
    public List<GameObject> autresBoutonsCatalogue = new List<GameObject>();

    //liste des affichages catalogue
    public List<AnimationAutomate> listAnimationsAffichees = new List<AnimationAutomate>();

    // pour des requete à la bdd
    // pour recupérer les données de l'animation
    private LectureAnimationCatalogueBDD lectureAnimCatalogueBDD;
    private LectureAnimationHistoriqueBDD lectureAnimHistoriqueBDD;

    //pour acceder au script filtre catalogue
    public Ca_FiltreCatalogue filtreCatalogue = null;

    //pour acceder au script pour la recherche thématique
    public Ca_RechercheAnimationParTheme rechercheAnimationParTheme = null;

    //pour l'affichage hors ligne
    public ChargementEspaceHorsLigne chargementEspaceHorsLigne = null;

    // gestion des popup
    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;

    //pour acceder au script ca_rechercheAnimationTheme pour MAJ label tag
    public Ca_RechercheAnimationParTheme rechercheAnimationTheme = null;
    //pour le clavier borne
    public ClavierBorneJAVA clavierBorne = null;

    /// <summary>
    /// Written by each tentativeLectureAnimationAuto attempt and read by the retry loop in
    /// lectureTouteAnimation.
    /// </summary>
    private bool erreurChargementBDD = false;
    /// <summary>
    /// Counts attempts within one run of lectureTouteAnimation; it is reset to 0 at the start of
    /// every run, including a retry from the dialog.
    /// </summary>
    private int nbTentativeLectureBDD;

    /// <summary>
    /// Set to true once filtreAfficheAnimation runs; nothing in this class sets it back to false.
    /// </summary>
    public bool affichageTermine = false;
    /// <summary>
    /// The reader components are added to this same GameObject, and supportAnimations must already
    /// be assigned, because its RectTransform is cached here for the scroll methods.
    /// </summary>
    private void Awake()
    {
        // parametre universel pour standardalone 
        FonctionGeneral.mettreEcranEnFenetre();

        ModeApplication.setNavigation(1); // mode autonome
        ChargementEnJeu.resetDesDonneesJeux();

        // creation des composant de lecture
        lectureAnimCatalogueBDD = gameObject.AddComponent<LectureAnimationCatalogueBDD>();
        lectureAnimHistoriqueBDD = gameObject.AddComponent<LectureAnimationHistoriqueBDD>();

        // on recupere le composant rectTransform du supportAnimation
        rectSupportAnimations = supportAnimations.GetComponent<RectTransform>();

        // Starts with no tiles, so the count test in Update hides both arrows until tiles are
        // built.
        listAfficheurCatalogue.Clear();

        if (AccesAppli.membreEquipePelradex())
        {
            boutonModeration.SetActive(true);
        }
        else
        {
            boutonModeration.SetActive(false);
        }

        // The template tile stays hidden; afficherAnimation activates each clone explicitly.
        afficheurAnimation.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    public void affichageDuCatalogue()
    {
        // The popup opens before the coroutine starts so that it is already shown during the
        // offline scan, which does its file work synchronously.
        popupChargement.Open("Chargement en cours...");
        StartCoroutine(lectureTouteAnimation());
    }

    void Update()
    {
        // The keyboard arrows move the grid by the same fixed step as the arrow buttons.
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            clicFlecheGauche();
        }

        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            clicFlecheDroite();
        }

        // The grid is sized to four columns in afficherAnimationFiltree, so with four tiles or
        // fewer there is nothing to scroll and both arrows stay hidden. Beyond that, an arrow is
        // hidden only when the scrollbar value is exactly at that end (1 or 0).
        if (listAfficheurCatalogue.Count > 4)
        {
            if (scrollBar.value == 1.0f)
            {
                boutonFlecheDroite.SetActive(false);
            }
            else
            {
                boutonFlecheDroite.SetActive(true);
            }
            if (scrollBar.value == 0.0f)
            {
                boutonFlecheGauche.SetActive(false);
            }
            else
            {
                boutonFlecheGauche.SetActive(true);
            }
        }
        else
        {
            boutonFlecheDroite.SetActive(false);
            boutonFlecheGauche.SetActive(false);
        }
    }
    public IEnumerator lectureTouteAnimation()
    {
        // The offline list is rebuilt before any database read begins.
        yield return StartCoroutine(chargementEspaceHorsLigne.recuperationDesAnimationsHorsLigneSurDevice());
        nbTentativeLectureBDD = 0;
        // At most three attempts: the counter goes 1, 2, 3 and the loop stops as soon as an
        // attempt leaves erreurChargementBDD false. The popup shows the attempt number from the
        // second attempt on.
        do
        {
            nbTentativeLectureBDD++;
            erreurChargementBDD = false;
            if (nbTentativeLectureBDD < 2)
            {
                popupChargement.Open("Chargement des animations...");
            }
            else
            {
                popupChargement.Open("Chargement des animations (" + nbTentativeLectureBDD.ToString() + "ième tentative)");
            }
            yield return StartCoroutine(tentativeLectureAnimationAuto());
        }
        while (erreurChargementBDD && nbTentativeLectureBDD < 3);
        // Reached only after three failed attempts; choosing to retry restarts this whole
        // coroutine, offline scan included.
        if (erreurChargementBDD)
        {
            dialog.Open("Impossible de charger les animations",
                () =>
                {
                    StartCoroutine(lectureTouteAnimation());
                },
                "Réessayer",
                () =>
                {
                    dialog.fermetureAppli();
                },
                "Fermer Pelradex");
        }
    }
    IEnumerator tentativeLectureAnimationAuto()
    {
        // Waits one frame so the popup text set by the caller is drawn before the read.
        yield return null;
        // An empty default makes the parse block below do nothing when the cached list is reused.
        string[] chaineLue = new string[0];


        if (InfoCA.dansHistorique)
        {
            FonctionDebug.Log("Lecture animation historique");
            // The history read is always made for the current user's ID and always replaces the
            // raw result.
            yield return StartCoroutine(lectureAnimHistoriqueBDD.lancerLecture("anim_automate", Utilisateur.utilisateurActuel.ID));
            chaineLue = lectureAnimHistoriqueBDD.recupTableauJson();
        }
        else
        {
            // The catalogue read is skipped only when the cache holds data whose first entry is
            // public and moderated. A list left over from the history path fails this test and is
            // reloaded. Only the first entry is checked.
            if (AnimationAutomate.listPreCharge.Count == 0 || !AnimationAutomate.listPreCharge[0].isPublic() || !AnimationAutomate.listPreCharge[0].isModeree())
            {
                AnimationAutomate.listPreCharge.Clear();
                // A value of -1 is passed when no group is selected.
                int localIdGroupement = -1;
                if (Groupement.groupementActuel != null)
                {
                    localIdGroupement = Groupement.groupementActuel.ID;
                }

                popupChargement.Open("Chargement des animations groupement...");
                yield return null;
                // The time taken by the read is measured and passed to CheckPing.maj.
                float tempTempsAvantChargementAnimation = Time.time;
                yield return StartCoroutine(lectureAnimCatalogueBDD.lancerLecture("anim_automate", true, true, true, localIdGroupement));
                chaineLue = lectureAnimCatalogueBDD.recupTableauJson();
                CheckPing.maj(Time.time - tempTempsAvantChargementAnimation);
            }

        }

        // Only a failed parse below marks an error, so a read that returns nothing does not
        // trigger a retry.
        erreurChargementBDD = false;

        if (chaineLue != null && chaineLue.Length > 0)
        {
            // When parsing fails, the flag makes lectureTouteAnimation try again.
            if (!FonctionGeneral.tentativeEnregistrementJSONDansList<AnimationAutomate>("Animation", chaineLue, AnimationAutomate.listPreCharge, dialog, popupChargement))
            {
                erreurChargementBDD = true;
            }

            // test pour voir si on peut bien recupérer les données de l'animation
            try
            {
                // Reading the first entry's name throws when the list is empty or that entry is
                // null. The cache is then cleared, so the next call reloads it instead of trusting
                // it.
                string tempNomAnim = AnimationAutomate.listPreCharge[0].nom;
            }
            catch (System.Exception e)
            {
                AnimationAutomate.listPreCharge.Clear();
                FonctionDebug.Log(e.ToString());
            }
        }
        popupChargement.Open("Affichage animation...");
        yield return null;
        // When the list is empty, no tiles are built.
        if (AnimationAutomate.listPreCharge.Count > 0)
        {
            if (InfoCA.dansHistorique)
            {
                // The history view has no theme search and goes straight to display.
                rechercheAnimationParTheme.modeSansRecherche();
                filtreAfficheAnimation();
            }
            else
            {
                rechercheAnimationParTheme.modeAvecRecherche();
                // Reset for every load. It becomes true when at least one animation of the current
                // group is in state 6, 7 or 8.
                Ca_FiltreCatalogue.filtreAnimationGroupementPossible = false;
                if (Groupement.groupementActuel != null)
                {
                    for (int j = 0; j < AnimationAutomate.listPreCharge.Count; j++)
                    {
                        int tempIdEtatAnim = AnimationAutomate.listPreCharge[j].recupEtat();

                        if (AnimationAutomate.listPreCharge[j].idGroupement == Groupement.groupementActuel.ID)
                        {
                            if (tempIdEtatAnim == 7 || tempIdEtatAnim == 8 || tempIdEtatAnim == 6)
                            {
                                Ca_FiltreCatalogue.filtreAnimationGroupementPossible = true;
                            }
                        }
                    }
                }

                // Only animations that isVisibleCatalogueAnimationPourUtilisateur accepts reach
                // the themed list.
                List<AnimationAutomate> listAnimationCataloguePreFiltre = new List<AnimationAutomate>();
                for (int i = 0; i < AnimationAutomate.listPreCharge.Count; i++)
                {
                    if (AnimationAutomate.listPreCharge[i].isVisibleCatalogueAnimationPourUtilisateur())
                    {
                        listAnimationCataloguePreFiltre.Add(AnimationAutomate.listPreCharge[i]);
                    }
                }

                // on sauvegarde liste animation catalogue precharge
                if (AnimationAvecTheme.listAnimationCatalogue.Count == 0)
                {
                    // Polls every 0.25 s until the theme filter is ready. Because
                    // listAnimationCatalogue is static and not empty after this, the themed list
                    // is built once, and later loads keep it even when listPreCharge changes.
                    while (!ThemeManager.filtreThemeOK)
                    {
                        yield return new WaitForSeconds(0.25f);
                    }
                    AnimationAvecTheme.creationListeAnimationAvecTheme(listAnimationCataloguePreFiltre);

                    FonctionDebug.Log("Nombre tags du moment : " + TagRechercheCatalogue.listTagsDuMomment.Count.ToString());
                }

                // From here display continues through the theme search (majSuiteChoixTag) instead
                // of a direct call to filtreAfficheAnimation.
                popupChargement.Open("mise à jour recherche thématique...");
                // mettre a jour carte selection automatiquement
                rechercheAnimationParTheme.majSuiteChoixTag();
            }
        }
    }
    /// <summary>
    /// Rebuilds the visible grid from scratch, in this order: close the kiosk keyboard, stop
    /// coroutines, destroy old tiles, fetch the filtered list, then build the new tiles one frame
    /// later.
    /// </summary>
    public void filtreAfficheAnimation()
    {
        if (clavierBorne != null)
        {
            clavierBorne.clicFermerClavier();
        }
        affichageTermine = true;
        // Stops every coroutine started by this component, including an icon pass of
        // afficheImageJeu that is still walking the tiles about to be destroyed.
        StopAllCoroutines();

        // on supprime les boutons d'affichage
        for (int i = 0; i < listAfficheurCatalogue.Count; i++)
        {
            Destroy(listAfficheurCatalogue[i].gameObject);
        }

        // on supprime les autres boutons
        listAfficheurCatalogue.Clear();
        for (int i = 0; i < autresBoutonsCatalogue.Count; i++)
        {
            Destroy(autresBoutonsCatalogue[i]);
        }
        autresBoutonsCatalogue.Clear();

        // This call also sets filtreCatalogue.filtreEnCours back to false.
        listAnimationsAffichees = filtreCatalogue.recupListAnimationFiltrees();

        if (!InfoCA.dansHistorique)
        {
            rechercheAnimationTheme.majTagSelectionnable();
        }

        popupChargement.Open("Affichage animations...");
        // The one-frame delay in filtreEtAfficheAnimation lets the popup text appear before the
        // tiles are built synchronously.
        StartCoroutine(filtreEtAfficheAnimation());
    }
    IEnumerator filtreEtAfficheAnimation()
    {
        yield return null;
        afficherAnimationFiltree();
        popupChargement.ClosePanel();
        yield return null;
    }
    /// <summary>
    /// Worked example with 75 animations. Page 0 has no previous button, shows tiles 0 to 29 and
    /// adds a next button because 30 &lt; 75. Page 2 adds a previous button, shows 60 to 74 and
    /// adds no next button because 90 is not &lt; 75.
    /// </summary>
    void afficherAnimationFiltree()
    {
        FonctionDebug.Log("Affiche animations filtrees");
        Vector3 tempPosition;

        // traitement de if sa
        if (numPageActuelle > 0)
        {
            GameObject tempBouton = Instantiate(boutonPagePrecedant, supportAnimations.transform);
            tempBouton.SetActive(true);
            autresBoutonsCatalogue.Add(tempBouton);
        }
        // pour les animations
        for (int i = numPageActuelle * maxAnimationCatalogue; i < listAnimationsAffichees.Count && i < numPageActuelle * maxAnimationCatalogue + maxAnimationCatalogue; i++)
        {
            afficherAnimation(listAnimationsAffichees[i]);
        }

        // traitement de if sa
        if (numPageActuelle * maxAnimationCatalogue + maxAnimationCatalogue < listAnimationsAffichees.Count)
        {
            GameObject tempBouton = Instantiate(boutonPageSuivante, supportAnimations.transform);
            tempBouton.SetActive(true);
            autresBoutonsCatalogue.Add(tempBouton);
        }

        // Cell size is recomputed on every rebuild for one row and four columns of the scroll
        // view.
        gridLayoutGroupCatalogue.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbLigneEtNbColonne(rectTransformScrollCatalogue, gridLayoutGroupCatalogue, 1, 4, true);

        // on met l'ancrage à gauche
        tempPosition = rectSupportAnimations.localPosition;
        // Returns the container to its left starting position after each rebuild.
        tempPosition.x = 10.0f;
        rectSupportAnimations.localPosition = tempPosition;

        StartCoroutine(afficheImageJeu());
    }

    /// <summary>
    /// Walks the tiles in order. Tiles with an empty icon link are skipped, icons already in
    /// PieceJointeLocal are shown at once, and any other icon is downloaded before the next tile
    /// starts. One frame is yielded per tile.
    /// </summary>
    IEnumerator afficheImageJeu()
    {
        FonctionDebug.Log("debut affichage image catalogue");
        for (int i = 0; i < listAfficheurCatalogue.Count; i++)
        {
            if (listAfficheurCatalogue[i].animationAutomate.lienIcone != "")
            {
                if (PieceJointeLocal.recupImageAvecNom(listAfficheurCatalogue[i].animationAutomate.lienIcone) != null)
                {
                    listAfficheurCatalogue[i].afficheImagePrecharge();
                }
                else
                {
                    yield return StartCoroutine(listAfficheurCatalogue[i].litEtAfficheImageAnim());
                }
            }
            yield return null;
        }
        FonctionDebug.Log("fin affichage image catalogue");
    }

    /// <summary>
    /// The component is added to the list before initAnimationTexte, so Count - 1 is the new tile.
    /// The template must carry a Ca_AfficheurJeu component.
    /// </summary>
    void afficherAnimation(AnimationAutomate inAnimation)
    {
        GameObject tempAfficheur = Instantiate(afficheurAnimation, supportAnimations.transform);
        tempAfficheur.SetActive(true);
        listAfficheurCatalogue.Add(tempAfficheur.GetComponent<Ca_AfficheurJeu>());
        listAfficheurCatalogue[listAfficheurCatalogue.Count - 1].initAnimationTexte(inAnimation);
    }

    /// <summary>
    /// Allowed only for an admin when versionModeration is 100 or less. The current user is cloned
    /// as moderator, and the cached user and question lists are cleared before the admin scene
    /// loads. Otherwise a one-button dialog is shown whose callback does nothing.
    /// </summary>
    public void clicModeration()
    {
        if (AccesAppli.estAdminPelradex() && InfoMC.miseAjourTelechargee.versionModeration <= 100)
        {
            InfoOM.moderateurActuel = FonctionGeneral.Clone(Utilisateur.utilisateurActuel);
            FonctionDebug.Log("Moderateur: " + InfoOM.moderateurActuel.contact.recupNomTexte() + " (" + InfoOM.moderateurActuel.ID + ")");

            Utilisateur.listPreCharge.Clear();
            QuestionEnLigne.listeTousLesTitresJukebox.Clear();
            QuestionEnLigne.listeToutesLesQuestionsDLP.Clear();
            QuestionEnLigne.listeIdToutesLesQuestionsDLP.Clear();
            QuestionEnLigne.listToutesLesQuestionsBDD.Clear();
            QuestionEnLigne.listQuestionPreCharge.Clear();

            SceneControllerLauncher.loadByName("AccueilAdmin");
        }
        else
        {
            dialog.Open("Cette version de Pelradex ne permet pas d'accéder à la moderation.",
                () =>
                {
                    return;
                }
                );
        }
    }

    /// <summary>
    /// Moves the container right by a fixed 217.9 units per press. This does not depend on the cell
    /// size computed in afficherAnimationFiltree, and nothing here limits the position.
    /// </summary>
    public void clicFlecheGauche()
    {
        Vector3 tempPosition;

        // on met l'ancrage à gauche
        tempPosition = rectSupportAnimations.localPosition;
        tempPosition.x += 217.9f;
        rectSupportAnimations.localPosition = tempPosition;
    }

    /// <summary>
    /// Mirror of clicFlecheGauche: moves the container left by 217.9 units.
    /// </summary>
    public void clicFlecheDroite()
    {
        Vector3 tempPosition;

        // on met l'ancrage à gauche
        tempPosition = rectSupportAnimations.localPosition;
        tempPosition.x -= 217.9f;
        rectSupportAnimations.localPosition = tempPosition;
    }
}
