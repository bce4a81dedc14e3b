/*
 * Image field of an editor form: it works out where an image comes from, loads it into
 * imageSelectionnee and keeps the path and library ID that the form reads back. The public
 * initialisation overloads funnel into the private initialisation(string): a library ID is looked
 * up in the preload cache or the database and turned into a server URL, an existing local file is
 * used as is, and anything else is treated as a server folder plus file name. Changing the image
 * opens the VisualisationImage panel with this component and the last downloaded size.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RechercherImagePC : MonoBehaviour
{

    ChargementImage scriptChargementImage;
    /// <summary>
    /// Byte size of the last download, passed to the VisualisationImage panel by clicChangerImage.
    /// </summary>
    int tailleImage = 0;

    public string cheminImage = "";
    public int idDonneeImage = -1;


    public Image imageSelectionnee;
    public Sprite pictoImage;
    public Text affichageImageChoisi;
    public VisualisationImage visuImage;
    DonneeImage localDonneeImage;

    // Use this for initialization
    public void Awake()
    {
        scriptChargementImage = this.gameObject.AddComponent<ChargementImage>();
        // With no placeholder assigned, the sprite shown at startup becomes the placeholder; the
        // panel is found by the object name VisualisationImage when not assigned.
        if (pictoImage == null) pictoImage = imageSelectionnee.sprite;
        if (visuImage == null) visuImage = GameObject.Find("VisualisationImage").GetComponent<VisualisationImage>();
    }

    public void Start()
    {

    }

    // Update is called once per frame
    public void Update()
    {

    }

    public void initialisation(DataBlock inDataBlock)
    {
        // DataBlock images without a library ID are looked up in the question image folder on the
        // server.
        initialisation(inDataBlock.idDonneeImage, inDataBlock.cheminImage, "upload/Image/Question/");
    }

    public void initialisation(int inIdDonneeImage, string inCheminImage, string inRepertoireImage)
    {
        localDonneeImage=null;
        idDonneeImage = inIdDonneeImage;
        // A library ID takes precedence over the path.
        if (inIdDonneeImage != -1)
        {
            StartCoroutine(affichageImageBiblioteque(inIdDonneeImage));
        }
        else
        {
            if (System.IO.File.Exists(inCheminImage))//On recherche soit un chemin local (editeur question) soit un chemin uri (video de fond)
            {
                initialisation(inCheminImage);
            }
            else
            {
                initialisation(inRepertoireImage, inCheminImage);//Annciens images chargée en repertoire et nom
            }
        }

    }

    public IEnumerator affichageImageBiblioteque(int inIdDonneImage)
    {
        idDonneeImage = inIdDonneImage;
        localDonneeImage = DonneeImage.recupDonneeImagePrecharge(inIdDonneImage);
        if (localDonneeImage == null)
        {
            LectureListBDD lectureDonneImage = this.gameObject.AddComponent<LectureListBDD>();
            // On a cache miss the record is read from the bibliotheque_image table; if parsing the
            // first JSON row fails, the record stays null and nothing is shown.
            yield return StartCoroutine(lectureDonneImage.lancerLecture("bibliotheque_image", inIdDonneImage.ToString(), false));
            try
            {
                localDonneeImage = JsonUtility.FromJson<DonneeImage>(lectureDonneImage.recupTableauJson()[0]);
                FonctionDebug.Log("Chargement image ok : " + localDonneeImage.legende);
                // Adding to the preload list lets later lookups of the same ID skip the database.
                DonneeImage.listPreCharge.Add(localDonneeImage);
            }
            catch (System.Exception)
            {
                localDonneeImage = null;
            }
        }
        if (localDonneeImage != null)
        {
            if (affichageImageChoisi != null)
            {
                affichageImageChoisi.text = localDonneeImage.legende;
            }
            initialisation(InfoGeneral.adresseServer + "upload/Image/BibliothequeImage/" + localDonneeImage.nomServeur);
        }

    }

    /// <summary>
    /// Example: folder "upload/Image/Question/" and name "a.png" that is not a local file give
    /// InfoGeneral.adresseServer followed by "upload/Image/Question/a.png"; an empty name shows the
    /// placeholder.
    /// </summary>
    public void initialisation(string inRepertoireImage, string inNomImage)
    {
        if (inNomImage != "")
        {
            if (System.IO.File.Exists(inNomImage))
            {
                initialisation(inNomImage);
            }
                
            else
                initialisation(InfoGeneral.adresseServer + inRepertoireImage + inNomImage);
        }
        else
        {
            initialisation("");
        }

    }

    void initialisation(string inUrlImage)
    {
        cheminImage = inUrlImage;

        if (cheminImage != "")
        {
            StartCoroutine(LoadImage(cheminImage));
        }

        else
        {
            imageSelectionnee.sprite = pictoImage;
         }

        // The caption is refreshed after every path change from the cached record of
        // idDonneeImage.
        updateImageBibliothequeChoisi();
    }

    /// <summary>
    /// A local file returns its full path; anything else returns the part after the last '/', so
    /// "upload/Image/Question/a.png" gives "a.png".
    /// </summary>
    public string obtenirUrlImage()
    {
        if (System.IO.File.Exists(cheminImage))
        {
            return cheminImage;
        }
       
            string[] nomSansRepertoire = System.Text.RegularExpressions.Regex.Split(cheminImage, "/");
            return nomSansRepertoire[nomSansRepertoire.Length - 1];

    }

    public void clicChangerImage()
    {
        if (PlateformeUtilise.isWebGL() == true)
        {
            visuImage.dialog.Open("Vous ne pouvez pas ajouter des images et des sons dans la version Web de Pelradex.",()=>{ },"OK");
            return;
        }
       
        visuImage.init(this, tailleImage);
    }

    public void clicRetirerImage()
    {
        cheminImage = "";
        imageSelectionnee.sprite = pictoImage;
        idDonneeImage = -1;
        if (affichageImageChoisi != null)
        {
            affichageImageChoisi.text = "";
        }
    }

    IEnumerator LoadImage(string url)
    {
        FonctionDebug.Log("Chargement de l'image : "+url);
        yield return StartCoroutine(scriptChargementImage.chargementImageFlexibleUrl(url, imageSelectionnee));
        // Stores the downloaded size so clicChangerImage can pass it on.
        tailleImage = scriptChargementImage.tailleTelecharge;
       


    }

    /// <summary>
    /// An empty path shows the placeholder tinted with the panel's couleurPasSelectionne; a
    /// non-empty one shows the given sprite.
    /// </summary>
    public void changementLienImage(string inChemin, Sprite inImage)
    {
        cheminImage = inChemin;
        if (inChemin == "")
        {
            imageSelectionnee.sprite = pictoImage;
            imageSelectionnee.color = visuImage.couleurPasSelectionne;
        }
        else
        {
            imageSelectionnee.sprite = inImage;
        }

        updateImageBibliothequeChoisi();
    }

    void updateImageBibliothequeChoisi()
    {
        // Only a cached record is used here; with a caption text and a record, the caption shows
        // its legend and the library image is loaded from the server.
        if (idDonneeImage != -1)
        {
            localDonneeImage = DonneeImage.recupDonneeImagePrecharge(idDonneeImage);
        }
        else
        {
            localDonneeImage = null;
        }

        if (affichageImageChoisi != null)
        {
            if (localDonneeImage != null)
            {
                affichageImageChoisi.text = localDonneeImage.legende;
                StartCoroutine(LoadImage(InfoGeneral.adresseServer + "upload/Image/BibliothequeImage/" + localDonneeImage.nomServeur));
            }
            else
            {
                affichageImageChoisi.text = "";
            }
        }
    }

}
