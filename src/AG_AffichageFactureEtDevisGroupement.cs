/*
 * Follows the same flow as the establishment screen, but for the group under moderation. Start
 * shows one row per name in InfoOM.groupementEnModeration.listFactureDevis. A picked file path
 * stored in nouveauCheminPdf is noticed by Update, which starts the upload to the group's server
 * folder. On success, the returned name is added to the list and a new row is shown. These rows
 * have no renewal quote and get no reference back to this script.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class AG_AffichageFactureEtDevisGroupement : MonoBehaviour
{
    #region Variables
    public GameObject contentAfficheurFacture;
    public GameObject afficheurFacture;
    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;
    UploadFileToServer uploadFileToServer;
    /// <summary>
    /// Callbacks write nouveauCheminPdf, and Update compares it with ancienCheminPdf to decide when
    /// to start an upload.
    /// </summary>
    private string ancienCheminPdf, nouveauCheminPdf;
    private string[] formatPdf = new string[] { "pdf", "PDF" };

    /// <summary>
    /// The group ID is appended with no separator, so ID 5 gives "FactureDevis/groupement5/".
    /// </summary>
    public const string repertoireFactureDevis = "FactureDevis/groupement";

    #endregion
    #region FONCTION UNITY
    // Start is called before the first frame update
    void Start()
    {
        init();
    }

    // Update is called once per frame
    void Update()
    {

        //si on a chargé le fichier changé on despach l'info
        if (nouveauCheminPdf != ancienCheminPdf)
        {
            // Set before starting the coroutine, so the following frames see equal paths and do
            // not start the upload again.
            ancienCheminPdf = nouveauCheminPdf;
            StartCoroutine(chargementPdfModifGroupement());

        }

    }
    #endregion

    #region FONCTION METIER
    //affiche la pdf
    public void init()
    {
        // If the group or its list is null, no rows are built.
        if (InfoOM.groupementEnModeration != null && InfoOM.groupementEnModeration.listFactureDevis != null)
        {
            for (int i = 0; i < InfoOM.groupementEnModeration.listFactureDevis.Count; i++)
            {
                affichageFactureDevis(InfoOM.groupementEnModeration.listFactureDevis[i]);
            }
        }
    }

    /// <summary>
    /// Affiche une facture ou un devis
    /// </summary>
    /// <param name="inNomFacture">le nom du fichier à afficher</param>
    private void affichageFactureDevis(string inNomFacture)
    {
        // The template is cloned under contentAfficheurFacture and activated, and the clone
        // receives the file name and the shared dialog.
        GameObject instanceAfficheur = Instantiate(afficheurFacture, contentAfficheurFacture.transform);
        instanceAfficheur.SetActive(true);
        instanceAfficheur.GetComponent<AG_AfficheurFactureGroupement>().init(inNomFacture, dialog);

    }

    /// <summary>
    /// Ouvre la gallerie 
    /// </summary>
    public void clicAjouterNouvelleFacture()
    {

        // Both branches end by writing the chosen path to nouveauCheminPdf. Cancelling the desktop
        // panel only logs.
        if (PlateformeUtilise.actuelle == PlatformEnum.ANDROID)
        { //si l'appareil est une tablette android 
            LukeWaffel.AndroidGallery.Singleton<LukeWaffel.AndroidGallery.AndroidGallery>.Instance.OpenGallery(pdfLoaded);
        }
        else
        {
            //si l'appareil a un explorateur windows
            FileBrowser.OpenFilePanel("Ouverture facture ou devis",
            Environment.GetFolderPath(Environment.SpecialFolder.Desktop), formatPdf, null, (bool canceled, string filePath) =>
            {
                if (canceled)
                    FonctionDebug.Log("[Open File] Canceled");
                else
                {
                    nouveauCheminPdf = filePath;
                    FonctionDebug.Log("[Open File] Selected file: " + filePath);
                }
            });
        }
    }

    //charge le nouveau fichier pdf
    private void pdfLoaded()
    {
        // Reads the path the gallery plugin holds for the picked file.
        string path = LukeWaffel.AndroidGallery.Singleton<LukeWaffel.AndroidGallery.AndroidGallery>.Instance.GetPath();
        nouveauCheminPdf = path;
    }





    IEnumerator chargementPdfModifGroupement()
    {
        popupChargement.Open();
        // Yielding a frame lets the loading popup appear before the upload work begins.
        yield return 0;

        uploadFileToServer = gameObject.AddComponent<UploadFileToServer>();

        yield return 0;
        // The upload runs to completion before retourServeur is read. With ID 5, the target folder
        // is "FactureDevis/groupement5/".
        yield return StartCoroutine(uploadFileToServer.UploadFileToServerFromLocal("", nouveauCheminPdf, repertoireFactureDevis + InfoOM.groupementEnModeration.ID.ToString() + "/", true, ""));
        //affiche le nom de la facture
        if (uploadFileToServer.retourServeur.Contains("Stored in:")){
            //affiche le nom de la facture
            string fileNameServer = uploadFileToServer.obtenirNomFichierServeur();
            // Reached only when the reply contains "Stored in:". The name is added to the list in
            // memory only, and the dialog reminds the user to save.
            InfoOM.groupementEnModeration.listFactureDevis.Add(fileNameServer);
            affichageFactureDevis(fileNameServer);
            dialog.Open("Fichier enregistré avec le nom " + fileNameServer + " (n'oubliez pas d'enregistrer les modifications)", () => { });

        }
        else
        {
            dialog.Open("Problème avec le chargement du fichier...", () => { });
        }

        // Both paths are reset to "", so Update stays idle and the same file can be picked again.
        nouveauCheminPdf = "";
        ancienCheminPdf = "";
        popupChargement.ClosePanel();
    }
    #endregion
}
