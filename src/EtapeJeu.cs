using System;
using System.Collections.Generic;
using UnityEngine;

public class EtapeJeu
{
	public EtapeJeu()
	{
		this.nom = "-";
		this.image = null;
		this.listQuestion = new List<Question>();
		// Bucket count is niveauMax - niveauMin + 1, so the default levels 1 to 3 give three
		// buckets.
		this.listQuestionVsDifficulte = new List<Question>[EtapeJeu.niveauMax - EtapeJeu.niveauMin + 1];
		for (int i = 0; i < this.listQuestionVsDifficulte.Length; i++)
		{
			this.listQuestionVsDifficulte[i] = new List<Question>();
		}
	}

	public EtapeJeu(string inNom)
	{
		this.nom = inNom;
		this.image = null;
		this.listQuestion = new List<Question>();
		this.listQuestionVsDifficulte = new List<Question>[EtapeJeu.niveauMax - EtapeJeu.niveauMin + 1];
		for (int i = 0; i < this.listQuestionVsDifficulte.Length; i++)
		{
			this.listQuestionVsDifficulte[i] = new List<Question>();
		}
	}

	public EtapeJeu(EtapeJeu inEtapeJeu, int inNiveauMin, int inNiveauMax, bool inSonObligatoire = false)
	{
		// Setting the statics here changes the range for every later bucket index computed from
		// them, not just for this instance.
		EtapeJeu.niveauMin = inNiveauMin;
		EtapeJeu.niveauMax = inNiveauMax;
		this.nom = inEtapeJeu.nom;
		this.image = inEtapeJeu.image;
		this.listQuestion = new List<Question>();
		this.listQuestionVsDifficulte = new List<Question>[inNiveauMax - inNiveauMin + 1];
		for (int i = 0; i < this.listQuestionVsDifficulte.Length; i++)
		{
			this.listQuestionVsDifficulte[i] = new List<Question>();
		}
		for (int j = 0; j < inEtapeJeu.listQuestion.Count; j++)
		{
			// When inSonObligatoire is true, questions whose blocQuestion.nomSon is empty are
			// skipped.
			if (!inSonObligatoire || inEtapeJeu.listQuestion[j].blocQuestion.nomSon != "")
			{
				this.listQuestion.Add(new Question(inEtapeJeu.listQuestion[j]));
				// Out-of-range difficulties are clamped to the end buckets. Example with levels 0
				// to 4: difficulty -2 goes to bucket 0, 7 to bucket 4, and 2 to bucket 2. The full
				// list and the bucket each get their own new Question copy.
				if (inEtapeJeu.listQuestion[j].difficulte < inNiveauMin)
				{
					this.listQuestionVsDifficulte[0].Add(new Question(inEtapeJeu.listQuestion[j]));
				}
				else if (inEtapeJeu.listQuestion[j].difficulte > inNiveauMax)
				{
					this.listQuestionVsDifficulte[inNiveauMax - inNiveauMin].Add(new Question(inEtapeJeu.listQuestion[j]));
				}
				else
				{
					this.listQuestionVsDifficulte[inEtapeJeu.listQuestion[j].difficulte - inNiveauMin].Add(new Question(inEtapeJeu.listQuestion[j]));
				}
			}
		}
		this.calculNbQuestion();
		// Indexes buckets 0 to 2, so the level range must cover at least three values or this
		// throws.
		FonctionDebug.Log(string.Concat(new string[]
		{
			"question niveau 1: ",
			this.listQuestionVsDifficulte[0].Count.ToString(),
			"\nquestion niveau 2: ",
			this.listQuestionVsDifficulte[1].Count.ToString(),
			"\nquestion niveau 3: ",
			this.listQuestionVsDifficulte[2].Count.ToString()
		}));
	}

	private void calculNbQuestion()
	{
		// Multiplying and dividing by pourcentQuestionUtilisee at 100 cancels out. For 12
		// questions num is 12, so nbQuestionMinimum becomes 0.
		int num = (int)((float)(this.listQuestion.Count * EtapeJeu.pourcentQuestionUtilisee) / EtapeJeu.pourcentQuestionUtilisee);
		this.nbQuestionMinimum = this.listQuestion.Count - num;
	}

	/// <summary>
	/// Counts the questions across the buckets rather than in listQuestion;
	/// retirerQuestionDeQuestionsDispo can make the two totals differ.
	/// </summary>
	public static int nbQuestionEtape(EtapeJeu inEtape)
	{
		int num = 0;
		for (int i = 0; i < inEtape.listQuestionVsDifficulte.Length; i++)
		{
			num += inEtape.listQuestionVsDifficulte[i].Count;
		}
		return num;
	}

	/// <summary>
	/// Uses the static level range, so the bucket chosen depends on the last copy constructor call.
	/// Clamping matches the copy constructor.
	/// </summary>
	public static void ajoutQuestionDansListQuestion(EtapeJeu inEtape, Question inQuestion)
	{
		inEtape.listQuestion.Add(new Question(inQuestion));
		if (inQuestion.difficulte < EtapeJeu.niveauMin)
		{
			inEtape.listQuestionVsDifficulte[0].Add(new Question(inQuestion));
			return;
		}
		if (inQuestion.difficulte > EtapeJeu.niveauMax)
		{
			inEtape.listQuestionVsDifficulte[EtapeJeu.niveauMax - EtapeJeu.niveauMin].Add(new Question(inQuestion));
			return;
		}
		inEtape.listQuestionVsDifficulte[inQuestion.difficulte - EtapeJeu.niveauMin].Add(new Question(inQuestion));
	}

