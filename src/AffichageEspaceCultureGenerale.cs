/*
 * When the static flag afficherAnimationCultureGenerale is true at Start, this switches the online
 * filter to no-search mode and reads the anim_automate table through a
 * LectureAnimationCatalogueBDD component added at runtime. The returned JSON becomes a list of
 * AnimationAutomate, and only entries whose recupEtat is 12 or 13 get a tile cloned from the
 * hidden template. The grid is then sized for one row of four and the support is moved to x = 10.
 * A second coroutine then fills in the tile images, reusing images already held by
 * PieceJointeLocal and reading the rest one at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;


public class AffichageEspaceCultureGenerale : MonoBehaviour
{

    public GameObject afficheurAnimation;
    public GameObject supportAnimations;
    RectTransform rectSupportAnimations;

    List<AnimationAutomate> listAnimationCultureGenerale = new List<AnimationAutomate>();
    List<Ca_AfficheurJeu> listAfficheurJeu = new List<Ca_AfficheurJeu>();

    public Ca_RechercheAnimationParTheme ensembleFiltreEnLigne;
    public RectTransform rectTransformScrollCatalogue;
    public GridLayoutGroup gridLayoutGroupCatalogue;
    public Ca_Catalogue scriptCatalogue;
    public static bool afficherAnimationCultureGenerale = false;
    LectureAnimationCatalogueBDD lectureAnimCatalogueBDD;

    void Awake()
    {
        rectSupportAnimations = supportAnimations.GetComponent<RectTransform>();

        afficheurAnimation.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {
        if (afficherAnimationCultureGenerale)
        {
           
            ensembleFiltreEnLigne.modeSansRecherche();
            StartCoroutine(chargementEtAffichageEspaceCultureGenerale());
        }
    }


    // Update is called once per frame
    void Update()
    {
    }

    private IEnumerator chargementEtAffichageEspaceCultureGenerale()
    {
		FonctionDebug.Log("Affichage animation de culture générale ("+AnimationAutomate.listPreCharge.Count+")");
        listAnimationCultureGenerale.Clear();

        // A fresh reader component is added to this GameObject each time this coroutine runs.
        lectureAnimCatalogueBDD = gameObject.AddComponent<LectureAnimationCatalogueBDD>();
        yield return StartCoroutine(lectureAnimCatalogueBDD.lancerLecture("anim_automate", false, true, true));
        // This replaces the list cleared above with the parsed rows; recupTableauJson is read only
        // after lancerLecture has completed.
        listAnimationCultureGenerale = FonctionGeneral.recupListObjetApartirJson<AnimationAutomate>(lectureAnimCatalogueBDD.recupTableauJson());

        for (int i = 0; i < listAnimationCultureGenerale.Count; i++)
        {
            if (listAnimationCultureGenerale[i].recupEtat() == 12 || listAnimationCultureGenerale[i].recupEtat() == 13)
            {
                affichageAnimation(listAnimationCultureGenerale[i]);
            }
        }

        gridLayoutGroupCatalogue.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbLigneEtNbColonne(rectTransformScrollCatalogue, gridLayoutGroupCatalogue, 1, 4, true);

        // Only x changes; the y and z of the local position are kept.
        Vector3 pos = rectSupportAnimations.localPosition;
        pos.x = 10;
        rectSupportAnimations.localPosition = pos;

		// This is not waited on, so this coroutine ends while images are still loading.
		StartCoroutine(afficheImageJeu());
    }



    private IEnumerator afficheImageJeu()
    {
		FonctionDebug.Log("debut affichage image culture G");

        for (int i = 0; i < listAfficheurJeu.Count; i++)
        {
            if (listAfficheurJeu[i].animationAutomate.lienIcone != "")
            {

                if (PieceJointeLocal.recupImageAvecNom(listAfficheurJeu[i].animationAutomate.lienIcone) != null)
                {
                    listAfficheurJeu[i].afficheImagePrecharge();
                }
                else
                {
                    yield return StartCoroutine(listAfficheurJeu[i].litEtAfficheImageAnim());
                }
                 
            }
            // This runs for every tile, even one with no icon, so 20 tiles take at least 20
            // frames.
            yield return null;
        }
		FonctionDebug.Log("fin affichage image culture G");
	}

    private void affichageAnimation(AnimationAutomate inAnimation)
    {
        GameObject objectTemp = Instantiate(afficheurAnimation, supportAnimations.transform);
        objectTemp.SetActive(true);
        listAfficheurJeu.Add(objectTemp.GetComponent<Ca_AfficheurJeu>());
        listAfficheurJeu[listAfficheurJeu.Count - 1].initAnimationTexte(inAnimation);
    }

}
