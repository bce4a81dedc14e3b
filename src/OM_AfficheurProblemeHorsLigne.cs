/*
 * Fills one list row either from a reported in-game problem or from an animation usage. User and
 * animation come from preloaded caches, and raw IDs are shown when a lookup returns null. A click
 * opens the shared problem editor with the report, animation, module and user stored by the
 * problem overload. The static problemeEnEdition lets a freshly built row re-open the editor when
 * it holds the report being edited.
 */
using UnityEngine;
using UnityEngine.UI;

public class OM_AfficheurProblemeHorsLigne : MonoBehaviour
{
	public Text nomAnimation;
	public Text idAnimation;
	public Text utilisateur;
	public Text date;
	public Text heure;
	public Image couleurBouton;
	public Color couleurProblemeNonTraite;
	private SignalerProblemeEnJeu localSignalerProblemeEnJeu;
	private Utilisateur localUtilisateur;
	private AnimationAutomate localAnimation;
	private ModuleJeu localModule;

	public OM_EditerSignalerProbleme editerProbleme;
	/// <summary>
	/// This is shared across all rows and compared by ID, so it can still match rows that are
	/// rebuilt.
	/// </summary>
	public static SignalerProblemeEnJeu problemeEnEdition;
	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	public void clicSurLeProbleme()
	{
		editerProbleme.init(localSignalerProblemeEnJeu, localAnimation, localModule, localUtilisateur);
	}

	public void maj(SignalerProblemeEnJeu inSignalerProblemeEnJeu)
	{
		localSignalerProblemeEnJeu = inSignalerProblemeEnJeu;
		localUtilisateur = Utilisateur.recupUtilisateurPrecharge(inSignalerProblemeEnJeu.idUtilisateur);
		localAnimation = AnimationAutomate.recupAnimationAutomatePrecharge(inSignalerProblemeEnJeu.idAnimation);
		// The module is looked up only when the animation is known, and its name is appended in
		// brackets. For example, an animation "Quiz" with module "Maths" gives "Quiz (Maths)".
		if (localAnimation != null)
		{
			nomAnimation.text = localAnimation.nom;
			localModule = ModuleJeu.recupModulePrechargeVsIdFormulaire(localAnimation.idFormulaire);
			if (localModule != null)
			{
				nomAnimation.text += " (" + localModule.nom + ")";
			}
		}
		else
		{
			nomAnimation.text = inSignalerProblemeEnJeu.idAnimation.ToString();
		}
		idAnimation.text = inSignalerProblemeEnJeu.idAnimation.ToString();
		if (localUtilisateur == null)
		{
			utilisateur.text = inSignalerProblemeEnJeu.idUtilisateur.ToString();
		}
		else
		{
			utilisateur.text = localUtilisateur.contact.recupNomTexte();
		}
		date.text = inSignalerProblemeEnJeu.dateProbleme.recupDateTexte();
		heure.text = inSignalerProblemeEnJeu.heureProbleme.recupEnTexte();
		// The colour is only changed for untreated problems. Treated ones keep the button's
		// existing colour.
		if (!inSignalerProblemeEnJeu.problemeTraite)
		{
			couleurBouton.color = couleurProblemeNonTraite;
		}

		// When this row holds the report currently under edit (same ID), the editor is
		// re-initialised with this row's data.
		if (problemeEnEdition != null)
		{
			if (problemeEnEdition.ID == localSignalerProblemeEnJeu.ID)
			{
				editerProbleme.init(localSignalerProblemeEnJeu, localAnimation, localModule, localUtilisateur);
			}
		}
	}

	/// <summary>
	/// This overload leaves localSignalerProblemeEnJeu and localModule as they were and shows no
	/// module name.
	/// </summary>
	public void maj(UtilisationAnimation inUtilisationAnimation)
	{
		localUtilisateur = Utilisateur.recupUtilisateurPrecharge(inUtilisationAnimation.idUtilisateur);
		localAnimation = AnimationAutomate.recupAnimationAutomatePrecharge(inUtilisationAnimation.idAnimation);
		if (localAnimation != null)
		{
			nomAnimation.text = localAnimation.nom;
		}
		else
		{
			nomAnimation.text = inUtilisationAnimation.idAnimation.ToString();
		}
		idAnimation.text = inUtilisationAnimation.idAnimation.ToString();
		if (localUtilisateur == null)
		{
			utilisateur.text = inUtilisationAnimation.idUtilisateur.ToString();
		}
		else
		{
			utilisateur.text = localUtilisateur.contact.recupNomTexte();
		}
		date.text = inUtilisationAnimation.dateAnimation.recupDateTexte();
		// The time column shows a range, such as "start => end", built from the usage's start and
		// end hours.
		heure.text = inUtilisationAnimation.heureDebutAnimation.recupEnTexte() + " => " + inUtilisationAnimation.heureFinAnimation.recupEnTexte();
	}
}
