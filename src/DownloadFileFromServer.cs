using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Copies files of the server onto the device, for offline use. The request in progress is kept in
/// www so a caller can show its progress; problemeDetecte is "" after a good download and holds
/// the reason otherwise.
/// </summary>
public class DownloadFileFromServer : MonoBehaviour
{
    public UnityWebRequest www = null;
    public string problemeDetecte = "";

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Downloads inRepertoireServeur + inNomFichier of the server into inDossierDevice/inNomFichier.
    /// </summary>
    public IEnumerator fileFromServerToDevice(string inRepertoireServeur, string inDossierDevice, string inNomFichier)
    {
        yield return StartCoroutine(telechargementVersDevice(InfoGeneral.adresseServer + inRepertoireServeur + inNomFichier, inDossierDevice, inNomFichier));
    }

    /// <summary>
    /// Same as fileFromServerToDevice, but the small version of the image is taken when the server
    /// has one; it is saved under inNomImage, the name the device reads.
    /// </summary>
    public IEnumerator imageFromServerToDevice(string inRepertoireServeur, string inDossierDevice, string inNomImage)
    {
        string nomImageServeur = inNomImage;
        if (inNomImage != "")
        {
            nomImageServeur = OptimisationImage.recupNomImageServeurAvecExtension(inRepertoireServeur, inNomImage);
        }
        yield return StartCoroutine(telechargementVersDevice(InfoGeneral.adresseServer + inRepertoireServeur + nomImageServeur, inDossierDevice, inNomImage));
    }

    /// <summary>
    /// An asset bundle is stored on the server and on the device under its name followed by the
    /// platform ("windows"), as RecuperationAssetBundle reads it.
    /// </summary>
    public IEnumerator assetBundleFromServerToDevice(string inRepertoireServeur, string inDossierDevice, string inNomAssetBundle)
    {
        if (inNomAssetBundle == "")
        {
            problemeDetecte = "";
            yield break;
        }
        yield return StartCoroutine(fileFromServerToDevice(inRepertoireServeur, inDossierDevice, inNomAssetBundle + "windows"));
    }

    private IEnumerator telechargementVersDevice(string inUrl, string inDossierDevice, string inNomFichier)
    {
        problemeDetecte = "";
        if (inNomFichier == "")
        {
            yield break;
        }
        try
        {
            saveOnDisk.creerDossierSiExistePas(inDossierDevice);
        }
        catch (System.Exception e)
        {
            problemeDetecte = "Impossible de creer le dossier " + inDossierDevice + " : " + e.Message;
            yield break;
        }
        string cheminDevice = inDossierDevice + "/" + inNomFichier;
        using (www = UnityWebRequest.Get(inUrl))
        {
            www.downloadHandler = new DownloadHandlerFile(cheminDevice);
            yield return www.SendWebRequest();
            if (www.result != UnityWebRequest.Result.Success)
            {
                problemeDetecte = "Probleme telechargement " + inUrl + " : " + www.error;
                FonctionDebug.Log(problemeDetecte);
            }
        }
        www = null;
        if (problemeDetecte != "" && File.Exists(cheminDevice))
        {
            File.Delete(cheminDevice);
        }
    }
}
