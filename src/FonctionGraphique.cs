using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Outils de mise en page : taille des cellules d'une grille dans une scroll view, cadre qui garde
/// les proportions d'une image, déplacement et redimensionnement d'éléments d'interface.
/// </summary>
public class FonctionGraphique : MonoBehaviour
{
    ///INFO: taille de cellule pour que inNbElement cellules tiennent dans la scroll view : on garde la
    /// répartition en lignes et colonnes qui donne les plus grandes cellules (cellules carrées si demandé)
    public static Vector2 recupRedimensionnementCelluleDansScrollViewVsNbElement(RectTransform inRectTransformScroll, GridLayoutGroup inGridLayoutGroup, int inNbElement, bool inCelluleCarree = false)
    {
        int nbElement = Math.Max(1, inNbElement);
        Vector2 meilleureTaille = new Vector2(0, 0);
        for (int nbColonne = 1; nbColonne <= nbElement; nbColonne++)
        {
            int nbLigne = (nbElement + nbColonne - 1) / nbColonne;
            Vector2 taille = recupRedimensionnementCelluleDansScrollViewVsNbLigneEtNbColonne(inRectTransformScroll, inGridLayoutGroup, nbLigne, nbColonne, inCelluleCarree);
            if (Math.Min(taille.x, taille.y) > Math.Min(meilleureTaille.x, meilleureTaille.y))
            {
                meilleureTaille = taille;
            }
        }
        return meilleureTaille;
    }

    ///INFO: taille de cellule pour afficher inNbLigne x inNbColonne cellules dans la scroll view, espacement compris
    public static Vector2 recupRedimensionnementCelluleDansScrollViewVsNbLigneEtNbColonne(RectTransform inRectTransformScroll, GridLayoutGroup inGridLayoutGroup, int inNbLigne, int inNbColonne, bool inCelluleCarree)
    {
        int nbLigne = Math.Max(1, inNbLigne);
        int nbColonne = Math.Max(1, inNbColonne);
        float largeur = (inRectTransformScroll.rect.width - inGridLayoutGroup.spacing.x * (nbColonne - 1)) / nbColonne;
        float hauteur = (inRectTransformScroll.rect.height - inGridLayoutGroup.spacing.y * (nbLigne - 1)) / nbLigne;
        largeur = Math.Max(0, largeur);
        hauteur = Math.Max(0, hauteur);
        if (inCelluleCarree)
        {
            largeur = Math.Min(largeur, hauteur);
            hauteur = largeur;
        }
        return new Vector2(largeur, hauteur);
    }

    ///INFO: plus grand cadre aux proportions de l'image qui tient dans inTailleCadre
    public static Vector2 resizeCadrePourPreserveAspectImage(Sprite inSprite, Vector2 inTailleCadre)
    {
        if (inSprite == null || inSprite.rect.width <= 0 || inSprite.rect.height <= 0)
        {
            return inTailleCadre;
        }
        float ratio = Math.Min(inTailleCadre.x / inSprite.rect.width, inTailleCadre.y / inSprite.rect.height);
        return new Vector2(inSprite.rect.width * ratio, inSprite.rect.height * ratio);
    }

    ///INFO: l'image couvre tout le fond en gardant ses proportions, le surplus est coupé par le masque du fond
    public static void cropImageSurFond(Vector2 inTailleFond, Image inImage)
    {
        if (inImage.sprite == null || inImage.sprite.rect.width <= 0 || inImage.sprite.rect.height <= 0)
        {
            return;
        }
        float ratio = Math.Max(inTailleFond.x / inImage.sprite.rect.width, inTailleFond.y / inImage.sprite.rect.height);
        inImage.rectTransform.sizeDelta = new Vector2(inImage.sprite.rect.width * ratio, inImage.sprite.rect.height * ratio);
    }

    ///INFO: marges d'un élément étiré dans son parent
    public static void SetLeftRightTopBottom(RectTransform inRectTransform, float inLeft, float inRight, float inTop, float inBottom)
    {
        RectTransformExtensions.SetLeft(inRectTransform, inLeft);
        RectTransformExtensions.SetRight(inRectTransform, inRight);
        RectTransformExtensions.SetTop(inRectTransform, inTop);
        RectTransformExtensions.SetBottom(inRectTransform, inBottom);
    }

    ///INFO: place l'objet sur l'emplacement inCible, à sa position et à sa taille
    public static void scaleObjetSurUnAutre(GameObject inObjet, RectTransform inCible)
    {
        RectTransform rectTransformObjet = inObjet.GetComponent<RectTransform>();
        rectTransformObjet.position = inCible.position;
        rectTransformObjet.sizeDelta = new Vector2(inCible.rect.width, inCible.rect.height);
    }

    ///INFO: remet l'objet à une position locale et une taille données (par exemple celles d'avant scaleObjetSurUnAutre)
    public static void scaleObjetAvecPositionLargeurHauteur(GameObject inObjet, Vector3 inPosition, float inLargeur, float inHauteur)
    {
        RectTransform rectTransformObjet = inObjet.GetComponent<RectTransform>();
        rectTransformObjet.localPosition = inPosition;
        rectTransformObjet.sizeDelta = new Vector2(inLargeur, inHauteur);
    }

    ///INFO: déplace l'élément verticalement de inDecalage (négatif vers le bas)
    public static void deplacementElementHautAuBas(GameObject inElement, float inDecalage)
    {
        RectTransform rectTransformElement = inElement.GetComponent<RectTransform>();
        rectTransformElement.anchoredPosition = new Vector2(rectTransformElement.anchoredPosition.x, rectTransformElement.anchoredPosition.y + inDecalage);
    }

    ///INFO: agrandit la hauteur de l'élément de inHauteur
    public static void agrandirElementHauteur(GameObject inElement, float inHauteur)
    {
        RectTransform rectTransformElement = inElement.GetComponent<RectTransform>();
        rectTransformElement.sizeDelta = new Vector2(rectTransformElement.sizeDelta.x, rectTransformElement.sizeDelta.y + inHauteur);
    }
}
