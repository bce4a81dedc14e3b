/*
 * Loads an AudioClip into returnAudio through a UnityWebRequest. surDevice loads from a local file
 * and falls back to the server, while surServer loads straight from a URL. The request and its
 * download handler live in static fields shared by all instances, so recupProgressChargement
 * reports on whichever load started last, and nettoyageMemoire disposes them and destroys the
 * current clip. Callers run a coroutine to its end, then read returnAudio, which is null on
 * failure, and read erreurPendantRecupSon or its static copy for the message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Security;
using UnityEngine.EventSystems;

public class RecupSon : MonoBehaviour
{

	public AudioClip returnAudio;
    public string erreurPendantRecupSon = "";


    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Shared by every instance; each new load overwrites them.
    /// </summary>
    static DownloadHandlerAudioClip dHA = null;
    static UnityWebRequest www = null;
    public static string erreurPendantRecupSonStatic = "";

    public IEnumerator surDevice(string inUrl, bool inStreaming = true)
    {
        erreurPendantRecupSon = "";
        string localUrl = "";
        // OGG Vorbis is the default, replaced by AUDIOQUEUE on WebGL; an .mp3 or .wav extension
        // overrides either one.
        AudioType localAudioType = AudioType.OGGVORBIS;

        if (PlateformeUtilise.isWebGL())
        {
            localAudioType = AudioType.AUDIOQUEUE;
        }

        // Frees the previous request, handler and clip before a new load starts.
        nettoyageMemoire();

        yield return null;

        if (System.IO.File.Exists(inUrl))
        {
            localUrl = inUrl;
        }
        else if (System.IO.File.Exists(ChargementEnJeu.nomRepertoirePJ + "/" + inUrl))
        {
            localUrl = ChargementEnJeu.nomRepertoirePJ + "/" + inUrl;
        }
        else if (System.IO.File.Exists(InfoGeneral.repertoireLauncher + "/sonModeration/" + inUrl))
        {
            localUrl = InfoGeneral.repertoireLauncher + "/sonModeration/" + inUrl;
        }
        else
        {
            localUrl = InfoGeneral.adresseServer + "upload/Sons/BibliothequeSon//" + inUrl;
        }

        yield return null;

        if (localUrl.EndsWith(".mp3") || localUrl.EndsWith(".MP3"))
        {
            localAudioType = AudioType.MPEG;
        }
        else if (localUrl.EndsWith(".WAV") || localUrl.EndsWith(".wav"))
        {
            localAudioType = AudioType.WAV;
        }

        string localUrl2 = "";
        if (PlateformeUtilise.actuelle == 3 ||
            PlateformeUtilise.actuelle == 4 ||
            PlateformeUtilise.actuelle == 2)
        {
            if (!localUrl.Contains(InfoGeneral.adresseServer))
            {
                localUrl2 = "file://";
            }
        }
       

        using (www = UnityWebRequestMultimedia.GetAudioClip(localUrl2 + localUrl, localAudioType))
        {
            dHA = new DownloadHandlerAudioClip(localUrl2 + localUrl, localAudioType);
            // The handler made by GetAudioClip is replaced by one with streaming off, so the clip
            // is available only once the whole file has downloaded.
            dHA.streamAudio = false;
            www.downloadHandler = dHA;
            yield return www.SendWebRequest();

            // An empty string or the literal "Null" is treated the same as no error.
            if (www.error != null && www.error != "" && www.error != "Null")
            {
                returnAudio = null;
                FonctionDebug.Log(www.error);
                erreurPendantRecupSon = "Erreur recuperation son sur device : " + www.error;
                erreurPendantRecupSonStatic = "Erreur recuperation son sur device : " + www.error;
            }
            else
            {
                returnAudio = DownloadHandlerAudioClip.GetContent(www);
            }
        }
    }

    /// <summary>
    /// Gives a percentage from 0 to 100, since downloadProgress runs from 0 to 1; returns 0 when no
    /// request has been made yet.
    /// </summary>
    public float recupProgressChargement()
    {
        if (www != null)
            return www.downloadProgress * 100f;
        else
            return 0f;
    }

    public IEnumerator surServer(string inUrl, bool inStreaming = true)
    {
        erreurPendantRecupSon = "";
        returnAudio = null;

        string localUrl = inUrl;
        // MPEG is the default here, and .ogg or .wav extensions switch the type. Unlike surDevice,
        // the URL is used unchanged and no earlier clip is released.
        AudioType localAudioType = AudioType.MPEG;

        yield return null;

        if (localUrl.EndsWith(".ogg") || localUrl.EndsWith(".OGG"))
        {
            localAudioType = AudioType.OGGVORBIS;
        }
        else if (localUrl.EndsWith(".WAV") || localUrl.EndsWith(".wav"))
        {
            localAudioType = AudioType.WAV;
        }

        float tempsAvantChargementSon = Time.time;

        using (www = UnityWebRequestMultimedia.GetAudioClip(localUrl, localAudioType))
        {
            dHA = new DownloadHandlerAudioClip(localUrl, localAudioType);
            dHA.streamAudio = false;
            www.downloadHandler = dHA;
            yield return www.SendWebRequest();

            // Besides the error text, any result other than Success also counts as a failure and
            // leaves returnAudio null.
            if (www == null || (www.error != null && www.error != "" && www.error != "Null") || www.result != UnityWebRequest.Result.Success)
            {
                returnAudio = null;
                if (www != null && www.error != null)
                {
                    FonctionDebug.Log("Erreur recuperation son sur serveur : " + www.error);
                    erreurPendantRecupSon = "Erreur recuperation son sur serveur : " + www.error;
                    erreurPendantRecupSonStatic = "Erreur recuperation son sur serveur : " + www.error;
                }
            }
            else
            {
                // Decoding can throw when the data does not match the audio type; this is reported
                // as a conversion error instead of ending the coroutine.
                try
                {
                    returnAudio = DownloadHandlerAudioClip.GetContent(www);
                }
                catch (Exception)
                {
                    FonctionDebug.Log("Erreur conversion en audioclip");
                    erreurPendantRecupSon = "Erreur conversion en audioclip";
                    erreurPendantRecupSonStatic = "Erreur conversion en audioclip";
                    returnAudio = null;
                }
            }

            FonctionDebug.Log("Temps chargement son : " + FonctionTexte.recupFloat2ChiffresApresVirgule(Time.time - tempsAvantChargementSon));
        }
    }

    /// <summary>
    /// Unloads unused assets, then runs the collector before and after waiting for finalizers, so
    /// objects released by finalizers are collected as well.
    /// </summary>
    public void nettoyageMemoire()
    {
        if (dHA != null)
        {
            dHA.Dispose();
        }
        if (www != null)
        {
            www.Dispose();
        }
        if (returnAudio != null)
        {
            DestroyImmediate(returnAudio, true);
        }
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        System.GC.WaitForPendingFinalizers();
        System.GC.Collect();
    }
}
