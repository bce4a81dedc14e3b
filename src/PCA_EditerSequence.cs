/*
 * A panel for renaming a sequence and changing its image. init shows the panel, fills the name
 * field, sets up the image picker from the sequence and remembers the starting image.
 * clicValiderEditionSequence starts enregistrementSequence, which applies the chosen image,
 * uploading a local file first when needed. It then writes the name into the same SequenceAutomate
 * object and hides the panel.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class PCA_EditerSequence : MonoBehaviour
{
    public GameObject ensembleVisible; // partie de l'interface affiché quand le script est actif
    public InputField editerNom;
    public RechercherImagePC rechercheImage;
    public PopupChargement popupChargement;
    public DialogueModaleLauncher dialog;

    private SequenceAutomate sequenceActuel;

    // Start is called before the first frame update
    void Awake()
    {
        ensembleVisible.SetActive(false);
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void init(SequenceAutomate inSequence)
    {
        ensembleVisible.SetActive(true);
        sequenceActuel = inSequence;
        editerNom.text = inSequence.nom;
        // A sequence counts as having an image when it has a file name or a library ID other than
        // -1; both are then handed to the picker with the folder prefix.
        if (inSequence.lienImage != "" || inSequence.idImageBibli != -1)
        {
            FonctionDebug.Log("Image deja sur sequence = " + inSequence.lienImage + " / " + inSequence.idImageBibli);
            rechercheImage.initialisation(inSequence.idImageBibli, inSequence.lienImage, "upload/Image/AnimationAuto/");
            lienImageDeBase = "upload/Image/AnimationAuto/" + inSequence.lienImage;
            idImageDeBase = inSequence.idImageBibli;
        }
        else
        {
            FonctionDebug.Log("pas d'image sur sequence");
            rechercheImage.idDonneeImage = -1;
            rechercheImage.initialisation("", "");
            lienImageDeBase = "";
            idImageDeBase = -1;
        }
    }

    public void clicValiderEditionSequence()
    {
        popupChargement.Open("Enregistrement séquence en cours...");
        StartCoroutine(enregistrementSequence());
    }

    private string lienImageDeBase = "";
    private int idImageDeBase = -1;

    private IEnumerator enregistrementSequence()
    {
        yield return null;
        // A library image takes priority: its ID is stored and the file link cleared. Otherwise
        // the file path is acted on only if it differs from the starting one. An empty path clears
        // the link, an existing local file is uploaded and its server name stored, and a path to a
        // missing file leaves the link unchanged.
        if (rechercheImage.idDonneeImage != -1)
        {
            sequenceActuel.idImageBibli = rechercheImage.idDonneeImage;
            sequenceActuel.lienImage = "";
        }
        else
        {
            if (rechercheImage.cheminImage != lienImageDeBase)
            {
                if (rechercheImage.cheminImage == "")
                {
                    sequenceActuel.lienImage = "";
                }
                else
                {
                    if (File.Exists(rechercheImage.cheminImage))
                    {
                        yield return StartCoroutine(uploadImageSequence(rechercheImage.cheminImage));
                        sequenceActuel.lienImage = nomImageApresUpload;
                    }
                }
            }
        }
        // The name is saved even when the image step changed nothing.
        sequenceActuel.nom = editerNom.text;
        ensembleVisible.SetActive(false);
        popupChargement.ClosePanel();
    }

    private string nomImageApresUpload = "";
    private IEnumerator uploadImageSequence(string inCheminImageSurDevice)
    {
        nomImageApresUpload = "";
        UploadImageToServer uploadImageToServer = gameObject.AddComponent<UploadImageToServer>();
        yield return null;
        // Uploads into the sequence image folder; the server-side file name is read back only
        // after the upload coroutine ends.
        yield return StartCoroutine(uploadImageToServer.UploadImageToServerFromLocal("", inCheminImageSurDevice, "upload/Image/AnimationAuto/", true, 200000));
        nomImageApresUpload = uploadImageToServer.obtenirNomImageServeur();
    }

}
