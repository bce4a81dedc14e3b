using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Classe permettant de construire les étoiles de notes pour le commentaire
/// </summary>
public class Note : MonoBehaviour
{
    public Toggle[] ensembleEtoile;

    private EditeurCommentaireNote editeurComentaireNote;

    private bool clicEtoileEnTraitement;

    public int noteInitial = -1;
    public int noteChoisie = -1;

    private NoteCommentaire localNoteCommentaire;


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Initialise le script pour la note.
    /// </summary>
    /// <param name="inEditeurComNote">editeur du commentaire qui possède la note</param>
    /// <param name="inNoteCommentaire">version de la note non locale</param>
    /// <param name="inChoixNote">la note choisie</param>
    public void init(EditeurCommentaireNote inEditeurComNote, NoteCommentaire inNoteCommentaire, int inChoixNote)
    {
        if (inChoixNote != -1)
            noteChoisie = inChoixNote;
        else
            noteChoisie = inNoteCommentaire.note;
        noteInitial = inNoteCommentaire.note;
        localNoteCommentaire = inNoteCommentaire;
        editeurComentaireNote = inEditeurComNote;
        if (noteChoisie != -1)
        {
            clicEtoile(noteChoisie);
        }
        else
        {
            resetNote();
        }
    }

    public void clicEtoile(int inNumEtoile)
    {
        if (!clicEtoileEnTraitement)
        {
            clicEtoileEnTraitement = true;
            for (int i = 0; i < inNumEtoile; i++)
            {
                ensembleEtoile[i].isOn = true;
            }
            for (int i = inNumEtoile; i < ensembleEtoile.Length; i++)
            {
                ensembleEtoile[i].isOn = false;
            }

            noteChoisie = inNumEtoile;

            clicEtoileEnTraitement = false;
        }
    }


    /// <summary>
    /// Reset la notation
    /// </summary>
    private void resetNote()
    {
        clicEtoileEnTraitement = true;
        for (int i = 0; i < ensembleEtoile.Length; i++)
        {
            ensembleEtoile[i].isOn = false;
        }
        clicEtoileEnTraitement = false;
    }
}
