/*
 * Serializable establishment record, kept in a static cache of preloaded instances, with lookups
 * by ID and predicates for access and client status. Most predicates combine the establishment's
 * own Facturation with the Facturation of its legal grouping, found by idGroupementJuridique in
 * Groupement's own static cache. When the grouping ID is -1, or the grouping has not been
 * preloaded, only the establishment's own billing counts. Groupings should therefore be loaded
 * into Groupement.listPreCharge before these queries run, or their rights are silently ignored.
 * The two ajuster methods instead write merged rights back into this instance's Facturation.
 */
using System.Collections.Generic;

[System.Serializable]
public class Etablissement
{
	public Etablissement()
	{
		ID = -1;
		listIdUtilisateur = new List<int>();
		listIdOutilAutorise = new List<int>();
		// Game stages holding questions, with each stage's questions also split into difficulty
		// buckets. listEtapeDeJeuFichier holds the source stages; initEtapeDispo rebuilds
		// listEtapeDeJeuDispo as filtered copies, which later methods shrink as questions are
		// used. The bucket range comes from the static niveauMin and niveauMax. The copy
		// constructor overwrites these statics, so the most recent copy decides the range that
		// ajoutQuestionDansListQuestion and the parameterless constructors use.
		listIdFamille = new List<int>();
		idAdmin = -1;
		idTypeEtablissement = -1;
		idTypeCategorie = -1;
		idGroupementJuridique = -1;
		idGroupementCommercial = -1;
		listIdPublicAccueillis = new List<int>();
		listIdModeDaccueil = new List<int>();
		idReferentPelradex = -1;
		listIdRecompense = new List<int>();
		listFactureDevis = new List<string>();
		nomDevisRenouvellement = "";
		numeroDepartement = 0;
		nomDepartement = "";
		numSiret = 0;
		raisonSocial = "";
		adresse = "";
		codePostal = 0;
		ville = "";
		telephone = "";
		fax = "";
		url = "";
		longitude = "";
		latitude = "";
		nombreLits = 0;
		nombreLitsFactures = 0;
		nomRegion = "";
		email = "";
		autreInformation = "";
		prixNegocieParMois = 0.0;
		nbUtilisateurSupplementaire = 0;
		facturation = new Facturation();
		donneesProspe = new DonneesProspe();
		secteur = "";
		typeEtablissement = 0;
	}

	/// <summary>
	/// Deduplicates by ID: if an entry with the same ID is already cached, the new instance is
	/// dropped rather than replacing it, so the first one loaded wins. A null argument throws when
	/// ID is read.
	/// </summary>
	public static void ajoutEtablissementPrecharge(Etablissement inEtablissement)
	{
		if (Etablissement.recupEtablissementPrecharge(inEtablissement.ID) == null)
		{
			Etablissement.listPreCharge.Add(inEtablissement);
		}
	}

