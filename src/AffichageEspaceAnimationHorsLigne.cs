/*
 * When the static flag EspaceAnimationHorsLigne.afficherAnimationDejaTelechargee is set at Start,
 * this switches the theme search to no-search mode and starts one coroutine. The coroutine reads
 * the downloaded animations from the device, and also the general resources in an offline session,
 * then clones the hidden template tile once per animation. After sizing the grid cells for one row
 * of four, it loads each tile's image in turn and only then sets scriptCatalogue.affichageTermine.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;


public class AffichageEspaceAnimationHorsLigne : MonoBehaviour
{

    public GameObject afficheurAnimation;
    public GameObject supportAnimations;

    List<Ca_AfficheurJeu> listAfficheurJeu = new List<Ca_AfficheurJeu>();
    public Ca_RechercheAnimationParTheme scriptRechercheAnimationParTheme;
    public RectTransform rectTransformScrollCatalogue;
    public GridLayoutGroup gridLayoutGroupCatalogue;
    public ChargementEspaceHorsLigne chargementEspaceHorsLigne;
    public Ca_Catalogue scriptCatalogue;

    void Awake()
    {
        // The template stays hidden so only its clones, activated in affichageAnimation, show in
        // the grid.
        afficheurAnimation.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {

        if (EspaceAnimationHorsLigne.afficherAnimationDejaTelechargee)
        {
            scriptRechercheAnimationParTheme.modeSansRecherche();
            StartCoroutine(chargementEtAffichageEspaceHorsLigne());
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    private IEnumerator chargementEtAffichageEspaceHorsLigne()
    {
        // This is waited on before the loop below reads listAnimationDejaTelechargee.
        yield return StartCoroutine(chargementEspaceHorsLigne.recuperationDesAnimationsHorsLigneSurDevice());

		// session HL, il faut recuperer les ressources associées
		if (InfoMC.sessionHorsLigne) {
			yield return StartCoroutine (chargementEspaceHorsLigne.recuperationPartieGeneralSurDevice());
		}

        // Trie par ordre decroissant | pour les derniere mise a jour ou telechargé par l'utilisateur
        for (int i = EspaceAnimationHorsLigne.listAnimationDejaTelechargee.Count - 1; i >= 0; i--)
        {

            affichageAnimation(EspaceAnimationHorsLigne.listAnimationDejaTelechargee[i]);
        }

        gridLayoutGroupCatalogue.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbLigneEtNbColonne(rectTransformScrollCatalogue, gridLayoutGroupCatalogue, 1, 4, true);

        yield return null;

        // Images are read one after another, each coroutine finishing before the next tile starts.
        for (int i = 0; i < listAfficheurJeu.Count; i++)
        {
            yield return StartCoroutine(listAfficheurJeu[i].litEtAfficheImageAnim());
        }
        scriptCatalogue.affichageTermine = true;
    }

    private void affichageAnimation(AnimationAutomate inAnimation)
    {
        GameObject objectTemp = Instantiate(afficheurAnimation, supportAnimations.transform);
        objectTemp.SetActive(true);
        listAfficheurJeu.Add(objectTemp.GetComponent<Ca_AfficheurJeu>());
        // Count - 1 is the component just added, so each clone gets its own animation.
        listAfficheurJeu[listAfficheurJeu.Count - 1].initAnimationTexte(inAnimation);
    }

}
