/*
 * Shows one registration request in an editable form and writes the edits back to the database.
 * maj copies the request's fields into the inputs, toggles, dropdown and date picker, and keeps
 * the request and its list manager for the click handlers. clicModifierLaDemande copies the
 * widgets back into that same request object, then a coroutine sends it as JSON and, once the
 * write finishes, asks the manager to refresh its list and hides this panel. clicGererLaDemande
 * instead passes a clone of the request through a static field, sets InfoOM flags and loads the
 * establishment-choice scene. maj must run before either click handler, since both read the stored
 * request.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OM_AffichageCompletDemandeInscription : MonoBehaviour
{
	public InputField prenom;
	public InputField nom;
	public InputField profession;
	public InputField email;
	public InputField telephone;
	public InputField codeParrainage;
	public InputField etablissement;
	public InputField ville;
	public InputField infoPlus;
	public InputField notesEquipePelradex;
	public InputField date;
	public ChoixDate choixDateTraitement;

	public Text textStatusDeLaDemande;
	public Toggle choixDemandeDevis;
	public Toggle choixDemandeVisio;
	public Toggle choixParticipationDefi;
	public Toggle choixDemandeGazetteGratuite;
	public Toggle choixEssaiBorne;
	public Toggle choixDemandeDejaTraite;
	public Dropdown choixTypeAcquisition;
	public InputField entreeAutreTypeAcquisition;

	private DemandeInscription localDemandeInscription;
	private OM_GestionInscription localGestionInscription;

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	/// <summary>
	/// The status label is chosen from the incoming request's dejaTraite, not from the toggle, so
	/// it reflects the saved state until the next save and reload.
	/// </summary>
	public void maj(DemandeInscription inDemandeInscription, OM_GestionInscription inGestionInscription)
	{
		localDemandeInscription = inDemandeInscription;
		localGestionInscription = inGestionInscription;
		nom.text = localDemandeInscription.contact.nom;
		prenom.text = localDemandeInscription.contact.prenom;
		email.text = localDemandeInscription.contact.email;
		telephone.text = localDemandeInscription.contact.telephone;
		profession.text = localDemandeInscription.contact.fonction;
		codeParrainage.text = localDemandeInscription.codeParrain;
		etablissement.text = localDemandeInscription.nomEtablissement;
		ville.text = localDemandeInscription.villeCP;
		date.text = localDemandeInscription.dateDemande;
		choixDateTraitement.init(localDemandeInscription.dateTraitement);
		infoPlus.text = localDemandeInscription.autreInformation;
		notesEquipePelradex.text = localDemandeInscription.notesEquipewivy;
		choixDemandeDevis.isOn = localDemandeInscription.demandeDevis;
		choixDemandeVisio.isOn = localDemandeInscription.demandeVisio;
		choixDemandeGazetteGratuite.isOn = localDemandeInscription.demandeGazetteGratuite;
		choixEssaiBorne.isOn = localDemandeInscription.essaiBorne;
		choixParticipationDefi.isOn = localDemandeInscription.participationDefi;
		choixDemandeDejaTraite.isOn = localDemandeInscription.dejaTraite;
		choixTypeAcquisition.value = localDemandeInscription.typeAcquisition;
		entreeAutreTypeAcquisition.text = localDemandeInscription.autreTypeAcquisition;
		if (inDemandeInscription.dejaTraite)
		{
			textStatusDeLaDemande.text = "DEJA TRAITEE";
		}
		else
		{
			textStatusDeLaDemande.text = "NON TRAITEE";
		}
	}

	public void clicGererLaDemande()
	{
		// The request goes out through a static field so that it is reachable after the scene
		// change below. Edits made there go to the clone rather than to the object held here.
		OM_GestionInscription.demandeInscriptionEnTraitement = fonctionGeneral.Clone(localDemandeInscription);
		// InfoOM is set for establishment moderation, not group moderation, with no establishment
		// marked for deletion, before the scene is loaded.
		InfoOM.etablissementAsupprimer = null;
		InfoOM.moderationEtablissement = true;
		InfoOM.moderationGroupement = false;
		SceneControllerLauncher.loadByName("OM_ChoixEtablissement");
	}

	public void clicModifierLaDemande()
	{
		// Every field is written into the same object that was passed to maj, so the caller's
		// instance changes even if the save later fails.
		localDemandeInscription.contact.nom = nom.text;
		localDemandeInscription.contact.prenom = prenom.text;
		localDemandeInscription.contact.email = email.text;
		localDemandeInscription.contact.telephone = telephone.text;
		localDemandeInscription.contact.fonction = profession.text;
		localDemandeInscription.codeParrain = codeParrainage.text;
		localDemandeInscription.nomEtablissement = etablissement.text;
		localDemandeInscription.villeCP = ville.text;
		localDemandeInscription.dateDemande = date.text;
		localDemandeInscription.dateTraitement = choixDateTraitement.recupDate();
		localDemandeInscription.autreInformation = infoPlus.text;
		localDemandeInscription.notesEquipewivy = notesEquipePelradex.text;
		localDemandeInscription.demandeDevis = choixDemandeDevis.isOn;
		localDemandeInscription.demandeVisio = choixDemandeVisio.isOn;
		localDemandeInscription.demandeGazetteGratuite = choixDemandeGazetteGratuite.isOn;
		localDemandeInscription.essaiBorne = choixEssaiBorne.isOn;
		localDemandeInscription.participationDefi = choixParticipationDefi.isOn;
		localDemandeInscription.dejaTraite = choixDemandeDejaTraite.isOn;
		// The dropdown's index, not its label, is stored as typeAcquisition, matching how maj
		// restores it.
		localDemandeInscription.typeAcquisition = choixTypeAcquisition.value;
		localDemandeInscription.autreTypeAcquisition = entreeAutreTypeAcquisition.text;

		StartCoroutine(modifierDemandeDinscription());
	}

	IEnumerator modifierDemandeDinscription()
	{
		// A new ModifierCaseDansBDDSpecific is added to this GameObject on every save.
		ModifierCaseDansBDDSpecific modifier = this.gameObject.AddComponent<ModifierCaseDansBDDSpecific>();
		// The whole request is serialised with JsonUtility and sent for the "demande_inscription"
		// table with its ID. Yielding on this coroutine makes the refresh below wait until the
		// write has completed.
		yield return StartCoroutine(modifier.modifierDansBDD(InfoGeneral.nomServerDbInscription, InfoGeneral.nomUserBddInscription, InfoGeneral.mdpBddInscription, InfoGeneral.nomBddInscription, "demande_inscription", JsonUtility.ToJson(localDemandeInscription), localDemandeInscription.ID, true));

		// Refreshing after the write lets the list show the edited values; the panel then hides
		// itself.
		localGestionInscription.clicCheckReafficherLesDemdandes();
		this.gameObject.SetActive(false);
	}
}
