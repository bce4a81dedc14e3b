/*
 * Shows the details of the pending update held in InfoMC.miseAjourTelechargee and, on request,
 * installs it. On platform codes 0, 1 and 6 the install coroutine empties and recreates the update
 * folder next to the launcher directory, downloads an installer executable into it and starts it,
 * then ends the app's and Unity's processes and quits. While the download runs, Update reads the
 * downloader's progress each frame and maps it onto the loading bar, using the pourcentage base
 * and augmentationPct span that each coroutine step sets. Other platforms get a store page or an
 * informational dialog instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.IO;
using System.IO.Compression;
using System.Diagnostics;
using System.Threading;

public class MC_GestionMaj : MonoBehaviour
{

    public Text afficheurNom;
    public Text afficheurNom2;
    public Text afficheurDescription;
    public Text afficheurDescription2;
    public Image imageMAJ;

    public Text afficheurDate;
    public Text afficheurDate2;
    /// <summary>
    /// Image loader added in Awake; afficheMiseAjour uses it to put the update's picture into
    /// imageMAJ.
    /// </summary>
    ChargementImage dl;

    public GameObject ensembleChargement;
    public BarreDeChargement barreChargementPrincipal;
    /// <summary>
    /// Created only in telechargerSystemMaj and null until then, which is why Update checks it
    /// before reading progress.
    /// </summary>
    DownloadFileFromServer localDownloadFileFromServer;
    public DialogueModaleLauncher dialog;
    public GameObject popupBraroRel;

    /// <summary>
    /// Set when the installer download starts and never cleared here, so Update keeps refreshing
    /// the bar until the app quits.
    /// </summary>
    bool telechargementEnCours;
    float pourcentage;
    /// <summary>
    /// Number of bar points the current step may add on top of pourcentage as downloadProgress goes
    /// from 0 to 1; zero for steps without a download.
    /// </summary>
    float augmentationPct;


    private void Awake()
    {
        ensembleChargement.SetActive(false);

        dl = gameObject.AddComponent<ChargementImage>();


        // The popup shows only for this one group id, and only when the platform code is not 6.
        if (Etablissement.etablissementActuel.idGroupementJuridique == 12345 && PlateformeUtilise.actuelle != 6)
        {
            popupBraroRel.SetActive(true);
        }
        else
        {
            popupBraroRel.SetActive(false);
        }

    }

    // Start is called before the first frame update
    void Start()
    {

        afficheMiseAjour();
    }

    // Update is called once per frame
    void Update()
    {
        if (telechargementEnCours)
        {
            Thread.Sleep(10);
            if (localDownloadFileFromServer != null && localDownloadFileFromServer.www != null)
            {
                // Example: during the download pourcentage is 4 and augmentationPct is 90, so a
                // downloadProgress of 0.5 puts the bar at 4 + 45 = 49.
                barreChargementPrincipal.adapterPourcentage(pourcentage + (augmentationPct * localDownloadFileFromServer.www.downloadProgress));
            }

        }
    }

    public void afficheMiseAjour()
    {
        afficheurNom.text = InfoMC.miseAjourTelechargee.nom;
        afficheurNom2.text = InfoMC.miseAjourTelechargee.nom;

        afficheurDescription.text = InfoMC.miseAjourTelechargee.description;
        afficheurDescription2.text = InfoMC.miseAjourTelechargee.description;

        // An empty lienImage means the update has no picture, so no request is made; otherwise the
        // file name is appended to the server's version-image folder.
        if (InfoMC.miseAjourTelechargee.lienImage != "")
        {
            StartCoroutine(loadAndDisplayImage(InfoGeneral.adresseServer + "upload/Image/VersionLogiciel/" + InfoMC.miseAjourTelechargee.lienImage));
        }

        afficheurDate.text = InfoMC.miseAjourTelechargee.date;
        afficheurDate2.text = InfoMC.miseAjourTelechargee.date;
    }

    private IEnumerator loadAndDisplayImage(string url)
    {
        yield return StartCoroutine(dl.chargementImageFlexibleUrl(url, imageMAJ, null));
    }

    public void clicAnnuler()
    {
        SceneControllerLauncher.loadPrevScene();
    }

    public void clicInstallerMAJ()
    {

        // Only codes 1, 0 and 6 download and run the installer; every other platform is just
        // pointed elsewhere.
        if (PlateformeUtilise.actuelle == 1 || PlateformeUtilise.actuelle == 0 || PlateformeUtilise.actuelle == 6)
        {
            ensembleChargement.SetActive(true);
            barreChargementPrincipal.initPositionBarre(0, "Initialisation de la mise à jour...");
            StartCoroutine(telechargerLancerMAJ());
        }
        else
        {
            if (PlateformeUtilise.actuelle == 3)
            {
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.pelradex.wivylauncher");
            }
            else if (PlateformeUtilise.actuelle == 2)
            {
                dialog.Open("La mise à jour n'est pas disponible sur Mac pour le moment.\nVous pouvez réinstaller Pelradex à partir du site www.launcher.example.", () => { });
            }
            else if (PlateformeUtilise.actuelle == 4)
            {
                dialog.Open("La mise à jour n'est pas disponible sur IOS pour le moment.\nVous pouvez mettre à jour Pelradex à partir de l'apple store.", () => { });
            }
            else if (PlateformeUtilise.isWebGL())
            {
                dialog.Open("La mise à jour se fera automatiquement.\nVous pouvez actualiser votre navigateur dans 30 minutes.", () => { });
            }

        }
    }

    /// <summary>
    /// Parent folder of the launcher directory. InfoMC.nomRepertoireMAJ is appended to it with no
    /// separator added in between.
    /// </summary>
    string repertoireAppli = "";
    IEnumerator telechargerLancerMAJ()
    {
        FonctionDebug.Log("Clic installer MAJ");

        repertoireAppli = Directory.GetParent(InfoGeneral.repertoireLauncher).FullName;

        pourcentage = 2;
        barreChargementPrincipal.adapterPourcentageAvecCommentaire(pourcentage, "Suppression de l'ancien système de MAJ...");
        augmentationPct = 0;


        if (PlateformeUtilise.actuelle == 6 || PlateformeUtilise.actuelle == 1 || PlateformeUtilise.actuelle == 0)
        {
            // Deleting and then recreating the folder leaves the installer an empty folder, with
            // no file left from an earlier run.
            if (Directory.Exists(repertoireAppli + InfoMC.nomRepertoireMAJ))
            {
                //On supprime le dossier
                saveOnDisk.supprimerDossier(repertoireAppli + InfoMC.nomRepertoireMAJ);
            }
            //on recrée le dossier qu'on vient de supprimer
            Directory.CreateDirectory(repertoireAppli + InfoMC.nomRepertoireMAJ);


            // If the download reports a problem, a dialog opens, but this coroutine still goes on
            // to end the processes and quit.
            yield return StartCoroutine(telechargerSystemMaj());

            pourcentage = 99;
            barreChargementPrincipal.adapterPourcentageAvecCommentaire(pourcentage, "Lancement de la mise à jour...");
            augmentationPct = 0;
        }

        // Ends every process with the app's process name and then every process named Unity,
        // before Application.Quit closes this instance.
        Process[] allProcess = Process.GetProcessesByName("Pelradex");
        foreach (var proc in allProcess)
        {
            proc.Kill();
            UnityEngine.Debug.LogError("process kill pelradex");
        }

        Process[] allProcess2 = Process.GetProcessesByName("Unity");
        foreach (var proc in allProcess2)
        {
            proc.Kill();
            UnityEngine.Debug.LogError("process kill unity");
        }

        Application.Quit();
    }

    IEnumerator telechargerSystemMaj()
    {
        localDownloadFileFromServer = gameObject.AddComponent<DownloadFileFromServer>();
        // Waits one frame so the new component's Start can run before the download begins.
        yield return null;
        pourcentage = 4;
        barreChargementPrincipal.adapterPourcentageAvecCommentaire(pourcentage, "Téléchargement du système de mise à jour...");
        // Gives the download the band from 4 to 94 on the bar; telechargementEnCours turns on the
        // refresh in Update.
        augmentationPct = 90;
        telechargementEnCours = true;
        yield return StartCoroutine(localDownloadFileFromServer.fileFromServerToDevice("", repertoireAppli + InfoMC.nomRepertoireMAJ, "installeurPelradex_BornePELRADEX.exe"));
        // A non-empty problemeDetecte marks a failed download. Its text is shown as-is and the
        // installer is not started.
        if (localDownloadFileFromServer.problemeDetecte != "")
        {
            dialog.Open(localDownloadFileFromServer.problemeDetecte, () => { });

        }
        else
        {
            pourcentage = 95;
            barreChargementPrincipal.adapterPourcentageAvecCommentaire(pourcentage, "Lancement de la mise à jour...");
            augmentationPct = 0;


            string lienFich = repertoireAppli + InfoMC.nomRepertoireMAJ + "/installeurPelradex_BornePELRADEX.exe";

            FonctionDebug.Log("Lien maj: " + lienFich);

            // The installer runs with the update folder as its working directory, the folder it
            // was downloaded to.
            ProcessStartInfo info = new ProcessStartInfo(lienFich)
            {

                WorkingDirectory = Path.GetDirectoryName(lienFich)
            };

            Process.Start(info);


        }

    }




}
