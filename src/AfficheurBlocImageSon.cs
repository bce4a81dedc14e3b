using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Affiche un DataBlock dans les scenes de jeu : le texte (avec ou sans image), l'image et le picto
/// du son. Le texte s'affiche tout de suite (afficherTexte), l'image et le son se chargent ensuite
/// (chargeBlocCoroutine). Tous les afficheurs d'une scene sont dans listToutAfficheurBlocImageSon,
/// dans l'ordre ou ils ont ete affiches : 0 pour la question, puis les reponses, ce qui est aussi
/// l'ordre des mises en page de l'extension graphique.
/// </summary>
public class AfficheurBlocImageSon : MonoBehaviour
{
    public Image image;
    public Text textSansImage;
    public Text textAvecImage;

    // picto du son : disponible (cliquable) et selectionne (son en cours dans le diffuseur)
    public GameObject sonDisponible;
    public GameObject sonSelectionne;

    public GA_AffichageImageAvecBoutArrondi affichageImageBoutArrondi;
    public AffichagePleinEcran affichagePleinEcran;

    // supports de l'extension graphique (fond du bloc et masque de l'image)
    public GameObject supportFondBlocEG;
    public SousDispacheurVersionGraphique couleurFondBlocEG;
    public GameObject supportMaskImageEG;

    // l'image est recadree sur la taille du bloc plutot que le masque mis a la taille de l'image
    public bool cropImageSurFond = false;

    public static List<AfficheurBlocImageSon> listToutAfficheurBlocImageSon = new List<AfficheurBlocImageSon>();

    private DataBlock localDataBlock = null;
    private DiffuseurSonAppli localDiffuseurSon = null;
    private bool chargerSonDansDiffuseur = false;
    private bool avecChoixSon = false;
    private float secondeDebutSon = 0f;
    private float secondeFinSon = 0f;
    private DispacheurVersionGraphique localDispacheurVersionGraphique = null;
    private string imageChargee = "";

    void Awake()
    {
        if (sonSelectionne != null)
        {
            sonSelectionne.SetActive(false);
        }
        if (sonDisponible != null)
        {
            sonDisponible.SetActive(false);
        }
    }

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// Affiche le texte du bloc sans attendre les medias (les memes parametres que
    /// chargeBlocCoroutine). Le diffuseur, inChargerSon et les secondes de debut et de fin du son
    /// sont gardes pour les chargements suivants ; inAvecChoixSon montre le picto du son, qui permet
    /// de le choisir dans le diffuseur.
    /// </summary>
    public void afficherTexte(DataBlock inDataBlock, DiffuseurSonAppli inDiffuseurSon, bool inChargerSon, bool inLancerSonAuto, bool inAvecChoixSon,
        float inSecondeDebutSon = 0f, float inSecondeFinSon = 0f, DispacheurVersionGraphique dispositionVersionGraphique = null, bool lancerChargementURLsystematiquement = false)
    {
        if (!listToutAfficheurBlocImageSon.Contains(this))
        {
            listToutAfficheurBlocImageSon.Add(this);
        }

        // Une autre donnee efface l'image du bloc precedent.
        if (localDataBlock != inDataBlock)
        {
            imageChargee = "";
            image.sprite = null;
        }

        localDataBlock = inDataBlock;
        localDiffuseurSon = inDiffuseurSon;
        chargerSonDansDiffuseur = inChargerSon;
        avecChoixSon = inAvecChoixSon;
        secondeDebutSon = inSecondeDebutSon;
        secondeFinSon = inSecondeFinSon;
        if (dispositionVersionGraphique != null)
        {
            localDispacheurVersionGraphique = dispositionVersionGraphique;
        }

        string texte = "";
        if (inDataBlock != null && inDataBlock.texte != null)
        {
            texte = FonctionTexte.recupTexteAvecEspaceInsecable(inDataBlock.texte);
        }
        textAvecImage.text = texte;
        textSansImage.text = texte;

        bool avecImage = imageOuVideoDispo(inDataBlock);
        textAvecImage.gameObject.SetActive(avecImage);
        textSansImage.gameObject.SetActive(!avecImage);
        if (affichageImageBoutArrondi != null)
        {
            affichageImageBoutArrondi.gameObject.SetActive(avecImage);
        }
        else
        {
            image.gameObject.SetActive(avecImage);
        }

        if (sonDisponible != null)
        {
            sonDisponible.SetActive(inAvecChoixSon && inDataBlock != null && inDataBlock.sonDispo());
        }
        if (sonSelectionne != null)
        {
            sonSelectionne.SetActive(false);
        }

        appliquerExtensionGraphique();
    }

