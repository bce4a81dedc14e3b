using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.Events;

public class JB_Catalogue : MonoBehaviour
{
    /// <summary>
    /// These constants are not used by the shown code; the catalogue read passes literal true
    /// values instead.
    /// </summary>
    const bool isPublic = true;
    const bool isActif = true;
    const bool isModere = true;

    /// <summary>
    /// Nombre d'animation a charger 
    /// </summary>
    const int nbAnimationAcharger = 38;
    /// <summary>
    /// Nombre maximum d'animations dans le catalogue
    /// </summary>
    const int maxAnimationCatalogue = 38;
    /// <summary>
    /// Numero de la page catalogue actuelle
    /// </summary>
    int numPageActuelle;

    /// <summary>
    /// Bouton page suivante
    /// </summary>
    public GameObject boutonPageSuivante;
    /// <summary>
    /// Bouton page precedente
    /// </summary>
    public GameObject boutonPagePrecedante;
    /// <summary>
    /// Liste des boutons autre que la liste des jeux
    /// </summary>
    List<GameObject> autresBoutonsCatalogue = new List<GameObject>();

    /// <summary>
    /// Liste des scripts des afficheurs de catalogues
    /// </summary>
    public List<JB_AfficheurMommentCatalogue> listAfficheurCatalogue = new List<JB_AfficheurMommentCatalogue>();
    /// <summary>
    /// Liste des player liste chargé depuis la bdd
    /// </summary>
    List<AnimationAutomate> listPlayListAafficher = new List<AnimationAutomate>();

    /// <summary>
    /// Liste des playlist publiques
    /// </summary>
    List<AnimationAutomate> listPlaylistPublic = new List<AnimationAutomate>();

    /// <summary>
    /// Liste des playlist privées
    /// </summary>
    List<AnimationAutomate> listPlaylistPrive = new List<AnimationAutomate>();

    /// <summary>
    /// Support des affichages de playlist
    /// </summary>
    public GameObject supportJukeBox;
    /// <summary>
    /// Playlist affiché
    /// </summary>
    public GameObject afficheurPlaylistThematique;

    /// <summary>
    /// Rectransform du ScrollView
    /// </summary>
    public RectTransform rectTransformScrollCatalogue;

    /// <summary>
    /// Gridlayoutgroup
    /// </summary>
    public GridLayoutGroup gridLayoutGroupCatalogue;

    /// <summary>
    /// Filtre des animations sur public ou privé
    /// </summary>
    public Toggle choixAfficherPLaylistPrivees;

    /// <summary>
    /// Filtre des animations sur public en fonction de l'objectif de l'animation
    /// </summary>
    public Dropdown choixTypePlaylist;

    LectureAnimationCatalogueBDD lectureAnimCatalogueBDD;
    LectureAnimationHistoriqueBDD lectureAnimHistoriqueBDD;

    public DialogueModaleLauncher dialog;
    public DialogueModaleLauncher dialogChargement;

    public PopupChargement popupChargement;
    public ChargementEspaceHorsLigne chargementEspaceHorsLigne;
    bool erreurChargementBDD;
    int nbTentativeLectureBDD;

    LectureBDD lireTableBDD;

    public bool affichageTermine;


    private void Awake()
    {
        FonctionGeneral.mettreEcranEnFenetre();
        ChargementEnJeu.resetDesDonneesJeux();
        ModeApplication.setNavigation(Navigation.ANIMATION);

        lectureAnimCatalogueBDD = gameObject.AddComponent<LectureAnimationCatalogueBDD>();
        lectureAnimHistoriqueBDD = gameObject.AddComponent<LectureAnimationHistoriqueBDD>();

        listAfficheurCatalogue.Clear();
    }//FIN Awake

    void Start()
    {
        // In the standalone build, when offline animations are shown instead, the catalogue is not
        // loaded automatically and affichageDuCatalogue must be called explicitly.
        if (PlateformeUtilise.isWebGL() || !EspaceAnimationHorsLigne.afficherAnimationDejaTelechargee)
        {
            affichageDuCatalogue();
        }
    }//FIN Start

    /// <summary>
    /// Lance la lecture de la BDD pour l'affichage du catalogue
    /// </summary>
    public void affichageDuCatalogue()
    {
        popupChargement.Open("Chargement en cours...");
        StartCoroutine(lectureTouteAnimation());
    }//FIN affichageDuCatalogue

    void Update()
    {

    }//FIN Update

