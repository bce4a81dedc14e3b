/*
 * Builds file names for smaller versions of an image by inserting a size tag just before the file
 * extension. It can also ask the server whether the small version exists and fall back to the
 * original name when it does not.
 */
using UnityEngine;

public class OptimisationImage : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    static public string extensionImageMoyen = "Moyen";
    static public string extensionImagePetite = "Petite";

    /// <summary>
    /// The extension test ignores case. The tag is inserted five characters from the end for .jpeg
    /// and four for .png or .jpg, so "photo.png" with "Petite" gives "photoPetite.png". Any other
    /// name gives an empty string.
    /// </summary>
    static public string recupNomImageAvecExtension(string inNomImage, string inNomExtension)
    {
        string nomImageAvecExt = "";
        if (inNomImage.ToUpper().Contains(".JPEG"))
        {
            nomImageAvecExt = inNomImage.Insert(inNomImage.Length - 5, inNomExtension);
        }
        else if (inNomImage.ToUpper().Contains(".PNG") || inNomImage.ToUpper().Contains(".JPG"))
        {
            nomImageAvecExt = inNomImage.Insert(inNomImage.Length - 4, inNomExtension);
        }
        return nomImageAvecExt;
    }

    static public string recupNomImageServeurAvecExtension(string inRepertoireIamge, string inNomImageBase)
    {
        string nomImageAVoir = inNomImageBase;
        // A name that already carries the small tag is checked as it stands, so the tag is never
        // added twice.
        if (!nomImageAVoir.Contains(extensionImagePetite))
        {
            nomImageAVoir = recupNomImageAvecExtension(inNomImageBase, extensionImagePetite);
        }
        // The server path is the server address, then the directory, then the candidate name,
        // joined with no separator added.
        if (FonctionServeur.fichierExist(InfoGeneral.adresseServer + inRepertoireIamge + nomImageAVoir))
        {
            return nomImageAVoir;
        }
        return inNomImageBase;
    }
    

}
