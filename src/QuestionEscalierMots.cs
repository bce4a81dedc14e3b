/*
 * Finds the staircase by a randomized search over word lists grouped by size, backtracking when a
 * word has no possible successor. It then creates one AfficheurMotEscalier per word and registers
 * each one with the colour switcher. The dictionary is loaded once into static lists shared by
 * every instance, and numeroEscalierMots keeps counting across scene reloads. Each reload through
 * clicSuivant therefore builds a new staircase and writes images under new names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Builds a word staircase from 2 to 7 letters where each word contains every letter of the
/// previous one plus one more, shows one displayer per word, and can export puzzle and answer
/// images in the Oblera and Pelradex colour schemes.
/// </summary>
public class QuestionEscalierMots : MonoBehaviour
{
	public GameObject affichageConsigne;
	private List<WordBonMot> listMotsAtrouve = new List<WordBonMot>();
	/// <summary>
	/// Words found to have no successor; they are skipped as candidates for the rest of this
	/// instance's life.
	/// </summary>
	private List<string> listMotSansSuitePossible = new List<string>();
	private List<AfficheurMotEscalier> listAfficheurMot = new List<AfficheurMotEscalier>();
	private LectureDicoAvecCongugaison scriptLectureDico;
	private static bool dictionnaireDejaCharge = false;
	public static int nbLettresMotLePlusPetit = 2;
	public static int nbLettresMotLePlusGrand = 7;
	/// <summary>
	/// Cap on iterations of the search loop in init.
	/// </summary>
	private const int nbTentativeMAX = 100000;
	public GameObject afficheurMot;
	public GameObject supportAfficheurMot;
	private const string nomDossierEscalierMots = "/EscalierMots";
	public GameObject boutonGenererImageEsaclierMots;
	public GameObject boutonSuivant;
	private static int numeroEscalierMots = 0;
	public ObjetMiseAuxCouleursGazette scriptCouleurGazette;

	void Awake()
	{
		this.afficheurMot.SetActive(false);
	}

	void Start()
	{
		StartCoroutine(init());
	}

	void Update()
	{

	}

	IEnumerator init()
	{
		if (!dictionnaireDejaCharge)
		{
			this.scriptLectureDico = gameObject.AddComponent<LectureDicoAvecCongugaison>();
			// The loaded lists are indexed by step below, index 0 holding the 2-letter words, as
			// the log shows.
			yield return StartCoroutine(this.scriptLectureDico.remplirListQuestionAvecFichier(2, 7));
			dictionnaireDejaCharge = true;
		}

		listMotsAtrouve.Clear();
		int i = 0;
		// Each iteration adds or removes at most one word; the loop stops at 6 words (7 - 2 + 1)
		// or after 100000 tries.
		for (; listMotsAtrouve.Count < (nbLettresMotLePlusGrand - nbLettresMotLePlusPetit + 1) && i < nbTentativeMAX; i++)
		{
			// A copy, so removing rejected candidates leaves the shared dictionary intact.
			List<WordBonMot> listMot = FonctionGeneral.copieList<WordBonMot>(LectureDicoAvecCongugaison.listMotVsNbCharAvecDef[listMotsAtrouve.Count]);

			if (listMotsAtrouve.Count == 0)//mot de base
			{
				this.listMotsAtrouve.Add(listMot[UnityEngine.Random.Range(0, listMot.Count)]);
				FonctionDebug.Log("Mot 2 lettres : " + listMotsAtrouve[listMotsAtrouve.Count - 1].word + " / d : " + listMotsAtrouve[listMotsAtrouve.Count - 1].def);
			}
			else //mots composé de lettre commun avec mot precedent
			{
				string motPrecedent = listMotsAtrouve[listMotsAtrouve.Count - 1].word;

				// Draws candidates at random, removing each rejected one, until one fits or none
				// are left.
				while (listMot.Count > 0)
				{
					int randomMot = UnityEngine.Random.Range(0, listMot.Count);
					bool possible = true;

					if (!this.listMotSansSuitePossible.Contains(listMot[randomMot].word))
					{

						List<string> listLettreMotActuel = new List<string>();
						for (int j = 0; j < listMot[randomMot].word.Length; j++)
						{
							listLettreMotActuel.Add(listMot[randomMot].word[j].ToString());
						}

						// Multiset check: each letter of the previous word must be matched and
						// removed once, so with previous ET, candidate TES passes and candidate
						// TAS fails.
						for (int j = 0; j < motPrecedent.Length; j++)
						{
							int idLettreEnCommun = listLettreMotActuel.IndexOf(motPrecedent[j].ToString());
							if (idLettreEnCommun == -1)
							{
								possible = false;
								break;
							}
							else
							{
								listLettreMotActuel.RemoveAt(idLettreEnCommun);
							}

						}

						if (possible)
						{
							// Only the 3-letter word may simply extend the 2-letter one; later
							// candidates that start with the previous word are rejected.
							if (listMotsAtrouve.Count < 2 || !listMot[randomMot].word.StartsWith(motPrecedent)) //verif si son préfixe existe déjà
							{
								this.listMotsAtrouve.Add(listMot[randomMot]);
								FonctionDebug.Log("Mot " + (listMotsAtrouve.Count + 1).ToString() + " lettres : " + listMotsAtrouve[listMotsAtrouve.Count - 1].word + " / d : " + listMotsAtrouve[listMotsAtrouve.Count - 1].def);
								break;
							}
						}

						listMot.RemoveAt(randomMot);
					}
					else
					{
						listMot.RemoveAt(randomMot);
					}
				}

				// If nothing was added, the last word is still the previous one: it is blacklisted
				// and removed so the next try picks another word of that size. A dead 2-letter
				// word leaves the list empty, and a new base word is drawn.
				if (motPrecedent == listMotsAtrouve[listMotsAtrouve.Count - 1].word)//si besoin de revenir en arriere
				{
					this.listMotSansSuitePossible.Add(motPrecedent);
					this.listMotsAtrouve.RemoveAt(listMotsAtrouve.Count - 1);
				}
			}
		}

		// The displayers are built only when the search finished within the cap; otherwise nothing
		// is shown.
		if (i < nbTentativeMAX)
		{
			//instantiation des afficheur + initialisation
			for (int k = 0; k < listMotsAtrouve.Count; k++)
			{
				GameObject go = UnityEngine.GameObject.Instantiate(this.afficheurMot, this.supportAfficheurMot.transform);
				go.SetActive(true);
				this.listAfficheurMot.Add(go.GetComponent<AfficheurMotEscalier>());
				scriptCouleurGazette.listObjetsModifCouleur.Add(go.GetComponent<SousObjetMiseAuxCouleursGazette>());

				if (k == 0)
				{
					this.listAfficheurMot[0].init("", fonctionGeneral.majusculeSansAccents(listMotsAtrouve[k].word), true);
				}
				else
				{
					string motFour = fonctionGeneral.majusculeSansAccents(listMotsAtrouve[k - 1].word);
					string motApoc = fonctionGeneral.majusculeSansAccents(listMotsAtrouve[k].word);

					List<string> listLettreMotFour = new List<string>();
					string lettreEnTrop = "";
					for (int j = 0; j < motFour.Length; j++)
					{
						listLettreMotFour.Add(motFour[j].ToString());
					}

					// The added letter is the first letter of the longer word left unmatched once
					// the shorter word's letters are removed: ET then TES gives S.
					for (int j = 0; j < motApoc.Length; j++)
					{
						int idLettreEnCommun = listLettreMotFour.IndexOf(motApoc[j].ToString());
						if (idLettreEnCommun == -1)
						{
							lettreEnTrop = motApoc[j].ToString();
							break;
						}
						else
						{
							listLettreMotFour.RemoveAt(idLettreEnCommun);
						}
					}

					this.listAfficheurMot[this.listAfficheurMot.Count - 1].init(lettreEnTrop, fonctionGeneral.majusculeSansAccents(listMotsAtrouve[k].word), false);
				}
			}
		}
	}

	public void decouvrirEscalier()
	{
		for (int i = 0; i < this.listAfficheurMot.Count; i++)
		{
			this.listAfficheurMot[i].decouvrirMot();
		}

		affichageConsigne.SetActive(false);
	}

	public void recouvrirEscalier()
	{
		// Starts at 1, so the first word stays uncovered.
		for (int i = 1; i < this.listAfficheurMot.Count; i++)
		{
			this.listAfficheurMot[i].recouvrirMot();
		}

		affichageConsigne.SetActive(true);
	}

	//***Function bouton
	public void clicSuivant()
	{
		SceneControllerLauncher.loadByName("QuestionEscalierMots");
	}

	public void clicGenererImageEscalier()
	{
		StartCoroutine(genererImagesEscalier());
	}

	IEnumerator genererImagesEscalier()
	{
		// Incremented before the captures, so the first set of images is numbered 1.
		numeroEscalierMots++;
		if (!Directory.Exists(InfoGeneral.repertoireLauncher + nomDossierEscalierMots))
		{
			Directory.CreateDirectory(InfoGeneral.repertoireLauncher + nomDossierEscalierMots);
		}

		//init affichage Oblera sans lettre
		boutonGenererImageEsaclierMots.SetActive(false);
		boutonSuivant.SetActive(false);
		scriptCouleurGazette.mettreAuxCouleursOblera();
		// Each yield lets a frame render the new colours and visibility, and the one after a
		// capture lets CaptureScreenshot, which writes at the end of the frame, finish before the
		// next change.
		yield return null;

		// Four images are written: Oblera puzzle and answer, then Pelradex puzzle and answer.
		ScreenCapture.CaptureScreenshot(InfoGeneral.repertoireLauncher + "/EscalierMots/EscalierOblera" + numeroEscalierMots.ToString() + ".jpg", 1);
		yield return null;

		//affichage Oblera avec lettre
		decouvrirEscalier();
		boutonSuivant.SetActive(false);
		yield return null;

		ScreenCapture.CaptureScreenshot(InfoGeneral.repertoireLauncher + "/EscalierMots/EscalierOblera" + numeroEscalierMots.ToString() + "Correction.jpg", 1);
		yield return null;

		//init affichage Pelradex sans lettre
		recouvrirEscalier();
		scriptCouleurGazette.mettreAuxCouleursGazettePelradex();
		boutonSuivant.SetActive(false);
		yield return null;

		ScreenCapture.CaptureScreenshot(InfoGeneral.repertoireLauncher + "/EscalierMots/EscalierPelradex" + numeroEscalierMots.ToString() + ".jpg", 1);
		yield return null;

		//affichage Pelradex avec lettre
		decouvrirEscalier();
		boutonSuivant.SetActive(false);
		yield return null;

		ScreenCapture.CaptureScreenshot(InfoGeneral.repertoireLauncher + "/EscalierMots/EscalierPelradex" + numeroEscalierMots.ToString() + "Correction.jpg", 1);
		yield return null;

		// The Next button comes back only after the last capture.
		boutonSuivant.SetActive(true);
	}
}
