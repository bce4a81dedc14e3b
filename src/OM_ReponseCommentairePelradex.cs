/*
 * Edits the moderator reply and the active flag on one rating-and-comment entry. init fills the
 * panel from the entry and records its original active state. clicValider closes the panel when
 * nothing changed; otherwise it saves the entry, adjusts the animation's rating totals when the
 * active state flipped, and asks whether to email the author. The NoteCommentaire passed to init
 * is changed in place before the save.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OM_ReponseCommentairePelradex : MonoBehaviour {

    public InputField entreeReponse;
    public GameObject ensembleVisible;
    public Toggle choixActif;
    public DialogueModaleLauncher dialog;

    /// <summary>
    /// Active state at init, compared on validate to detect a change and to pick the rating
    /// adjustment.
    /// </summary>
    private bool actifAvantModeration = false;

    private NoteCommentaire localNoteCommentaire;

    private AjoutModifierCommentaireNoteBDD ajoutModifCommentaireBDD;

    private void Awake()
    {
        // The panel starts hidden and is shown only by init.
        ensembleVisible.SetActive(false);
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void init(NoteCommentaire inNoteCommentaire)
    {
        localNoteCommentaire = inNoteCommentaire;
        entreeReponse.text = inNoteCommentaire.reponsePelradex;
        choixActif.isOn = inNoteCommentaire.actif;
        actifAvantModeration = inNoteCommentaire.actif;
        ensembleVisible.SetActive(true);
    }

    public void clicValider()
    {
        // Nothing changed when both the reply text and the toggle match their values from init.
        if (localNoteCommentaire.reponsePelradex == entreeReponse.text && choixActif.isOn == actifAvantModeration)
        {
            ensembleVisible.SetActive(false);
        }
        else
        {
            StartCoroutine(modifierLeCommentaire());
        }        
    }

   IEnumerator modifierLeCommentaire()
    {
        // Fields are written onto the shared entry before it is serialised with JsonUtility.
        localNoteCommentaire.reponsePelradex = entreeReponse.text;
        localNoteCommentaire.actif = choixActif.isOn ;

        // A new writer component is added on every save.
        ajoutModifCommentaireBDD = gameObject.AddComponent<AjoutModifierCommentaireNoteBDD>();

        yield return null;
        yield return StartCoroutine(ajoutModifCommentaireBDD.ecrireDansBDD("note_commentaire",localNoteCommentaire.ID, JsonUtility.ToJson(localNoteCommentaire), localNoteCommentaire.idEditeur, localNoteCommentaire.note, localNoteCommentaire.idAnimation, localNoteCommentaire.versionAnimation, localNoteCommentaire.actif));

        // Only entries with a rating (note not -1) touch the animation totals, and only when the
        // toggle differs from its value at init.
        if (choixActif.isOn != actifAvantModeration && localNoteCommentaire.note != -1)
        {
            ModifierNoteAnimationBDD modifierNote = gameObject.AddComponent<ModifierNoteAnimationBDD>();
            // Deactivating passes the note first and -1 second; reactivating passes -1 first and
            // the note second.
            if (!choixActif.isOn)
            {
                yield return StartCoroutine(modifierNote.modifierDansBDD("anim_automate", localNoteCommentaire.idAnimation, localNoteCommentaire.note, -1));
            }
            else
            {
                yield return StartCoroutine(modifierNote.modifierDansBDD("anim_automate", localNoteCommentaire.idAnimation, -1, localNoteCommentaire.note));
            }

        }
        // Yes sends the email; No just hides the panel.
        dialog.Open("La modification a été effectué, Voulez vous envoyer un email à l'utilisateur qu'il voit la réponse au commentaire ?", () => { StartCoroutine(envoyerEmailReponseCommentairePelradex(localNoteCommentaire)); }, "Oui" , () => { ensembleVisible.SetActive(false); }, "Non");

    }

    IEnumerator envoyerEmailReponseCommentairePelradex(NoteCommentaire inNoteCommentaire)
    {
        yield return null;
        dialog.Open("Envoi de l'email en cours...");
        yield return null;
        envoyerEmailBDD scriptEnvoiMail = this.gameObject.AddComponent<envoyerEmailBDD>();
        yield return null;

        // Author and animation come from preloaded caches; a missing animation leaves the title as
        // Privé.
        Utilisateur localClientCommentaire = Utilisateur.recupUtilisateurPrecharge(inNoteCommentaire.idEditeur);


        AnimationAutomate localAnimationCommentaire = AnimationAutomate.recupAnimationAutomatePrecharge(inNoteCommentaire.idAnimation);

        string titre = "Privé";
        if (localAnimationCommentaire != null)
        {
            titre = localAnimationCommentaire.nom;
        }

        // Falls back to the current user as moderator when none is set.
        if (InfoOM.moderateurActuel == null)
        {
            InfoOM.moderateurActuel = Utilisateur.utilisateurActuel;
        }

        // A note above 0 is written as note/5, so 4 becomes 4/5; 0 and -1 give a single period.
        string noteS = ".";
        if (inNoteCommentaire.note>0)
        {
            noteS = inNoteCommentaire.note.ToString() + "/5";
        }

        // Both addresses must be present and non-empty; otherwise an error dialog shows and the
        // panel stays open.
        if (localClientCommentaire == null || localClientCommentaire.contact.email == "")
        {
            dialog.Open("Impossible de recuperer l'email du client...", () => { });
        }
        else if (InfoOM.moderateurActuel == null || InfoOM.moderateurActuel.contact.email == "")
        {
            dialog.Open("Impossible de recuperer l'email du moderateur Pelradex...", () => { });
        }
        else
        {
            // Line breaks in the comment and the reply are turned into HTML breaks for the email
            // body.
            yield return StartCoroutine(scriptEnvoiMail.envoyerEmailReponseCommentairePelradex(titre, inNoteCommentaire.dateCreation.recupDateTexte(), localClientCommentaire.contact.email, noteS ,inNoteCommentaire.commentaire.Replace("\n", "<br>\n"), InfoOM.moderateurActuel.contact.email, inNoteCommentaire.reponsePelradex.Replace("\n", "<br>\n")));



            dialog.Open("L'email a été envoyé sur " + localClientCommentaire.contact.email + "\nCe mail peut mettre quelques minutes à arriver.", () => { ensembleVisible.SetActive(false); });

        }



    }

}