    /// <summary>
    /// Affiche le texte puis charge l'image et, si on le demande, le son dans le diffuseur (joue
    /// tout de suite ou non).
    /// </summary>
    public IEnumerator chargeBlocCoroutine(DataBlock inDataBlock, DiffuseurSonAppli inDiffuseurSon = null, bool inChargerSon = false, bool inLancerSonAuto = false, bool inAvecChoixSon = false,
        float inSecondeDebutSon = 0f, float inSecondeFinSon = 0f, DispacheurVersionGraphique dispositionVersionGraphique = null, bool lancerChargementURLsystematiquement = false)
    {
        afficherTexte(inDataBlock, inDiffuseurSon, inChargerSon, inLancerSonAuto, inAvecChoixSon, inSecondeDebutSon, inSecondeFinSon, dispositionVersionGraphique, lancerChargementURLsystematiquement);

        yield return StartCoroutine(chargementImage(lancerChargementURLsystematiquement));

        if (inChargerSon && inDataBlock != null && inDataBlock.sonDispo() && localDiffuseurSon != null)
        {
            selectionDuSon(inLancerSonAuto);
        }
    }

    /// <summary>
    /// Recharge le bloc avec les memes reglages, apres une modification de sa donnee ; le son est
    /// remis dans le diffuseur sans etre joue.
    /// </summary>
    public IEnumerator majAffichage()
    {
        yield return StartCoroutine(chargeBlocCoroutine(localDataBlock, localDiffuseurSon, chargerSonDansDiffuseur, false, avecChoixSon, secondeDebutSon, secondeFinSon, localDispacheurVersionGraphique, true));
    }

    private IEnumerator chargementImage(bool inChargerSystematiquement)
    {
        if (!imageOuVideoDispo(localDataBlock))
        {
            image.sprite = null;
            imageChargee = "";
            yield break;
        }

        // La meme image deja affichee n'est pas retelechargee, sauf si on le demande.
        string imageAcharger = localDataBlock.idDonneeImage.ToString() + "/" + localDataBlock.cheminImage + "/" + localDataBlock.idDonneeVideo.ToString();
        if (inChargerSystematiquement || image.sprite == null || imageChargee != imageAcharger)
        {
            image.sprite = null;
            ChargementImage scriptChargementImage = gameObject.AddComponent<ChargementImage>();
            yield return StartCoroutine(scriptChargementImage.chargementImageQuestion(localDataBlock, image));
            Destroy(scriptChargementImage);
            imageChargee = imageAcharger;
        }

        if (image.sprite == null)
        {
            // Image introuvable : le texte reprend toute la place.
            textAvecImage.gameObject.SetActive(false);
            textSansImage.gameObject.SetActive(true);
            if (affichageImageBoutArrondi != null)
            {
                affichageImageBoutArrondi.gameObject.SetActive(false);
            }
        }
        else if (cropImageSurFond)
        {
            Rect tailleBloc = gameObject.GetComponent<RectTransform>().rect;
            FonctionGraphique.cropImageSurFond(new Vector2(tailleBloc.width, tailleBloc.height), image);
        }
        else if (affichageImageBoutArrondi != null)
        {
            affichageImageBoutArrondi.scaleMaskToSprite();
        }
    }

    // une video s'affiche par son image d'apercu
    private static bool imageOuVideoDispo(DataBlock inDataBlock)
    {
        return inDataBlock != null && (inDataBlock.imageDispo() || inDataBlock.idDonneeVideo != -1);
    }

