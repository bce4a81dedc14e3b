/*
 * Fills one note row of a ticket thread with the author's name, the date and the text. It then
 * sizes a background behind the text and places the row in a vertical stack. init runs as a
 * coroutine from a start position and a spacing. Only after it completes does
 * recupPositionCommentaireSuivant return where the next row belongs, so rows can be chained one
 * after another, each from the previous row's result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Ti_AfficheurNote : MonoBehaviour
{
    public Text affichageEditeur;
    public Text affichageDate;
    public Text affichageCommentaire;
    public Image affichageFondCommentaire;

    public GameObject ensembleEditeur;
    public GameObject ensembleCommentaire;
    public Vector3 positionCommentaireAutre;
    public Vector3 positionEditeurAutre;

    public Vector2 margeFondCommentaire;
    private NoteTicket localNoteTicket;

    /// <summary>
    /// Set only at the end of init; before that it holds the default zero vector.
    /// </summary>
    private Vector3 positionComSuivant;
    private Vector2 vect2centre = new Vector2(0.5f, 0.5f);

    /// <summary>
    /// The row's text height is added to inOffsetEntreCom. For example, a spacing of 10 with a text
    /// height of 40 puts the next row 50 units below inStartPosition.
    /// </summary>
    public IEnumerator init(NoteTicket inNoteTicket, Vector3 inStartPosition, float inOffsetEntreCom)
    {
        float offestPourProchainCom = inOffsetEntreCom;
        localNoteTicket = inNoteTicket;
        // An emitter that is not in the preloaded users is shown as INCONNU.
        Utilisateur emmeteur = Utilisateur.recupUtilisateurPrecharge(inNoteTicket.idEmmetteur);
        if (emmeteur != null)
        {
            affichageEditeur.text = emmeteur.contact.recupNomTexte();
        }
        else
        {
            affichageEditeur.text = "INCONNU";
        }
        affichageDate.text = inNoteTicket.date.recupDateTexte();
        affichageCommentaire.text = inNoteTicket.note;
        // Waits one frame so layout can react to the new text before the comment's sizeDelta is
        // read below.
        yield return 0;
        Vector3 posCom = affichageCommentaire.transform.localPosition;
        // Shifts the background left by half the horizontal margin and up by half the vertical
        // one. A margin of (20, 10) gives x-10, y+5, and the size grows by the full 20 and 10.
        posCom.x -= margeFondCommentaire.x / 2;
        posCom.y += margeFondCommentaire.y / 2;
        affichageFondCommentaire.transform.localPosition = posCom;
        affichageFondCommentaire.transform.localScale = affichageCommentaire.transform.localScale;
        Vector2 novuvelTaille = affichageCommentaire.rectTransform.sizeDelta;
        novuvelTaille.x += margeFondCommentaire.x;
        novuvelTaille.y += margeFondCommentaire.y;
        affichageFondCommentaire.rectTransform.sizeDelta = novuvelTaille;
        offestPourProchainCom += affichageCommentaire.rectTransform.sizeDelta.y;
        if (Utilisateur.utilisateurActuel != null)
        {
            // Notes from anyone other than the logged-in user move to the alternate positions.
            // With no current user, the default layout stays.
            if (inNoteTicket.idEmmetteur != Utilisateur.utilisateurActuel.ID)
            {
                ensembleEditeur.transform.localPosition = positionEditeurAutre;
                ensembleCommentaire.transform.localPosition = positionCommentaireAutre;
            }
        }
        gameObject.transform.localPosition = inStartPosition;
        // The next row sits below this one, so the offset is subtracted from y.
        positionComSuivant = inStartPosition + new Vector3(0, -offestPourProchainCom, 0);
    }

    public Vector3 recupPositionCommentaireSuivant()
    {
        return positionComSuivant;
    }


}
