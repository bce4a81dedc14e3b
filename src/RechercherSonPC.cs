/*
 * Sound button of an editor form: it holds the sound path, library sound ID and extract pointer of
 * one data block, shows whether a sound is chosen and captions the chosen library extract.
 * initialisation copies those values from a DataBlock; a path that is not a local file is
 * downloaded into the launcher's sonModeration folder while enCoursDeChargement is true. Choosing
 * another sound opens the VisualisationSon panel with this button.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class RechercherSonPC : MonoBehaviour {
    string cheminSon = "";
    public int idDonneeSon = -1;
    int numDataBlocSurTotal = -1;
    public Image imageSurBouton;

    public Sprite pictoSonNonSelectionne;
    public Sprite pictoSonSelectionne;
    public Text affichageExtraitChoisi;
    /// <summary>
    /// True while the moderation download runs; set back to false once the file is written or the
    /// name is refused.
    /// </summary>
    public bool enCoursDeChargement = false;
    VisualisationSon visuSon;

    public int pointeurExtraitSon;
    DonneeSon localDonneeSon;

    // Use this for initialization
    public void Awake()
    {
        if (affichageExtraitChoisi != null)
        {
            affichageExtraitChoisi.text = "";
        }
        // The panel is found by the object name VisualisationSon; if no such object exists,
        // visuSon stays null.
        GameObject goVisuSon = GameObject.Find("VisualisationSon");
        if (goVisuSon != null)
        {
            visuSon = goVisuSon.GetComponent<VisualisationSon>();
        }
    }

    public void Start()
    {
	
	}
	
	// Update is called once per frame
	public void Update () {
		
	}

    public void initialisation(DataBlock inDataBlock,int inNumDataBlocSurTotal)
    {
        cheminSon = inDataBlock.cheminSon;
        idDonneeSon = inDataBlock.idDonneeSon;
        pointeurExtraitSon = inDataBlock.pointeurExtraitSon;
        numDataBlocSurTotal = inNumDataBlocSurTotal;
        if (cheminSon != "")
        {
            imageSurBouton.sprite = pictoSonSelectionne;
            // A path that exists locally needs no download.
            if (System.IO.File.Exists(cheminSon)== false)
            {
                enCoursDeChargement = true;
                StartCoroutine(telechargementSonModeration("upload/Sons/Question/", cheminSon));
            }
            else
            {
                enCoursDeChargement = false;
            }
        }
        else
        {
            imageSurBouton.sprite = pictoSonNonSelectionne;
        }

        updateSonBibliothequeChoisi();

    }

    void updateSonBibliothequeChoisi()
    {
        if (idDonneeSon != -1)
        {
            localDonneeSon = DonneeSon.recupDonneeSonPrecharge(idDonneeSon);
        }
        else
        {
            localDonneeSon = null;
        }

        if (affichageExtraitChoisi != null)
        {
            affichageExtraitChoisi.gameObject.SetActive(true);
            // The caption needs a cached record and a pointer inside its extract list, so pointer
            // 2 with two extracts gives an empty caption; a valid one reads the sound name
            // followed by the extract name in brackets.
            if (localDonneeSon != null && pointeurExtraitSon < localDonneeSon.listExtraitSon.Count)
            {
                affichageExtraitChoisi.text = localDonneeSon.nom + " (" + localDonneeSon.listExtraitSon[pointeurExtraitSon].nom + ")";
                imageSurBouton.sprite = pictoSonSelectionne;
            }
            else
            {
                affichageExtraitChoisi.text = "";
            }
        }
    }

    public string obtenirUrlSon()
    {
        return cheminSon;
    }
    
    public void clicChangerSon()
    {
        // Platform code 5 gets a message instead of the panel.
        if (PlateformeUtilise.actuelle == 5)
        {
            visuSon.Dialog.Open("Vous ne pouvez pas ajouter des images et des sons dans la version Web de Pelradex.",()=>{ },"OK");
            return;
        }

        // The block index is written to the static BibliothequeSon field before the panel opens.
        BibliothequeSon.numDataBlocSurTotal = numDataBlocSurTotal;
        StartCoroutine(visuSon.init(this));
    }
    
    public void changementLienSon(string inChemin)
    {
       
        cheminSon = inChemin;
        if (inChemin != "")
        {
            imageSurBouton.sprite = pictoSonSelectionne;
        }
        else
        {
            imageSurBouton.sprite = pictoSonNonSelectionne;
        }
        updateSonBibliothequeChoisi();
    }

    public IEnumerator telechargementSonModeration(string inRepertoireServeur, string inFileName)
    {
        if (inFileName.Length > 0)
        {
            // The file name is resolved under the sonModeration folder and refused when its full
            // path leaves that folder, as "../x.mp3" would; the flag is cleared in that case too.
            string repertoireSonModeration = System.IO.Path.GetFullPath(InfoGeneral.repertoireLauncher + "/sonModeration/");
            string cheminLocalSon = System.IO.Path.GetFullPath(repertoireSonModeration + inFileName);
            if (!cheminLocalSon.StartsWith(repertoireSonModeration, System.StringComparison.Ordinal))
            {
                enCoursDeChargement = false;
                yield break;
            }
            // After the download the bytes are written, the flag is cleared, one frame passes, and
            // only then is the request disposed.
            WWW w = new WWW(InfoGeneral.adresseServer + inRepertoireServeur + inFileName);
            yield return w;
            System.IO.File.WriteAllBytes(cheminLocalSon, w.bytes);
            enCoursDeChargement = false;
            yield return 0;
            w.Dispose();
            w = null;
        }
        else
        {
            yield break;
        }

    }

}
