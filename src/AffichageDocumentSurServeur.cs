/*
 * Shows the documents of one server directory as rows cloned from a hidden template, and uploads a
 * new PDF chosen from the Android gallery or a desktop file panel. The picker callbacks only store
 * a path in nouveauCheminPdf. Update sees that it differs from ancienCheminPdf and starts the
 * upload coroutine, which adds a row named after the server's returned file name.
 */
using LukeWaffel.AndroidGallery;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Android;
using UnityEngine.UI;

public class AffichageDocumentSurServeur : MonoBehaviour
{
    public string repertoireDocument = "";

    public GameObject contentAfficheurDocument;
    public GameObject afficheurDocument;
    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;
    private string[] formatPdf = new string[] { "pdf", "PDF" };

    public List<string> listDocumentAffiche = new List<string>();

    private UploadFileToServer uploadFileToServer;
    private string ancienCheminPdf = "", nouveauCheminPdf = "";
    void Start()
    {
        afficheurDocument.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Polling the two paths moves the upload out of the picker callback and into the frame
        // loop. ancienCheminPdf is updated before the coroutine starts, so the next frame does not
        // start a second upload for the same path.
        if (nouveauCheminPdf != ancienCheminPdf)
        {
            ancienCheminPdf = nouveauCheminPdf;
            StartCoroutine(chargementDocument());
        }
    }

    public void init(string inRepertoire, List<string> inListDocumentDejaPresent)
    {
        listDocumentAffiche.Clear();
        repertoireDocument = inRepertoire;
        for (int i = 0; i < inListDocumentDejaPresent.Count; i++)
        {
            affichageDocument(inListDocumentDejaPresent[i]);
        }
    }

    private void affichageDocument(string inNomDocument)
    {
        GameObject go = Instantiate(afficheurDocument, contentAfficheurDocument.transform);
        go.SetActive(true);
        go.GetComponent<AfficheurDocument>().init(inNomDocument, this, dialog);
        listDocumentAffiche.Add(inNomDocument);
    }

    public void clicAjouterNouveauDocument()
    {
        // With a platform value of 3, the gallery is used and pdfLoaded reads its path. Otherwise
        // the panel opens on the desktop folder, filtered to pdf and PDF.
        if (PlateformeUtilise.actuelle == 3)
        {
            AndroidGallery.Instance.OpenGallery(pdfLoaded);
        }
        else
        {
            FileBrowser.OpenFilePanel("Ouverture document", Environment.GetFolderPath(Environment.SpecialFolder.Desktop), formatPdf, null, (bool canceled, string filePath) =>
            {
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
        string path = AndroidGallery.Instance.GetPath();
        nouveauCheminPdf = path;
    }

    IEnumerator chargementDocument()
    {
        popupChargement.Open();
        yield return null;
        uploadFileToServer = gameObject.AddComponent<UploadFileToServer>();
        yield return null;
        yield return StartCoroutine(uploadFileToServer.UploadFileToServerFromLocal("", nouveauCheminPdf, repertoireDocument + "/", true, ""));

        // Success is judged only by the text Stored in: inside the server reply. Any other reply
        // shows the error dialog and adds no row.
        if (uploadFileToServer.retourServeur.Contains("Stored in:"))
        {
            string nomDocument = uploadFileToServer.obtenirNomFichierServeur();
            affichageDocument(nomDocument);
            dialog.Open("Fichier enregistré avec le nom " + nomDocument + " (n'oubliez pas d'enregistrer les modifications)", () => { });
        }
        else
        {
            dialog.Open("Problème avec le chargement du fichier...", () => { });
        }
        // Both paths go back to empty whatever the result. Picking the same file again then still
        // differs from ancienCheminPdf and triggers a new upload.
        nouveauCheminPdf = "";
        ancienCheminPdf = "";
        popupChargement.ClosePanel();
    }
}
