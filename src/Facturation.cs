/// <summary>
/// Billing and access state shared by Etablissement and Groupement. Its predicates derive client
/// status from two legacy levels (niveauUtilisateur, niveauUtilisateurJukeBox), the newer
/// nouveauNiveauUtilisateur, and the per-product access flags. The broad checks accept either a
/// legacy level or a flag. The "only" and full-package checks additionally require
/// nouveauNiveauUtilisateur above zero, so legacy levels alone never satisfy them.
/// </summary>
[System.Serializable]
public class Facturation
{
	public Facturation()
	{
		this.dateInscription = "";
		this.idModePaiment = -1;
		this.dateEngagement = "";
		this.dateFinEngagement = "";
		this.dateFinEngagementPrecis = null;
		this.dateFinEngagementPrecisJukebox = null;
		this.niveauUtilisateur = 0;
		this.niveauUtilisateurJukeBox = 0;
		this.nouveauNiveauUtilisateur = 0;
		this.accesAnimation = false;
		this.accesRemueMeninge = false;
		this.accesJukeBox = false;
		this.accesGazette = false;
		this.accesGazetteEditable = false;
		// Video access is the only flag that starts true.
		this.accesVideo = true;
		this.idRecurrence = -1;
		this.sommeVersee = 0.0;
		this.sommeDue = 0.0;
		this.paimentEnCours = false;
	}

	public bool estClientAnimationRemueMeninge()
	{
		return this.niveauUtilisateur > 0 || this.accesAnimation || this.accesRemueMeninge;
	}

	public bool estClientSeulementAnimationRemueMeninge()
	{
		// Needs both animation and remue-meninge access, without JukeBox or Gazette.
		return this.nouveauNiveauUtilisateur > 0 && this.accesAnimation && this.accesRemueMeninge && !this.accesJukeBox && !this.accesGazette;
	}

	public bool estClientJukeBox()
	{
		return this.niveauUtilisateurJukeBox > 0 || this.accesJukeBox;
	}

	public bool estClientSeulementJukeBox()
	{
		return this.nouveauNiveauUtilisateur > 0 && !this.accesAnimation && !this.accesRemueMeninge && this.accesJukeBox && !this.accesGazette;
	}

	public bool estClientGazette()
	{
		// Either both legacy levels above zero or the Gazette flag alone is enough. Example:
		// levels 1 and 0 with no flag give false.
		return (this.niveauUtilisateur > 0 && this.niveauUtilisateurJukeBox > 0) || this.accesGazette;
	}

	public bool estClientSeulementGazette()
	{
		return this.nouveauNiveauUtilisateur > 0 && !this.accesAnimation && !this.accesRemueMeninge && !this.accesJukeBox && this.accesGazette;
	}

	public bool estClient()
	{
		// True if any level is above zero or any of four flags is set; accesVideo,
		// accesGazetteEditable and accesPelradexFamille are not counted.
		return this.nouveauNiveauUtilisateur > 0 || this.niveauUtilisateur > 0 || this.niveauUtilisateurJukeBox > 0 || this.accesAnimation || this.accesJukeBox || this.accesRemueMeninge || this.accesGazette;
	}

	public bool estClientPackageComplet()
	{
		// All four product flags are required; video and editable Gazette are not.
		return this.nouveauNiveauUtilisateur > 0 && this.accesAnimation && this.accesRemueMeninge && this.accesJukeBox && this.accesGazette;
	}

	public string dateInscription;

	public int idModePaiment;

	public string dateEngagement;

	public string dateFinEngagement;

	public DateFiltre dateFinEngagementPrecis;

	public DateFiltre dateFinEngagementPrecisJukebox;

	public int niveauUtilisateur;

	public int niveauUtilisateurJukeBox;

	public int nouveauNiveauUtilisateur;

	public bool accesAnimation;

	public bool accesRemueMeninge;

	public bool accesJukeBox;

	public bool accesGazette;

	public bool accesVideo;

	public bool accesGazetteEditable;

	public bool accesPelradexFamille;

	public int idRecurrence;

	public double sommeVersee;

	public double sommeDue;

	public bool paimentEnCours;

	public bool forfaitHeure;

	public DateFiltre dateDebutContratForfaitHeure;

	public int nbHeureTotalPayee;
}
