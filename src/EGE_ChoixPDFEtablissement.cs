/*
 * Lets the user attach a PDF to the page being edited, either by picking one the current
 * establishment already uses or by importing a new file from disk. clicRechercherPDFEtablissement
 * opens the panel, gathers the PDF names found on preloaded gazette pages and creates one viewer
 * per name; picking one calls back into the page editor. For an import, the file browser callback
 * only stores the path. Update notices the change and opens the naming panel, and validation
 * uploads the file under the chosen name before handing that name back to the page.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class EGE_ChoixPDFEtablissement : MonoBehaviour
{
    public GameObject ensembleVisible;

    public GameObject afficheurPDF;
    public GameObject supportAfficheurPDF;

    private List<GameObject> listObjetAffiche = new List<GameObject>(); //Pour les détruire quand on referme

    private EGE_PersonnalisationPage localPageEnCoursEdition;

    public GameObject ensembleChoixNomPDF;
    public InputField entreeChoixNomPDF;

    public DialogueModaleLauncher dialog;

    private UploadFileToServer scriptUploadFileToServer;

    void Awake()
    {
        ensembleVisible.SetActive(false);
        afficheurPDF.SetActive(false);
        ensembleChoixNomPDF.SetActive(false);
    }

    void Start()
    {
    }
    void Update()
    {
        // The two paths differ only after the file browser callback has stored a new selection, so
        // the naming panel opens once per chosen file, on the next Update after the callback.
        if (nouveauCheminPDF != actuelCheminPDF)
        {
            actuelCheminPDF = nouveauCheminPDF;
            choixDuNomDuPDF();
        }
    }
    /// <summary>
    /// Extension filter passed to the file browser, in both letter cases.
    /// </summary>
    string[] formatPDF = new string[] {
            "pdf","PDF"
    };
    string nouveauCheminPDF = "";
    string actuelCheminPDF = "";

    /// <summary>
    /// Names returned by recupListPDFEtablissement when the panel was opened, used to reject an
    /// import whose name is already taken.
    /// </summary>
    List<string> listNomPDFDejaUpload=new List<string>();
    public void clicRechercherPDFEtablissement(EGE_PersonnalisationPage inPageEnCoursEdition)
    {
        // Clearing both paths stops a selection from an earlier opening from showing the naming
        // panel again.
        nouveauCheminPDF = "";
        actuelCheminPDF = "";

        // Kept so that clicChoixPDF can pass the chosen name back; it must be set before a viewer
        // or the upload calls clicChoixPDF.
        localPageEnCoursEdition = inPageEnCoursEdition;
        ensembleVisible.SetActive(true);
        ensembleChoixNomPDF.SetActive(false);
        listNomPDFDejaUpload = recupListPDFEtablissement();
        StartCoroutine(affichageDesPDFEtablissement(listNomPDFDejaUpload));
    }

    /// <summary>
    /// Viewers are built one at a time: each init coroutine is awaited before the next viewer is
    /// instantiated, and each instance is tracked so the next opening can destroy it.
    /// </summary>
    IEnumerator affichageDesPDFEtablissement(List<string> inListNomPDF)
    {
        //Detruit les anciennes images affiché
        for(int i = 0; i < listObjetAffiche.Count; i++)
        {
            Destroy(listObjetAffiche[i]);
        }
        listObjetAffiche.Clear();

        //recree les nouvelles images afficher
        for (int i=0;i< inListNomPDF.Count; i++)
        {
            GameObject localAfficheur = Instantiate(afficheurPDF, supportAfficheurPDF.transform);
            localAfficheur.SetActive(true);
            listObjetAffiche.Add(localAfficheur);
            yield return StartCoroutine(localAfficheur.GetComponent<EGE_AfficheurPDFEtablissement>().init(inListNomPDF[i],this));
        }
    }

    /// <summary>
    /// Walks the preloaded gazettes and their pages from last to first, keeping only gazettes of
    /// the current establishment and non-empty PDF names not yet seen. For pages [a.pdf, "", b.pdf,
    /// a.pdf] the result is [a.pdf, b.pdf].
    /// </summary>
    public List<string> recupListPDFEtablissement()
    {
        List<string> localListNomPDF = new List<string>();
        for (int i = GazetteEtablissement.listPreCharge.Count - 1; i >= 0; i--)
        {
            if (GazetteEtablissement.listPreCharge[i] != null && GazetteEtablissement.listPreCharge[i].IDetablissement == Etablissement.etablissementActuel.ID)
            {
                for (int j = GazetteEtablissement.listPreCharge[i].listePages.Count - 1; j >= 0; j--)
                {
                    string localNomPDF = GazetteEtablissement.listPreCharge[i].listePages[j].pdfPersonalise;
                    if (localNomPDF != "" && !localListNomPDF.Contains(localNomPDF))
                    {
                        localListNomPDF.Add(localNomPDF);
                    }
                }
            }
        }
        return localListNomPDF;
    }

    public void clicChoixPDF(string inNomPDF)
    {
        localPageEnCoursEdition.majNomPDFpersonnalise(inNomPDF);
        ensembleVisible.SetActive(false);
        ensembleChoixNomPDF.SetActive(false);
    }
    public void clicRechercherPDFpersonalise()
    {
        dialog.Open("Veuillez importer un PDF d'une seule page dans le format A4 portrait.", delegate
        {
            recherchePDFPersonnalise();
        }, "OK");
    }

    void recherchePDFPersonnalise()
    {
        // On both VR platform types the import is refused with a message, and no file browser is
        // opened.
        if(PlateformeUtilise.actuelle == PlateformeUtilise.PlateformeType.OuestVR || PlateformeUtilise.actuelle == PlateformeUtilise.PlateformeType.AndroidVR)
        {
            dialog.Open("Cette fonctionnalité permet d'ajouter une image. Elle est disponible sur ordinateur uniquement.", delegate
            {
                return;
            }, "OK");
            return;
        }


        // The callback only records the chosen path; a cancel leaves nouveauCheminPDF unchanged,
        // so Update does nothing.
        FileBrowser.OpenFilePanel("Open file Title", System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop), formatPDF, null, (bool canceled, string filePath) =>
        {
            if (canceled)
            {
                FonctionDebug.Log("[Open File] Canceled");
                return;
            }

            nouveauCheminPDF = filePath;
            FonctionDebug.Log("[Open File] Selected file: " + filePath);
        });
    }

    void choixDuNomDuPDF()
    {
        ensembleChoixNomPDF.SetActive(true);
        // The file's name without folder or extension is proposed as the default, for example
        // Docs/Menu.pdf gives Menu.
        entreeChoixNomPDF.text= Path.GetFileNameWithoutExtension(nouveauCheminPDF);
    }

    public void clicValiderChoixNomPDF()
    {
        if (entreeChoixNomPDF.text == "")
        {
            dialog.Open("Vous devez donner un nom à votre PDF", delegate
            {
                return;
            }, "OK");
            return;
        }

        // The duplicate check runs on the filtered name with .pdf appended, so typing Menu is
        // compared against Menu.pdf, and two inputs that differ only in removed characters count
        // as the same name.
        string nomSansCarInterdit = FonctionServeur.filtreMauvaisCharNomFichierServeur(entreeChoixNomPDF.text);

        if (listNomPDFDejaUpload.Contains(nomSansCarInterdit + ".pdf"))
        {
            dialog.Open("Vous avez déjà importé un PDF avec ce nom. Veuillez changer le nom du PDF.", delegate
            {
                return;
            }, "OK");
            return;
        }

        StartCoroutine(uploadPDFdansPDFEtablissement(nomSansCarInterdit+".pdf", nouveauCheminPDF));
    }

    IEnumerator uploadPDFdansPDFEtablissement(string inNomPDF, string inCheminPDFlocal)
    {
        // The upload component is added to this object on first use and reused by later uploads.
        if (scriptUploadFileToServer == null)
        {
            scriptUploadFileToServer = gameObject.AddComponent<UploadFileToServer>();
        }

        yield return StartCoroutine(scriptUploadFileToServer.UploadFileToServerFromLocal(inNomPDF, inCheminPDFlocal, GazetteEtablissement.recupRepertoireEnregistrementPDFPersonnaliseEtablissement(),true,inNomPDF));

        // Runs once the upload coroutine has returned, giving the page the name the file was
        // uploaded under and closing both panels.
        clicChoixPDF(inNomPDF);

        yield break;
    }
}
