using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Displays one article of a page: title, text and image slots. Text limits and line-break weight
/// switch between the with-image and without-image sets.
/// </summary>
public class EGE_AfficheurArticle : MonoBehaviour
{
    // liste des afficheurs d'article actuellement chargés
    public static List<EGE_AfficheurArticle> listeAfficheursArticleActuelle = new List<EGE_AfficheurArticle>();
    private List<string> listNomImage = new List<string>();

    // affichage
    public GameObject ensembleVisible;
    public EGE_AfficheurTitreArticle afficheurTitre;
    public InputField afficheurTexte; // texte de l'article
    public List<EGE_AfficheurImageArticle> listAfficheurImage;

    // article personnalisable
    public ArticleGE article;
    public EGE_PersonnalisationArticle personnalisationArticle;

    // afficheur nb char
    public AfficheurNbChar afficheurNbCharTexte;

    // limites de texte de l'article
    public int[] limitTexte; // contient les limites par rapport aux nb de char par rapport aux images : 0 -> WarningLow / 1 -> WarningHigh / 2 -> Error
    /// <summary>
    /// The colour tiers and checks read indices 0 to 2, so each set needs at least three values in
    /// ascending order.
    /// </summary>
    public int[] limitTexteSansImage; // contient les limites par rapport aux nb de char par rapport aux images : 0 -> WarningLow / 1 -> WarningHigh / 2 -> Error
    public int[] limitTexteAvecImage; // contient les limites par rapport aux nb de char par rapport aux images : 0 -> WarningLow / 1 -> WarningHigh / 2 -> Error

    // à modifier en fonction de la taille de police si il y a des image sur la page
    public int nbCharParSautDeLigneAvecImage; // utilisé uniquement dans le cas avec image
    public int nbCharParSautDeLigneSansImage;

    public int limitImage;

    // popup
    public PopupChargement popupChargement;

    // dialog
    public DialogueModaleLauncher dialog;

    private void Awake()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    // chargement d'un article de la page sur cet afficheur
    public void init(ArticleGE inArticle)
    {
        this.ensembleVisible.SetActive(true);
        // Limits are chosen from the incoming article's image count before anything reads
        // limitTexte.
        this.majLimitTexte(inArticle.listImages.Count == 0);

        this.article = inArticle; // stockage de l'article pour savoir quel article le joueur a édité
        // Added on every init. Nothing in this class ever removes it.
        listeAfficheursArticleActuelle.Add(this);

        // réinitialisation des choix en cours et du visuel
        this.resetChoix();

        // initialisation des images
        StartCoroutine(this.afficherImageArticle(inArticle.listImages));
    }

    private void majLimitTexte(bool inPasDimage)
    {
        if(inPasDimage)
        {
            // limitTexte now refers to the same array as the chosen set. It is not a copy.
            limitTexte = limitTexteSansImage;
            afficheurNbCharTexte.nbCharParSautDeLigne = this.nbCharParSautDeLigneSansImage;
        }
        else
        {
            limitTexte = limitTexteAvecImage;
            afficheurNbCharTexte.nbCharParSautDeLigne = this.nbCharParSautDeLigneAvecImage;
        }
    }

    private IEnumerator afficherImageArticle(List<string> listImageArticle)
    {
        // retire le nb de char sur les autres article de la page
        AfficheurNbChar.retirerToutAfficheurChar();

        // popup chargement
        this.popupChargement.Open("Chargement des images...");

        // pour afficher le popup avant le chargement des images
        yield return null;

        // mise à jour de la liste des nom d'images d'un article
        this.listNomImage.Clear();

        // on affiche toutes les images, si on en a pas on affiche un texte notifiant qu'il faut appuyer dessus
        for (int i = 0; i < this.listAfficheurImage.Count; i++)
        {
            // Each slot's coroutine is awaited in turn, so the popup closes only after every slot
            // is done. Slots beyond the article's images get an empty name.
            if (i < listImageArticle.Count)
            {
                yield return StartCoroutine(this.listAfficheurImage[i].afficherImage(listImageArticle[i], this));
                // listNomImage gets only real names, in slot order.
                this.listNomImage.Add(listImageArticle[i]);
            }
            else
            {
                yield return StartCoroutine(this.listAfficheurImage[i].afficherImage("", this));
            }
        }

        this.popupChargement.ClosePanel();
    }

    public bool tropDeTexteRisqueEtrePetit()
    {
        bool tropDeTexte = false;

        int nbChar = FonctionTexte.calculNbCharAvecSautLigne(this.afficheurTexte.text, this.afficheurNbCharTexte.nbCharParSautDeLigne);
        
        // on affiche seulement si il y a un risque que l'article est trop grand
        if (nbChar >= this.limitTexte[1])
        {
            tropDeTexte = true;
        }

        return tropDeTexte;
    }

    // réinitialisation des choix en cours et du visuel
    public void resetChoix()
    {
        this.afficheurTitre.init(this.article.titre, -1);
        this.afficheurTexte.text = this.article.texte;
    }

    // est ce que il y a trop de texte
    public bool tropDeTexte()
    {
        bool tropDeTexte = false;

        // Strictly above limitTexte[2], the same test that turns the counter red.
        if (FonctionTexte.calculNbCharAvecSautLigne(this.afficheurTexte.text , this.afficheurNbCharTexte.nbCharParSautDeLigne) > this.limitTexte[2])
        {
            tropDeTexte = true;
        }

        return tropDeTexte;
    }

    public ArticleGE recupArticle()
    {
        ArticleGE articleFinal = new ArticleGE();
        articleFinal.titre = this.afficheurTitre.affichageTitre.text; // récupération titre
        articleFinal.texte = this.afficheurTexte.text; // récupération texte
        articleFinal.listImages.Clear(); 

        // récupération des images
        for (int i = 0; i < listAfficheurImage.Count; i++)
        {
            // An empty name marks an empty slot and is left out, so the saved list has no gaps.
            if(listAfficheurImage[i].recupNomImage() != "")
            {
                articleFinal.listImages.Add(listAfficheurImage[i].recupNomImage());
            }
        }

        FonctionDebug.Log("Recup article : " + articleFinal.titre);

        return articleFinal;
    }

    public bool texteAssezPetitPourAjouterImage()
    {
        int nbChar = FonctionTexte.calculNbCharAvecSautLigne(this.afficheurTexte.text, this.nbCharParSautDeLigneAvecImage);

        return nbChar > this.limitTexte[this.limitTexte.Length - 1];
    }

    // mise à jour taille du texte en fonction du nombre d'image
    public void majTailleTextePossibleVsImage()
    {
        // A name in any slot selects the with-image limits. Only when every slot is empty does the
        // no-image set apply.
        bool imageIdentifie = false;
        for (int i = 0; i < this.listAfficheurImage.Count; ++i)
        {
            if (this.listAfficheurImage[i].recupNomImage() != "")
            {
                imageIdentifie = true;
                break;
            }
        }
        this.majLimitTexte(!imageIdentifie);
    }
}
