using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Sends an image of the device to a folder of the server. With compression the image is reduced
/// to inTailleMax bytes (0: kept as is) and stored as its small version (name + extensionImagePetite),
/// the one the loaders take first. obtenirNomImageServeur gives the name to record: the base name
/// on the server, the given path unchanged when it is not a file of the device (already on the
/// server), "" when the upload failed.
/// </summary>
public class UploadImageToServer : MonoBehaviour
{
    private string nomImageServeur = "";
    private UploadFileToServer envoiFichier;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// inNomImageServeur, when given, is the server name the image replaces; otherwise a new name
    /// is made from the local one.
    /// </summary>
    public IEnumerator UploadImageToServerFromLocal(string inNomImageServeur, string inCheminLocal, string inRepertoireServeur, bool inCompression, double inTailleMax)
    {
        nomImageServeur = "";
        if (!File.Exists(inCheminLocal))
        {
            nomImageServeur = inCheminLocal;
            yield break;
        }
        string nomImage = inNomImageServeur;
        if (nomImage == "")
        {
            nomImage = UploadFileToServer.nouveauNomFichierServeur(inCheminLocal, false);
        }
        byte[] donnees = File.ReadAllBytes(inCheminLocal);
        string nomEnvoye = nomImage;
        if (inCompression)
        {
            string nomPetite = OptimisationImage.recupNomImageAvecExtension(nomImage, OptimisationImage.extensionImagePetite);
            if (nomPetite != "")
            {
                nomEnvoye = nomPetite;
            }
            if (inTailleMax > 0 && donnees.Length > inTailleMax)
            {
                Texture2D texture = new Texture2D(2, 2);
                if (texture.LoadImage(donnees))
                {
                    TextureScale.compressionTextureXko(texture, inTailleMax, nomImage, donnees.Length);
                    string extension = Path.GetExtension(nomImage).ToUpper();
                    donnees = (extension == ".JPG" || extension == ".JPEG") ? texture.EncodeToJPG() : texture.EncodeToPNG();
                }
            }
        }

        if (envoiFichier == null)
        {
            envoiFichier = this.gameObject.AddComponent<UploadFileToServer>();
        }
        yield return StartCoroutine(envoiFichier.envoiDonneesServeur(donnees, nomEnvoye, inRepertoireServeur));
        if (envoiFichier.obtenirNomFichierServeur() != "")
        {
            nomImageServeur = nomImage;
        }
        else
        {
            FonctionDebug.Log("ERREUR: upload de l'image " + inCheminLocal + " : " + envoiFichier.retourServeur);
        }
    }

    public string obtenirNomImageServeur()
    {
        return nomImageServeur;
    }
}
