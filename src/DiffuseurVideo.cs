/*
 * Plays a library video in a panel, or shows its preview image to users without full access. A
 * coroutine finds the video's record in the in-memory cache, then in a file in the animation
 * folder, then in the database. The lancerVideo overloads then narrow it step by step: record,
 * first excerpt, URL. The URL step prepares the VideoPlayer and starts a watcher that hides the
 * loading popup once playback starts, or shows the failure popup after 60 seconds. Each frame,
 * Update refreshes the remaining-time text, the gauge and the play/pause sprite from the player
 * time and secondeFin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class DiffuseurVideo : MonoBehaviour
{
    /// <summary>
    /// Root of the panel. Awake hides it and the lancerVideo overloads show it. Update does nothing
    /// while it is inactive, and it must be assigned because Update reads it without a null check.
    /// </summary>
    public GameObject ensembleVisible;
    public Text legendeVideo;
    public bool afficherLegende;

    public VideoPlayer localVideoPlayer;

    //Partie défilement video
    public bool afficherTempsEcoule; /*Si false, le temps de la vidéo sera exprimé sous forme de compte à rebour. (ex: timer de 10s, le compte se fera dans le sens d'une décroissance) */
    public Text tempsRestant;
    /// <summary>
    /// Clip length in seconds. Each new excerpt resets it to 0, which tells Update to read it again
    /// from the player. It is the denominator of the gauge and the scale factor of the scrollbar
    /// seek.
    /// </summary>
    private float secondeFin;
    public Image jaugeAremplir;
    public Scrollbar scrollVideo;

    public Image imageBoutonPlayPause;
    public Sprite spritePlay;
    public Sprite spritePause;

    // Affichage pour les utilisateurs qui n'ont pas accès à la vidéo, avec l'image de la vidéo.
    public Image afficheurImagePasClientVideo;
    public GameObject afficheurPopupPasClientVideo;
    public GameObject popupChargementVideo;
    public Text textePopChargement;
    public GameObject popupEchecChargement;
    /// <summary>
    /// Record whose caption is shown. lancerVideo(DonneeVideo) sets it before the excerpt overload
    /// reads it.
    /// </summary>
    private DonneeVideo localDonneeVideo;
    private int localPointerExtrait;
    /// <summary>
    /// Excerpt kept so that clicRechargerVideoExtrait can replay it from the start of the chain.
    /// </summary>
    private ExtraitVideo localExtraitVideo;
    private Sprite imagePreviewVideo;
    /// <summary>
    /// Hides the panel and the failure popup so nothing shows before a video is launched.
    /// </summary>
    void Awake()
    {
        if (ensembleVisible != null)
        {
            ensembleVisible.SetActive(false);
        }
        if (popupEchecChargement != null)
        {
            popupEchecChargement.SetActive(false);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    /// <summary>
    /// Timeout used by faireDisparaitrePopupSurVideoIsPlaying before it declares the load failed.
    /// </summary>
    private const float TEMPS_MAX_CHARGEMENT_VIDEO = 60; // en seconde
    void Update()
    {
        // Skips everything while the not-client banner is up, because in that case no clip was
        // given to the player.
        if (localVideoPlayer != null && ensembleVisible.activeSelf && !afficheurPopupPasClientVideo.activeSelf)
        {
            //Partie défilement
            if (secondeFin > 0)
            {
                if (localVideoPlayer.isPlaying)
                {
                    ReponseDonnee.updateTempsEcouteMedia();

                    imageBoutonPlayPause.sprite = spritePause;

                    if (tempsRestant != null)
                    {
                        if (afficherTempsEcoule)
                        {
                            // Elapsed mode shows whole seconds with no "s" suffix. The countdown
                            // branch below adds the suffix.
                            tempsRestant.text = ((int)localVideoPlayer.time).ToString();
                        }
                        else
                        {
                            if (localVideoPlayer.time > secondeFin)
                            {
                                tempsRestant.text = "0s";
                            }
                            else
                            {
                                if (localVideoPlayer.time <= 0)
                                {
                                    tempsRestant.text = ((int)secondeFin).ToString() + "s";
                                }
                                else
                                {
                                    // Truncation toward zero, e.g. secondeFin 10 and time 3.7 give
                                    // (int)6.3 = 6, shown as "6s".
                                    tempsRestant.text = ((int)(secondeFin - localVideoPlayer.time)).ToString() + "s";
                                }
                            }
                        }
                    }

                    if (jaugeAremplir != null)
                    {
                        // The gauge drains from 1 to 0. Past the end it stays at 0, and before the
                        // first frame it stays full.
                        if (localVideoPlayer.time > secondeFin)
                        {
                            jaugeAremplir.fillAmount = 0;
                        }
                        else
                        {
                            if (localVideoPlayer.time <= 0)
                            {
                                jaugeAremplir.fillAmount = 1;
                            }
                            else
                            {
                                if (secondeFin > 0)
                                {
                                    // For example, secondeFin 10 and time 2.5 give 7.5 / 10 =
                                    // 0.75.
                                    jaugeAremplir.fillAmount = (float)(secondeFin - localVideoPlayer.time) / secondeFin;
                                }
                            }
                        }
                    }
                }
                else//Sinon la video est à l'arrêt, l'image du bouton play/pause s'affiche.
                {
                    imageBoutonPlayPause.sprite = spritePlay;
                }
            }
            else
            {
                // length stays 0 until the player has prepared the clip, so this retries every
                // frame and keeps the readout and gauge at zero meanwhile.
                if (secondeFin <= 0)//Si la longueur de la video n'est pas connu, essayer de le recuperer
                {
                    secondeFin = (float)localVideoPlayer.length;
                    tempsRestant.text = "0s";
                    jaugeAremplir.fillAmount = 0;
                }
            }

        }
    }
    /// <summary>
    /// Coroutine that looks for the block's video record in three places, in order: the static
    /// cache, a serialized file in the current animation folder (not on WebGL), and the
    /// "bibliotheque_video" database read. Only a record with a non-null first excerpt is handed
    /// on. The sprite is kept for the not-client preview.
    /// </summary>
    public IEnumerator lancerVideo(DataBlock inBlock, Sprite inSpriteImageVideo)
    {
        popupChargementVideo.gameObject.SetActive(true);

        FonctionDebug.Log("Lancer video du bloc : "+inBlock.texte);

        // Clears the previous video's state so a failed lookup does not reuse it.
        localDonneeVideo = null;
        localPointerExtrait = 0;
        imagePreviewVideo = inSpriteImageVideo;

        if (inBlock != null && inBlock.idDonneeVideo != -1)
        {
            DonneeVideo localDonneeVideoStocke = DonneeVideo.recupDonneeVideoPrecharge(inBlock.idDonneeVideo);
            if (localDonneeVideoStocke == null)
            {
                // Verifier si la video a ete stocke dans un fichier texte
                if (!PlateformeUtilise.isWebGL() && AnimationAutomate.animationActuellementUtilisee != null && AnimationAutomate.nomDossierAnimationEnCours != "")
                {
                    // The cached file is named "DonneeVideo" followed by the id, inside the
                    // animation folder.
                    string cheminPotentielDonneeVideo = saveOnDisk.recupCheminDoubleSlash(AnimationAutomate.nomDossierAnimationEnCours) + "/DonneeVideo" + inBlock.idDonneeVideo.ToString();

                    if (System.IO.File.Exists(cheminPotentielDonneeVideo))
                    {
                        localDonneeVideoStocke = fonctionGeneral.lireObjetFichierTexte<DonneeVideo>(cheminPotentielDonneeVideo);
                    }
                }
            }

            if (localDonneeVideoStocke == null)
            {
                LectureListBDD lectureDonneeVideo = gameObject.AddComponent<LectureListBDD>();
                // Waits for the database read to finish before the first JSON row is parsed below.
                yield return StartCoroutine(lectureDonneeVideo.lancerLecture("bibliotheque_video", inBlock.idDonneeVideo.ToString(), false, ""));

                // An empty result or bad JSON throws here. The catch turns it into a null record,
                // so nothing plays.
                try
                {
                    localDonneeVideoStocke = JsonUtility.FromJson<DonneeVideo>(lectureDonneeVideo.recupTableauJson()[0]);

                    if (localDonneeVideoStocke != null)
                    {
                        // Pour pas télécharger plusieurs fois les données des animations
                        DonneeVideo.listPreCharge.Add(localDonneeVideoStocke);
                    }

                    FonctionDebug.Log("Chargement video ok : " + localDonneeVideoStocke.legende);
                }
                catch (System.Exception)
                {
                    localDonneeVideoStocke = null;
                }
            }

            if (localDonneeVideoStocke != null && localDonneeVideoStocke.listExtrait.Count > 0 && localDonneeVideoStocke.listExtrait[0] != null)
            {
                FonctionDebug.Log("Lancer video bibli : " + localDonneeVideoStocke.legende);

                lancerVideo(localDonneeVideoStocke);
            }
        }
    }

    /// <summary>
    /// Stores the record before the check, because the excerpt overload reads its caption. Only the
    /// first excerpt is ever played from here.
    /// </summary>
    public void lancerVideo(DonneeVideo inDonneeVideo)
    {
        localDonneeVideo = inDonneeVideo;

        if (inDonneeVideo != null && inDonneeVideo.listExtrait.Count > 0 && inDonneeVideo.listExtrait[0] != null)
        {
            lancerVideo(inDonneeVideo.listExtrait[0]);
        }
    }

    public void lancerVideo(ExtraitVideo inExtraitVideo)
    {//Ce nombre correspond à la durée de la vidéo. Il sera calculé en fonction du lien internet de la vidéo.
        // Zero makes Update fetch the new clip's length.
        secondeFin = 0;
        localExtraitVideo = inExtraitVideo;

        if (inExtraitVideo != null)
        {
            ensembleVisible.SetActive(true);

            if (afficherLegende)
            {
                legendeVideo.text = localDonneeVideo.legende;
            }
            else
            {
                legendeVideo.text = "";
            }

            // Full-package clients and moderators get playback. Everyone else gets the preview
            // image and the info banner, with both loading popups hidden.
            if (AccesAppli.estClientFullPackage() || InfoGeneral.enModeration)
            {
                afficheurPopupPasClientVideo.SetActive(false);
                afficheurImagePasClientVideo.gameObject.SetActive(false);

                // When a player is assigned, an empty server link skips playback entirely.
                if (localVideoPlayer == null || inExtraitVideo.lienServeurVideo != "")
                {
                    // A copy of the file in the current animation folder takes priority. Otherwise
                    // the URL is built as server address + library folder + link.
                    if (AnimationAutomate.nomDossierAnimationEnCours != "" && System.IO.File.Exists(AnimationAutomate.nomDossierAnimationEnCours + "/" + inExtraitVideo.lienServeurVideo))
                    {
                        lancerVideo(AnimationAutomate.nomDossierAnimationEnCours + "/" + inExtraitVideo.lienServeurVideo);
                    }
                    else
                    {
                        lancerVideo(InfoGeneral.adresseServer + DonneeVideo.repertoireVideoBibliothequeServeur + inExtraitVideo.lienServeurVideo);
                    }

                }
            }
            else
            {//Bandeau d'information que l'utilisateur n'est pas client.
                afficheurPopupPasClientVideo.SetActive(true);
                afficheurImagePasClientVideo.gameObject.SetActive(true);

                // Preview sprite from the last lancerVideo(DataBlock, Sprite) call.
                afficheurImagePasClientVideo.sprite = imagePreviewVideo;

                popupEchecChargement.SetActive(false);
                popupChargementVideo.SetActive(false);
            }
        }
        else
        {
            ensembleVisible.SetActive(false);
        }


    }

    /// <summary>
    /// Loads a URL into the player. StopAllCoroutines ends any earlier watcher on this component so
    /// only one timeout runs, and the failure popup from a previous attempt is hidden.
    /// </summary>
    public void lancerVideo(string inlienVideo)
    {
        if (popupEchecChargement != null)
        {
            popupEchecChargement.SetActive(false);
        }

        StopAllCoroutines();

        ensembleVisible.SetActive(true);

        localVideoPlayer.url = inlienVideo;
        // Direct audio output, track 0 enabled, at full volume.
        localVideoPlayer.audioOutputMode = VideoAudioOutputMode.Direct;
        localVideoPlayer.EnableAudioTrack(0, true);
        // set volume
        localVideoPlayer.SetDirectAudioVolume(0, 1.0f);

        localVideoPlayer.errorReceived += surErreurChargementVideo;
        // Prepare loads asynchronously. Load errors arrive through errorReceived.
        localVideoPlayer.Prepare();

        afficheurImagePasClientVideo.gameObject.SetActive(false);
        afficheurPopupPasClientVideo.SetActive(false);

        StartCoroutine(faireDisparaitrePopupSurVideoIsPlaying());
    }

    /// <summary>
    /// Stops the watcher first so it cannot later hide or reshow popups, then shows the failure
    /// popup and stops the player.
    /// </summary>
    private void surErreurChargementVideo(VideoPlayer vp, string message)
    {
        StopAllCoroutines();

        if (popupEchecChargement != null)
        {
            popupEchecChargement.SetActive(true);
        }

        localVideoPlayer.Stop();
    }

    /// <summary>
    /// Replays the stored excerpt through the full path, including the access check and the
    /// local-file-or-server choice.
    /// </summary>
    public void clicRechargerVideoExtrait()
    {
        lancerVideo(localExtraitVideo);
    }

    /// <summary>
    /// Polls once per frame. For example, started at Time.time 5, it gives up on the first frame
    /// where Time.time is past 65 and the player is still not playing.
    /// </summary>
    IEnumerator faireDisparaitrePopupSurVideoIsPlaying()
    {
        float tempsDebutChargementVideo = Time.time;

        while (!localVideoPlayer.isPlaying && Time.time - tempsDebutChargementVideo <= TEMPS_MAX_CHARGEMENT_VIDEO)
        {
           yield return null;
        }

        if (!localVideoPlayer.isPlaying && Time.time - tempsDebutChargementVideo > TEMPS_MAX_CHARGEMENT_VIDEO)
        {
            if (popupEchecChargement != null)
            {
                popupEchecChargement.SetActive(true);
            }

            localVideoPlayer.Stop();
            // Reports the failed media load through ReponseDonnee.
            ReponseDonnee.memoErreurChargementMedia();
        }
        else
        {
            textePopChargement.gameObject.SetActive(false);
            popupChargementVideo.SetActive(false);
        }


    }


    /// <summary>
    /// Stops and hides the panel. Update then idles until the next launch.
    /// </summary>
    public void clicFermerVideo()
    {
        localVideoPlayer.Stop();
        ensembleVisible.SetActive(false);
    }

    public void clicPlayPause()
    {
        if (localVideoPlayer.isPlaying) /*Si le lecteur vidéo est en  marche, on met pause tandis que si il est à l'arrêt on relance la video.*/
        {
            localVideoPlayer.Pause();
        }
        else
        {
            // Reapplies Direct output and volume before resuming, in the same way as
            // lancerVideo(string).
            localVideoPlayer.audioOutputMode = VideoAudioOutputMode.Direct;
            // set volume
            localVideoPlayer.SetDirectAudioVolume(0, 1.0f);

            localVideoPlayer.Play();
        }
    }

    /// <summary>
    /// Stopped playback is not refreshed by Update, so the zeroed readout and gauge stay as set
    /// here.
    /// </summary>
    public void clicStop()
    {
        localVideoPlayer.Stop();
        tempsRestant.text = "0s";
        jaugeAremplir.fillAmount = 0;
    }

    public void clicScrollBar()
    {
        // The scrollbar value 0..1 is scaled by the clip length, e.g. 0.5 of 120 s seeks to 60 s.
        // While the length is still 0, this seeks to 0. A paused video is resumed.
        localVideoPlayer.time = secondeFin * scrollVideo.value;
        if(!localVideoPlayer.isPlaying)
        {
            clicPlayPause();
        }
    }
}
