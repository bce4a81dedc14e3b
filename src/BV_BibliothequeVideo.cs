/*
 * Runs the video library screen: it loads the shared list DonneeVideo.listPreCharge from the
 * database table, filters it into a grid of BV_afficheurVideo tiles from the search box, and hands
 * the chosen video or a new one to BV_editeurVideo. init shows the panel and starts
 * chargementInit, which reloads the list only when it is empty and then opens the editor on the
 * requested id. Actions that would discard edits (new video, tile click, quit) go through the
 * static verificationSiDoitEnregistrerAvant gate, which reads the
 * SceneKaraoke.modificationEffectuee flag. The static fields idVideoChoisi and numDataBlocSurTotal
 * keep their values across scene loads.
 */
using OpenAI;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BV_BibliothequeVideo : MonoBehaviour
{
    // UI
    public GameObject ensembleVisibe;
    public InputField inputRechercheVideo;
    public GameObject afficheurVideo;
    public GameObject supportAfficheurVideo;
    public RectTransform rectTransformScrollSupportVideo;
    public GridLayoutGroup gridLayoutGroupSupportVideo;
    public Toggle choixVoirDesactive;
    public BV_editeurVideo editeurVideo;
    public const string nomTableBDD = "bibliotheque_video";

    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;

    /// <summary>
    /// Static so it keeps its value when PCA_CreationQuestion loads; -1 means no video has been
    /// picked. The editor sets it just before loading that scene, and closing the library toward
    /// that scene resets it.
    /// </summary>
    [HideInInspector] public static int idVideoChoisi = -1;
    [HideInInspector] public static bool enEditionVideo = false;
    /// <summary>
    /// -1 means the library was not opened for a question data block; BV_afficheurExtrait only lets
    /// an extract be selected when this differs from -1.
    /// </summary>
    public static int numDataBlocSurTotal = -1;

    // list interne
    private List<GameObject> listAfficheurVideo = new List<GameObject>();

    private void Awake()
    {
        afficheurVideo.SetActive(false);
        ensembleVisibe.SetActive(false);

        // The list is static, so it is fetched once and reused each time the screen is opened
        // again.
        if(DonneeVideo.listPreCharge.Count == 0)
        {
            StartCoroutine(rechargementBibliothequeVideo());
        }
        
    }


    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    // _________________________________________________________________PUBLIC FONCTION ___________________________________________________________________________

    /// <summary>
    /// initialisation UI info
    /// </summary>
    public void init(int inIdDonneeVideo = -1)
    {
        FonctionDebug.Log("init bibli VIDEO avec " + inIdDonneeVideo.ToString());
        // This also stops a preload started in Awake; chargementInit then reloads the list itself
        // if it is still empty.
        StopAllCoroutines();
        ensembleVisibe.SetActive(true);

        // change taille des celulle
        gridLayoutGroupSupportVideo.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScrollSupportVideo, gridLayoutGroupSupportVideo, 10, false);

        // on charge la donnée videos si c'est pas encore fait
        StartCoroutine(chargementInit(inIdDonneeVideo));

       
    }

    /// <summary>
    /// recharge la bibli video
    /// </summary>
    /// <returns></returns>
    private IEnumerator rechargementBibliothequeVideo()
    {
        // Cleared first so a reload never appends to old entries; after a parse failure it is
        // cleared again, so the list is left empty and the next chargementInit tries the load
        // again.
        DonneeVideo.listPreCharge.Clear();

        // A new LectureBDD component is added on each reload and performs the read as a coroutine.
        LectureBDD tempBDDVideo = gameObject.AddComponent<LectureBDD>();

        yield return null;
        yield return StartCoroutine(tempBDDVideo.lancerLecture("bibliotheque_video",false,""));


        if (!FonctionGeneral.tentativeEnregistrementJSONDansList<DonneeVideo>("DonneeVideo", tempBDDVideo.recupTableauJson(), DonneeVideo.listPreCharge, dialog, popupChargement))
        {
            DonneeVideo.listPreCharge.Clear();
            // Réessayer reruns chargementInit, which reloads because the list is empty; Annuler
            // hides the library.
            dialog.Open("Impossible de charger la liste des videos existants...", () => { StartCoroutine(chargementInit()); }, "Réessayer", () => { ensembleVisibe.SetActive(false); }, "Annuler");

        }

    }

    /// <summary>
    /// charge la liste des 
    /// </summary>
    /// <returns></returns>
    private IEnumerator chargementInit(int inIdDonneeVideo = -1)
    {

        if (DonneeVideo.listPreCharge.Count == 0)
        {
            yield return StartCoroutine(rechargementBibliothequeVideo());
            Debug.Log("Chargement de " + DonneeVideo.listPreCharge.Count + " vidéos !");
        }

        // ON RECUPERE LA QUESTION SELECTIONNEE PAR ID
        if (DonneeVideo.listPreCharge.Count > 0 && inIdDonneeVideo != -1)
        {
            DonneeVideo tempVideoEdit = DonneeVideo.recupDonneeVideoPrecharge(inIdDonneeVideo);
            yield return StartCoroutine(editeurVideo.init(tempVideoEdit, this));
            marquerTousLesVideosNonSelectionnees();
            yield return null;
        }
        else
        {
            // Without an id, or when loading produced no videos, the editor panel stays hidden.
            editeurVideo.ensembleEditionVideo.SetActive(false);
        }
    }





    /// <summary>
    /// suppression des vidéo affiché avant - arrete les coroutines pour éviter des problèmes de responses serveurs
    /// </summary>
    private void nettoyageDesVideosAffiches()
    {
        for (int i = 0; i < listAfficheurVideo.Count; i++)
        {
            Destroy(listAfficheurVideo[i]);
        }
        listAfficheurVideo.Clear();
    }


    /// <summary>
    /// on n'affiche plus la selection
    /// </summary>
    public void marquerTousLesVideosNonSelectionnees()
    {
        // Turns on the 'not selected' overlay on every tile; the clicked tile then turns its own
        // overlay off, so only the opened video looks selected.
        for (int i = 0; i < listAfficheurVideo.Count; i++)
        {
            listAfficheurVideo[i].GetComponent<BV_afficheurVideo>().flagNonSelectionne.SetActive(true);
        }
    }

    /// <summary>
    /// clic pour changer l'affichage en fonction de l'entrée de recherche video
    /// </summary>
    public void clicChangementEntreeVideo()
    {
        nettoyageDesVideosAffiches();

        // At least two characters are needed; with fewer the grid just stays empty after the
        // cleanup above.
        if (inputRechercheVideo.text.Length > 1)
        {
            // Two normalised forms of the query: one is searched for in the caption and the
            // author, the other is passed to the theme check.
            string localEntreeRechercheForte = fonctionGeneral.majusculeSansAccents(inputRechercheVideo.text);
            string localEntreeRechercheFaible = FonctionGeneral.minusculeSansAccents(inputRechercheVideo.text);

            int nbElementPasse = 0;
            // Walks the list from its last entry backwards and stops once 200 tiles exist; entries
            // rejected by the filters do not count toward the 200.
            for (int i = DonneeVideo.listPreCharge.Count - 1; i >= 0 && nbElementPasse < 200; i--)
            {
                bool correspondanceThemes = ThemeEnLigne.texteComptabibleListIdTheme(DonneeVideo.listPreCharge[i].listIdTheme, localEntreeRechercheFaible);


                if ((fonctionGeneral.majusculeSansAccents(DonneeVideo.listPreCharge[i].legende).Contains(localEntreeRechercheForte) || fonctionGeneral.majusculeSansAccents(DonneeVideo.listPreCharge[i].auteur).Contains(localEntreeRechercheForte)) || correspondanceThemes)
                {
                    // Shows only deactivated videos when the toggle is on and only active ones
                    // when it is off; for example, with the toggle off, an entry whose desactive
                    // is true is skipped.
                    if ((choixVoirDesactive.isOn && DonneeVideo.listPreCharge[i].desactive) || (!choixVoirDesactive.isOn && !DonneeVideo.listPreCharge[i].desactive))
                    {
                        GameObject tempAfficheurVideo = Instantiate(afficheurVideo, supportAfficheurVideo.transform);
                        tempAfficheurVideo.SetActive(true);
                        listAfficheurVideo.Add(tempAfficheurVideo);
                        tempAfficheurVideo.GetComponent<BV_afficheurVideo>().init(DonneeVideo.listPreCharge[i], this, dialog);

                        nbElementPasse++;
                    }

                }
            }
        }
    }


    public void clicSurAjouterUneNouvelleVideo()
    {
        // A new video passes the unsaved-changes gate first, and the editor then opens on an empty
        // DonneeVideo.
        verificationSiDoitEnregistrerAvant(editerUneNouvelleVideo, dialog);
    }

    private void editerUneNouvelleVideo()
    {
        marquerTousLesVideosNonSelectionnees();
        StartCoroutine(editeurVideo.init(new DonneeVideo(), this));
    }

    /// <summary>
    /// clic pour quitter la bibliotheque.
    /// </summary>
    public void clicQuitterBibliotheque()
    {
        verificationSiDoitEnregistrerAvant(fermerLaBibliothequeVideo, dialog);
    }

    private void fermerLaBibliothequeVideo()
    {
        // There are three exits: back to the admin home in moderation mode when that scene is
        // open, back to question creation when a question is being built (clearing the static
        // selection first), and otherwise the panel is just hidden.
        if (InfoGeneral.enModeration && SceneControllerLauncher.isSceneOpen("OM_BibliothequeVideo"))
        {
            SceneControllerLauncher.loadByName("AccueilAdmin");
        }
        else if (InfoPCA.questionEnCreation != null)
        {
            idVideoChoisi = -1;
            numDataBlocSurTotal = -1;
            SceneControllerLauncher.loadByName("PCA_CreationQuestion");
        }
        else
        {
            ensembleVisibe.SetActive(false);
        }
    }

    public static void verificationSiDoitEnregistrerAvant(Action inMethod, DialogueModaleLauncher inDialog)
    {

        // With pending changes, Continuer clears the flag and runs the action; Annuler does
        // nothing, so the current edit stays open.
        if (SceneKaraoke.modificationEffectuee)
        {
            inDialog.Open("Attention ! Une modification a été effectuée, celle-ci ne sera pas enregistrée. Êtes-vous certain de vouloir continuer ? ", () => { SceneKaraoke.modificationEffectuee = false; inMethod(); }, "Continuer", () => { }, "Annuler");

        }
        else
        {
            inMethod();
        }
    }
}
