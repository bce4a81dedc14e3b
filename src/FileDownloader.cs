/*
 * Downloads a URL with an HTTP GET and writes the body to a device path.
 * downloadFileSavePathChooseByUser stores the URL, then adds a ChoixCheminFichier component and
 * passes it telechargementFichierActuelleVers as the callback that receives the path. That
 * callback starts DownloadFile with the stored URL. The outcome is reported only through
 * erreurDeTelechargement and messageErreur.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class FileDownloader : MonoBehaviour
{

    public string messageErreur = "";

    public bool erreurDeTelechargement = false;

    /// <summary>
    /// Holds the URL until the path callback runs; a second request made before then overwrites it.
    /// </summary>
    private string localUrlFichierATelecharger = "";

    // Start is called before the first frame update
    void Start()
    {

    }

    System.Collections.IEnumerator DownloadFile(string inUrlFichierATelecharger, string inCheminDestinationTelechargement)
    {
        // Cleared so that an earlier failure is not reported while this download runs.
        erreurDeTelechargement = false;
        var uwr = new UnityEngine.Networking.UnityWebRequest(inUrlFichierATelecharger, "GET");
        string path = inCheminDestinationTelechargement;
        // DownloadHandlerFile writes the response straight to the path instead of buffering it in
        // memory.
        uwr.downloadHandler = new UnityEngine.Networking.DownloadHandlerFile(path);
        yield return uwr.SendWebRequest();
        if (uwr.isNetworkError || uwr.isHttpError)
        {
            erreurDeTelechargement = true;
            messageErreur = uwr.error;
            Debug.LogError(uwr.error);
        }
        else
        {
            erreurDeTelechargement = false;
            FonctionDebug.Log("File successfully downloaded and saved to " + path);
        }
    }

    public void downloadFileSavePathChooseByUser(string inUrlFichierATelecharger, string inNomParDefaut, string[] inExtensionFichier)
    {
        localUrlFichierATelecharger = inUrlFichierATelecharger;
        // Each call adds another ChoixCheminFichier component to this GameObject.
        this.gameObject.AddComponent < ChoixCheminFichier >().choixCheminTelechargement(inNomParDefaut, inExtensionFichier, telechargementFichierActuelleVers);

    }

    private void telechargementFichierActuelleVers(string inCheminSurDevice)
    {
        StartCoroutine(DownloadFile(localUrlFichierATelecharger, inCheminSurDevice));

    }

}
