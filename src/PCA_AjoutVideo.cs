/*
 * Question-editor widget for the video attached to one data block. init shows it only when the
 * block usage allows video, and draws a preview from the cached record. The add button opens the
 * library scene after saving the editor's main fields, handing over the block index and current id
 * through static fields. Removing a video clears only this widget's selection and preview, which
 * the editor reads back through recupIdVideoChoisi.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PCA_AjoutVideo : MonoBehaviour
{
    public GameObject ensembleVisible;
    public Image imageAffichee;

    public Sprite spriteIconeVideo;

    public PCA_CreationQuestion scriptCreationQuestion;
    public DialogueModaleLauncher dialog;

    /// <summary>
    /// Index of the block, passed to the library as BV_BibliothequeVideo.numDataBlocSurTotal.
    /// </summary>
    private int numDataBlocSurTotal = -1;

    /// <summary>
    /// -1 means no video. It decides whether the add button goes straight to the library or asks to
    /// add or remove.
    /// </summary>
    private int localIdVideo = -1;
    private DataBlock localDataBlock;

    void Awake()
    {
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void init(BlocUsage inBlocUsage, DataBlock inDataBlock, int inNumDataBlocSurTotal)
    {
        numDataBlocSurTotal = inNumDataBlocSurTotal;

        localDataBlock = inDataBlock;

        if (inBlocUsage.videoPossible)
        {
            ensembleVisible.SetActive(true);
            localIdVideo = inDataBlock.idDonneeVideo;
            StartCoroutine(affichageVisuelVideo(inDataBlock.idDonneeVideo));
        }
        else
        {
            ensembleVisible.SetActive(false);
        }
    }

    /// <summary>
    /// Resets to the generic icon, then looks only in the static cache. An id that is not cached
    /// keeps the icon. Red tint means the first excerpt has neither an image library id nor a
    /// preview link.
    /// </summary>
    private IEnumerator affichageVisuelVideo(int inIdVideo)
    {
        imageAffichee.sprite = spriteIconeVideo;

        if(inIdVideo != -1)
        {
            DonneeVideo localDonneeVideoRecup = DonneeVideo.recupDonneeVideoPrecharge(inIdVideo);

            if (localDonneeVideoRecup != null)
            {
                if(localDonneeVideoRecup.listExtrait.Count > 0 && localDonneeVideoRecup.listExtrait[0] != null)
                {
                    
                    ExtraitVideo localExtrait = localDonneeVideoRecup.listExtrait[0];

                    // Adds a new ChargementImage component on every call.
                    ChargementImage localChargementImage = gameObject.AddComponent<ChargementImage>();
                    imageAffichee.color = Color.white;

                    if (localExtrait.idBibliImage != -1 || localExtrait.lienServeurApercu != "" )
                    {
                        yield return StartCoroutine(localChargementImage.chargementImage(localExtrait.idBibliImage, localExtrait.lienServeurApercu, DonneeVideo.repertoireImagePreviewVideo, imageAffichee));
                    }
                    else
                    {
                        imageAffichee.color = Color.red;
                    }
                }
                
            }
        }
    }

    /// <summary>
    /// Updates the selection and the preview only. The DataBlock itself is not changed here.
    /// </summary>
    public void ajouterVideoSurDataBlock(int inIdVideo)
    {
        localIdVideo = inIdVideo;

        StartCoroutine(affichageVisuelVideo(inIdVideo));
    }


    public void clicAjouterVideo()
    {
        if (PlateformeUtilise.isWebGL())
        {
            dialog.Open("Vous ne pouvez pas ajouter des images et des sons dans la version Web de Pelradex.", () => { }, "OK");
        }
        else
        {
            // Only team members may choose videos. Others get a message instead.
            if (AccesAppli.membreEquipePelradex())
            {
                if (localIdVideo == -1)
                {
                    goBibliothequeVideoPourSelectionnerVideo();
                }
                else
                {
                    dialog.Open("Voulez vous ajouter une vidéo ou retirer celle existante ? ", ()=> { goBibliothequeVideoPourSelectionnerVideo(); }, "Ajouter / Modifier", ()=> { retirerVideo(); }, "Retirer", () => { }, "Annuler", false);
                }
            }
            else
            {
                dialog.Open("Cette fonctionnalité est en cours de développement. Elle n'est actuellement pas disponible.",()=> { });
            }
        }
    }

    private void goBibliothequeVideoPourSelectionnerVideo()
    {
        // Static fields carry the state across the scene load. The main fields are saved before
        // leaving the scene.
        BV_BibliothequeVideo.numDataBlocSurTotal = numDataBlocSurTotal;

        idVideoChoisi = localIdVideo;

        FonctionDebug.Log("Chargement de la video : "+idVideoChoisi);

        scriptCreationQuestion.recupModifChampPrincipaux();
        SceneControllerLauncher.loadByName("OM_BibliothequeVideo");
    }

    /// <summary>
    /// After this, recupIdVideoChoisi returns -1.
    /// </summary>
    private void retirerVideo()
    {
        idVideoChoisi = -1;
        localIdVideo = -1;

        imageAffichee.color = Color.white;

        imageAffichee.sprite = spriteIconeVideo;
    }
    /// <summary>
    /// Handoff to OM_BibliothequeVideo, which reads it and resets it to -1 in Start.
    /// </summary>
    public static int idVideoChoisi = -1;
    public int recupIdVideoChoisi() { return localIdVideo; }
}
