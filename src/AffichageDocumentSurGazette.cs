/*
 * Lets the user attach a PDF to the gazette being edited, and shows it in a list. A file chosen in
 * the desktop file panel, or through the Android gallery callback on platform 3, is only recorded
 * in nouveauCheminPdf. Update notices the change and starts the upload coroutine. That coroutine
 * stores the file on the server, writes the returned name into
 * Ef_EditerGazette.gazetteEnEdition.document and adds a viewer. Both path fields are then reset to
 * empty, so picking the same file again triggers a new upload.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class AffichageDocumentSurGazette : MonoBehaviour
{
    /// <summary>
    /// Parent under which affichageDocument creates the viewer clones.
    /// </summary>
    public GameObject contentAfficheurDocument;
    /// <summary>
    /// Template viewer, hidden in Start so that only the activated clones made by affichageDocument
    /// appear.
    /// </summary>
    public GameObject afficheurDocument;

    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;
    private UploadFileToServer uploadFileToServer;

    private string ancienCheminPdf;
    private string nouveauCheminPdf;

    public const string repertoireDocumentGazette = "DocumentGazette/";

    void Start()
    {
        afficheurDocument.SetActive(false);
        init();
    }

    private void Update()
    {
        // The pickers' callbacks only store a path, so a change is polled here. Copying the path
        // into ancienCheminPdf first stops the coroutine from being started again on the next
        // frame.
        if(nouveauCheminPdf != ancienCheminPdf)
        {
            ancienCheminPdf = nouveauCheminPdf;
            StartCoroutine(chargementPdfModifGazette());
        }
    }

    public void init()
    {
        // Shows the document already attached to the gazette in edition, if there is one; an empty
        // name means none.
        if(Ef_EditerGazette.gazetteEnEdition != null)
        {
            if (Ef_EditerGazette.gazetteEnEdition.document != "")
            {
                affichageDocument(Ef_EditerGazette.gazetteEnEdition.document);
            }
        }
    }

    void affichageDocument(string inNomDocument)
    {
        GameObject objetAfficheurDocumentTemp = Instantiate(afficheurDocument, contentAfficheurDocument.transform);

        objetAfficheurDocumentTemp.SetActive(true);

        objetAfficheurDocumentTemp.GetComponent<AfficheurGazetteEdition>().init(inNomDocument, dialog);
    }

    public void clicAjouterNouveauDocument()
    {
        if (PlateformeUtilise.actuelle == 3)
        {
            LukeWaffel.AndroidGallery.Singleton<LukeWaffel.AndroidGallery.AndroidGallery>.Instance.OpenGallery(new LukeWaffel.AndroidGallery.AndroidGallery.OnImageLoadedCallback(pdfLoaded));
        }
        else
        {
            FileBrowser.OpenFilePanel("Ouverture document", Environment.GetFolderPath(Environment.SpecialFolder.Desktop), formatPdf, null, (bool canceled, string filePath) =>
            {
                // A cancelled dialog leaves the path unchanged, so Update starts nothing.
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

    string[] formatPdf = { "pdf", "PDF" };

    void pdfLoaded()
    {
        string videoPath = LukeWaffel.AndroidGallery.Singleton<LukeWaffel.AndroidGallery.AndroidGallery>.Instance.GetPath();

        nouveauCheminPdf = videoPath;
    }

    IEnumerator chargementPdfModifGazette()
    {
        popupChargement.Open();

        // These yields give the loading popup frames to appear before the upload begins.
        yield return null;

        uploadFileToServer = gameObject.AddComponent<UploadFileToServer>();

        yield return null;

        yield return StartCoroutine(uploadFileToServer.UploadFileToServerFromLocal("", nouveauCheminPdf, "DocumentGazette//", true, ""));

        // Success is recognised only by this marker in the server's text reply; any other reply
        // counts as a failure.
        if (uploadFileToServer.retourServeur.Contains("Stored in:"))
        {
            string nomImage = uploadFileToServer.obtenirNomFichierServeur();

            Ef_EditerGazette.gazetteEnEdition.document = nomImage;
            affichageDocument(nomImage);
            dialog.Open("Fichier enregistré avec le nom " + nomImage + " (n'oubliez pas d'enregistrer les modifications)", () => { });
        }
        else
        {
            dialog.Open("Problème avec le chargement du fichier...", () => { });
        }

        // Clearing both fields makes them equal again, so Update stays idle until the next pick.
        nouveauCheminPdf = "";
        ancienCheminPdf = "";
        popupChargement.ClosePanel();
    }
}
