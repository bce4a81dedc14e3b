/*
 * Admin screen for finding users and exporting them to CSV. Start fills the shared establishment
 * and group caches when they are empty, and restores the filter entries from static fields so they
 * survive the screen being rebuilt. A search saves the entries, clears the displayed rows and
 * tests every cached user against the toggles and text fields. It then draws up to 500 matches.
 * The export buttons open a save dialog whose callback only stores the path. Update then writes
 * either the filtered users or the participationDefi sign-ups to that file.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using System.IO;
using System.Text;
using Debug = UnityEngine.Debug;
using UnityEngine.UI;
using UnityEngine;

public class OM_ChoixUtilisateur : MonoBehaviour

{
	public GameObject supportUtilisateur;
	public Text afficheNbrUtilisateurFiltre;
	List<Utilisateur> listUtilisateurFiltre = new List<Utilisateur>();
	/// <summary>
	/// These fields are static, so the last search criteria outlive this component and are restored
	/// in Start. Every toggle defaults to on, which lets every user category through.
	/// </summary>
	private static bool choixInactif = true;
	private static bool choixCompteEssai = true;           
	private static bool choixUtilisateurPayantAnimation = true;      
	private static bool choixUtilisateurPayantJukeBox = true;
	private static bool choixUtilisateurPartenaire = true; 
	private static bool choixEquipePelradex = true;            
	private static string choixPseudo = "";                
	private static string choixPrenom = "";                  
	private static string choixNom = "";                   
	private static string choixMail = "";                      
	private static string choixEtablissement = "";              
	private static string choixInscriptionMin = "";              
	private static string choixInscriptionMax = "";               
	private static string choixTel = "";
	public Toggle filtreInactif;
	public Toggle filtreCompteEssai;
	public Toggle filtreUtilisateurPayantAnimation;
	public Toggle filtreUtilisateurPayantJukeBox;
	public Toggle filtreUtilisateurPartenaire;
	public Toggle filtreEquipePelradex;
	public InputField entreePseudo;
	public InputField entreePrenom;        
	public InputField entreeNom;         
	public InputField entreeMail;          
	public InputField entreeEtablissement; 
	public InputField entreeInscriptionMin;
	public InputField entreeInscriptionMax; 
	public InputField entreeNumTel;

	private List<Toggle> choixReferentPelradex;

	public DialogueModaleLauncher dialog;

	private string nouveauCheminExcel = "";

	private LectureBDD lectureUtilisateur;
	private LectureBDD lectureGroupement;
	/// <summary>
	/// Start sets this when no load is needed, and each cache load sets it as it finishes. While it
	/// is false, afficherUtilisateurFiltre shows nothing.
	/// </summary>
	private bool etablissementCharge;

	/// <summary>
	/// Set at the end of Start, so clicks that arrive before the filter fields are restored are
	/// ignored.
	/// </summary>
	private bool initTermine;

	
	private const int minLettreDeclanchementRecherche = 3;

	// Use this for initialization
	void Start () 
	{
		afficheNbrUtilisateurFiltre.text = "0";

		// The Etablissement and Groupement caches are static lists, so each is fetched here only
		// while it is still empty.
		if(Etablissement.listPreCharge.Count == 0)
		{
			lectureUtilisateur = gameObject.AddComponent<LectureBDD>();
			StartCoroutine(obtenirToutLesEtablissements());
		}
		else
		{
			etablissementCharge = true;
		}

		if(Groupement.listPreCharge.Count == 0)
		{
			etablissementCharge = false;
			lectureGroupement = gameObject.AddComponent<LectureBDD>();
			StartCoroutine(obtenirToutLesGroupements());
		}


		// Restores the previous criteria into the UI; enregistreFiltre writes them back on each
		// search.
		filtreInactif.isOn = choixInactif;
		filtreCompteEssai.isOn = choixCompteEssai;
		filtreUtilisateurPayantAnimation.isOn = choixUtilisateurPayantAnimation;
		filtreUtilisateurPayantJukeBox.isOn = choixUtilisateurPayantJukeBox;
		filtreUtilisateurPartenaire.isOn = choixUtilisateurPartenaire;
		filtreEquipePelradex.isOn = choixEquipePelradex;
		entreePseudo.text = choixPseudo;
		entreePrenom.text = choixPrenom;
		entreeNom.text = choixNom;
		entreeMail.text = choixMail;
		entreeEtablissement.text = choixEtablissement;
		entreeInscriptionMin.text = choixInscriptionMin;
		entreeInscriptionMax.text = choixInscriptionMax;
		entreeNumTel.text = choixTel;


		initTermine = true;
	}

	bool exportDefi = false;
	// Update is called once per frame
	void Update ()
	{
		// The dialog callback only stores the path. The export runs here on a later frame, and the
		// path is then reset so each selection exports once.
		if(nouveauCheminExcel != "")
		{
			if(exportDefi)
			{		
				StartCoroutine(filtrerAvecInscriptionDefi(nouveauCheminExcel));
			}
			else
			{
				genererExcel(nouveauCheminExcel);
			}
			nouveauCheminExcel = "";
		}
	}

	private IEnumerator obtenirToutLesEtablissements()
	{
		dialog.Open("Chargement des etablissements en cours...");
		// Reads the whole etablissement table, parses the JSON the reader kept and stores the list
		// in the shared cache.
		yield return StartCoroutine(lectureUtilisateur.lancerLecture("etablissement",true,""));
		Etablissement.listPreCharge = FonctionGeneral.recupListObjetApartirJson<Etablissement>( lectureUtilisateur.recupTableauJson());
		dialog.Open("Chargement de "+Etablissement.listPreCharge.Count.ToString()+" établissements terminé !", delegate {});
		etablissementCharge = true;
	}

	private IEnumerator obtenirToutLesGroupements()
	{
		dialog.Open("Chargement des etablissements en cours...");
		yield return StartCoroutine(lectureGroupement.lancerLecture("groupement",false,""));
		Groupement.listPreCharge = FonctionGeneral.recupListObjetApartirJson<Groupement>( lectureGroupement.recupTableauJson());
		dialog.Open("Chargement de "+Groupement.listPreCharge.Count.ToString()+" groupement terminé !", delegate {});
		etablissementCharge = true;
	}

	public void clicRechercherUtilisateur()
	{
		if(initTermine)
		{
			enregistreFiltre();
			viderListUtilisateurAffiche();
			afficherUtilisateurFiltre();
			afficheNbrUtilisateurFiltre.text = listUtilisateurFiltre.Count.ToString();
		}
	}

	public  void clicGenererExcelUtilisateur(bool inExportDefi)
	{
		exportDefi = inExportDefi;
		// On WebGL no dialog opens, so nothing is exported there.
		if(PlateformeUtilise.actuelle != PlateformeUtilise.typeSupport.webGl)
		{
			FileBrowser.SaveFilePanel("rapport_activite",  
				"rapport_activite", 
				Environment.GetFolderPath(Environment.SpecialFolder.Desktop),
				"rapport_activite", new string[]{"csv"}, null, (bool canceled, string filePath) => 
				{
					if ( canceled )
					{
						FonctionDebug.Log("[Open File] Canceled");
						return;
					}

					// Update picks this up. A cancelled dialog leaves the value empty, so nothing
					// runs.
					nouveauCheminExcel = filePath;

					FonctionDebug.Log("[Open File] Selected file: " + filePath);
				}
			);
		}
	}
	/// <summary>
	/// Writes a CSV of sign-up requests that have participationDefi set and a parseable date close
	/// enough to today. Each row is completed from the matching user and establishment when one
	/// exists.
	/// </summary>
	private IEnumerator filtrerAvecInscriptionDefi(string inFilePath)
	{
		LectureSpecificBDD lireDemandeServer = gameObject.AddComponent<LectureSpecificBDD>();
		dialog.Open("Chargement des demandes d'inscription en cours...");
		yield return StartCoroutine(lireDemandeServer.lancerLecture(
			InfoGeneral.nomServerDbInscription,
			InfoGeneral.nomUserBddInscription, 
			InfoGeneral.mdpBddInscription, 
			InfoGeneral.nomBddInscription,
			"demande_inscription", 
			true));

		List<DemandeInscription> listDemandeInscription = FonctionGeneral.recupListObjetApartirJson<DemandeInscription>( lireDemandeServer.recupTableauJson());

		List<string[]> lines = new List<string[]>();
		string[] firstLine = new string[] {
			"Date inscription", "Nom","Prenom",  "Profession", "Email","Mot de passe", "Telephone", "Periode d'essai activé", "Deja client"
		};
		lines.Add(firstLine);

		for(int i = 0; i < listDemandeInscription.Count;i++)
		{
			DateFiltre dateInscr = new DateFiltre();
			try
			{
				// dateDemande is split on slashes as year, month and day. A missing or non-numeric
				// part throws, the date becomes null, and that excludes the row.
				string[] dateFormat = System.Text.RegularExpressions.Regex.Split(listDemandeInscription[i].dateDemande,"/");
				dateInscr.annee = int.Parse( dateFormat[0] );
				dateInscr.mois = int.Parse( dateFormat[1] );
				dateInscr.jour = int.Parse( dateFormat[2] );
			}
			catch(Exception e)
			{
				dateInscr = null;
			}


			// Keeps the row only when DateFiltre.jourDate1MoinDate2 between today and the request
			// date is below 120.
			if(listDemandeInscription[i].participationDefi && dateInscr != null && DateFiltre.jourDate1MoinDate2(DateFiltre.dateAujourdhui, dateInscr) < 120)
			{
				// The password, trial and client columns start as question marks and stay that way
				// when no user has this email.
				string[] autreLine = new string[] {
					listDemandeInscription[i].dateDemande,
					listDemandeInscription[i].contact.nom,
					listDemandeInscription[i].contact.prenom,
					listDemandeInscription[i].contact.fonction,
					listDemandeInscription[i].contact.email,
					"?",
					listDemandeInscription[i].contact.telephone,
					"?",
					"?"
				};
				Utilisateur gg = Utilisateur.recupUtilisateurAvecEmail(listDemandeInscription[i].contact.email);
				if(gg != null)
				{
					autreLine[5] = gg.contact.motDePasse;
					// Marked X when DateFiltre.verifDateChoisi accepts the free-account end date,
					// and left blank otherwise.
					if(DateFiltre.verifDateChoisi(gg.dateEcheanceCompteGratuit))
						autreLine[7] = "X";
					else
						autreLine[7] = "";
					
					Etablissement gg2 = Etablissement.recupEtablissementPrecharge( gg.idEtablissement );
					// The last column is ? when the user's establishment is not in the cache, X
					// for a client, and blank otherwise.
					if(gg2 == null)
					{
						autreLine[8] = "?";
					}
					else if(gg2.estClient())
					{
						autreLine[8] = "X";	
					}
					else
					{
						autreLine[8] = "";	
					}
				}
				lines.Add(autreLine);
			}
		}



		// Rows are copied into a jagged array, and each is joined with commas onto its own line,
		// with values written unchanged.
		string[][] output = new string[lines.Count][];
		for (int i=0; i < output.Length; i++)
		{
			output[i] = lines[i];
		}
		int length = output.GetLength(0);
		string delimiter = ",";

		StringBuilder sb = new StringBuilder();

		for (int i=0; i < length; i ++)
		{
			sb.AppendLine(string.Join(delimiter, output[i]));
		}                                  

		StreamWriter outStream = System.IO.File.CreateText(inFilePath);
		// WriteLine adds one more line ending after the last row's.
		outStream.WriteLine(sb);
		outStream.Close();
		dialog.ClosePanel();
	}

	/// <summary>
	/// Writes one CSV row per filtered user, including those beyond the 500 shown on screen.
	/// Establishment and group details come from the caches.
	/// </summary>
	private void genererExcel(string inFilePath)
	{
		List<string[]> lines = new List<string[]>();
		string[] firstLine = new string[] {
			"Nom","Prenom",  "Profession", "Email", "Telephone", "Pseudo", "Nom etablissement", "Animation", "Jukebox", "Adresse", "CP", "Ville", "Groupement"
		};
		for(int i = 0; i < listUtilisateurFiltre.Count; i++)
		{
			firstLine[11]+=  listUtilisateurFiltre[i].contact.email + ",";
		}
		lines.Add(firstLine);

		for(int i = 0; i < listUtilisateurFiltre.Count;i++)
		{

			// The establishment columns default to a dash and the two client columns to blank.
			// They are filled only when the establishment is cached.
			string[] autreLine = new string[] {
				listUtilisateurFiltre[i].contact.nom,
				listUtilisateurFiltre[i].contact.prenom,
				listUtilisateurFiltre[i].contact.fonction,
				listUtilisateurFiltre[i].contact.email,
				listUtilisateurFiltre[i].contact.telephone,
				listUtilisateurFiltre[i].contact.pseudo,
				"-",
				"",
				"",
				"-",
				"-",
				"-",
				"-"
				};
			
			Etablissement gg = Etablissement.recupEtablissementPrecharge( listUtilisateurFiltre[i].idEtablissement );
			if(gg != null)
			{
				autreLine[6] = gg.raisonSocial;
				// A client column is marked only when the establishment's niveauUtilisateur is
				// positive.
				if(gg.niveauUtilisateur() > 0 && gg.estClientAnimationRemueMeninge())
					autreLine[7] = "X";
				if(gg.niveauUtilisateur() > 0 && gg.estClientJukeBox())
					autreLine[8] = "X";
				autreLine[9] = gg.adresse;
				autreLine[10] = gg.codePostal.ToString();
				autreLine[11] = gg.ville;
				// The group is found by idGroupementJuridique, and the column stays a dash when
				// the group is missing from its cache.
				Groupement gg2 = Groupement.recupGroupementPrecharge( gg.idGroupementJuridique );
				if(gg2 != null)
				{
					autreLine[12] = gg2.nom;
				}
			}
			lines.Add(autreLine);
		}

		string[][] output = new string[lines.Count][];
		for (int i=0; i < output.Length; i++)
		{
			output[i] = lines[i];
		}
		int length = output.GetLength(0);
		string delimiter = ",";

		StringBuilder sb = new StringBuilder();

		for (int i=0; i < length; i ++)
		{
			sb.AppendLine(string.Join(delimiter, output[i]));
		}                                  

		StreamWriter outStream = System.IO.File.CreateText(inFilePath);
		outStream.WriteLine(sb);
		outStream.Close();
	}

	void enregistreFiltre()
	{
		choixInactif = filtreInactif.isOn;
		choixCompteEssai = filtreCompteEssai.isOn;
		choixUtilisateurPayantAnimation = filtreUtilisateurPayantAnimation.isOn;
		choixUtilisateurPayantJukeBox = filtreUtilisateurPayantJukeBox.isOn;
		choixUtilisateurPartenaire = filtreUtilisateurPartenaire.isOn;
		choixEquipePelradex = filtreEquipePelradex.isOn;
		choixPseudo = entreePseudo.text;
		choixPrenom = entreePrenom.text;
		choixNom = entreeNom.text;
		choixMail = entreeMail.text;
		choixEtablissement = entreeEtablissement.text;
		choixInscriptionMin = entreeInscriptionMin.text;
		choixInscriptionMax = entreeInscriptionMax.text;
		choixTel = entreeNumTel.text;
	}

	void viderListUtilisateurAffiche()
	{
		// Destroy takes effect at the end of the frame, so the old rows are gone before the new
		// ones are drawn.
		foreach (Transform child in supportUtilisateur.transform) 
		{
			GameObject.Destroy(child.gameObject);
        }
	}

	public void afficherUtilisateurFiltre()
	{
		if(etablissementCharge)
		{
			// Rebuilt from the full cache on each search, so the list holds only the current
			// matches.
			listUtilisateurFiltre.Clear();
			for (int i = 0; i < Utilisateur.listPreCharge.Count; i++)
			{
				if(utilisateurCorrespondAuFiltre(Utilisateur.listPreCharge[i]))
				{
					listUtilisateurFiltre.Add(Utilisateur.listPreCharge[i]);
				}
			}

			if(listUtilisateurFiltre.Count > 0)
			{
				for (int i = 0; i < listUtilisateurFiltre.Count; i++)
				{
					// Only the first 500 matches get a row; the loop returns at the 501st. The
					// count label and the CSV still use the whole list.
					if(i < 500)
						ajouterUtilisateurAlaList(listUtilisateurFiltre[i]);
					else
						return;
				}
			}
			else
			{
				dialog.Open("Aucun Utilisateur pour cette recherche", delegate { });
			}
		}

	}

	/// <summary>
	/// Returns false as soon as any rule rejects the user. The category tests treat a user as
	/// attached only when the cached establishment lists the user's ID. niveauUtilisateur then
	/// picks the band: above 0 and below 1500 for paying, 1500 to 10000 for partner, and 10001 and
	/// above for team.
	/// </summary>
	bool utilisateurCorrespondAuFiltre(Utilisateur inUtilisateur)
	{
		Etablissement etabliss = Etablissement.recupEtablissementPrecharge(inUtilisateur.idEtablissement);

		if(!filtreInactif.isOn)
		{
			// With inactive users hidden, a user without a positive-level establishment is kept
			// only if a free-account end date is set and is not strictly before today.
			if(etabliss == null || !etabliss.listIdUtilisateur.Contains(inUtilisateur.ID) || etabliss.niveauUtilisateur() == 0)
			{
				if(!DateFiltre.verifDateChoisi(inUtilisateur.dateEcheanceCompteGratuit) 
					|| DateFiltre.date1StrictementPlusAncienne(inUtilisateur.dateEcheanceCompteGratuit,DateFiltre.dateAujourdhui))
				{
					
					return false;
				}
			}
		}

		if(!filtreCompteEssai.isOn)
		{
			// With trial accounts hidden, the same kind of user is dropped when that end date is
			// set and not yet past.
			if(etabliss == null || !etabliss.listIdUtilisateur.Contains(inUtilisateur.ID) || etabliss.niveauUtilisateur() == 0)
			{
				if(DateFiltre.verifDateChoisi(inUtilisateur.dateEcheanceCompteGratuit) 
					&& !DateFiltre.date1StrictementPlusAncienne(inUtilisateur.dateEcheanceCompteGratuit,DateFiltre.dateAujourdhui))
				{
					return false;
				}
			}
		}

		if(!filtreUtilisateurPayantAnimation.isOn)
		{
			if(etabliss != null && etabliss.listIdUtilisateur.Contains(inUtilisateur.ID) && etabliss.niveauUtilisateur() > 0 && etabliss.niveauUtilisateur() < 1500)
			{
				// An animation client is still kept when the jukebox toggle is on and the
				// establishment is also a jukebox client.
				if(etabliss.estClientAnimationRemueMeninge() && (!filtreUtilisateurPayantJukeBox.isOn || !etabliss.estClientJukeBox()))
				{
					return false;
				}
			}
		}

		if(!filtreUtilisateurPayantJukeBox.isOn)
		{

			if(etabliss != null && etabliss.listIdUtilisateur.Contains(inUtilisateur.ID) && etabliss.niveauUtilisateur() > 0 && etabliss.estClientJukeBox())
			{
				if(!filtreUtilisateurPayantJukeBox.isOn || etabliss.niveauUtilisateur() <= 0 || etabliss.niveauUtilisateur() >= 1500)
				{
					return false;
				}
			}
		}

		if(!filtreUtilisateurPartenaire.isOn)
		{
			if(etabliss != null && etabliss.listIdUtilisateur.Contains(inUtilisateur.ID) && etabliss.niveauUtilisateur() >= 1500 && etabliss.niveauUtilisateur() < 10001)
			{
				return false;
			}
		}

		if(!filtreEquipePelradex.isOn)
		{
			if(etabliss != null && etabliss.listIdUtilisateur.Contains(inUtilisateur.ID) && etabliss.niveauUtilisateur() >= 10001)
			{
				return false;
			}
		}


		// Each text filter is skipped when its entry is empty. Otherwise the entry must appear
		// inside the user's value.
		if(filtreDifferenceText(entreePseudo, 	inUtilisateur.contact.pseudo	))
		{
			return false;
		}
		if(filtreDifferenceText(entreePrenom, 	inUtilisateur.contact.prenom	))
		{
			return false;
		}
		if(filtreDifferenceText(entreeNom, 		inUtilisateur.contact.nom	))
		{
			return false;
		}
		if(filtreDifferenceText(entreeMail, 	inUtilisateur.contact.email	))
		{
			return false;
		}

		// When an establishment name is entered, users with no cached establishment are dropped.
		if(entreeEtablissement.text != "")
		{
			if(etabliss == null || filtreDifferenceText(entreeEtablissement, 	etabliss.raisonSocial	))
			{
				return false;
			}
		}

		if(filtreDateMin(entreeInscriptionMin, 	inUtilisateur.dateCreation	))
		{
			return false;
		}
		if(filtreDateMax(entreeInscriptionMax, 	inUtilisateur.dateCreation	))
		{
			return false;
		}

		if(filtreDifferenceText(entreeNumTel, 	inUtilisateur.contact.telephone	))
		{
			return false;
		}



		return true;
	}

	/// <summary>
	/// Returns true, meaning reject, when the entry is non-empty and its parsed value differs. An
	/// entry that is not an integer makes int.Parse throw.
	/// </summary>
	private bool filtreDifferenceNombre(InputField inText, int inNumero)
	{
		if(inText.text != "" && int.Parse(inText.text) != inNumero)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Returns true when the entry exceeds inNumero, so the entry acts as a lower bound; filtreMax
	/// mirrors it as an upper bound.
	/// </summary>
	private bool filtreMin(InputField inText, int inNumero)
	{
		if(inText.text != "" && int.Parse(inText.text) > inNumero)
		{
			return true;
		}
		return false;
	}
	private bool filtreMax(InputField inText, int inNumero)
	{
		if(inText.text != "" && int.Parse(inText.text) < inNumero)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Removes the slashes and compares both dates as single integers. The order holds only when
	/// both strings list the most significant part first with zero-padded parts. True means the
	/// user was created before the minimum.
	/// </summary>
	private bool filtreDateMin(InputField inText, string inDate)
	{
		if(inText.text != "")
		{
			int dateFiltre = int.Parse(inText.text.Replace("/",""));
			int date = int.Parse(inDate.Replace("/",""));
			if( dateFiltre > date )
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Uses the same integer comparison. True means the creation date is after the maximum; equal
	/// dates pass both bounds.
	/// </summary>
	private bool filtreDateMax(InputField inText, string inDate)
	{
		if(inText.text != "")
		{
			int dateFiltre = int.Parse(inText.text.Replace("/",""));
			int date = int.Parse(inDate.Replace("/",""));
			if( dateFiltre < date )
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Both strings go through FonctionGeneral.minusculeSansAccents before the substring test. True
	/// means the entry was not found in the value.
	/// </summary>
	private bool filtreDifferenceText(InputField inText, string inString)
	{
		if(inText.text != "")
		{
			string texteFiltre = FonctionGeneral.minusculeSansAccents(inText.text);
			if(!FonctionGeneral.minusculeSansAccents(inString).Contains( texteFiltre ))
			{
				return true;
			}
		}
		return false;
	}

	void ajouterUtilisateurAlaList(Utilisateur inUtilisateur)
	{
		GameObject newUtilisateur;
		// Each row is a new instance of the OM_AfficheurChoixUtilisateur resource under
		// supportUtilisateur, set up with the user and the shared dialog.
		newUtilisateur = Instantiate(Resources.Load("OM_AfficheurChoixUtilisateur",typeof(GameObject)) as GameObject, supportUtilisateur.transform);
		OM_AfficheurChoixUtilisateur afficheurUtilisateur = newUtilisateur.GetComponent<OM_AfficheurChoixUtilisateur>();
		afficheurUtilisateur.init(inUtilisateur,dialog);

	}

	public void clicRetour()
	{
		SceneControllerLauncher.loadByName("AccueilAdmin");
	}
}
