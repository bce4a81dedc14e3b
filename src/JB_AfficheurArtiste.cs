/*
 * Shows one artist theme in the artist picker, with its name, a title count and an icon loaded on
 * demand. init must run first, because the click and image methods use the theme, index and picker
 * it stores. A click moves the theme from ThemeManager.listThemeUtilisable into themesUtilises,
 * notifies the theme manager and closes the picker.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class JB_AfficheurArtiste : MonoBehaviour
{
	public Image imageArtiste;
	public Text nomArtiste;
	public Text nbrTitre;

	public ThemeManager themeManagerActuelle;

	ChargementImage dl;
	ThemeEnLigne localTheme;
	int pointerThemeUtilisable;
	JB_SelectionArtisteTitreAnnee selectionArtiste;

	// Start is called before the first frame update
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	public void init( ThemeEnLigne inTheme , int inPointerThemeUtilisable, JB_SelectionArtisteTitreAnnee inSelectionArtiste )
	{
		localTheme				=	inTheme;
		pointerThemeUtilisable	=	inPointerThemeUtilisable;
		selectionArtiste		=	inSelectionArtiste;
		
		// Uses the accented display name unless it is empty, in which case nom is used.
		if ( inTheme.nomAvecMajEtAccent != "" )
		{
			nomArtiste.text	=	inTheme.nomAvecMajEtAccent;
		}
		else
		{
			nomArtiste.text	=	inTheme.nom;
		}

		int questionTheme		=	FiltrerTheme.nbQuestionDansThemeVsThemeUtilise( inTheme );	

		// 1 gives "1 titre", 5 gives "5 titres", and 0 or a negative count gives "Pas de titre".
		if ( questionTheme == 1 )
		{	
			nbrTitre.text		=	"1 titre";
		}
		else if( questionTheme > 1 )
		{	
			nbrTitre.text		=	FiltrerTheme.nbQuestionDansThemeVsThemeUtilise( inTheme ).ToString() + " titres";
		}
		else
		{
			nbrTitre.text		=	"Pas de titre";
		}
		
	}


	public IEnumerator litEtAfficheImageAnim()
	{
		// Themes with no icon link keep their current sprite.
		if( localTheme.lienIcone != "" )
		{
			if( dl == null )
				dl = gameObject.AddComponent<ChargementImage>();
			yield return StartCoroutine( dl.chargementImageFlexibleUrl( InfoGeneral.adresseServer + "upload/Image/Theme/" + localTheme.lienIcone, imageArtiste, null ) );
			// dl is cleared after each load, so the next call adds a new ChargementImage
			// component.
			dl = null;
		}
	}

	public void destructionImageAffichee()
	{
		if( imageArtiste.sprite != null )
		{
			// Destroys the sprite, then has Unity unload unused assets and runs the garbage
			// collector to release its memory.
			DestroyImmediate( imageArtiste.sprite );
			imageArtiste.sprite	=	null;
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
		}
	}

	public void clicSurArtiste()
	{
		if( !ThemeManager.themesUtilises.Contains( ThemeManager.listThemeUtilisable[ pointerThemeUtilisable ] ) )
		{
			ThemeManager.themesUtilises.Add( ThemeManager.listThemeUtilisable[ pointerThemeUtilisable ] );
		}
		// Removes by index, so pointerThemeUtilisable must still match the theme's position; an
		// earlier removal from the list shifts the indices.
		ThemeManager.listThemeUtilisable.RemoveAt( pointerThemeUtilisable );
		themeManagerActuelle.nouveauThemeSelectionne();
		selectionArtiste.clicFermerselectionArtiste();
	}
}
