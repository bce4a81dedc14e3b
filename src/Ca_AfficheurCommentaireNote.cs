/*
 * Fills one comment card from a rating and comment record, then computes where the next card
 * should start. init places the card, then sets the author line, date, stars, comment text and
 * optional reply. After assigning each text it waits a frame, reads the text's height and sizes
 * the background behind it. The caller must wait for init to finish before reading
 * recupPositionCommentaireSuivant, and the record and responder kept by init are reused by the
 * reply button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Ca_AfficheurCommentaireNote : MonoBehaviour
{
    [SerializeField] public GameObject ensembleEditeurComm;
    [SerializeField] public Text affichageEditeur;
    [SerializeField] public Text affichageDate;
    [SerializeField] public Toggle[] affichageNote;
    [SerializeField] public Text affichageCommentaire;
    [SerializeField] public Image affichageFondCommentaire;
    /* Reponse Pelradex */
    [SerializeField] public GameObject ensembleReponsePelradex;
    [SerializeField] public Text affichageReponsePelradex;
    [SerializeField] public Image affichageFondReponsePelradex;

    [SerializeField] public GameObject ensembleNote;
    [SerializeField] public GameObject ensembleCommentaire;
    [SerializeField] public GameObject boutonRepondreCommentaire;

    OM_ReponseCommentairePelradex localReponseCommentairePelradex;
    NoteCommentaire localNoteCommentaire;
    /// <summary>
    /// Position of the next card in the parent's local space, meaningful only once init has
    /// finished.
    /// </summary>
    Vector3 positionComSuivant;

    /// <summary>
    /// The reply button appears only in moderation or for an admin; clicReponsePelradex checks the
    /// same condition again.
    /// </summary>
    void Start()
    {
        /* activer le bouton reponse si besoin */
        if (InfoGeneral.enModeration || AccesAppli.estAdminPelradex())
        {
            boutonRepondreCommentaire.SetActive(true);
        }
        else
        {
            boutonRepondreCommentaire.SetActive(false);
        }
    }

    public IEnumerator init(NoteCommentaire inNoteCommentaire, Vector3 inStartPosition, OM_ReponseCommentairePelradex inReponseCommentairePelradex)
    {
        // The gap below the card starts at the note block height and grows by that height again
        // when stars are shown.
        float offsetEntreCommentaire = ensembleNote.GetComponent<RectTransform>().sizeDelta.y;
        float positionPochainElementInterieur = 0;
        localNoteCommentaire = inNoteCommentaire;
        localReponseCommentairePelradex = inReponseCommentairePelradex;

        /*init position avant ajout des elements */
        this.gameObject.GetComponent<RectTransform>().localPosition = inStartPosition;
        /* MaJ editeur*/
        if (Utilisateur.recupUtilisateurPrecharge(inNoteCommentaire.idEditeur) != null)
        {
            // In moderation or group-admin mode the animation name is appended, but only when that
            // animation is cached.
            if ((InfoGeneral.enModeration || AG_AccueilAdminGroupement.adminGroupementEnCours) && AnimationAutomate.recupAnimationAutomatePrecharge(inNoteCommentaire.idAnimation) != null)
            {
                affichageEditeur.text = Utilisateur.recupUtilisateurPrecharge(inNoteCommentaire.idEditeur).contact.recupNomTexte() + " / " + AnimationAutomate.recupAnimationAutomatePrecharge(inNoteCommentaire.idAnimation).nom;
            }
            else
            {
                affichageEditeur.text = Utilisateur.recupUtilisateurPrecharge(inNoteCommentaire.idEditeur).contact.recupNomTexte();
            }
        }
        else
        {
            // An author missing from the cache leaves the name blank.
            affichageEditeur.text = "";
        }

        /* MaJ date */
        if (inNoteCommentaire.actif)
        {
            affichageDate.text = inNoteCommentaire.dateCreation.recupDateTexte();
        }
        else
        {
            affichageDate.text = "(inactif)";
        }
        /* Gestion commentaire  et note*/
        positionPochainElementInterieur = -ensembleEditeurComm.GetComponent<RectTransform>().sizeDelta.y;
        float hauteurNote = ensembleNote.GetComponent<RectTransform>().sizeDelta.y;
        // A note of 0 or less, such as -1, hides the stars and moves the comment block up by the
        // note height to close the space.
        if (inNoteCommentaire.note > 0)
        {
            /* maj affichage nb etoiles */
            for (int i = 0; i < affichageNote.Length; i++)
            {
                // Toggles are lit in order up to the note; with five toggles, a note of 3 turns on
                // toggles 0 to 2.
                if (i < inNoteCommentaire.note)
                {
                    affichageNote[i].isOn = true;
                }
                else
                {
                    affichageNote[i].isOn = false;
                }
            }

            offsetEntreCommentaire += hauteurNote;
            ensembleNote.SetActive(true);
            // The running inner position is replaced by the negative note height here, not reduced
            // from the author line value.
            positionPochainElementInterieur = -ensembleNote.GetComponent<RectTransform>().sizeDelta.y;
        }
        else
        {
            Vector3 tmPEnseparateur = ensembleCommentaire.transform.localPosition;
            tmPEnseparateur.y += hauteurNote;
            ensembleCommentaire.transform.localPosition = tmPEnseparateur;
            ensembleNote.SetActive(false);
        }

        if (inNoteCommentaire.commentaire.Length > 0)
        {
            ensembleCommentaire.gameObject.SetActive(true);

            affichageCommentaire.text = inNoteCommentaire.commentaire;

            // Waits one frame so the text size read below matches the new text.
            yield return null;


            Vector3 tmpCommentairePosition = affichageCommentaire.transform.localPosition;
            Vector3 tmpFondCommentairePosition = affichageFondCommentaire.transform.localPosition;

            float offsetfond = -tmpCommentairePosition.y;
            // The background keeps its width and takes the text height plus the text's top offset
            // on each side; text at y -8 with height 40 gives a background of 56.
            affichageFondCommentaire.GetComponent<RectTransform>().sizeDelta = new Vector2(affichageFondCommentaire.GetComponent<RectTransform>().sizeDelta.x, affichageCommentaire.GetComponent<RectTransform>().sizeDelta.y + 2 * offsetfond);

            positionPochainElementInterieur -= affichageFondCommentaire.GetComponent<RectTransform>().sizeDelta.y;

        }
        else
        {
            affichageCommentaire.gameObject.SetActive(false);
            affichageFondCommentaire.gameObject.SetActive(false);
        }

        // The reply is shown only if it is non-empty and attached to a comment or to a rating
        // other than -1.
        if (inNoteCommentaire.reponsePelradex.Length > 0 && (inNoteCommentaire.commentaire.Length > 0 || inNoteCommentaire.note != -1))
        {
            ensembleCommentaire.gameObject.SetActive(true);
            
            ensembleReponsePelradex.SetActive(true);


            float yPosTmp = 0;
            if(inNoteCommentaire.commentaire.Length > 0)
            {
                // The reply sits right under the comment background, or at the top of the comment
                // block when there is no comment text.
                yPosTmp = -affichageFondCommentaire.GetComponent<RectTransform>().sizeDelta.y;
            }
            ensembleReponsePelradex.GetComponent<RectTransform>().localPosition = new Vector3(0, yPosTmp, 0);

            affichageReponsePelradex.text = inNoteCommentaire.reponsePelradex;
            yield return null;



            float offsetfondReponsePelradex = -affichageReponsePelradex.transform.localPosition.y;

            affichageFondReponsePelradex.GetComponent<RectTransform>().sizeDelta = new Vector2(affichageFondReponsePelradex.GetComponent<RectTransform>().sizeDelta.x, affichageReponsePelradex.GetComponent<RectTransform>().sizeDelta.y + 2 * offsetfondReponsePelradex);
            Vector2 sizeDeltaTmp = affichageReponsePelradex.rectTransform.sizeDelta;
            // The space taken by the reply is its background's distance from the top plus its
            // height.
            float updateOffset = -affichageFondReponsePelradex.GetComponent<RectTransform>().localPosition.y + affichageFondReponsePelradex.GetComponent<RectTransform>().sizeDelta.y;
            positionPochainElementInterieur -= updateOffset;
            
        }
        else
        {
            ensembleReponsePelradex.SetActive(false);
        }
        /* offset entre commentaire */

        positionComSuivant = this.transform.localPosition + new Vector3(0, positionPochainElementInterieur - offsetEntreCommentaire, 0);

    }
    /// <summary>
    /// Example: with a 20-high note block shown and a 56-high comment background, the inner
    /// position is -20 - 56 = -76 and the gap 40, so the next card starts 116 units below this one.
    /// </summary>
    public Vector3 recupPositionCommentaireSuivant()
    {
        return positionComSuivant;
    }

    public void clicReponsePelradex()
    {
        // Nothing happens unless init received a responder; the record sent is the one last passed
        // to init.
        if(localReponseCommentairePelradex != null)
        {
            if(InfoGeneral.enModeration || AccesAppli.estAdminPelradex())
            {
                localReponseCommentairePelradex.init(localNoteCommentaire);
            }
        }
    }
}
