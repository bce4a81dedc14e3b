/*
 * Maps the horizontal scrollbar position to a window of at most 12 tiles in
 * catalogue.listAfficheurCatalogue and, after a 0.1 s wait, shows their images. Images already
 * held by PieceJointeLocal are reused and the others are read one at a time.
 * clicSlideScrollHorizontale returns at once while downloaded animations are shown.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class Ca_AffichageImageDynamique : MonoBehaviour
{
    public UnityEngine.UI.Scrollbar scrollBar;
    public Ca_Catalogue catalogue;

    // secondes avant changement de la coupe des 12 images à charger
    const float nbSecondeAvantChargementImage = 0.1f;

    // nb d'images chargé en meme temps
    const int nbImageChargeSimultane = 12;

	void Start()
	{

	}

	void Update()
	{
        
	}

    public void clicSlideScrollHorizontale()
    {
        // on affiche pas d'image en dynamique
        if (EspaceAnimationHorsLigne.afficherAnimationDejaTelechargee)
        {
            return;
        }
    }

    /// <summary>
    /// A value of 0 gives 0, and a value of 1 gives Count - 12, or 0 if that is not positive. In
    /// between, with 30 tiles and value 0.5: (30 - 6) * 0.5 = 12, which is below 30 - 12 = 18, so
    /// the result is 12. With 10 tiles the same value gives 2, which is capped to 10 - 12 = -2.
    /// </summary>
    private int recupPointerPremiereImageAaffiche()
    {
        int ret = 0;
        if (scrollBar.value == 0)
        {
            return 0;
        }
        if (scrollBar.value == 1)
        {
            if ((catalogue.listAfficheurCatalogue.Count - nbImageChargeSimultane) > 0)
            {
                return catalogue.listAfficheurCatalogue.Count - nbImageChargeSimultane;
            }
            return 0;
        }
        ret = (int)((catalogue.listAfficheurCatalogue.Count - 6) * scrollBar.value);
        if (ret < 0)
        {
            ret = 0;
        }
        else if (ret >= (catalogue.listAfficheurCatalogue.Count - nbImageChargeSimultane))
        {
            ret = catalogue.listAfficheurCatalogue.Count - nbImageChargeSimultane;
        }
        return ret;
    }

    private IEnumerator afficheImageJeu()
    {
        yield return new WaitForSeconds(nbSecondeAvantChargementImage);

        int start = recupPointerPremiereImageAaffiche();
        // end is computed from start before the clamp, so a start of -2 gives end 10 and covers
        // tiles 0 to 9.
        int end = start + nbImageChargeSimultane;
        if (start < 0)
        {
            start = 0;
        }

        for (int i = 0; i < catalogue.listAfficheurCatalogue.Count; i++)
        {
            if (catalogue.listAfficheurCatalogue[i].animationAutomate.lienIcone != "" && i >= start && i < end)
            {
                if (PieceJointeLocal.recupImageAvecNom(catalogue.listAfficheurCatalogue[i].animationAutomate.lienIcone) != null)
                {
                    catalogue.listAfficheurCatalogue[i].afficheImagePrecharge();
                }
                else
                {
                    yield return StartCoroutine(catalogue.listAfficheurCatalogue[i].litEtAfficheImageAnim());
                }
            }
            // This yields once per index across the whole list, even outside the window.
            yield return null;
        }
    }
}
