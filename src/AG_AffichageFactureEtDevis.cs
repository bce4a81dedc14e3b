/*
 * Lists the invoices and quotes of the establishment under moderation and lets the moderator
 * upload a new PDF for it. Start builds one row per name in
 * InfoOM.etablissementEnModeration.listFactureDevis by cloning the hidden template. Picking a
 * file, from the Android gallery or the desktop file panel, only stores its path in
 * nouveauCheminPdf. Update notices the change and starts the upload coroutine, which on success
 * appends the server file name to the list and adds a row. Rows call back into
 * mettreAjourDevisRenouvellement, so only rows whose name matches the chosen renewal quote are
 * flagged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;


public class AG_AffichageFactureEtDevis : MonoBehaviour
{
    #region Variables
    public GameObject contentAfficheurFacture;
    public GameObject afficheurFacture;
    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;
    UploadFileToServer uploadFileToServer;
    /// <summary>
    /// The two paths act as a change detector. Callbacks write nouveauCheminPdf, and Update
    /// compares it with ancienCheminPdf, so the upload is started from Update rather than from
    /// inside the picker callback.
    /// </summary>
    private string ancienCheminPdf, nouveauCheminPdf;
    /// <summary>
    /// Extension filter passed to the desktop file panel, with both letter cases listed.
    /// </summary>
    private string[] formatPdf = new string[]{ "pdf", "PDF" };

    /// <summary>
    /// The establishment ID and a slash are appended directly, so ID 42 gives
    /// "FactureDevis/etab42/".
    /// </summary>
    public const string repertoireFactureDevis = "FactureDevis/etab";

    /// <summary>
    /// Holds every row created by affichageFactureDevis, in creation order, so a renewal change can
    /// restyle them all.
    /// </summary>
    private List<AG_AfficheurFacture> listAfficheurFactureDevis = new List<AG_AfficheurFacture>();


    #endregion
    #region FONCTION UNITY
    private void Awake()
    {
        // The template stays inactive and only its clones are activated, so the template itself
        // never shows as a row.
        afficheurFacture.SetActive(false);
    }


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

            // Recorded before the coroutine starts, so the next frame sees equal paths and does
            // not start a second upload of the same file.
            ancienCheminPdf = nouveauCheminPdf;
            // Only the file name is checked, not its folder. If it holds a forbidden character or
            // a space, nothing is uploaded and the user is asked to rename the file.
            if (FonctionTexte.verifCharInterditNomFichier(System.IO.Path.GetFileName(nouveauCheminPdf)) == false)
            {
                StartCoroutine(chargementPdfModifEtablissement());
            }
            else
            {
                dialog.Open("Le nom du fichier que vous avez selectionné contient des caracteres speciaux ou des espaces. Veuillez les retirer puis retenter l'enregistrement.", () => { });
            }

        }

    }
    #endregion

    #region FONCTION METIER
    //affiche la pdf
    public void init()
    {
        // If either the establishment or its list is null, no rows are built and no error is
        // raised.
        if (InfoOM.etablissementEnModeration != null && InfoOM.etablissementEnModeration.listFactureDevis != null)
        {
            for (int i = 0; i < InfoOM.etablissementEnModeration.listFactureDevis.Count; i++)
            {
                affichageFactureDevis(InfoOM.etablissementEnModeration.listFactureDevis[i]);
            }
        }
    }

    /// <summary>
    /// Stores the new renewal quote name, then restyles each row: a row whose server name equals
    /// inNomPDF gets the renewal look, and every other row gets the normal look. Passing "", as the
    /// toggle does, returns all rows to normal.
    /// </summary>
    public void mettreAjourDevisRenouvellement(string inNomPDF)
    {
        InfoOM.etablissementEnModeration.nomDevisRenouvellement = inNomPDF;
        for (int i = 0; i < listAfficheurFactureDevis.Count; i++)
        {
            
            if (listAfficheurFactureDevis[i].nomPDFServeur == inNomPDF)
            {
                listAfficheurFactureDevis[i].afficherCommeDevisRenouvellement();
            }
            else
            {
                listAfficheurFactureDevis[i].afficherCommeDocNormal();
            }
        }
    }

    /// <summary>
    /// Affiche une facture ou un devis
    /// </summary>
    /// <param name="inNomFacture">le nom du fichier à afficher</param>
    private void affichageFactureDevis(string inNomFacture)
    {
        // The clone is parented to contentAfficheurFacture, so it appears in that container
        // alongside the other rows.
        GameObject instanceAfficheur = Instantiate(afficheurFacture, contentAfficheurFacture.transform);
        instanceAfficheur.SetActive(true);
        listAfficheurFactureDevis.Add(instanceAfficheur.GetComponent<AG_AfficheurFacture>());
        // The component just added is the last element. It receives the shared dialog and this
        // script, so it can later call mettreAjourDevisRenouvellement.
        listAfficheurFactureDevis[listAfficheurFactureDevis.Count -1].init(inNomFacture, dialog,this);

    }

    /// <summary>
    /// Ouvre la gallerie 
    /// </summary>
    public void clicAjouterNouvelleFacture()
    {

        // Either branch ends by writing the chosen path to nouveauCheminPdf. A cancelled desktop
        // selection only logs, so nothing is uploaded.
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
        // Reads the path the gallery plugin holds for the picked file. Update picks up the change
        // on the next frame.
        string path = LukeWaffel.AndroidGallery.Singleton<LukeWaffel.AndroidGallery.AndroidGallery>.Instance.GetPath();
        nouveauCheminPdf = path;
    }



    #region CLIC

    IEnumerator chargementPdfModifEtablissement()
    {
        // The one-frame yields let the loading popup be drawn before the upload work begins.
        popupChargement.Open();
        yield return 0;

        // Each upload adds a new UploadFileToServer component to this object.
        uploadFileToServer = gameObject.AddComponent<UploadFileToServer>();
        yield return 0;
        // The upload runs to completion before its reply is read. With ID 42, the target folder is
        // "FactureDevis/etab42/".
        yield return StartCoroutine(uploadFileToServer.UploadFileToServerFromLocal("", nouveauCheminPdf, repertoireFactureDevis + InfoOM.etablissementEnModeration.ID.ToString() + "/", true, ""));

        // Success is recognised only by the text "Stored in:" in the server reply. Any other reply
        // counts as a failure.
        if (uploadFileToServer.retourServeur.Contains("Stored in:")){

            //affiche le nom de la facture
            string fileNameServer = uploadFileToServer.obtenirNomFichierServeur();
            // The name is added only to the in-memory list; the dialog reminds the user that the
            // changes still have to be saved.
            InfoOM.etablissementEnModeration.listFactureDevis.Add(fileNameServer);
            affichageFactureDevis(fileNameServer);

            dialog.Open("Fichier enregistré avec le nom " + fileNameServer + " (n'oubliez pas d'enregistrer les modifications)", () => { });

        }
        else
        {
            dialog.Open("Problème avec le chargement du fichier...", () => { });
        }

        // Resetting both paths to the same value keeps Update idle. It also lets the same file be
        // chosen again, since its path will then differ from "".
        nouveauCheminPdf = "";
        ancienCheminPdf = "";
        popupChargement.ClosePanel();
    }


    #endregion

    /// <summary>
    /// Static, so rows can open a document without a reference to this script. With ID 7 and
    /// "devis.pdf" it opens adresseServer + "FactureDevis/etab7/devis.pdf" through
    /// Application.OpenURL.
    /// </summary>
    public static void afficherDevisFactureEtablissement(int inIdEtablissement, string inNomPDF)
    {
        Application.OpenURL(InfoGeneral.adresseServer + repertoireFactureDevis + inIdEtablissement.ToString() + "/" + inNomPDF);
    }
    #endregion
}
