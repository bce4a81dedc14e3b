/*
 * Describes one kind of question use. This covers its ID and name, the scene to launch, the rule
 * name, four BlocUsage constraint blocks, the allowed theme count range and difficulties, and
 * flags for date, audience, scoring and timing. The integer constants are the IDs that
 * QuestionEnLigne compares against the first entry of its listTypeUsage. A static preloaded list
 * and a current selection are shared across the process. recupTypeUsageAvecId finds a type in a
 * given list by its ID.
 */
using System.Collections.Generic;

[System.Serializable]
public class TypeUsage
{
	/// <summary>
	/// These are shared static fields. The lookup below does not read listPrecharge by itself, so
	/// callers pass it in explicitly.
	/// </summary>
	public static List<TypeUsage> listPrecharge				 = new List<TypeUsage>();
	public static TypeUsage typeUsageActuel					 = null;
	public List<int> ordreApparitionDansCreation	= new List<int>();

	public const int ID_FAUX_TYPE_USAGE_DLP = 0;
	public const int ID_TYPE_USAGE_JUKEBOX = 19;
	public const int ID_TYPE_USAGE_AVANT_APRES = 16;
	public const int ID_TYPE_USAGE_DIAPO_CONFERENCE = 11;
	public const int ID_TYPE_USAGE_INTRUS = 23;
	public const int ID_TYPE_USAGE_INDICE = 20;
	public const int ID_TYPE_USAGE_QCM = 1;
	public const int ID_TYPE_USAGE_QCM_HORS_CULTURE_G = 52;
	public const int ID_TYPE_USAGE_VRAI_FAUX = 2;
	public const int ID_TYPE_USAGE_VRAI_FAUX_HORS_CULTURE_G = 53;
	public const int ID_TYPE_USAGE_BOITE_A_MUSIQUE = 9;
	public const int ID_TYPE_USAGE_BOITE_A_MUSIQUE_HORS_CULTURE_G = 55;
	public const int ID_TYPE_USAGE_MOTS_CROISES = 4;
	public const int ID_TYPE_USAGE_OUVERTE = 3;
	public const int ID_TYPE_WIMAP_FRANCE = 6;
	public const int ID_TYPE_WIMAP_EUROPE = 7;
	public const int ID_TYPE_WIMAP_MONDE = 13;
	public const int ID_TYPE_ROULETTRE = 31;
	public const int ID_TYPE_MELO_MOTS = 8;
	public const int ID_TYPE_USAGE_ACTU_QCM = 39;
	public const int ID_TYPE_USAGE_ACTU_OUVERTE = 40;

	public int ID;
	public string nom;
	public string sceneAppliALancer = "";
	public string nomRegleJeu = "";
	public BlocUsage blocQuestion;
	public BlocUsage blocAstuce;
	public BlocUsage blocReponse;
	public BlocUsage blocIndice;

	public int nbMinTheme;
	public int nbMaxTheme;

	public List<int> difficultePossible;
	public List<int> lienQuestion;
	public List<string> listAssetBundleComplementaire = new List<string>();
	public bool publicObligatoire;
	public bool publicPossible;
	public bool dateObligatoire;
	public bool datePossible;
	public bool actif;
	public bool isPublic;
	public bool avecScore		   = true;
	public int version;
	public int niveauUtilisateur;
	public int niveauExperience;
	public int temps;
	public bool tempsEditable;

	/// <summary>
	/// The defaults set up the blocks as follows. The question block allows 220 characters and the
	/// anecdote block 320, both with line breaks. The answer block allows 25 characters and 2 to 4
	/// items, with exactly one selection since the minimum and possible counts are both 1. The hint
	/// block allows 35 characters and 0 to 3 items. Themes are limited to 1 to 20, difficulties to
	/// 1, 2 and 3, and the time to 10 seconds, which is not editable.
	/// </summary>
	public TypeUsage()
	{
		this.ID = -1;
		this.nom = "";
		this.sceneAppliALancer = "";
		this.nomRegleJeu = "";
		listAssetBundleComplementaire = new List<string>();
		this.blocQuestion = new BlocUsage("Question", 220, 1, 1, true, true, 0, 0, true);
		this.blocAstuce = new BlocUsage("Anecdote", 320, 1, 1, true, true, 0, 0, true);
		this.blocReponse = new BlocUsage("Reponse", 25, 2, 4, true, true, 1, 1, false);
		this.blocIndice = new BlocUsage("Indice", 35, 0, 3, true, true, 0, 0, false);
		this.nbMinTheme = 1;
		this.nbMaxTheme = 20;
		this.difficultePossible = new  List<int>() { 1,2,3};
		this.publicObligatoire = false;
		this.publicPossible = true;
		this.dateObligatoire = false;
		this.datePossible = true;
		this.actif = true;
		this.isPublic = true;
		this.avecScore = true;
		this.version = 0;
		this.niveauUtilisateur = 0;
		this.niveauExperience = 0;
		this.temps = 10;
		this.tempsEditable = false;
		ordreApparitionDansCreation = new List<int>();
	}

	/// <summary>
	/// A linear scan that returns the first type with a matching ID, or null if none matches.
	/// Entries must be non-null.
	/// </summary>
	public static TypeUsage recupTypeUsageAvecId(int inId, List<TypeUsage> inListTypeUsage)
	{
		for (int i = 0; i < inListTypeUsage.Count; i++)
		{
			if (inListTypeUsage[i].ID == inId)
			{
				return inListTypeUsage[i];
			}
		}
		return null;
	}
}
