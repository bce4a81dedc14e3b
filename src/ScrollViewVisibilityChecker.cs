using UnityEngine;

/// <summary>
/// Dit si un element d'une ScrollView est, meme en partie, dans sa zone visible ; sert a ne charger
/// les images que des elements vus.
/// </summary>
public class ScrollViewVisibilityChecker : MonoBehaviour
{
    // zone visible de la ScrollView ; cet objet quand rien n'est donne
    public RectTransform viewport;

    void Start()
    {
    }

    void Update()
    {
    }

    public bool IsElementVisibleOnScreen(GameObject inElement)
    {
        if (inElement == null || !inElement.activeInHierarchy)
        {
            return false;
        }
        RectTransform zoneVisible = viewport;
        if (zoneVisible == null)
        {
            zoneVisible = GetComponent<RectTransform>();
        }
        RectTransform rectElement = inElement.GetComponent<RectTransform>();
        if (zoneVisible == null || rectElement == null)
        {
            return true;
        }

        Vector3 basGaucheZone, hautDroitZone, basGaucheElement, hautDroitElement;
        coinsMonde(zoneVisible, out basGaucheZone, out hautDroitZone);
        coinsMonde(rectElement, out basGaucheElement, out hautDroitElement);

        // Les deux rectangles se chevauchent sur les deux axes.
        return basGaucheElement.x <= hautDroitZone.x && hautDroitElement.x >= basGaucheZone.x
            && basGaucheElement.y <= hautDroitZone.y && hautDroitElement.y >= basGaucheZone.y;
    }

    private static void coinsMonde(RectTransform inRect, out Vector3 outBasGauche, out Vector3 outHautDroit)
    {
        Rect rect = inRect.rect;
        Vector3 coin1 = inRect.TransformPoint(new Vector3(rect.x, rect.y, 0f));
        Vector3 coin2 = inRect.TransformPoint(new Vector3(rect.x + rect.width, rect.y + rect.height, 0f));
        outBasGauche = new Vector3(System.Math.Min(coin1.x, coin2.x), System.Math.Min(coin1.y, coin2.y), 0f);
        outHautDroit = new Vector3(System.Math.Max(coin1.x, coin2.x), System.Math.Max(coin1.y, coin2.y), 0f);
    }
}