    /// <summary>
    /// Permet de recuperer la liste des animations vis les scripts
    /// </summary>
    /// <returns></returns>
    public IEnumerator lectureTouteAnimation()
    {

        // Offline animations and game forms are loaded first, outside WebGL, because the private
        // filter and the form id 29 depend on them.
        if (PlateformeUtilise.isWebGL() == false)
        {
            yield return StartCoroutine(chargementEspaceHorsLigne.recuperationDesAnimationsHorsLigneSurDevice());
            yield return StartCoroutine(lectureTousFormulaires());
        }

        nbTentativeLectureBDD = 0;
        // Makes at most 3 attempts. The counter is shown in the popup from the second attempt
        // onward.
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
                popupChargement.Open("Chargement des animations (" + nbTentativeLectureBDD + "ième tentative)");
            }


            yield return StartCoroutine(tentativeLectureAnimationAuto());

        } while (erreurChargementBDD && nbTentativeLectureBDD < 3);

        // After the last failure, the Retry button restarts the whole sequence, including the
        // offline step.
        if (erreurChargementBDD)
        {
            dialog.Open("Impossible de charger les animations",
               delegate { StartCoroutine(lectureTouteAnimation()); }, "Réessayer",
               delegate { dialog.fermetureAppli(); }, "Fermer Pelradex");
        }
    }//FIN lectureTouteAnimation

    /// <summary>
    /// Permet de tenter la lecture des animations créées sur le moteur mini jeux
    /// </summary>
    /// <returns></returns>
    IEnumerator tentativeLectureAnimationAuto()
    {
        string[] tableauJSONpublic = new string[0];
        string[] tableauJSONprive = new string[0];

        listPlaylistPublic.Clear();
        listPlaylistPrive.Clear();
        // The shared preload list is cleared before each attempt, so a retry never duplicates
        // entries.
        AnimationAutomate.listPreCharge.Clear();

        // on lance la lecture en base de données
        yield return StartCoroutine(lectureAnimCatalogueBDD.lancerLecture("anim_automate", true, true, true, -10));
        tableauJSONpublic = lectureAnimCatalogueBDD.recupTableauJson();

        yield return StartCoroutine(lectureAnimHistoriqueBDD.lancerLecture("anim_automate", Utilisateur.utilisateurActuel.ID));
        tableauJSONprive = lectureAnimHistoriqueBDD.recupTableauJson();

        //Affichage des anims privées
        listPlaylistPrive.Clear();
        try
        {
            // A failure to read the private list is not fatal. It leaves the private list empty
            // and does not count as a load error.
            FonctionGeneral.tentativeEnregistrementJSONDansList<AnimationAutomate>("Animation privé", tableauJSONprive, listPlaylistPrive, dialogChargement, popupChargement);
        }
        catch (Exception)
        {
            FonctionDebug.Log("Pas de playlist privee");
            listPlaylistPrive.Clear();
        }

        //Désactivation du filtre public privé si pas d'anim privées
        bool flagAnimPrivePourAnimateur = false;
        for (int i = 0; i < listPlaylistPrive.Count; i++)
        {
            // The private toggle is shown only if at least one private animation of form 29 is not
            // already preloaded.
            if (listPlaylistPrive[i] != null && AnimationAutomate.recupAnimationAutomatePrecharge(listPlaylistPrive[i].ID) == null && listPlaylistPrive[i].idFormulaire == 29)
            {
                flagAnimPrivePourAnimateur = true;
            }
        }
        if (flagAnimPrivePourAnimateur)
        {
            choixAfficherPLaylistPrivees.gameObject.SetActive(true);
        }
        else
        {
            choixAfficherPLaylistPrivees.gameObject.SetActive(false);
        }

        // Only a failure on the public list sets the error flag that triggers a retry.
        if (!FonctionGeneral.tentativeEnregistrementJSONDansList<AnimationAutomate>("Animation public", tableauJSONpublic, listPlaylistPublic, dialogChargement, popupChargement))
        {
            erreurChargementBDD = true;
        }
        else
        {
            try
            {
                //condition de fin de lecture
                string verif = listPlaylistPublic[0].nom;
            }
            catch (Exception localExcpt1)
            {
                listPlaylistPublic.Clear();
                FonctionDebug.Log(localExcpt1.ToString());
            }
            popupChargement.ClosePanel();
            affichageTermine = true;
            filtreAfficheAnimation();
        }
    }//FIN tentativeLectureAnimationAuto

    /// <summary>
    /// Permet de recacler les animations dans l'ordre chronologique en commencant par les plus récentes
    /// </summary>
    void recupListAnimationChronologique(List<AnimationAutomate> inListPlaylistPublic, List<AnimationAutomate> inListPlaylistPrive)
    {
        // Rebuilds the preload list from the chosen source each time, so switching the toggle
        // never mixes public and private entries.
        AnimationAutomate.listPreCharge.Clear();
        if (choixAfficherPLaylistPrivees.isOn)
        {
            choixTypePlaylist.gameObject.SetActive(false);
            for (int i = 0; i < inListPlaylistPrive.Count; i++)
            {
                if (inListPlaylistPrive[i] != null && AnimationAutomate.recupAnimationAutomatePrecharge(inListPlaylistPrive[i].ID) == null)
                {
                    // Private entries get type -1, which the type filter always lets through.
                    inListPlaylistPrive[i].type = -1;
                    AnimationAutomate.ajoutNewAnimationAutomate(inListPlaylistPrive[i]);
                }
            }
        }
        else
        {
            choixTypePlaylist.gameObject.SetActive(true);
            for (int i = 0; i < inListPlaylistPublic.Count; i++)
            {
                AnimationAutomate.ajoutNewAnimationAutomate(inListPlaylistPublic[i]);
            }
        }
        AnimationAutomate.classerPlusAuMoinsRecent(AnimationAutomate.listPreCharge);
    }//FIN recupListAnimationChronologique

    /// <summary>
    /// Permet d'afficher les animations automatiques en appliquant les filtres en entrées et en se basant sur listPlaylistPublic et listPlaylistPrive
    /// </summary>
    /// <param name="inResetNumeroPage">Si on reset le compteur de page</param>
    public void filtreAfficheAnimation(bool inResetNumeroPage = true)
    {
        if (inResetNumeroPage)
        {
            numPageActuelle = 0;
        }

        recupListAnimationChronologique(listPlaylistPublic, listPlaylistPrive);

        // Stops the image loading from the previous display before its rows are destroyed.
        StopAllCoroutines();
        //on detruit le support
        for (int i = 0; i < listAfficheurCatalogue.Count; i++)
        {
            if (listAfficheurCatalogue[i] != null && listAfficheurCatalogue[i].gameObject != null)
            {
                Destroy(listAfficheurCatalogue[i].gameObject);
            }
        }
        listAfficheurCatalogue.Clear();

        for (int i = 0; i < autresBoutonsCatalogue.Count; i++)
        {
            Destroy(autresBoutonsCatalogue[i].gameObject);
        }
        autresBoutonsCatalogue.Clear();

        listPlayListAafficher.Clear();
        FonctionDebug.Log(AnimationAutomate.listPreCharge.Count + " animation a analyser");
        for (int i = 0; i < AnimationAutomate.listPreCharge.Count; i++)
        {
            // Keeps form 29 only. Access requires a user level of at most 1000 or explicit access,
            // and the entry must match the facility type, Ehpad or service residence.
            if (AnimationAutomate.listPreCharge[i].idFormulaire == 29)
            {
                if ((AnimationAutomate.listPreCharge[i].niveauUtilisateur <= 1000 || AnimationAutomate.listPreCharge[i].isAccessible(InfoEU.espaceUtilisateur.niveauUtilisateur)) && (Etablissement.etablissementActuel.typeEtablissement == (int)Etablissement.typeEtablissementEnum.Ehpad && AnimationAutomate.listPreCharge[i].pourEhpad || Etablissement.etablissementActuel.typeEtablissement == (int)Etablissement.typeEtablissementEnum.ResidenceService && AnimationAutomate.listPreCharge[i].pourResidenceService))
                {
                    // Dropdown index 0 means all types, and index n selects type n-1. Index 5 also
                    // accepts DLP-compatible entries.
                    if (choixTypePlaylist.value == 0 || AnimationAutomate.listPreCharge[i].type == -1 || AnimationAutomate.listPreCharge[i].type == choixTypePlaylist.value - 1 || (choixTypePlaylist.value == 5 && AnimationAutomate.listPreCharge[i].compatibleDLP))
                    {
                        listPlayListAafficher.Add(AnimationAutomate.listPreCharge[i]);
                    }

                }
            }
        }

        // Resizes the cells to fit 2 rows by 4 columns in the scroll view.
        gridLayoutGroupCatalogue.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbLigneEtNbColonne(rectTransformScrollCatalogue, gridLayoutGroupCatalogue, 2, 4, true);

        StartCoroutine(filtreEtAfficheAnimation());
    }//FIN filtreAfficheAnimation

    /// <summary>
    /// Coroutine d'affichage des animations
    /// </summary>
    /// <returns></returns>
    IEnumerator filtreEtAfficheAnimation()
    {
        // Waits one frame so the Destroy calls take effect before the new rows are added.
        yield return null;
        afficherAnimationFiltree();
        StartCoroutine(afficheToutImageJeu());
    }//FIN filtreEtAfficheAnimation

    /// <summary>
    /// Affichage d'un tableau d'animation automate
    /// </summary>
    void afficherAnimationFiltree()
    {
        if (numPageActuelle > 0)
        {
            GameObject newAffichageJeu = Instantiate(boutonPagePrecedante, supportJukeBox.transform);
            newAffichageJeu.SetActive(true);
            autresBoutonsCatalogue.Add(newAffichageJeu);
        }

        // Shows page p as items p*38 up to p*38+37. For example, page 1 covers indices 38 to 75.
        for (int i = numPageActuelle * maxAnimationCatalogue; i < listPlayListAafficher.Count && i < numPageActuelle * maxAnimationCatalogue + maxAnimationCatalogue; i++)
        {
            afficherAnimation(listPlayListAafficher[i], afficheurPlaylistThematique, supportJukeBox);
        }

        // The next-page button appears only when items remain beyond this page.
        if (numPageActuelle * maxAnimationCatalogue + maxAnimationCatalogue < listPlayListAafficher.Count)
        {
            GameObject newAffichageJeu = Instantiate(boutonPageSuivante, supportJukeBox.transform);
            newAffichageJeu.SetActive(true);
            autresBoutonsCatalogue.Add(newAffichageJeu);
        }
    }//FIN afficherAnimationFiltree

    /// <summary>
    /// Affichage du jeu dans le tableau d'affichage
    /// </summary>
    /// <param name="inAnimation">Animation a afficher</param>
    /// <param name="inAfficheurPlaylist">Afficheur Playlist</param>
    /// <param name="inSupportAnimation">Support de l'affichage du tableau</param>
    void afficherAnimation(AnimationAutomate inAnimation, GameObject inAfficheurPlaylist, GameObject inSupportAnimation)
    {
        GameObject newAffichageJeu = Instantiate(inAfficheurPlaylist, inSupportAnimation.transform);
        newAffichageJeu.SetActive(true);
        listAfficheurCatalogue.Add(newAffichageJeu.GetComponent<JB_AfficheurMommentCatalogue>());
        listAfficheurCatalogue[listAfficheurCatalogue.Count - 1].initAnimationTexte(inAnimation, popupChargement);
    }//FIN afficherAnimation

    /// <summary>
    /// Lit et affiche toutes les images nécessaires. Doit forcément être en chargement asynchrone car il affiche le contenu des images au fur et a mesure et permet de libérer l'interpréteur pour les autres tâche de Unity
    /// </summary>
    /// <returns></returns>
    IEnumerator afficheToutImageJeu()
    {

        // Only the rows from the current page are loaded, at most 38 of them, counted back from
        // the end.
        int i = listAfficheurCatalogue.Count - maxAnimationCatalogue;
        if (i < 0)
        {
            i = 0;
        }

        for (; i < listAfficheurCatalogue.Count; i++)
        {

            // A row with an empty icon link gets no image. Icons already in memory are shown
            // without waiting.
            if (listAfficheurCatalogue[i].localPlaylist.lienIcone != "")
            {
                if (PieceJointeLocal.recupImageAvecNom(listAfficheurCatalogue[i].localPlaylist.lienIcone) != null)
                {
                    listAfficheurCatalogue[i].afficheImagePrecharge();
                }
                else
                {
                    yield return StartCoroutine(listAfficheurCatalogue[i].litEtAfficheImageAnim());
                }
            }
            // Yields once per row so the interface stays responsive while images appear
            // progressively.
            yield return null;
        }
    }//FIN afficheToutImageJeu

    /// <summary>
    /// Permet de recuperer la liste des formlaires de jeu via les scripts
    /// </summary>
    /// <returns></returns>
    IEnumerator lectureTousFormulaires()
    {
        // Forms are read only once. If the list is already filled, the database is not read again.
        if (FormulaireJeu.listPreCharge.Count == 0)
        {
            if (lireTableBDD == null)
            {
                lireTableBDD = gameObject.AddComponent<LectureBDD>();
            }

            yield return StartCoroutine(lireTableBDD.lancerLecture("formulaire_jeu", false, ""));
            FonctionGeneral.tentativeEnregistrementJSONDansList<FormulaireJeu>("Formulaire", lireTableBDD.recupTableauJson(), FormulaireJeu.listPreCharge, null, null);
        }
    }//FIN lectureTousFormulaires

    /// <summary>
    /// Clic Pour la page Suivante
    /// </summary>
    public void clicPageSuivante()
    {
        numPageActuelle++;
        filtreAfficheAnimation(false);
    }//FIN clicPageSuivante 

    /// <summary>
    /// Clic Pour la page Precedente
    /// </summary>
    public void clicPagePrecedant()
    {
        // Nothing shown prevents the page from going below zero; the previous button only appears
        // when the page is above 0.
        numPageActuelle--;
        filtreAfficheAnimation(false);
    }//FIN clicPagePrecedant

}//FIN CLASS JB_Catalogue