    /// <summary>
    /// Met le son de ce bloc dans le diffuseur et le marque comme selectionne, seul de la scene.
    /// </summary>
    public void selectionDuSon(bool inLancerSon)
    {
        for (int i = 0; i < listToutAfficheurBlocImageSon.Count; i++)
        {
            if (listToutAfficheurBlocImageSon[i] != null && listToutAfficheurBlocImageSon[i].sonSelectionne != null)
            {
                listToutAfficheurBlocImageSon[i].sonSelectionne.SetActive(false);
            }
        }
        if (sonSelectionne != null && localDataBlock != null && localDataBlock.sonDispo())
        {
            sonSelectionne.SetActive(true);
        }

        lancerSon(inLancerSon);
    }

    public void lancerSon(bool inLancerSon)
    {
        if (localDiffuseurSon != null && localDataBlock != null && localDataBlock.sonDispo())
        {
            localDiffuseurSon.lancerSons(localDataBlock, inLancerSon, true, secondeDebutSon, secondeFinSon);
        }
    }

    // picto du son
    public void clicSurSon()
    {
        selectionDuSon(true);
    }

    /// <summary>
    /// Ouvre le bloc en plein ecran : son image, avec la legende de l'image de la bibliotheque s'il y
    /// en a une (vide sinon).
    /// </summary>
    public void clicImage()
    {
        if (affichagePleinEcran == null)
        {
            return;
        }
        ReponseDonnee.memoCliqueImage();

        string legende = "";
        if (localDataBlock != null && localDataBlock.idDonneeImage != -1)
        {
            DonneeImage donneeImage = DonneeImage.recupDonneeImagePrecharge(localDataBlock.idDonneeImage);
            if (donneeImage != null)
            {
                legende = donneeImage.legende;
            }
        }
        affichagePleinEcran.afficher(image.sprite, legende);
    }

    public DataBlock recupDataBloc()
    {
        return localDataBlock;
    }

    /// <summary>
    /// Reprend l'affichage d'un autre afficheur (texte, image, son) sans rien recharger.
    /// </summary>
    public void dupliquerAutreAfficheurBloc(AfficheurBlocImageSon inAutreAfficheur)
    {
        afficherTexte(inAutreAfficheur.localDataBlock, inAutreAfficheur.localDiffuseurSon, false, false, inAutreAfficheur.avecChoixSon,
            inAutreAfficheur.secondeDebutSon, inAutreAfficheur.secondeFinSon, inAutreAfficheur.localDispacheurVersionGraphique);

        image.sprite = inAutreAfficheur.image.sprite;
        imageChargee = inAutreAfficheur.imageChargee;
        textAvecImage.text = inAutreAfficheur.textAvecImage.text;
        textSansImage.text = inAutreAfficheur.textSansImage.text;
        textAvecImage.gameObject.SetActive(inAutreAfficheur.textAvecImage.gameObject.activeSelf);
        textSansImage.gameObject.SetActive(inAutreAfficheur.textSansImage.gameObject.activeSelf);
        textAvecImage.fontSize = inAutreAfficheur.textAvecImage.fontSize;
        textSansImage.fontSize = inAutreAfficheur.textSansImage.fontSize;
        if (affichageImageBoutArrondi != null)
        {
            affichageImageBoutArrondi.gameObject.SetActive(image.sprite != null);
            if (image.sprite != null)
            {
                affichageImageBoutArrondi.scaleMaskToSprite();
            }
        }
    }

    /// <summary>
    /// Donne a tous les textes affiches de la scene la taille du plus petit.
    /// </summary>
    public static void mettreToutLesTextesAlaMemeTaille()
    {
        List<Text> listTexteAffiche = new List<Text>();
        for (int i = 0; i < listToutAfficheurBlocImageSon.Count; i++)
        {
            AfficheurBlocImageSon afficheur = listToutAfficheurBlocImageSon[i];
            if (afficheur == null)
            {
                continue;
            }
            if (afficheur.textAvecImage.gameObject.activeSelf)
            {
                listTexteAffiche.Add(afficheur.textAvecImage);
            }
            else
            {
                listTexteAffiche.Add(afficheur.textSansImage);
            }
        }
        FonctionTexte.mettreListeTextAlaMemeTaille(listTexteAffiche, 0);
    }

