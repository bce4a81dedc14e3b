using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// Loads an image from the server, from a URL or from a file on the device and turns it into a
/// sprite. The result stays in spriteRecuperee (null when nothing could be loaded) and the size of
/// the file read in tailleTelecharge (bytes). When an Image is given it receives the sprite, and a
/// Text given with it receives the size in whole ko.
/// </summary>
public class ChargementImage : MonoBehaviour
{
    public Sprite spriteRecuperee = null;
    public int tailleTelecharge = 0;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Reads the image inNomImage of the folder inDossier on the device, without waiting: the
    /// sprite is ready when the call returns.
    /// </summary>
    public void chargementImageSurDevice(string inDossier, string inNomImage, Image inImage = null, Text inTexteTaille = null)
    {
        spriteRecuperee = null;
        tailleTelecharge = 0;
        string chemin = inDossier + "/" + inNomImage;
        if (inNomImage == "" || !File.Exists(chemin))
        {
            FonctionDebug.Log("Image introuvable sur le device : " + chemin);
            return;
        }
        creationSprite(File.ReadAllBytes(chemin), inImage, inTexteTaille);
    }

    /// <summary>
    /// Downloads the image inNomImage of the server folder inRepertoireServeur, its small version
    /// when the server has one.
    /// </summary>
    public IEnumerator chargementImageEnLigne(string inRepertoireServeur, string inNomImage, Image inImage = null, Text inTexteTaille = null)
    {
        spriteRecuperee = null;
        tailleTelecharge = 0;
        if (inNomImage == "")
        {
            yield break;
        }
        string nomImageServeur = OptimisationImage.recupNomImageServeurAvecExtension(inRepertoireServeur, inNomImage);
        yield return StartCoroutine(telechargementImage(InfoGeneral.adresseServer + inRepertoireServeur + nomImageServeur, inImage, inTexteTaille));
    }

    /// <summary>
    /// inUrl is either a file of the device or a web address. For a server address the small
    /// version of the image is taken when it exists.
    /// </summary>
    public IEnumerator chargementImageFlexibleUrl(string inUrl, Image inImage = null, Text inTexteTaille = null)
    {
        spriteRecuperee = null;
        tailleTelecharge = 0;
        if (inUrl == "")
        {
            yield break;
        }
        if (File.Exists(inUrl))
        {
            creationSprite(File.ReadAllBytes(inUrl), inImage, inTexteTaille);
            yield break;
        }
        string urlImage = inUrl;
        if (!urlImage.Contains(OptimisationImage.extensionImagePetite))
        {
            string urlPetite = OptimisationImage.recupNomImageAvecExtension(urlImage, OptimisationImage.extensionImagePetite);
            if (urlPetite != "" && FonctionServeur.fichierExist(urlPetite))
            {
                urlImage = urlPetite;
            }
        }
        yield return StartCoroutine(telechargementImage(urlImage, inImage, inTexteTaille));
    }

    /// <summary>
    /// inNomImage is a file of the device (inRepertoireDevice + inNomImage), a web address, or the
    /// name of an image of the server folder inRepertoireServeur.
    /// </summary>
    public IEnumerator chargementImageFlexible(string inRepertoireDevice, string inRepertoireServeur, string inNomImage, Image inImage, Text inTexteTaille = null)
    {
        if (inNomImage != "" && File.Exists(inRepertoireDevice + inNomImage))
        {
            yield return StartCoroutine(chargementImageFlexibleUrl(inRepertoireDevice + inNomImage, inImage, inTexteTaille));
        }
        else if (inNomImage.StartsWith("http"))
        {
            yield return StartCoroutine(chargementImageFlexibleUrl(inNomImage, inImage, inTexteTaille));
        }
        else
        {
            yield return StartCoroutine(chargementImageEnLigne(inRepertoireServeur, inNomImage, inImage, inTexteTaille));
        }
    }

    /// <summary>
    /// Online the image comes from the server folder; a copy can be kept on the device
    /// (sauvegardeImageDansResource), and that copy is what an offline session shows.
    /// </summary>
    public IEnumerator chargementImageDansRepertoire(string inNomImage, string inRepertoireServeur, Image inImage = null, bool sauvegardeImageDansResource = false)
    {
        string dossierDevice = InfoGeneral.repertoireLauncher + "/" + inRepertoireServeur;
        if (InfoMC.sessionHorsLigne)
        {
            chargementImageSurDevice(dossierDevice, inNomImage, inImage);
            yield break;
        }
        yield return StartCoroutine(chargementImageEnLigne(inRepertoireServeur, inNomImage, inImage));
        if (sauvegardeImageDansResource && spriteRecuperee != null)
        {
            try
            {
                saveOnDisk.creerDossierSiExistePas(dossierDevice);
                File.WriteAllBytes(dossierDevice + "/" + inNomImage, donneesRecuperees);
            }
            catch (System.Exception e)
            {
                FonctionDebug.Log("Impossible d'enregistrer l'image " + inNomImage + " : " + e.Message);
            }
        }
    }

    /// <summary>
    /// A library image (inIdBibliImage) comes first; otherwise inLienServeur in inRepertoireServeur.
    /// </summary>
    public IEnumerator chargementImage(int inIdBibliImage, string inLienServeur, string inRepertoireServeur, Image inImage)
    {
        spriteRecuperee = null;
        tailleTelecharge = 0;
        if (inIdBibliImage != -1)
        {
            yield return StartCoroutine(chargementImageBibliotheque(inIdBibliImage, inImage));
        }
        else if (inLienServeur != "")
        {
            yield return StartCoroutine(chargementImageSelonSession(inRepertoireServeur, inLienServeur, inImage));
        }
    }

