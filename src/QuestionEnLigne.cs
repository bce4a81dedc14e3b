/*
 * Represents one quiz item as four lists of DataBlock (question, answers, hints, anecdote), with
 * type-of-use IDs, themes, moderation flags, a date and lyrics. Most text readers branch on the
 * first entry of listTypeUsage, compared against TypeUsage constants, to decide which list holds
 * the displayed question and which holds the answer. Static lists act as shared caches of loaded
 * questions, and lookups scan them by ID. recupListQuestionDLPaPartirTitreJukebox rebuilds the DLP
 * lists from the jukebox list, so that list must be filled first. Comparison helpers report
 * whether an edited copy differs from a base question, and sorting helpers build ordered copies.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using UnityEngine.SceneManagement;

[System.Serializable]
public class QuestionEnLigne
{
	public int ID;
	public List<DataBlock> question;
	public List<DataBlock> reponses;
	public List<DataBlock> indices;
	public List<DataBlock> astuce;
	public List<int> Themes;
	public int niveau_de_difficulte;
	public List<int> listTypeUsage;
	public int ID_moderateur	   = 0;
	public int ID_editeur		   = 1;
	/// <summary>
	/// A value of -1 means no grouping. estCeQueDevraitEtreDansCultureG rejects any question whose
	/// ID_groupement is anything else.
	/// </summary>
	public int ID_groupement		= -1;
	public int ID_versionGraphique	= -1;
	public int ID_extensionGraphique  = -1;
	public bool a_ete_moderee		 = false;
	public bool est_active		  = true;
	public bool est_publique		= true;
	public int version			  = 0;
	public int nbUtilisation		= 0;
	public bool pourEhpad		   = true;
	public bool pourResidenceService = true;
	public int temps;
	public DateFiltre date;
	public ParoleKaraoke paroleKaraoke = new ParoleKaraoke();

	/// <summary>
	/// These are the possible values of statusCG. They are static fields rather than const, so they
	/// can be reassigned at run time.
	/// </summary>
	public static int STATUS_CG_PAS_ENCORE_VU       = 0;
	public static int STATUS_CG_A_MODERER           = 1;
	public static int STATUS_CG_OK                  = 2;
	public static int STATUS_CG_CHIANTE             = 3;
	public int statusCG                             = STATUS_CG_PAS_ENCORE_VU;

	/// <summary>
	/// Repeats the field initializers so that a new instance starts with ID -1 and with empty,
	/// non-null lists. The null checks in the readers below therefore only matter for instances
	/// whose lists were set to null after construction.
	/// </summary>
	public QuestionEnLigne()
	{
		ID = -1;
		question = new List<DataBlock>();
		reponses = new List<DataBlock>();
		indices  = new List<DataBlock>();
		astuce   = new List<DataBlock>();
		Themes   = new List<int>();
		niveau_de_difficulte   = 1;
		listTypeUsage		  = new List<int>();
		ID_editeur			 = 1;
		ID_groupement		  = -1;
		ID_moderateur		  = 0;
		ID_versionGraphique	= -1;
		ID_extensionGraphique  = -1;
		a_ete_moderee			= false;
		est_active			  = true;
		est_publique			= true;
		version				= 0;
		nbUtilisation		  = 0;
		pourEhpad			  = true;
		pourResidenceService	= true;
		temps					= 0;
		date					  = new DateFiltre();
		paroleKaraoke				 = new ParoleKaraoke();
	}

	/// <summary>
	/// These static fields are shared by the whole process. Every lookup helper below reads one of
	/// them unless it is given a list.
	/// </summary>
	public static QuestionEnLigne questionActuel;
	public static List<QuestionEnLigne> listQuestionPreCharge			   = new List<QuestionEnLigne>();
	public static List<QuestionEnLigne> listToutesLesQuestionsBDD		   = new List<QuestionEnLigne>();
	public static List<QuestionEnLigne> listeTousLesTitresJukebox	   = new List<QuestionEnLigne>();
	public static List<QuestionEnLigne> listeToutesLesQuestionsDLP	  = new List<QuestionEnLigne>();
	public static List<int> listeIdToutesLesQuestionsDLP			= new List<int>();

	/// <summary>
	/// Returns true when the first type of use is QCM (1), QCM hors culture G (52) or actu QCM
	/// (39). listTypeUsage must hold at least one entry, because it is indexed without a check.
	/// </summary>
	public bool estCeQueQCM()
	{
		return this.listTypeUsage[0] == 1 || this.listTypeUsage[0] == 52 || this.listTypeUsage[0] == 39;
	}

	/// <summary>
	/// The null and empty guards run first, so a question with no type of use returns false instead
	/// of failing on the index.
	/// </summary>
	public bool estCeQueDansTypeUsageEtCultureG(int inIdTypeUsage)
	{
		return (listTypeUsage != null && listTypeUsage.Count > 0 && this.listTypeUsage[0] == inIdTypeUsage && estCeQueDevraitEtreDansCultureG());
	}

	/// <summary>
	/// A question qualifies only if all of these hold. It has at least one answer, and no answer
	/// carries an image, a sound or a video. It has no grouping. Its first type of use is 1, 2 or
	/// 9. It is public, active and moderated. For example, a moderated public QCM whose second
	/// answer has an image returns false inside the loop, before the other checks run.
	/// </summary>
	public bool estCeQueDevraitEtreDansCultureG()
	{
		if (reponses == null || reponses.Count == 0)
		{
			return false;
		}
		for(int i = 0; i < reponses.Count; i++)
		{
			if (reponses[i].imageDispo() || reponses[i].sonDispo() ||  reponses[i].idDonneeVideo != -1)
			{
				return false;
			}
		}
		if (ID_groupement != -1)
		{
			return false;
		}
		if (listTypeUsage == null || listTypeUsage.Count == 0 ||
			(listTypeUsage[0] != 1 && listTypeUsage[0] != 2 && listTypeUsage[0] != 9))
		{
			return false;
		}
		return estModererPublic();
	}

	/// <summary>
	/// Converts the sound of each block in all four lists. Null lists and null entries are skipped,
	/// so a partly filled question is accepted.
	/// </summary>
	public void mettreTousLesSonsEnMP3()
	{
		if (question != null && question.Count > 0)
		{
			for (int i = 0; i < question.Count; i++)
			{
				if (question[i] != null)
				{
					question[i].mettreLeSonEnMP3();
				}
			}
		}
		if (reponses != null && reponses.Count > 0)
		{
			for (int i = 0; i < reponses.Count; i++)
			{
				if (reponses[i] != null)
				{
					reponses[i].mettreLeSonEnMP3();
				}
			}
		}
		if (indices != null && indices.Count > 0)
		{
			for (int i = 0; i < indices.Count; i++)
			{
				if (indices[i] != null)
				{
					indices[i].mettreLeSonEnMP3();
				}
			}
		}
		if (astuce != null && astuce.Count > 0)
		{
			for (int i = 0; i < astuce.Count; i++)
			{
				if (astuce[i] != null)
				{
					astuce[i].mettreLeSonEnMP3();
				}
			}
		}
	}

	//recupérer les questions à partir d'une liste d'ID :
	public static List<QuestionEnLigne> recupListQuestionsApartirDeListId(List<int> inListIdQuestion, List<QuestionEnLigne> inListQuestion = null)
	{
		// If no list is given, the full database cache is used. The result follows the order of
		// inListIdQuestion. IDs with no match are dropped without notice, and a repeated ID adds
		// the same instance twice.
		List<QuestionEnLigne> retour = new List<QuestionEnLigne>();
		if (inListQuestion == null)
		{
			inListQuestion = listToutesLesQuestionsBDD;
		}
		for (int i = 0; i < inListIdQuestion.Count; i++)
		{
			QuestionEnLigne question = recupQuestionDansListVsID(inListIdQuestion[i], inListQuestion);
			if (question != null)
			{
				retour.Add(question);
			}
		}
		return retour;

	}

	/// <summary>
	/// Both DLP lists are cleared first, so each call rebuilds them from scratch. A jukebox title
	/// is kept only if it yields a NiveauDevinezParoles. The ID list is filled in the same loop, so
	/// entry i of each list refers to the same title.
	/// </summary>
	public static void recupListQuestionDLPaPartirTitreJukebox()
	{
		listeToutesLesQuestionsDLP.Clear();
		listeIdToutesLesQuestionsDLP.Clear();
		for (int i = 0; i < listeTousLesTitresJukebox.Count; i++)
		{
			if (listeTousLesTitresJukebox[i] != null && listeTousLesTitresJukebox[i].recupNiveauDevinezParoles() != null )
			{
				listeToutesLesQuestionsDLP.Add(listeTousLesTitresJukebox[i]);
				listeIdToutesLesQuestionsDLP.Add(listeTousLesTitresJukebox[i].ID);
			}
		}
	}

	//recuperer les id des donnees sons utilises
	public List<int> recupListIdDonneeSonUtilise()
	{
		// Collects the distinct sound IDs used, in this order: question, answers, anecdote, hints.
		// All calls share one result list, so a sound used in two lists is counted once.
		List<int> retour = new List<int>();
		recupListIdDonneeSonUtiliseDansListDatabloc(question, retour);
		recupListIdDonneeSonUtiliseDansListDatabloc(reponses, retour);
		recupListIdDonneeSonUtiliseDansListDatabloc(astuce, retour);
		recupListIdDonneeSonUtiliseDansListDatabloc(indices, retour);
		
		return retour;
	}

	/// <summary>
	/// Appends to the caller's list and uses Contains to skip duplicates and -1 (no sound). A null
	/// or empty block list adds nothing, but each entry in the list must be non-null.
	/// </summary>
	static void recupListIdDonneeSonUtiliseDansListDatabloc(List<DataBlock> inListDataBlock, List<int> inListIdDonneeSonUtilise)
	{
		if (inListDataBlock != null && inListDataBlock.Count > 0)
		{
			for(int i = 0; i < inListDataBlock.Count; i++)
			{
				if (inListDataBlock[i].idDonneeSon != -1 &&
					!inListIdDonneeSonUtilise.Contains(inListDataBlock[i].idDonneeSon))
				{
					inListIdDonneeSonUtilise.Add(inListDataBlock[i].idDonneeSon);
				}
			}
		}
	}

	/// <summary>
	/// Returns the first answer block marked selectionne, or null if none is marked.
	/// </summary>
	public DataBlock recupDataBlockBonneReponse()
	{
		return recupBlocSelectionne(reponses);
	}

	public DataBlock recupDataBlockContexte4indices()
	{
		return recupBlocSelectionne(indices);
	}

	/// <summary>
	/// When the first question block references a sound, the lyrics come only from that preloaded
	/// DonneeSon. If that sound is not preloaded or its lyrics are unusable, the method returns
	/// null and does not fall back to this.paroleKaraoke. The local paroleKaraoke is used only when
	/// there is no such sound.
	/// </summary>
	public ParoleKaraoke recupParolesKaraoke()
	{
		if (question != null && question.Count > 0 && question[0] != null && question[0].idDonneeSon != -1)
		{
			DonneeSon donneeSonPourLaQuestionActuelle = DonneeSon.recupDonneeSonPrecharge(question[0].idDonneeSon);
			if (donneeSonPourLaQuestionActuelle != null &&
				donneeSonPourLaQuestionActuelle.paroleKaraoke != null &&
				donneeSonPourLaQuestionActuelle.paroleKaraoke.estUtilisable())
			{
				return donneeSonPourLaQuestionActuelle.paroleKaraoke;
			}
		}
		else if (this.paroleKaraoke != null && this.paroleKaraoke.estUtilisable())
		{
			return this.paroleKaraoke;
		}
		return null;
	}

	/// <summary>
	/// Returns null whenever recupParolesKaraoke finds no usable lyrics.
	/// </summary>
	public NiveauDevinezParoles recupNiveauDevinezParoles()
	{
		ParoleKaraoke karaokeCourant = recupParolesKaraoke();
		if (karaokeCourant != null)
		{
			return karaokeCourant.recupNiveauDevinezLesParoles();
		}
		return null;
	}

	/// <summary>
	/// The type of use is -1 when listTypeUsage is empty, which leads to the final branch. The
	/// indice type uses the first selected hint. Intrus builds a prompt from the first hint.
	/// MELO_MOTS shows the first half of the question. Otherwise the method tries the question,
	/// then the hints, then all answers joined together.
	/// </summary>
	public string recupQuestionTexte()
	{
		int idTypeUsage = -1;
		if (this.listTypeUsage != null && this.listTypeUsage.Count > 0)
		{
			idTypeUsage = this.listTypeUsage[0];
		}
		// If no hint is marked selectionne, this branch falls through to the empty string at the
		// end.
		if (idTypeUsage == TypeUsage.ID_TYPE_USAGE_INDICE)
		{
			if (this.indices != null && this.indices.Count > 0)
			{
				for (int i = 0; i < this.indices.Count; i++)
				{
					if (this.indices[i].selectionne == true)
					{
						return (this.indices[i].texte);
					}
				}
			}
		}
		else if (idTypeUsage == TypeUsage.ID_TYPE_USAGE_INTRUS)
		{
			if (this.indices != null && this.indices.Count > 0)
			{
				return ("Quel élément ne correspond pas à la thématique : " + this.indices[0].texte +" ?");
			}
			else
			{
				return "";
			}
		}
		else if (idTypeUsage == TypeUsage.ID_TYPE_MELO_MOTS)
		{
			if (this.question != null && this.question.Count > 0)
			{
				// Example: "abcdef" has length 6, and Substring(3) is "def". Removing it gives
				// "Completez : abc...". Replace removes every occurrence of that second half, not
				// only the trailing one. For odd lengths the shown part is the shorter half, so
				// "abcde" shows "ab".
				return ("Completez : " + this.question[0].texte.Replace(this.question[0].texte.Substring(this.question[0].texte.Length / 2), "") +"...");
			}
			else
			{
				return "";
			}
		}
		else
		{
			if (this.question != null && this.question.Count > 0)
			{
				return (this.question[0].texte);
			}
			else if (this.indices != null && this.indices.Count > 0)
			{
				return (this.indices[0].texte);
			}
			else if (this.reponses != null && this.reponses.Count > 0)
			{
				// Used when there is neither question nor hint text. For example, answers "A", "B"
				// and "C" become "A / B / C".
				string questionPourReponseMonoson = this.reponses[0].texte;
				for (int i = 1; i < this.reponses.Count; i++)
				{
					questionPourReponseMonoson += " / " + this.reponses[i].texte;
				}
				return (questionPourReponseMonoson);
			}
		}
		return ("");
	}

	/// <summary>
	/// Returns the answer to display for each type of use. The indice type uses the first question
	/// block, and avant/après uses the full date text if a date was chosen. The diapo type uses the
	/// first hint, and intrus always returns an empty string. MELO_MOTS returns the hidden half of
	/// the question. Any other type delegates to retourneBonneReponseTexte, but only when answers
	/// exist.
	/// </summary>
	public string recupReponseTexte()
	{
		int idTypeUsage = -1;
		if (this.listTypeUsage != null && this.listTypeUsage.Count > 0)
		{
			idTypeUsage = this.listTypeUsage[0];
		}
		if (idTypeUsage == TypeUsage.ID_TYPE_USAGE_INDICE)
		{
			if (this.question != null && this.question.Count > 0)
			{
				return (this.question[0].texte);
			}
			else
			{
				return "";
			}
		}
		else if (idTypeUsage == TypeUsage.ID_TYPE_USAGE_AVANT_APRES)
		{
			if (DateFiltre.verifDateChoisi(date))
				return date.recupDateTexte();
			else
				return "";
		}
		else if (idTypeUsage == TypeUsage.ID_TYPE_USAGE_DIAPO_CONFERENCE)
		{
			if (this.indices != null && this.indices.Count > 0)
			{
				return (this.indices[0].texte);
			}
			else
			{
				return "";
			}
		}
		else if (idTypeUsage == TypeUsage.ID_TYPE_USAGE_INTRUS)
		{
			return ("");
		}
		else if (idTypeUsage == TypeUsage.ID_TYPE_MELO_MOTS)
		{
			if (this.question != null && this.question.Count > 0)
			{
				// This half is the complement of what recupQuestionTexte shows: "abcdef" gives
				// "def".
				return(this.question[0].texte.Substring(this.question[0].texte.Length / 2));
			}
			else
			{
				return "";
			}
		}
		if (this.reponses != null && this.reponses.Count > 0)
		{
			return retourneBonneReponseTexte();
		}
		return ("");
	}

	/// <summary>
	/// With a single answer, that answer is returned whether or not it is selected. With several
	/// answers, the first selected one is returned, or an empty string if none is selected. The
	/// indice branch expects question to have a first entry, and the avant/après branch expects
	/// date to be non-null.
	/// </summary>
	public string retourneBonneReponseTexte()
	{
		int idTypeUsage = -1;

		if (this.listTypeUsage != null && this.listTypeUsage.Count > 0)
		{
			idTypeUsage = this.listTypeUsage[0];
		}
		if (idTypeUsage == TypeUsage.ID_TYPE_USAGE_INDICE)
		{
			return (this.question[0].texte);
		}
		else if (idTypeUsage == TypeUsage.ID_TYPE_MELO_MOTS)
		{
			if (this.question != null && this.question.Count > 0)
			{
				return (this.question[0].texte.Substring(this.question[0].texte.Length / 2));
			}
			else
			{
				return "";
			}
		}
		else if (idTypeUsage == TypeUsage.ID_TYPE_USAGE_AVANT_APRES)
		{
			// Only the year is returned here, whereas recupReponseTexte returns the full date text
			// for the same type.
			return (this.date.annee.ToString());
		}
		else
		{
			if (this.reponses.Count == 1)
			{
				return (this.reponses[0].texte);
			}
			else
			{
				for (int i = 0; i < this.reponses.Count; i++)
				{
					if (this.reponses[i].selectionne)
					{
						return this.reponses[i].texte;
					}
				}
			}
		}
		return ("");
	}

	/// <summary>
	/// Joins the answer texts with "/" and no spaces, for example "A/B/C". An empty answer list
	/// gives an empty string.
	/// </summary>
	public string recupPossibiliteReponse()
	{
		string retour = "";
		for (int i = 0; i < this.reponses.Count; i++)
		{
			retour += this.reponses[i].texte;
			if (i < this.reponses.Count - 1)
			{
				retour += "/";
			}
		}
		return retour;
	}

	/// <summary>
	/// Returns true for an empty answer list. Only sound and image are checked; video is not.
	/// </summary>
	public bool reponsesSontPurementTexte()
	{
		for(int i = 0; i < this.reponses.Count; i++)
		{
			if (this.reponses[i].sonDispo() || this.reponses[i].imageDispo())
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Returns the first block with selectionne set, or null for a null list or when nothing is
	/// selected. Entries must be non-null.
	/// </summary>
	static DataBlock recupBlocSelectionne(List<DataBlock> inListDataBlock)
	{
		if (inListDataBlock != null)
		{
			for (int i = 0; i < inListDataBlock.Count; i++)
			{
				if (inListDataBlock[i].selectionne)
				{
					return inListDataBlock[i];
				}
			}
		}
		return null;
	}

	public static QuestionEnLigne recupQuestionPreCharge(int inIdQuestion)
	{
		return recupQuestionDansListVsID(inIdQuestion, QuestionEnLigne.listQuestionPreCharge);
	}

	/// <summary>
	/// A linear scan that returns the first question with a matching ID. Null entries are skipped,
	/// but the list itself must be non-null.
	/// </summary>
	public static QuestionEnLigne recupQuestionDansListVsID(int inIdQuestion, List<QuestionEnLigne> inListQuestion)
	{
		for (int i = 0; i < inListQuestion.Count; i++)
		{
			if (inListQuestion[i] != null && inListQuestion[i].ID == inIdQuestion)
			{
				return inListQuestion[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Builds a new sorted list by insertion and leaves the input untouched. Each question goes
	/// before the first placed item for which superieurAlphabetique(new, placed) is false, or at
	/// the end if there is none. Every question must have a first question block, since its text is
	/// the sort key. The cost grows quadratically with the list size.
	/// </summary>
	public static List<QuestionEnLigne> classerListOrdreAlphabet(List<QuestionEnLigne> inListQuestion)
	{
		List<QuestionEnLigne> listRetour = new List<QuestionEnLigne>();
		bool aEteInserer = false;
		for(int i = 0; i < inListQuestion.Count; i++)
		{
			aEteInserer = false;
			for (int indexList = 0; indexList < listRetour.Count; indexList++)
			{
				if (!FonctionGeneral.superieurAlphabetique(inListQuestion[i].question[0].texte, listRetour[indexList].question[0].texte))
				{
					listRetour.Insert(indexList, inListQuestion[i]);
					aEteInserer = true;
					break;
				}
			}
			if (!aEteInserer)
			{
				listRetour.Add(inListQuestion[i]);
			}
		}
		return listRetour;
	}

	/// <summary>
	/// Uses the same insertion scheme as the alphabetical sort. A question goes before the first
	/// placed item for which date1StrictementPlusAncienne(newDate, placedDate) is true, or at the
	/// end if there is none.
	/// </summary>
	public static List<QuestionEnLigne> classerListOrdreDate(List<QuestionEnLigne> inListQuestion)
	{
		List<QuestionEnLigne> listRetour = new List<QuestionEnLigne>();
		bool aEteInserer = false;
		for (int i = 0; i < inListQuestion.Count; i++)
		{
			aEteInserer = false;
			for (int indexList = 0; indexList < listRetour.Count; indexList++)
			{
				if (DateFiltre.date1StrictementPlusAncienne(inListQuestion[i].date, listRetour[indexList].date))
				{
					listRetour.Insert(indexList, inListQuestion[i]);
					aEteInserer = true;
					break;
				}
			}
			if (!aEteInserer)
			{
				listRetour.Add(inListQuestion[i]);
			}
		}
		return listRetour;
	}

	static bool precedantSuperieurAlphabet(List<QuestionEnLigne> inListQuestion, int inPointer)
	{
		return FonctionGeneral.superieurAlphabetique(inListQuestion[inPointer - 1].question[0].texte, inListQuestion[inPointer].question[0].texte);
	}

	/// <summary>
	/// All three flags must be true. estCeQueDevraitEtreDansCultureG uses this as its final check.
	/// </summary>
	public bool estModererPublic()
	{
		return this.est_publique && this.est_active && this.a_ete_moderee;
	}

	/// <summary>
	/// temps is a number of seconds, which is formatted into display text.
	/// </summary>
	public string recupTempsEnTexte()
	{
		return FonctionTexte.recupTempsTexteVsNbSeconde(this.temps);
	}

	/// <summary>
	/// Joins all answer texts with ", ", so answers "A" and "B" give "A, B". An empty or null list
	/// gives an empty string.
	/// </summary>
	public string recupArtisteTitre()
	{
		if (this.reponses != null && this.reponses.Count > 0)
		{
			string retour = this.reponses[0].texte;
			for (int i = 1; i < this.reponses.Count; i++)
			{
				retour += ", " + this.reponses[i].texte;
			}
			return retour;
		}
		return "";
	}

	/// <summary>
	/// Checks question, answers, hints and anecdote in that order, and returns true at the first
	/// list that reports an image problem. The sound version below works the same way.
	/// </summary>
	public bool problemeImageSansBibliotheque()
	{
		if (DataBlock.problemeImageListDataBlocSansBibliotheque(this.question))
		{
			return true;
		}
		if (DataBlock.problemeImageListDataBlocSansBibliotheque(this.reponses))
		{
			return true;
		}
		if (DataBlock.problemeImageListDataBlocSansBibliotheque(this.indices))
		{
			return true;
		}
		if (DataBlock.problemeImageListDataBlocSansBibliotheque(this.astuce))
		{
			return true;
		}
		return false;
	}

	public bool problemeSonSansBibliotheque()
	{
		if (DataBlock.problemeSonListDataBlocSansBibliotheque(this.question))
		{
			return true;
		}
		if (DataBlock.problemeSonListDataBlocSansBibliotheque(this.reponses))
		{
			return true;
		}
		if (DataBlock.problemeSonListDataBlocSansBibliotheque(this.indices))
		{
			return true;
		}
		if (DataBlock.problemeSonListDataBlocSansBibliotheque(this.astuce))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Compares only the texts, position by position, in all four lists. A different count in any
	/// list counts as a difference. IDs, media, flags and dates are ignored, so the result can be
	/// false even when other fields differ.
	/// </summary>
	public static bool differenceTexteQuestion(QuestionEnLigne inQuestionBase, QuestionEnLigne inNouvelleQuestion)
	{
		if (inQuestionBase.question.Count != inNouvelleQuestion.question.Count)
		{
			return true;
		}
		for (int i = 0; i < inQuestionBase.question.Count; i++)
		{
			if (inQuestionBase.question[i].texte != inNouvelleQuestion.question[i].texte)
			{
				return true;
			}
		}

		if (inQuestionBase.reponses.Count != inNouvelleQuestion.reponses.Count)
		{
			return true;
		}
		for (int i = 0; i < inQuestionBase.reponses.Count; i++)
		{
			if (inQuestionBase.reponses[i].texte != inNouvelleQuestion.reponses[i].texte)
			{
				return true;
			}
		}

		if (inQuestionBase.indices.Count != inNouvelleQuestion.indices.Count)
		{
			return true;
		}
		for (int i = 0; i < inQuestionBase.indices.Count; i++)
		{
			if (inQuestionBase.indices[i].texte != inNouvelleQuestion.indices[i].texte)
			{
				return true;
			}
		}

		if (inQuestionBase.astuce.Count != inNouvelleQuestion.astuce.Count)
		{
			return true;
		}
		for (int i = 0; i < inQuestionBase.astuce.Count; i++)
		{
			if (inQuestionBase.astuce[i].texte != inNouvelleQuestion.astuce[i].texte)
			{
				return true;
			}
		}
		FonctionDebug.Log("Pas de difference texte question...");
		return false;
	}

	/// <summary>
	/// Returns true if any block in any of the four lists reports new library content. All four
	/// lists must be non-null.
	/// </summary>
	public bool estCeQueNouveauContenusBibliotheque()
	{
		for (int i = 0; i < this.question.Count; i++)
		{
			if (this.question[i].estCeQueNouveauContenusBibliotheque())
			{
				return true;
			}
		}
		for (int i = 0; i < this.reponses.Count; i++)
		{
			if (this.reponses[i].estCeQueNouveauContenusBibliotheque())
			{
				return true;
			}
		}
		for (int i = 0; i < this.indices.Count; i++)
		{
			if (this.indices[i].estCeQueNouveauContenusBibliotheque())
			{
				return true;
			}
		}
		for (int i = 0; i < this.astuce.Count; i++)
		{
			if (this.astuce[i].estCeQueNouveauContenusBibliotheque())
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns true at the first difference found and logs each stage that matches. The checks run
	/// in this order: ID, list counts, each block through DataBlock.differenceDataBloc, themes, the
	/// type-of-use list, difficulty, state flags, version, temps, audience flags, then the date.
	/// Moderation counts as a difference only when the new copy is moderated and the base copy is
	/// not. A change from moderated to unmoderated passes that check.
	/// </summary>
	public static bool differenceQuestion(QuestionEnLigne inQuestionBase, QuestionEnLigne inNouvelleQuestion)
	{
		if (inQuestionBase.ID != inNouvelleQuestion.ID)
		{
			return true;
		}
		FonctionDebug.Log("Id identique");

		if (inQuestionBase.question.Count != inNouvelleQuestion.question.Count)
		{
			return true;
		}
		FonctionDebug.Log("nb question identique");

		if (inQuestionBase.reponses.Count != inNouvelleQuestion.reponses.Count)
		{
			return true;
		}
		FonctionDebug.Log("nb reponses identique");

		if (inQuestionBase.indices.Count != inNouvelleQuestion.indices.Count)
		{
			return true;
		}
		FonctionDebug.Log("nb indices identique");

		if (inQuestionBase.astuce.Count != inNouvelleQuestion.astuce.Count)
		{
			return true;
		}
		FonctionDebug.Log("nb astuces identique");

		for (int i = 0; i < inQuestionBase.question.Count; i++)
		{
			if (DataBlock.differenceDataBloc(inQuestionBase.question[i], inNouvelleQuestion.question[i]))
			{
				return true;
			}
		}
		FonctionDebug.Log("questions identiques");

		for (int i = 0; i < inQuestionBase.reponses.Count; i++)
		{
			if (DataBlock.differenceDataBloc(inQuestionBase.reponses[i], inNouvelleQuestion.reponses[i]))
			{
				return true;
			}
		}
		FonctionDebug.Log("reponses identiques");

		for (int i = 0; i < inQuestionBase.indices.Count; i++)
		{
			if (DataBlock.differenceDataBloc(inQuestionBase.indices[i], inNouvelleQuestion.indices[i]))
			{
				return true;
			}
		}
		FonctionDebug.Log("indices identiques");

		for (int i = 0; i < inQuestionBase.astuce.Count; i++)
		{
			if (DataBlock.differenceDataBloc(inQuestionBase.astuce[i], inNouvelleQuestion.astuce[i]))
			{
				return true;
			}
		}
		FonctionDebug.Log("astuce identiques");

		for (int i = 0; i < ThemeManager.themesUtilises.Count; i++)
		{
			if (inQuestionBase.Themes.Contains(ThemeManager.themesUtilises[i].ID) == false)
			{
				return true;
			}
		}
		for (int i = 0; i < inQuestionBase.Themes.Count; i++)
		{
			if (inQuestionBase.Themes[i] != inNouvelleQuestion.Themes[i])
			{
				return true;
			}
		}
		FonctionDebug.Log("themes identiques");

		if (inQuestionBase.listTypeUsage.Count != inNouvelleQuestion.listTypeUsage.Count)
		{
			return true;
		}
		for (int i = 0; i < inQuestionBase.listTypeUsage.Count; i++)
		{
			if (inQuestionBase.listTypeUsage[i] != inNouvelleQuestion.listTypeUsage[i])
			{
				return true;
			}
		}
		FonctionDebug.Log("types usages identiques");

		if (inQuestionBase.niveau_de_difficulte != inNouvelleQuestion.niveau_de_difficulte)
		{
			return true;
		}
		FonctionDebug.Log("Difficulte identique");

		if (inNouvelleQuestion.a_ete_moderee && !inQuestionBase.a_ete_moderee)
		{
			return true;
		}
		if (inQuestionBase.est_active != inNouvelleQuestion.est_active)
		{
			return true;
		}
		if (inQuestionBase.est_publique != inNouvelleQuestion.est_publique)
		{
			return true;
		}
		if (inQuestionBase.version != inNouvelleQuestion.version)
		{
			return true;
		}
		FonctionDebug.Log("Etat de moderation identique");
		if (inQuestionBase.temps != inNouvelleQuestion.temps)
		{
			return true;
		}
		if (inQuestionBase.pourEhpad != inNouvelleQuestion.pourEhpad)
		{
			return true;
		}
		if (inQuestionBase.pourResidenceService != inNouvelleQuestion.pourResidenceService)
		{
			return true;
		}
		FonctionDebug.Log("status identiques");
		if (DateFiltre.differenceDate(inQuestionBase.date, inNouvelleQuestion.date))
		{
			return true;
		}
		FonctionDebug.Log("date identique");

		return false;
	}

	/// <summary>
	/// The anecdote counts if its first block has text other than a single space, an image path, an
	/// image ID, or a sound.
	/// </summary>
	public bool contientUneAnecdote()
	{
		return (this.astuce != null &&
				this.astuce.Count > 0 &&
				this.astuce[0] != null &&
				(this.astuce[0].texte != " " ||
				 this.astuce[0].cheminImage != "" ||
				 this.astuce[0].idDonneeImage != -1 ||
				 this.astuce[0].sonDispo()));
	}

	/// <summary>
	/// Text of one, two or three spaces is treated as no anecdote. Any other text, including longer
	/// runs of spaces, counts.
	/// </summary>
	public bool contientUneAnecdoteTexte()
	{
		return (this.astuce != null &&
				this.astuce.Count > 0 &&
				this.astuce[0] != null &&
				(this.astuce[0].texte != " " &&
				 this.astuce[0].texte != "  " &&
				 this.astuce[0].texte != "   "));

	}

	/// <summary>
	/// Same as the anecdote check, but for the first hint, and an empty string is also rejected
	/// here.
	/// </summary>
	public bool contientUnIndiceTexte()
	{
		return (this.indices != null &&
				this.indices.Count > 0 &&
				this.indices[0] != null &&
				this.indices[0].texte != "" &&
				this.indices[0].texte != " " &&
				this.indices[0].texte != "  " &&
				this.indices[0].texte != "   ");
	}
}
