using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Image aux bouts arrondis : le masque arrondi (cet objet) prend les proportions du sprite affiche,
/// le plus grand possible dans son cadre, pour que les coins arrondis tombent sur ceux de l'image.
/// </summary>
public class GA_AffichageImageAvecBoutArrondi : MonoBehaviour
{
    public Image image;
    // zone dans laquelle le masque doit tenir ; le parent quand rien n'est donne
    public RectTransform cadre;

    void Start()
    {
    }

    void Update()
    {
    }

    public void scaleMaskToSprite()
    {
        if (image == null || image.sprite == null)
        {
            return;
        }
        RectTransform localCadre = cadre;
        if (localCadre == null && transform.parent != null)
        {
            localCadre = transform.parent.GetComponent<RectTransform>();
        }
        if (localCadre == null)
        {
            return;
        }

        Rect zone = localCadre.rect;
        Rect tailleSprite = image.sprite.rect;
        if (tailleSprite.width <= 0 || tailleSprite.height <= 0)
        {
            return;
        }

        // On prend toute la largeur, et si l'image depasse en hauteur, toute la hauteur.
        // Ex. cadre 200x100, sprite 400x400 : 100x100.
        float ratioSprite = tailleSprite.width / tailleSprite.height;
        float largeur = zone.width;
        float hauteur = largeur / ratioSprite;
        if (hauteur > zone.height)
        {
            hauteur = zone.height;
            largeur = hauteur * ratioSprite;
        }
        GetComponent<RectTransform>().sizeDelta = new Vector2(largeur, hauteur);
    }
}