    /// <summary>
    /// The image of a block: its library image, else its own image, else the preview of its video.
    /// Offline, the files are read from the folder of the animation in use.
    /// </summary>
    public IEnumerator chargementImageQuestion(DataBlock inBloc, Image inImage = null)
    {
        spriteRecuperee = null;
        tailleTelecharge = 0;
        if (inBloc.idDonneeImage != -1)
        {
            yield return StartCoroutine(chargementImageBibliotheque(inBloc.idDonneeImage, inImage));
        }
        else if (inBloc.cheminImage != "")
        {
            yield return StartCoroutine(chargementImageSelonSession("upload/Image/Question/", inBloc.cheminImage, inImage));
        }
        else if (inBloc.idDonneeVideo != -1)
        {
            DonneeVideo donneeVideo = DonneeVideo.recupDonneeVideoPrecharge(inBloc.idDonneeVideo);
            if (donneeVideo == null)
            {
                if (InfoMC.sessionHorsLigne)
                {
                    donneeVideo = fonctionGeneral.lireObjetFichierTexte<DonneeVideo>(dossierAnimationHorsLigne() + "//DonneeVideo" + inBloc.idDonneeVideo.ToString());
                }
                else
                {
                    LectureListBDD lectureDonneeBibli = this.gameObject.AddComponent<LectureListBDD>();
                    yield return StartCoroutine(lectureDonneeBibli.lancerLecture("bibliotheque_video", inBloc.idDonneeVideo.ToString(), false, ""));
                    try
                    {
                        donneeVideo = JsonUtility.FromJson<DonneeVideo>(lectureDonneeBibli.recupTableauJson()[0]);
                    }
                    catch (System.Exception)
                    {
                        donneeVideo = null;
                    }
                    Destroy(lectureDonneeBibli);
                }
            }
            if (donneeVideo != null && donneeVideo.listExtrait.Count > 0 && donneeVideo.listExtrait[0] != null)
            {
                yield return StartCoroutine(chargementImage(donneeVideo.listExtrait[0].idBibliImage, donneeVideo.listExtrait[0].lienServeurApercu, DonneeVideo.repertoireImagePreviewVideo, inImage));
            }
        }
    }

    //---------------------------

    // bytes of the last image read, kept for chargementImageDansRepertoire
    private byte[] donneesRecuperees = null;

    private IEnumerator chargementImageBibliotheque(int inIdDonneeImage, Image inImage)
    {
        DonneeImage donneeImage = DonneeImage.recupDonneeImagePrecharge(inIdDonneeImage);
        if (donneeImage == null)
        {
            if (InfoMC.sessionHorsLigne)
            {
                donneeImage = fonctionGeneral.lireObjetFichierTexte<DonneeImage>(dossierAnimationHorsLigne() + "//DonneeImage" + inIdDonneeImage.ToString());
            }
            else
            {
                LectureListBDD lectureDonneeBibli = this.gameObject.AddComponent<LectureListBDD>();
                yield return StartCoroutine(lectureDonneeBibli.lancerLecture("bibliotheque_image", inIdDonneeImage.ToString(), false, ""));
                try
                {
                    donneeImage = JsonUtility.FromJson<DonneeImage>(lectureDonneeBibli.recupTableauJson()[0]);
                    DonneeImage.ajoutDonneeImageAListePrecharge(donneeImage);
                }
                catch (System.Exception)
                {
                    donneeImage = null;
                }
                Destroy(lectureDonneeBibli);
            }
        }
        if (donneeImage == null)
        {
            FonctionDebug.Log("Image bibliotheque " + inIdDonneeImage.ToString() + " introuvable");
            yield break;
        }
        yield return StartCoroutine(chargementImageSelonSession(DonneeImage.repertoireImageBibliothequeServeur, donneeImage.nomServeur, inImage));
    }

    private IEnumerator chargementImageSelonSession(string inRepertoireServeur, string inNomImage, Image inImage)
    {
        if (InfoMC.sessionHorsLigne && dossierAnimationHorsLigne() != null)
        {
            chargementImageSurDevice(dossierAnimationHorsLigne(), inNomImage, inImage);
        }
        else
        {
            yield return StartCoroutine(chargementImageEnLigne(inRepertoireServeur, inNomImage, inImage));
        }
    }

    private string dossierAnimationHorsLigne()
    {
        return TelechargementAnimation.recupNomDossierEnregistrement(AnimationAutomate.animationActuellementUtilisee);
    }

    private IEnumerator telechargementImage(string inUrl, Image inImage, Text inTexteTaille)
    {
        using (UnityWebRequest www = UnityWebRequest.Get(inUrl))
        {
            yield return www.SendWebRequest();
            if (www.result != UnityWebRequest.Result.Success)
            {
                FonctionDebug.Log("ERREUR chargement image " + inUrl + " : " + www.error);
            }
            else
            {
                creationSprite(www.downloadHandler.data, inImage, inTexteTaille);
            }
        }
    }

    private void creationSprite(byte[] inDonnees, Image inImage, Text inTexteTaille)
    {
        donneesRecuperees = inDonnees;
        tailleTelecharge = inDonnees.Length;
        Texture2D texture = new Texture2D(2, 2);
        if (!texture.LoadImage(inDonnees))
        {
            FonctionDebug.Log("ERREUR: les donnees recues ne sont pas une image");
            spriteRecuperee = null;
            return;
        }
        spriteRecuperee = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        if (inImage != null)
        {
            inImage.sprite = spriteRecuperee;
        }
        if (inTexteTaille != null)
        {
            inTexteTaille.text = (tailleTelecharge / 1000).ToString();
        }
    }
}
