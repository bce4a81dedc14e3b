/*
 * Lets a user with one of three roles attach PDF documents to the animation being edited. On
 * start, one display item is cloned from a hidden template for each document name already in the
 * animation's list. The add button opens a picker that only records the chosen path. Update
 * compares that path with the last accepted one, rejects file names that fail the
 * forbidden-character check, and otherwise starts an upload coroutine. After the upload, both
 * paths are reset to empty so that the next selection is seen as new.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Networking;

public class PCA_AffichageDocumentSurAnimation : MonoBehaviour
{
    public GameObject contentAfficheurDocument;
    public GameObject afficheurDocument;
    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;

    private UploadFileToServer uploadFileToServer;
    private string[] formatPdf = { "pdf", "PDF" };
    private string ancienCheminPdf;
    private string nouveauCheminPdf;

    public const string repertoireDocumentAnimation = "DocumentAnimation/";

    private void Awake()
    {
        // Unless the user is a general admin, in moderation or a group admin, the component
        // deactivates its own GameObject, so Start and Update never run.
        if (!AccesAppli.estAdminPelradex() && !InfoGeneral.enModeration && !AG_AccueilAdminGroupement.adminGroupementEnCours) {
            this.gameObject.SetActive(false);
        }
    }

    void Start()
    {
        // The template stays inactive so that only its activated clones appear in the list.
        afficheurDocument.SetActive(false);
        init();
    }

    void Update()
    {
        // Picker callbacks only store the path, and the work starts here on the next frame.
        if (nouveauCheminPdf != ancienCheminPdf)
        {
            if (!FonctionTexte.verifCharInterditNomFichier(Path.GetFileName(nouveauCheminPdf)))
            {
                // The path is accepted before the coroutine starts so that later frames see no
                // change and do not start a second upload.
                ancienCheminPdf = nouveauCheminPdf;
                StartCoroutine(chargementPdfModifAnimation());
            }
            else
            {
                dialog.Open("Le nom du fichier que vous avez selectionné contient des caracteres speciaux ou des espaces. Veuillez les retirer puis retenter l'enregistrement.",
                delegate () {  return; });
                // Restoring the accepted path makes the two paths equal again, so the warning
                // opens once and not on every frame.
                nouveauCheminPdf = ancienCheminPdf;
            }
        }
    }

    /// <summary>
    /// Each call adds one item per listed document and never clears items already shown, so calling
    /// it twice shows duplicates.
    /// </summary>
    public void init()
    {
        if (InfoPCA.animationEnCoursDeCreation != null)
        {
            if (InfoPCA.animationEnCoursDeCreation.listDocuments != null)
            {
                for (int i = 0; i < InfoPCA.animationEnCoursDeCreation.listDocuments.Count; i++)
                {
                    affichageDocument(InfoPCA.animationEnCoursDeCreation.listDocuments[i]);
                }
            }
        }
    }

    private void affichageDocument(string inNomDocument) {
        GameObject item = UnityEngine.Object.Instantiate(afficheurDocument, contentAfficheurDocument.transform);
        item.SetActive(true);
        item.GetComponent<PCA_AfficheurDocument>().init(inNomDocument, dialog);
    }

    public void clicAjouterNouveauDocument() {
        if (PlateformeUtilise.actuelle == 3)
        {
            // On platform 3 the gallery returns through pdfLoaded, and elsewhere the file panel
            // callback stores the path, filtered to PDF extensions.
            LukeWaffel.AndroidGallery.Singleton<LukeWaffel.AndroidGallery.AndroidGallery>.Instance.OpenGallery(this.pdfLoaded);
        }
        else {
            FileBrowser.OpenFilePanel("Ouverture document", Environment.GetFolderPath(Environment.SpecialFolder.Desktop), formatPdf, null,
            delegate (bool canceled, string filePath) {
                if (canceled)
                {
                    FonctionDebug.Log("[Open File] Canceled");
                    return;
                }
                nouveauCheminPdf = filePath;
                FonctionDebug.Log("[Open File] Selected file: " + filePath);
            });
        }
    }

    private void pdfLoaded()
    {
        //On recupere le chemin du fichier selectionné dans la galerie
        string path = LukeWaffel.AndroidGallery.Singleton<LukeWaffel.AndroidGallery.AndroidGallery>.Instance.GetPath();
        nouveauCheminPdf = path;
    }

    /// <summary>
    /// The popup stays open for the whole upload, and the two frame waits let it draw and let the
    /// added component initialise.
    /// </summary>
    private IEnumerator chargementPdfModifAnimation() {
        popupChargement.Open();
        yield return 0;
        uploadFileToServer = gameObject.AddComponent<UploadFileToServer>();
        yield return 0;
        yield return StartCoroutine(uploadFileToServer.UploadFileToServerFromLocal("", nouveauCheminPdf, repertoireDocumentAnimation + "/", true, ""));
        // Success is recognised only by the text "Stored in:" in the server reply.
        if (uploadFileToServer.retourServeur.Contains("Stored in:"))
        {
            string nomDocument = uploadFileToServer.obtenirNomFichierServeur();
            // Only the in-memory animation is changed, which is why the dialog asks the user to
            // save.
            InfoPCA.animationEnCoursDeCreation.listDocuments.Add(nomDocument);
            affichageDocument(nomDocument);
            dialog.Open("Fichier enregistré avec le nom " + nomDocument + " (n'oubliez pas d'enregistrer les modifications)", delegate () { return; });
        }
        else
        {
            dialog.Open("Problème avec le chargement du fichier...", delegate () { return; });
        }
        
        // Both paths are set equal so Update stays idle until a new file is chosen, including
        // after a failure.
        nouveauCheminPdf = "";
        ancienCheminPdf = "";
        popupChargement.ClosePanel();
    }

}
