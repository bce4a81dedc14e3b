/*
 * Image library panel that loads the bibliotheque_image table into the static
 * DonneeImage.listPreCharge, then lets the user search it by text or by similarity. Text search
 * filters locally on caption, theme texts and theme IDs. AI search turns the query into an
 * embedding with OAI_GetEmbeddings and asks PineconeOperations for the closest image IDs, which
 * are then looked up in the preloaded list. Each hit becomes a clone of the afficheurImage
 * template tracked in listAfficheurImage, and opening or creating an image hands a DonneeImage to
 * BA_editeurImage. Both init and lancerRechercheAutomatique stop running coroutines before
 * starting their own.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class BibliothequeImage : MonoBehaviour
{
    public GameObject ensembleVisibe;

    public InputField inputRechercheImage;
    public Toggle choixAfficherDesactive;
    public GameObject afficheurImage;
    public GameObject supportAfficheurImage;
    public RectTransform rectTransformScrollSupportImage;
    public GridLayoutGroup gridLayoutGroupSupportImage;

    public Toggle rechercheAvecIA;

    public BA_editeurImage editeurImage;

    public const string nomTableBDD = "bibliotheque_image";
    public static int idImageChoisi = -1;

    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;

    /// <summary>
    /// Added as components on this GameObject the first time an AI search runs, then reused by
    /// later searches.
    /// </summary>
    private OAI_GetEmbeddings scriptRecupVecteur;
    private PineconeOperations pineconeOp;

    /// <summary>
    /// Caps both the number of neighbours requested from Pinecone and the number of results the
    /// loop considers.
    /// </summary>
    private const int NB_RESULTAT_RECHERCHE_PINECONE = 15;

    private List<GameObject> listAfficheurImage = new List<GameObject>();


    void Awake()
    {
        // The template stays inactive so only its clones show in the grid.
        afficheurImage.SetActive(false);
        ensembleVisibe.SetActive(false);
    }


    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }


    public void init(int inIdDonneeImage = -1)
    {
        // Stopping first prevents an earlier load or search coroutine from still filling the list
        // alongside the new one.
        StopAllCoroutines();
        ensembleVisibe.SetActive(true);
        StartCoroutine(chargementInit(inIdDonneeImage));
    }


    public void lancerRechercheAutomatique(string inTexteRecherche)
    {
        StopAllCoroutines();
        ensembleVisibe.SetActive(true);
        StartCoroutine(rechercheAutomatique(inTexteRecherche));
    }


    IEnumerator rechercheAutomatique(string inTexteRecherche)
    {
        // Waits for the library to load so the search sees a filled list. It then forces AI mode
        // and turns newlines into spaces, so "chat\nnoir" becomes "chat noir".
        yield return StartCoroutine(chargementInit());
        rechercheAvecIA.isOn = true;
        inputRechercheImage.text = inTexteRecherche.Replace("\n", " ");
        clicChangementEntreeImage();
    }


    IEnumerator rechargementBibliothequeImage()
    {
        LectureBDD scriptLecture = this.gameObject.AddComponent<LectureBDD>();
        // The table is read only when the cache is empty; later calls reuse
        // DonneeImage.listPreCharge as it is.
        if (DonneeImage.listPreCharge.Count == 0)
        {
            DonneeImage.listPreCharge.Clear();
            yield return null; // permet d'être certain que la suppression est effective
            yield return StartCoroutine(scriptLecture.lancerLecture(nomTableBDD, false, ""));

            // If the JSON cannot be stored, the list is emptied, so the next load attempts the
            // read again.
            if (!FonctionGeneral.tentativeEnregistrementJSONDansList<DonneeImage>("DonneeImage", scriptLecture.recupTableauJson(), DonneeImage.listPreCharge, dialog, popupChargement))
            {
                DonneeImage.listPreCharge.Clear();
            }
        }
    }

    IEnumerator chargementInit(int inIdDonneeImage = -1)
    {
        yield return StartCoroutine(rechargementBibliothequeImage());

        // The editor opens only when the list is loaded and a real ID was given; otherwise the
        // edit panel is hidden.
        if (DonneeImage.listPreCharge.Count > 0 && inIdDonneeImage != -1)
        {
            DonneeImage donneeImage = DonneeImage.recupDonneeImagePrecharge(inIdDonneeImage);
            yield return StartCoroutine(editeurImage.init(donneeImage, this));
            // Sets every shown row's non-selected flag, so no row appears selected while the
            // editor shows this image.
            marquerTousLesImagesNonSelectionnees();
            yield return null;
        }
        else
        {
            editeurImage.ensembleEditionImage.SetActive(false);
        }
    }





    void nettoyageDesImagesAffiches()
    {
        for (int i = 0; i < listAfficheurImage.Count; i++)
        {
            Destroy(listAfficheurImage[i]);
        }
        listAfficheurImage.Clear();
    }


    public void marquerTousLesImagesNonSelectionnees()
    {
        for (int i = 0; i < listAfficheurImage.Count; i++)
        {
            listAfficheurImage[i].GetComponent<BA_afficheurImage>().flagNonSelectionne.SetActive(true);
        }
    }


    IEnumerator rechercherAvecIA()
    {
        popupChargement.Open("Recuperation id vector dans pinecone...");
        if (pineconeOp == null)
        {
            pineconeOp = this.gameObject.AddComponent<PineconeOperations>();
        }

        popupChargement.Open("Recherche en cours...");
        yield return null;

        if (scriptRecupVecteur == null)
        {
            scriptRecupVecteur = this.gameObject.AddComponent<OAI_GetEmbeddings>();
        }

        // Embeds the current search text. On success, outVector becomes the query for the
        // similarity search.
        yield return StartCoroutine(scriptRecupVecteur.requestEmbedding(inputRechercheImage.text));

        if (!scriptRecupVecteur.erreur())
        {
            if (pineconeOp == null)
            {
                pineconeOp = this.gameObject.AddComponent<PineconeOperations>();
            }
            yield return StartCoroutine(pineconeOp.QuerySimilarVectors(scriptRecupVecteur.outVector, NB_RESULTAT_RECHERCHE_PINECONE, PineconeOperations.adresseIndexImage, null));

            // Results keep Pinecone's order. IDs missing from the preloaded list still use up a
            // slot, so fewer than 15 rows can appear.
            for (int i = 0; (i < pineconeOp.listIDrecupere.Count) && (i < NB_RESULTAT_RECHERCHE_PINECONE); i++)
            {
                DonneeImage donneeImage = DonneeImage.recupDonneeImagePrecharge(pineconeOp.listIDrecupere[i]);

                if (donneeImage != null)
                {
                    afficherDonneeImageDansListe(donneeImage);
                }
            }
        }
        else
        {
            dialog.Open("Erreur recup vecteur...", () => { });
        }

        // The loading popup is closed on both the success path and the error path.
        popupChargement.ClosePanel();
    }


    public void clicChangementEntreeImage()
    {
        // Rows are cleared even when the search text is empty, so an empty query leaves the grid
        // empty.
        nettoyageDesImagesAffiches();

        if (inputRechercheImage.text != "")
        {
            if (rechercheAvecIA.isOn)
            {
                StartCoroutine(rechercherAvecIA());
            }
            else
            {
                string texteCompareRecherche = fonctionGeneral.majusculeSansAccents(inputRechercheImage.text);
                // j walks the whole preloaded list while i counts added rows, and the loop stops
                // once 100 images are shown.
                for (int i = 0, j = 0; (j < DonneeImage.listPreCharge.Count) && (i < 100); j++)
                {
                    // The toggle selects exactly one group: on shows only deactivated images, off
                    // shows only active ones.
                    if ((choixAfficherDesactive.isOn && DonneeImage.listPreCharge[j].desactive)
                        || (!choixAfficherDesactive.isOn && !DonneeImage.listPreCharge[j].desactive))
                    {
                        // Checks run in order: caption, then each theme text, then the theme IDs
                        // against FiltrerTheme's reduced form of the raw query. The first match
                        // adds the image once and skips the remaining checks.
                        if (fonctionGeneral.majusculeSansAccents(DonneeImage.listPreCharge[j].legende).Contains(texteCompareRecherche))
                        {
                            afficherDonneeImageDansListe(DonneeImage.listPreCharge[j]);
                            i++;
                        }
                        else
                        {
                            bool trouveDansLesTopics = false;
                            for (int k = 0; k < DonneeImage.listPreCharge[j].listThemeTexte.Count; k++)
                            {
                                if (DonneeImage.listPreCharge[j].listThemeTexte[k].Contains(texteCompareRecherche))
                                {
                                    afficherDonneeImageDansListe(DonneeImage.listPreCharge[j]);
                                    i++;
                                    trouveDansLesTopics = true;
                                    break;
                                }
                            }

                            if (!trouveDansLesTopics)
                            {
                                if (ThemeEnLigne.texteComptabibleListIdTheme(DonneeImage.listPreCharge[j].listIdTheme, FiltrerTheme.recuperationVersionEpureeTheme(inputRechercheImage.text)))
                                {
                                    afficherDonneeImageDansListe(DonneeImage.listPreCharge[j]);
                                    i++;
                                }
                            }
                        }
                    }
                }
            }
        }

        // Cell size is recomputed after every search, passing 10 as the element count argument.
        gridLayoutGroupSupportImage.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScrollSupportImage, gridLayoutGroupSupportImage, 10, false);
    }


    void afficherDonneeImageDansListe(DonneeImage inDonneImage)
    {
        GameObject affichageImage = Instantiate(afficheurImage, supportAfficheurImage.transform);
        affichageImage.SetActive(true);
        listAfficheurImage.Add(affichageImage);
        // Tracked in the list so nettoyageDesImagesAffiches and
        // marquerTousLesImagesNonSelectionnees can reach this row.
        affichageImage.GetComponent<BA_afficheurImage>().init(inDonneImage, this);
    }


    public void clicSurAjouterUnNouvelleImage()
    {
        marquerTousLesImagesNonSelectionnees();
        // A blank DonneeImage opens the editor on a new entry, and no shown row stays marked as
        // selected.
        StartCoroutine(editeurImage.init(new DonneeImage(), this));
    }


    public void clicQuitterBibliotheque()
    {
        // In moderation, when this panel runs as its own OM_BibliothequeImage scene, quitting
        // loads AccueilAdmin; otherwise the panel is only hidden.
        if (InfoGeneral.enModeration && SceneControllerLauncher.isSceneOpen("OM_BibliothequeImage"))
        {
            SceneControllerLauncher.loadByName("AccueilAdmin");
        }
        else
        {
            ensembleVisibe.SetActive(false);
        }
    }
}