	/// <summary>
	/// Acts only on the first available stage and throws if there is none. List.Remove drops at
	/// most one matching entry from each list.
	/// </summary>
	public static void retirerQuestionDeQuestionsDispo(Question inQuestion)
	{
		EtapeJeu.listEtapeDeJeuDispo[0].listQuestion.Remove(inQuestion);
		for (int i = 0; i < EtapeJeu.listEtapeDeJeuDispo[0].listQuestionVsDifficulte.Length; i++)
		{
			EtapeJeu.listEtapeDeJeuDispo[0].listQuestionVsDifficulte[i].Remove(inQuestion);
		}
	}

	/// <summary>
	/// Insertion sort: each question is placed after every entry its date is "superieur ou egal" to
	/// according to DateFiltre, so questions with equal dates keep their input order. The list
	/// holds the same Question references, not copies, and costs quadratic time.
	/// </summary>
	public static List<Question> recupListQuestionOrdreChronologique(List<EtapeJeu> inListEtape)
	{
		List<Question> list = new List<Question>();
		int num = 0;
		for (int i = 0; i < inListEtape.Count; i++)
		{
			for (int j = 0; j < inListEtape[i].listQuestion.Count; j++)
			{
				for (num = 0; num < list.Count && DateFiltre.verifDateSuperieurOuEgale(inListEtape[i].listQuestion[j].date, list[num].date, true); num++)
				{
				}
				if (num >= list.Count)
				{
					list.Add(inListEtape[i].listQuestion[j]);
				}
				else
				{
					list.Insert(num, inListEtape[i].listQuestion[j]);
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Uses levels 0 to 4, giving five buckets per stage, and sets the static range to 0 to 4
	/// whenever the source list is non-empty.
	/// </summary>
	public static void initEtapeDispo(bool inSonObligatoire = false)
	{
		EtapeJeu.listEtapeDeJeuDispo.Clear();
		for (int i = 0; i < EtapeJeu.listEtapeDeJeuFichier.Count; i++)
		{
			EtapeJeu.listEtapeDeJeuDispo.Add(new EtapeJeu(EtapeJeu.listEtapeDeJeuFichier[i], 0, 4, inSonObligatoire));
		}
	}

	public static void retirerListQuestionDeQuestionDispo(List<int> inListIdQuestionAretirer)
	{
		for (int i = 0; i < EtapeJeu.listEtapeDeJeuDispo.Count; i++)
		{
			for (int j = 0; j < EtapeJeu.listEtapeDeJeuDispo[i].listQuestion.Count; j++)
			{
				if (inListIdQuestionAretirer.Contains(EtapeJeu.listEtapeDeJeuDispo[i].listQuestion[j].idBDD))
				{
					// Stepping the index back after RemoveAt rechecks the element that moved into
					// this slot, so consecutive matches are not skipped.
					EtapeJeu.listEtapeDeJeuDispo[i].listQuestion.RemoveAt(j);
					j--;
				}
			}
			for (int k = 0; k < EtapeJeu.listEtapeDeJeuDispo[i].listQuestionVsDifficulte.Length; k++)
			{
				for (int l = 0; l < EtapeJeu.listEtapeDeJeuDispo[i].listQuestionVsDifficulte[k].Count; l++)
				{
					if (inListIdQuestionAretirer.Contains(EtapeJeu.listEtapeDeJeuDispo[i].listQuestionVsDifficulte[k][l].idBDD))
					{
						EtapeJeu.listEtapeDeJeuDispo[i].listQuestionVsDifficulte[k].RemoveAt(l);
						l--;
					}
				}
			}
		}
	}

	/// <summary>
	/// Counts one by one; the result equals the sum of the listQuestion counts of the source
	/// stages.
	/// </summary>
	public static int nbQuestionDansListeEtapeFichier()
	{
		int num = 0;
		for (int i = 0; i < EtapeJeu.listEtapeDeJeuFichier.Count; i++)
		{
			for (int j = 0; j < EtapeJeu.listEtapeDeJeuFichier[i].listQuestion.Count; j++)
			{
				num++;
			}
		}
		return num;
	}

	/// <summary>
	/// Returns the first match as the source Question itself, not a copy, so changing it changes
	/// the source stage; null if no match.
	/// </summary>
	public static Question recupQuestionAvecIdDansListFichier(int inIdQuestion)
	{
		for (int i = 0; i < EtapeJeu.listEtapeDeJeuFichier.Count; i++)
		{
			for (int j = 0; j < EtapeJeu.listEtapeDeJeuFichier[i].listQuestion.Count; j++)
			{
				if (EtapeJeu.listEtapeDeJeuFichier[i].listQuestion[j].idBDD == inIdQuestion)
				{
					return EtapeJeu.listEtapeDeJeuFichier[i].listQuestion[j];
				}
			}
		}
		return null;
	}

	public string nom;

	public Sprite image;

	public List<Question> listQuestion;

	public List<Question>[] listQuestionVsDifficulte;

	public int nbQuestionMinimum;

	public const float pourcentQuestionUtilisee = 100f;

	public static int niveauMin = 1;

	public static int niveauMax = 3;

	public static List<EtapeJeu> listEtapeDeJeuFichier = new List<EtapeJeu>();

	public static List<EtapeJeu> listEtapeDeJeuDispo = new List<EtapeJeu>();

	public static List<Question> listPistKarokeDispo = new List<Question>();

	public static int pointerEtapeActuelle = 0;

	public static bool nouvelleEtape = false;

	public static bool finDeJeu = false;
}