	/// <summary>
	/// Linear scan returning the first entry whose ID matches, or null when none does or the list
	/// is empty.
	/// </summary>
	public static Etablissement recupEtablissementDansList(int inIdEtablissement, List<Etablissement> inList)
	{
		for (int i = 0; i < inList.Count; i++)
		{
			if (inList[i].ID == inIdEtablissement)
			{
				return inList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Same linear first-match search as recupEtablissementDansList, run over the shared static
	/// cache.
	/// </summary>
	public static Etablissement recupEtablissementPrecharge(int inIdEtablissement)
	{
		for (int i = 0; i < Etablissement.listPreCharge.Count; i++)
		{
			if (Etablissement.listPreCharge[i].ID == inIdEtablissement)
			{
				return Etablissement.listPreCharge[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Filters the cache on the effective level from niveauUtilisateur(), which also counts the
	/// grouping's level, so an establishment can pass the 10000 threshold through its grouping
	/// alone. Null entries are skipped, and a new list is returned each call.
	/// </summary>
	public static List<Etablissement> recupEtablissementsPelradex()
	{
		List<Etablissement> list = new List<Etablissement>();
		for (int i = 0; i < Etablissement.listPreCharge.Count; i++)
		{
			if (Etablissement.listPreCharge[i] != null && Etablissement.listPreCharge[i].niveauUtilisateur() >= 10000)
			{
				list.Add(Etablissement.listPreCharge[i]);
			}
		}
		return list;
	}

	/// <summary>
	/// Turns the legacy level fields into access flags and a floor for nouveauNiveauUtilisateur. It
	/// only ever sets flags to true and raises the level, so it never removes rights. Example:
	/// niveauUtilisateur 2, niveauUtilisateurJukeBox 5, nouveau 0 sets all four flags and raises
	/// nouveau to 5.
	/// </summary>
	public void ajusterAccesAppliAvecAncienIndicateur()
	{
		if (this.facturation.niveauUtilisateur > 0)
		{
			this.facturation.accesAnimation = true;
			this.facturation.accesRemueMeninge = true;
		}
		if (this.facturation.niveauUtilisateurJukeBox > 0)
		{
			this.facturation.accesJukeBox = true;
		}
		if (this.facturation.niveauUtilisateur > 0 && this.facturation.niveauUtilisateurJukeBox > 0)
		{
			this.facturation.accesGazette = true;
		}
		if (this.facturation.nouveauNiveauUtilisateur < this.facturation.niveauUtilisateur)
		{
			this.facturation.nouveauNiveauUtilisateur = this.facturation.niveauUtilisateur;
		}
		if (this.facturation.nouveauNiveauUtilisateur < this.facturation.niveauUtilisateurJukeBox)
		{
			this.facturation.nouveauNiveauUtilisateur = this.facturation.niveauUtilisateurJukeBox;
		}
	}

	/// <summary>
	/// Merges the grouping's rights into this establishment: the level is raised to the grouping's
	/// if higher, and each flag the grouping has is switched on. Nothing is lowered or cleared, so
	/// calling it again is harmless. A null grouping throws.
	/// </summary>
	public void ajusterAccesAppliAvecGroupement(Groupement inGroupement)
	{
		if (this.facturation.nouveauNiveauUtilisateur < inGroupement.facturation.nouveauNiveauUtilisateur)
		{
			this.facturation.nouveauNiveauUtilisateur = inGroupement.facturation.nouveauNiveauUtilisateur;
		}
		if (inGroupement.facturation.accesAnimation)
		{
			this.facturation.accesAnimation = true;
		}
		if (inGroupement.facturation.accesJukeBox)
		{
			this.facturation.accesJukeBox = true;
		}
		if (inGroupement.facturation.accesRemueMeninge)
		{
			this.facturation.accesRemueMeninge = true;
		}
		if (inGroupement.facturation.accesGazette)
		{
			this.facturation.accesGazette = true;
		}
		if (inGroupement.facturation.accesGazetteEditable)
		{
			this.facturation.accesGazetteEditable = true;
		}
	}

	public bool estClientAnimationRemueMeninge()
	{
		if (this.idGroupementJuridique != -1)
		{
			Groupement groupement = Groupement.recupGroupementPrecharge(this.idGroupementJuridique);
			// If the grouping is found, either party's status is enough; otherwise only the
			// establishment's own billing is checked.
			return groupement == null ? this.facturation.estClientAnimationRemueMeninge() : (groupement.facturation.estClientAnimationRemueMeninge() || this.facturation.estClientAnimationRemueMeninge());
		}
		return this.facturation.estClientAnimationRemueMeninge();
	}

	public bool estClientJukeBox()
	{
		if (this.idGroupementJuridique != -1)
		{
			Groupement groupement = Groupement.recupGroupementPrecharge(this.idGroupementJuridique);
			return groupement == null ? this.facturation.estClientJukeBox() : (groupement.facturation.estClientJukeBox() || this.facturation.estClientJukeBox());
		}
		return this.facturation.estClientJukeBox();
	}

	public bool estClientGazette()
	{
		if (this.idGroupementJuridique != -1)
		{
			Groupement groupement = Groupement.recupGroupementPrecharge(this.idGroupementJuridique);
			return groupement == null ? this.facturation.estClientGazette() : (groupement.facturation.estClientGazette() || this.facturation.estClientGazette());
		}
		return this.facturation.estClientGazette();
	}

	/// <summary>
	/// The establishment's own billing is checked first, so the grouping cache is only searched
	/// when the establishment is not a client by itself.
	/// </summary>
	public bool estClient()
	{
		if (this.facturation.estClient())
		{
			return true;
		}
		if (this.idGroupementJuridique != -1)
		{
			Groupement groupement = Groupement.recupGroupementPrecharge(this.idGroupementJuridique);
			if (groupement != null)
			{
				return groupement.facturation.estClient();
			}
		}
		return false;
	}

	/// <summary>
	/// Requires an end date that DateFiltre.verifDateChoisi accepts. After that, any two or more
	/// quote or invoice names are enough; with one name, it must contain "fac" after lowercasing
	/// and accent stripping. An empty list gives false.
	/// </summary>
	public bool estAncienClient()
	{
		if (DateFiltre.verifDateChoisi(this.facturation.dateFinEngagementPrecis))
		{
			if (this.listFactureDevis.Count > 1)
			{
				return true;
			}
			for (int i = 0; i < this.listFactureDevis.Count; i++)
			{
				if (FonctionGeneral.minusculeSansAccents(this.listFactureDevis[i]).Contains("fac"))
				{
					return true;
				}
			}
		}
		return false;
	}

	public bool estClientSeulementAnimationRemueMeninge()
	{
		if (this.idGroupementJuridique != -1)
		{
			Groupement groupement = Groupement.recupGroupementPrecharge(this.idGroupementJuridique);
			// With a grouping, either party may satisfy the "only" combination, but the combined
			// checks for the other products must then be false. Example: own billing is
			// JukeBox-only, but the grouping has accesGazette, so estClientGazette is true and the
			// result is false.
			return groupement == null ? this.facturation.estClientSeulementAnimationRemueMeninge() : ((groupement.facturation.estClientSeulementAnimationRemueMeninge() || this.facturation.estClientSeulementAnimationRemueMeninge()) && !this.estClientJukeBox() && !this.estClientGazette());
		}
		return this.facturation.estClientSeulementAnimationRemueMeninge();
	}

	public bool estClientSeulementJukebox()
	{
		if (this.idGroupementJuridique != -1)
		{
			Groupement groupement = Groupement.recupGroupementPrecharge(this.idGroupementJuridique);
			return groupement == null ? this.facturation.estClientSeulementJukeBox() : ((groupement.facturation.estClientSeulementJukeBox() || this.facturation.estClientSeulementJukeBox()) && !this.estClientAnimationRemueMeninge() && !this.estClientGazette());
		}
		return this.facturation.estClientSeulementJukeBox();
	}

	public bool estClientSeulementGazette()
	{
		if (this.idGroupementJuridique != -1)
		{
			Groupement groupement = Groupement.recupGroupementPrecharge(this.idGroupementJuridique);
			return groupement == null ? this.facturation.estClientSeulementGazette() : ((groupement.facturation.estClientSeulementGazette() || this.facturation.estClientSeulementGazette()) && !this.estClientAnimationRemueMeninge() && !this.estClientJukeBox());
		}
		return this.facturation.estClientSeulementGazette();
	}

	public bool estClientPackageComplet()
	{
		if (this.idGroupementJuridique != -1)
		{
			Groupement groupement = Groupement.recupGroupementPrecharge(this.idGroupementJuridique);
			return groupement == null ? this.facturation.estClientPackageComplet() : (groupement.facturation.estClientPackageComplet() || this.facturation.estClientPackageComplet());
		}
		return this.facturation.estClientPackageComplet();
	}

	/// <summary>
	/// True for a client who matches none of the four recognised combinations. Example:
	/// accesAnimation set without accesRemueMeninge makes estClient true, but the package and every
	/// "only" check fail, so the result is true.
	/// </summary>
	public bool estClientAnormale()
	{
		return this.estClient() && !this.estClientPackageComplet() && !this.estClientSeulementAnimationRemueMeninge() && !this.estClientSeulementJukebox() && !this.estClientSeulementGazette();
	}

	/// <summary>
	/// Reads only the establishment's own flag; the grouping is not consulted here, unlike the
	/// other predicates.
	/// </summary>
	public bool estClientGazetteEditable()
	{
		return this.facturation.accesGazetteEditable;
	}

	/// <summary>
	/// The grouping's flag is used only when the establishment's own flag is false and the grouping
	/// is in the cache.
	/// </summary>
	public bool estClientForfaitHeure()
	{
		if (this.facturation.forfaitHeure)
		{
			return true;
		}
		if (this.idGroupementJuridique != -1)
		{
			Groupement groupement = Groupement.recupGroupementPrecharge(this.idGroupementJuridique);
			if (groupement != null)
			{
				return groupement.facturation.forfaitHeure;
			}
		}
		return false;
	}

	/// <summary>
	/// Effective level is the largest of the three own level fields and the grouping's
	/// nouveauNiveauUtilisateur. Example: own 0, 3 and 1, grouping 7 gives 7. A grouping with null
	/// facturation is ignored.
	/// </summary>
	public int niveauUtilisateur()
	{
		int num = this.facturation.nouveauNiveauUtilisateur;
		if (num < this.facturation.niveauUtilisateur)
		{
			num = this.facturation.niveauUtilisateur;
		}
		if (num < this.facturation.niveauUtilisateurJukeBox)
		{
			num = this.facturation.niveauUtilisateurJukeBox;
		}
		if (this.idGroupementJuridique != -1)
		{
			Groupement groupement = Groupement.recupGroupementPrecharge(this.idGroupementJuridique);
			if (groupement != null && groupement.facturation != null && groupement.facturation.nouveauNiveauUtilisateur > num)
			{
				num = groupement.facturation.nouveauNiveauUtilisateur;
			}
		}
		return num;
	}

	/// <summary>
	/// Process-wide cache filled through ajoutEtablissementPrecharge and shared by every static
	/// lookup in this class and by Groupement.recupNbLitsGroupement.
	/// </summary>
	public static List<Etablissement> listPreCharge = new List<Etablissement>();

	public int ID;

	public List<int> listIdUtilisateur;

	public List<int> listIdFamille;

	public int idAdmin;

	public int idTypeEtablissement;

	public int idTypeCategorie;

	/// <summary>
	/// -1 means no legal grouping; it is the value the predicates compare against before searching
	/// the cache.
	/// </summary>
	public int idGroupementJuridique;

	public int idGroupementCommercial;

	public List<int> listIdPublicAccueillis;

	public List<int> listIdModeDaccueil;

	public int idReferentPelradex;

	public List<int> listIdRecompense;

	public List<int> listIdOutilAutorise;

	public int numeroDepartement;

	public string nomDepartement;

	public long numSiret;

	public string raisonSocial;

	public string adresse;

	public int codePostal;

	public string ville;

	public string telephone;

	public string fax;

	public string url;

	public int nombreLits;

	public int nombreLitsFactures;

	public string nomRegion;

	public string email;

	public double prixNegocieParMois;

	public int nbUtilisateurSupplementaire;

	public int typeAcquisition;

	public Facturation facturation;

	public DonneesProspe donneesProspe;

	/// <summary>
	/// Holds one of the TYPE_ETABLISSEMENT_ constants; the enum below gives each of the two values
	/// two names.
	/// </summary>
	public int typeEtablissement;

	public const int TYPE_ETABLISSEMENT_EHPAD = 0;

	public const int TYPE_ETABLISSEMENT_RESIDENCE_SERVICE = 1;

	public enum typeEtablissementEnum
	{
		typeEhpad = TYPE_ETABLISSEMENT_EHPAD,
		typeResidenceService = TYPE_ETABLISSEMENT_RESIDENCE_SERVICE,
		Ehpad = TYPE_ETABLISSEMENT_EHPAD,
		ResidenceService = TYPE_ETABLISSEMENT_RESIDENCE_SERVICE
	}

	public int nbTelechargementDernierMois;

	public int dateDerniereUtiliation;

	public static Etablissement etablissementActuel;

	public const int ID_ETABLISSEMENT_DEV = 20888;

	public const int ID_ETABLISSEMENT_MODERATEUR = 20887;

	public List<string> listFactureDevis = new List<string>();

	public string nomDevisRenouvellement = "";

	public string longitude = "";

	public string latitude = "";

	public string autreInformation = "";

	public string secteur = "";

	public string autreTypeAcquisition = "";
}
