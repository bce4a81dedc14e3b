/*
 * Serializable grouping record with a static cache of preloaded instances. Etablissement reads
 * this cache to merge a grouping's billing rights into its own. recupNbLitsGroupement goes the
 * other way, reading member establishments from Etablissement's cache. groupementActuel starts as
 * a default instance rather than null.
 */
using System.Collections.Generic;

[System.Serializable]
public class Groupement
{
	public Groupement()
	{
		this.ID = -1;
		this.listIdEtablissement = new List<int>();
		this.idStatut = -1;
		this.idReferentPelradex = -1;
		this.idAdmin = -1;
		this.nom = "";
		this.lienImage = "";
		this.numSiren = 0L;
		this.adresse = "";
		this.codePostal = 0;
		this.ville = "";
		this.telephone = "";
		this.url = "";
		this.longitude = 0L;
		this.latitude = 0L;
		this.nombreEtablissements = 0;
		this.email = "";
		this.autreInformation = "";
		this.exclusiviteContenus = false;
		this.creationComptePossible = false;
		this.listFactureDevis = new List<string>();
		this.facturation = new Facturation();
	}

	/// <summary>
	/// First instance loaded with a given ID wins; later ones with the same ID are dropped.
	/// </summary>
	public static void ajoutGroupementPrecharge(Groupement inGroupement)
	{
		if (Groupement.recupGroupementPrecharge(inGroupement.ID) == null)
		{
			Groupement.listPreCharge.Add(inGroupement);
		}
	}

	/// <summary>
	/// Skips null entries and returns the first ID match, or null.
	/// </summary>
	public static Groupement recupGroupementPrecharge(int inIdGroupement)
	{
		for (int i = 0; i < Groupement.listPreCharge.Count; i++)
		{
			if (Groupement.listPreCharge[i] != null && Groupement.listPreCharge[i].ID == inIdGroupement)
			{
				return Groupement.listPreCharge[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Sums nombreLits of member establishments found in Etablissement's cache, silently skipping
	/// IDs not loaded there. Example: members 4 and 9 with only 4 cached at 80 beds gives 80.
	/// </summary>
	public static int recupNbLitsGroupement(Groupement inGroupement)
	{
		int num = 0;
		for (int i = 0; i < inGroupement.listIdEtablissement.Count; i++)
		{
			Etablissement etablissement = Etablissement.recupEtablissementPrecharge(inGroupement.listIdEtablissement[i]);
			if (etablissement != null)
			{
				num += etablissement.nombreLits;
			}
		}
		return num;
	}

	public static Groupement groupementActuel = new Groupement();

	public static List<Groupement> listPreCharge = new List<Groupement>();

	public int ID;

	public List<int> listIdEtablissement;

	public int idReferentPelradex;

	public int idAdmin;

	public string lienImage = "";

	public string nom;

	public int idStatut;

	public long numSiren;

	public string adresse;

	public int codePostal;

	public string ville;

	public string telephone;

	public string url;

	public long longitude;

	public long latitude;

	public int nombreEtablissements;

	public string email;

	public string autreInformation;

	public bool exclusiviteContenus;

	public List<string> listFactureDevis = new List<string>();

	public bool clientDefi;

	public bool creationComptePossible;

	public Facturation facturation;
}
