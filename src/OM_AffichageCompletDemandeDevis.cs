/*
 * Shows one quote request in an editable panel and writes the edits back to the server. maj must
 * be called first: it keeps the Devis and the owning OM_GestionInscription, then fills the fields
 * and the status toggle. clicChangerStatusDemande copies the fields back into that same Devis
 * object and serializes it to JSON. It sends the JSON through a ModifierCaseDansBDDSpecific
 * component, using the quote database settings and the UTF-8 script. Finally it asks the owner to
 * refresh its list and hides the panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class OM_AffichageCompletDemandeDevis : MonoBehaviour {

	public InputField prenom;
	public InputField nom;
	public InputField email;
	public InputField telephone;
	public InputField etablissement;
	public InputField ville;
	public InputField infoPlus;
	public InputField date;
	public InputField notesEquipePelradex;

	public Toggle choixDejaTraite;

	public Text textStatusDeLaDemande;

	private Devis localDemandeDevis;
	private OM_GestionInscription localGestionDevis;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void maj(Devis inDemandeDevis, OM_GestionInscription inGestionDevis)
	{
		localDemandeDevis = inDemandeDevis;
		localGestionDevis = inGestionDevis;

		nom.text = localDemandeDevis.nom;
		prenom.text = localDemandeDevis.prenom;
		email.text = localDemandeDevis.email;
		telephone.text = localDemandeDevis.telephone;
		etablissement.text = localDemandeDevis.etablissement;
		ville.text = localDemandeDevis.ville;
		date.text = localDemandeDevis.dateDemande;
		infoPlus.text = localDemandeDevis.autreinfo;
		notesEquipePelradex.text = localDemandeDevis.notesPelradex;

		// The status label and the toggle are both set from ferme, so they start in agreement. The
		// label is not updated when the toggle is changed later.
		if(inDemandeDevis.ferme)
		{
			textStatusDeLaDemande.text = "DEJA TRAITEE";
			choixDejaTraite.isOn = true;
		}
		else
		{
			textStatusDeLaDemande.text = "NON TRAITEE";
			choixDejaTraite.isOn = false;
		}
	}

	public void clicChangerStatusDemande()
	{
		localDemandeDevis.ferme = choixDejaTraite.isOn;
		localDemandeDevis.nom = nom.text;
		localDemandeDevis.prenom = prenom.text;
		localDemandeDevis.email = email.text;
		localDemandeDevis.telephone = telephone.text;
		localDemandeDevis.etablissement = etablissement.text;
		localDemandeDevis.ville = ville.text;
		localDemandeDevis.autreinfo = infoPlus.text;
		localDemandeDevis.notesPelradex = notesEquipePelradex.text;
		StartCoroutine (modifierDemandeDevis ());
	}

	private IEnumerator modifierDemandeDevis()
	{
		ModifierCaseDansBDDSpecific modifierDemandeDevis = gameObject.AddComponent<ModifierCaseDansBDDSpecific>();
		yield return StartCoroutine(modifierDemandeDevis.modifierDansBDD(
			InfoGeneral.nomServerDbDevis, 
			InfoGeneral.nomUserBddDevis, 
			InfoGeneral.mdpBddDevis, 
			InfoGeneral.nomBddDevis,
			"demande_devis", 
			JsonUtility.ToJson(localDemandeDevis), 
			localDemandeDevis.ID,
			true));
		// This runs only after the update coroutine finishes, so the refreshed list is read once
		// the server has answered.
		localGestionDevis.clicCheckReafficherLesDemdandes ();
		gameObject.SetActive (false);
	}
}
