/*
 * Builds the search suggestions for the jukebox catalogue and turns a chosen suggestion back into
 * something to play or add. init walks the public playlists, the titles' themes, fixed decades,
 * the titles and their years, and pushes each label with a bracketed type suffix into
 * rechercheAutocompletion. It keeps parallel name lists so a label can later be mapped back by
 * index. The selection callback and the plus-click handler both go through recupObjetAvecTag,
 * which strips the suffix and returns a playlist, a title or a theme. init must run first, since
 * these lookups read the catalogue and lists it stores.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;//Button

public class JB_RechercheAutoCompletion : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	public RechercheAutocompletion rechercheAutocompletion;
	/// <summary>
	/// Set by init; every lookup and launch reads playlists and titles from it, so it stays null
	/// until init has run.
	/// </summary>
	private JB_NewCatalogue scriptCatalogue;
	public JB_AjouterTitreDansPlaylist scriptAjouterTitre;

	public void clicQuitterRecherche()
	{
		rechercheAutocompletion.resetRecherche();
	}

	/// <summary>
	/// Each suffix marks a suggestion's kind; recupObjetAvecTag tests them in a fixed order and
	/// strips the first one found to recover the name.
	/// </summary>
	public const string flagPlaylist = " (Playlist)";
	public const string flagChronique = " (Chronique)";
	public const string flagTitre = " (Titre)";
	public const string flagTheme = " (Thème)";
	public const string flagThemeAnnee = " (Année)";
	public const string flagThemeDecennie = " (Décennie)";
	/// <summary>
	/// Prefix of the decade labels, removed again before parsing the year, e.g. "Les années 1960"
	/// gives 1960.
	/// </summary>
	private const string flagLesAnnees = "Les années ";

	/// <summary>
	/// listThemeUtilisable and listThemeTexte grow together, so the same index in both points to
	/// one theme; recupObjetAvecTag depends on that pairing.
	/// </summary>
	private List<ThemeEnLigne> listThemeUtilisable = new List<ThemeEnLigne>();
	/// <summary>
	/// Filled in the same order as listPlaylistPublic, so a playlist name's IndexOf here is its
	/// index in the catalogue; with duplicate names the first one wins.
	/// </summary>
	private List<string> listAnimationTexte = new List<string>();
	private List<string> listTitreTexte = new List<string>();
	private List<string> listThemeTexte = new List<string>();
	/// <summary>
	/// Distinct question IDs from the first sequence of every chronique, read by
	/// contenuEstDansChroniqueSonore.
	/// </summary>
	private List<int> listIdContenusChronique = new List<int>();

	private const string auteurVoixDor = "Voix d'Or";


	/// <summary>
	/// Coroutine that yields between phases, so the suggestion list is built over several frames
	/// and the callbacks are registered only at the very end.
	/// </summary>
	public IEnumerator init(JB_NewCatalogue inScriptCatalogue)
	{
		scriptCatalogue = inScriptCatalogue;
		listIdContenusChronique.Clear();
		// Empties the suggestion pool and the items already in use before refilling them.
		rechercheAutocompletion.listItemUtilisable.Clear();
		rechercheAutocompletion.listItemUtilises.Clear();

		for (int indexListAnim = 0; indexListAnim < inScriptCatalogue.listPlaylistPublic.Count; indexListAnim++)
		{
			AnimationAutomate unePlaylist = inScriptCatalogue.listPlaylistPublic[indexListAnim];
			listAnimationTexte.Add(unePlaylist.nom);
			if (unePlaylist.type == 3)//C'est une chronique
			{
				// Chroniques go into the pool under their own suffix; only their first sequence's
				// question IDs are kept, with duplicates skipped.
				rechercheAutocompletion.listItemUtilisable.Add(listAnimationTexte[indexListAnim] + flagChronique);

				//On ajoute les contenus sonores de la chronique au cas où mais ils ne sont pas proposé dans la recherche auto completion
				if (unePlaylist != null &&
					unePlaylist.listSequences != null &&
					unePlaylist.listSequences.Count > 0 &&
					unePlaylist.listSequences[0] != null &&
					unePlaylist.listSequences[0].listQuestions != null &&
					unePlaylist.listSequences[0].listQuestions.Count > 0)
				{
					for (int indexIDQuestion = 0; indexIDQuestion < unePlaylist.listSequences[0].listQuestions.Count; indexIDQuestion++)
					{
						if (!listIdContenusChronique.Contains(unePlaylist.listSequences[0].listQuestions[indexIDQuestion]))
						{
							listIdContenusChronique.Add(unePlaylist.listSequences[0].listQuestions[indexIDQuestion]);
						}
					}
				}
			}
			else//C'est une playlist
			{
				rechercheAutocompletion.listItemUtilisable.Add(listAnimationTexte[indexListAnim] + flagPlaylist);
			}
		}


		// Lets a frame pass before scanning every title's themes.
		yield return null;

		//Recupération de toutes les themes utilisé dans les titres
		List<int> listIDThemeTmp = new List<int>();
		// Collects each theme ID once across all titles, in first-seen order.
		for (int indexTitre = 0; indexTitre < inScriptCatalogue.listTitrePublic.Count; indexTitre++)
		{
			for (int indexTheme = 0; indexTheme < inScriptCatalogue.listTitrePublic[indexTitre].Themes.Count; indexTheme++)
			{
				if (!listIDThemeTmp.Contains(inScriptCatalogue.listTitrePublic[indexTitre].Themes[indexTheme]))
				{
					listIDThemeTmp.Add(inScriptCatalogue.listTitrePublic[indexTitre].Themes[indexTheme]);
				}
			}
		}

		for (int indexIDTheme = 0; indexIDTheme < listIDThemeTmp.Count; indexIDTheme++)
		{
			// IDs with no matching theme in FiltrerTheme.ListToutThemeBDD are skipped.
			ThemeEnLigne unTheme = ThemeEnLigne.recupThemeAvecId(listIDThemeTmp[indexIDTheme], FiltrerTheme.ListToutThemeBDD);
			if (unTheme != null)
			{
				if (!unTheme.nom.Contains("annees") && !unTheme.nom.Contains("chronique"))//En rajoutant les annees en autocompletion ca bloque l'application
				{
					listThemeUtilisable.Add(unTheme);
					listThemeTexte.Add(unTheme.recupNomTheme());
					// The label comes from the entry just added to listThemeTexte, so the pool
					// text and the lookup text stay identical.
					rechercheAutocompletion.listItemUtilisable.Add(listThemeTexte[listThemeTexte.Count - 1] + flagTheme);
				}
			}

		}
		yield return null;

		List<string> listeDecennieTheme = new List<string>();
		// Eleven fixed decades, 1900 to 2000 inclusive in steps of 10, offered whether or not the
		// catalogue has titles in them.
		for (int indexAnnee = 1900; indexAnnee <= 2000; indexAnnee += 10)
		{
			listeDecennieTheme.Add(flagLesAnnees + indexAnnee.ToString());
		}

		for (int indexTheme = 0; indexTheme < listeDecennieTheme.Count; indexTheme++)
		{
			rechercheAutocompletion.listItemUtilisable.Add(listeDecennieTheme[indexTheme] + flagThemeDecennie);
		}

		List<string> listeDateTitre = new List<string>();
		for (int indexTitre = 0; indexTitre < inScriptCatalogue.listTitrePublic.Count; indexTitre++)
		{
			// Titles by auteurVoixDor get neither a title suggestion nor a year; a title's text is
			// its first question's texte.
			if (inScriptCatalogue.listTitrePublic[indexTitre].recupArtisteTitre() != auteurVoixDor)
			{
				listTitreTexte.Add(inScriptCatalogue.listTitrePublic[indexTitre].question[0].texte);
				rechercheAutocompletion.listItemUtilisable.Add(inScriptCatalogue.listTitrePublic[indexTitre].question[0].texte + flagTitre);
				// Years are gathered once each, as strings, in first-seen order; titles whose year
				// is 9999 contribute none.
				if (inScriptCatalogue.listTitrePublic[indexTitre].date.annee != 9999 && !listeDateTitre.Contains(inScriptCatalogue.listTitrePublic[indexTitre].date.annee.ToString()) )
				{
					listeDateTitre.Add(inScriptCatalogue.listTitrePublic[indexTitre].date.annee.ToString());
				}
			}
		}

		for (int indexDate = 0; indexDate < listeDateTitre.Count; indexDate++)
		{
			rechercheAutocompletion.listItemUtilisable.Add(listeDateTitre[indexDate] + flagThemeAnnee);
		}

		FonctionDebug.Log("Nombre theme dans autocompletion" + rechercheAutocompletion.listItemUtilisable.Count.ToString());

		// Handing over the callbacks last means a selection can only arrive once all lists above
		// are complete.
		rechercheAutocompletion.initAvecAction(actionSurSelectionTheme, actionSurRetraitTheme);
	}

	/// <summary>
	/// Returns false for every ID until init has gathered the chroniques' contents.
	/// </summary>
	public bool contenuEstDansChroniqueSonore(int inID)
	{
		return listIdContenusChronique.Contains(inID);
	}

	/// <summary>
	/// Tests the outputs in the order playlist, title, theme; decade and year tags come back as
	/// built playlists, so they take the first branch. The second argument given to the player's
	/// init is true only for a single title.
	/// </summary>
	public void actionSurSelectionTheme(string inTheme)
	{
		FonctionDebug.Log("selection theme : " + inTheme);
		AnimationAutomate unePlaylistSelectionne = null;
		QuestionEnLigne uneQuestionEnLigneSelectionne = null;
		ThemeEnLigne unThemeSelectionne = null;
		recupObjetAvecTag(inTheme, out unePlaylistSelectionne, out uneQuestionEnLigneSelectionne, out unThemeSelectionne);
		if (unePlaylistSelectionne != null)
		{
			FonctionDebug.Log("Lancer playlist : " + unePlaylistSelectionne.nom);
			StartCoroutine(scriptCatalogue.scriptLecturePlaylistModePro.init(unePlaylistSelectionne, false));
		}
		else if (uneQuestionEnLigneSelectionne != null)
		{
			FonctionDebug.Log("Lancer titre : " + uneQuestionEnLigneSelectionne.question[0].texte);
			StartCoroutine(scriptCatalogue.scriptLecturePlaylistModePro.init(uneQuestionEnLigneSelectionne, true));
		}
		else if (unThemeSelectionne != null)
		{
			// A theme becomes a throwaway playlist with ID -1 whose single sequence lists, in
			// catalogue order, every title carrying the theme's ID.
			AnimationAutomate unePlaylist = new AnimationAutomate();
			unePlaylist.ID = -1;
			unePlaylist.description = "Cette playlist regroupe tous les titres sur la thématique \"" + unThemeSelectionne.recupNomTheme() + "\"";
			unePlaylist.nom = unThemeSelectionne.recupNomTheme();
			unePlaylist.listSequences.Add(new SequenceAutomate());
			unePlaylist.listSequences[0].listQuestions = new List<int>();
			for (int indexTitre = 0; indexTitre < scriptCatalogue.listTitrePublic.Count; indexTitre++)
			{
				if (scriptCatalogue.listTitrePublic[indexTitre].Themes.Contains(unThemeSelectionne.ID))
				{
					unePlaylist.listSequences[0].listQuestions.Add(scriptCatalogue.listTitrePublic[indexTitre].ID);
				}
			}
			StartCoroutine(scriptCatalogue.scriptLecturePlaylistModePro.init(unePlaylist, false));
		}
	}

	public void actionSurRetraitTheme()
	{
	}

	/// <summary>
	/// Only adds titles, and only while the player reports a private playlist in progress;
	/// playlist, chronique, theme, decade and year tags do nothing here.
	/// </summary>
	public void actionSurCliquePlus(string inTheme)
	{
		if (scriptCatalogue.scriptLecturePlaylistModePro.enCoursDeLecturePlaylistPrive())
		{
			AnimationAutomate unePlaylistSelectionne = null;
			QuestionEnLigne uneQuestionEnLigneSelectionne = null;
			ThemeEnLigne unThemeSelectionne = null;
			recupObjetAvecTag(inTheme, out unePlaylistSelectionne, out uneQuestionEnLigneSelectionne, out unThemeSelectionne);
			if (uneQuestionEnLigneSelectionne != null)
			{
				// The duplicate check reads the first sequence of the animation currently in use,
				// the same playlist the title would be added to.
				if (AnimationAutomate.animationActuellementUtilisee.listSequences[0].listQuestions.Contains(uneQuestionEnLigneSelectionne.ID))
				{
					scriptCatalogue.dialog.Open("Ce titre est déjà dans votre playlist.", () => { });
					return;
				}

				FonctionDebug.Log("Ajoute titre : " + uneQuestionEnLigneSelectionne.question[0].texte + " a la playlist " + AnimationAutomate.animationActuellementUtilisee.nom);

				StartCoroutine(scriptAjouterTitre.ajoutNouveauTitreDansPlaylistSelectionne(uneQuestionEnLigneSelectionne, AnimationAutomate.animationActuellementUtilisee, true));
			}
		}
	}

	/// <summary>
	/// Retourne le tag sans le flag
	/// </summary>
	/// <param name="inTagAvecFlag"></param>
	/// <returns></returns>
	public static string recupNomTagSansFlag(string inTagAvecFlag)
	{
		// Removes every occurrence of every suffix, not just a trailing one, e.g. "Les années 1950
		// (Décennie)" becomes "Les années 1950".
		return inTagAvecFlag.Replace(flagPlaylist, "").Replace(flagTheme, "").Replace(flagTitre, "").Replace(flagChronique, "").Replace(flagThemeAnnee, "").Replace(flagThemeDecennie, "");
	}

	/// <summary>
	/// Retourne l'element pour un tag (titre ou playlist ou theme)
	/// </summary>
	/// <param name="inTagAvecFlag"></param>
	/// <param name="outPlaylist"></param>
	/// <param name="outQuestionEnLigne"></param>
	/// <param name="outTheme"></param>
	public void recupObjetAvecTag(string inTagAvecFlag, out AnimationAutomate outPlaylist, out QuestionEnLigne outQuestionEnLigne, out ThemeEnLigne outTheme)
	{
		// All three outputs start null so callers can test which one was found; at most one is
		// set, by the first suffix the tag contains.
		outPlaylist = null;
		outQuestionEnLigne = null;
		outTheme = null;
		if (inTagAvecFlag.Contains(flagPlaylist))
		{
			// Playlists and chroniques resolve through listAnimationTexte, whose indexes match
			// listPlaylistPublic.
			outPlaylist = scriptCatalogue.listPlaylistPublic[listAnimationTexte.IndexOf(inTagAvecFlag.Replace(flagPlaylist, ""))];
		}
		else if (inTagAvecFlag.Contains(flagChronique))
		{
			outPlaylist = scriptCatalogue.listPlaylistPublic[listAnimationTexte.IndexOf(inTagAvecFlag.Replace(flagChronique, ""))];
		}
		else if (inTagAvecFlag.Contains(flagTitre))
		{
			string nomTitre = inTagAvecFlag.Replace(flagTitre, "");

			// Titles match by the exact text of their first question, scanning in catalogue order;
			// no match leaves outQuestionEnLigne null.
			for (int indexTitre = 0; indexTitre < scriptCatalogue.listTitrePublic.Count; indexTitre++)
			{
				if (nomTitre == scriptCatalogue.listTitrePublic[indexTitre].question[0].texte)
				{
					outQuestionEnLigne = scriptCatalogue.listTitrePublic[indexTitre];
					break;
				}
			}
		}
		else if (inTagAvecFlag.Contains(flagTheme))
		{
			outTheme = listThemeUtilisable[listThemeTexte.IndexOf(inTagAvecFlag.Replace(flagTheme, ""))];
		}
		else if (inTagAvecFlag.Contains(flagThemeDecennie))
		{
			// Decade and year tags build a new unsaved playlist from the catalogue; if the number
			// cannot be parsed it is returned empty with no description.
			outPlaylist = new AnimationAutomate();
			outPlaylist.nom = inTagAvecFlag.Replace(flagThemeDecennie, "");
			outPlaylist.listSequences.Add(new SequenceAutomate());
			outPlaylist.listSequences[0].listQuestions = new List<int>();
			int anneeSelectionne = 0;
			if (int.TryParse(outPlaylist.nom.Replace(flagLesAnnees, ""), out anneeSelectionne))
			{
				outPlaylist.description = "Cette playlist regroupe tous les titres de la décennie \"" + anneeSelectionne.ToString() + "\"";
				// Integer division groups a decade: for 1970, dizaine is 197, and a title from
				// 1975 also gives 197. The 2000 entry also takes every year above 2000.
				int dizaine = anneeSelectionne / 10;
				for (int indexTitre = 0; indexTitre < scriptCatalogue.listTitrePublic.Count; indexTitre++)
				{
					if (scriptCatalogue.listTitrePublic[indexTitre].date.annee / 10 == dizaine ||
						(anneeSelectionne == 2000 && scriptCatalogue.listTitrePublic[indexTitre].date.annee > 2000))
					{
						outPlaylist.listSequences[0].listQuestions.Add(scriptCatalogue.listTitrePublic[indexTitre].ID);
					}
				}
			}
		}
		else if (inTagAvecFlag.Contains(flagThemeAnnee))
		{
			outPlaylist = new AnimationAutomate();
			outPlaylist.nom = inTagAvecFlag.Replace(flagThemeAnnee, "");
			outPlaylist.listSequences.Add(new SequenceAutomate());
			outPlaylist.listSequences[0].listQuestions = new List<int>();
			int anneeSelectionne = 0;
			// The year label is the bare number, so it parses directly; only titles whose year
			// equals it exactly are added.
			if (int.TryParse(outPlaylist.nom, out anneeSelectionne))
			{
				outPlaylist.description = "Cette playlist regroupe tous les titres de l'année \"" + outPlaylist.nom + "\"";
				FonctionDebug.Log("Selection année specifique : " + anneeSelectionne.ToString());
				for (int indexTitre = 0; indexTitre < scriptCatalogue.listTitrePublic.Count; indexTitre++)
				{
					if (scriptCatalogue.listTitrePublic[indexTitre].date.annee == anneeSelectionne)
					{
						outPlaylist.listSequences[0].listQuestions.Add(scriptCatalogue.listTitrePublic[indexTitre].ID);
					}
				}
			}
		}

	}
}