    //***** EXTENSION GRAPHIQUE ***************

    /// <summary>
    /// Applique la mise en page enregistree pour ce bloc dans l'extension graphique affichee.
    /// </summary>
    private void appliquerExtensionGraphique()
    {
        if (localDispacheurVersionGraphique == null || ExtensionGraphiqueQuestion.extensionActuellementAffiche == null)
        {
            return;
        }
        int pointerBloc = listToutAfficheurBlocImageSon.IndexOf(this);
        List<ExtensionGraphiqueDataBlock> listExtension = ExtensionGraphiqueQuestion.extensionActuellementAffiche.listExtensionGraphiqueDataBlock;
        if (pointerBloc < 0 || pointerBloc >= listExtension.Count || listExtension[pointerBloc] == null)
        {
            return;
        }
        ExtensionGraphiqueDataBlock extension = listExtension[pointerBloc];

        affichageFondBlocEG(extension.pointerFondBlocEntier);
        if (extension.pointerCouleurFondBlocEntier != -1)
        {
            changerCouleurFondBloEG(extension.pointerCouleurFondBlocEntier);
        }
        affichageMaskSurImageEG(extension.pointerMaskSurImage);
        affichagePictosSonEG(extension.pointerPictosSon);

        if (extension.tailleTexteMAX > 0)
        {
            textAvecImage.resizeTextMaxSize = extension.tailleTexteMAX;
            textSansImage.resizeTextMaxSize = extension.tailleTexteMAX;
        }
        Text[] textes = new Text[] { textAvecImage, textSansImage };
        for (int i = 0; i < textes.Length; i++)
        {
            SousDispacheurVersionGraphique sousDispacheur = textes[i].GetComponent<SousDispacheurVersionGraphique>();
            if (sousDispacheur != null)
            {
                if (extension.pointerTypo != -1)
                {
                    sousDispacheur.clicChangerTypo(extension.pointerTypo);
                }
                if (extension.pointerCouleurTexte != -1)
                {
                    sousDispacheur.clicChangerCouleur(extension.pointerCouleurTexte);
                }
            }
        }
    }

    /// <summary>
    /// Affiche le fond de bloc numero inPointer de la version graphique ; null quand il n'existe pas
    /// (ou qu'un pointeur negatif retire le fond).
    /// </summary>
    public GameObject affichageFondBlocEG(int inPointer)
    {
        if (localDispacheurVersionGraphique == null || supportFondBlocEG == null)
        {
            return null;
        }
        return localDispacheurVersionGraphique.affichageObjetSurSupportAvecSuppressionAncienObjet("FondBloc", inPointer, supportFondBlocEG.transform);
    }

    /// <summary>
    /// Vrai quand le pointeur est dans la palette de la version graphique et que la couleur est mise.
    /// </summary>
    public bool changerCouleurFondBloEG(int inPointer)
    {
        if (couleurFondBlocEG == null || inPointer < 0)
        {
            return false;
        }
        return couleurFondBlocEG.clicChangerCouleur(inPointer);
    }

    public GameObject affichageMaskSurImageEG(int inPointer)
    {
        if (localDispacheurVersionGraphique == null || supportMaskImageEG == null)
        {
            return null;
        }
        return localDispacheurVersionGraphique.affichageObjetSurSupportAvecSuppressionAncienObjet("MaskImage", inPointer, supportMaskImageEG.transform);
    }

    public GameObject affichagePictosSonEG(int inPointer)
    {
        if (localDispacheurVersionGraphique == null || sonDisponible == null)
        {
            return null;
        }
        return localDispacheurVersionGraphique.affichageObjetSurSupportAvecSuppressionAncienObjet("PictoSon", inPointer, sonDisponible.transform);
    }
}
