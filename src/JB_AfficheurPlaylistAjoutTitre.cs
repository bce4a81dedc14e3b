/*
 * Shows one row in the add-to-playlist chooser and sends clicks back to the chooser. init stores
 * the playlist and the owning JB_AjouterTitreDansPlaylist. It labels the row with the playlist
 * name plus either an already-added marker, when idSonAajouter is in the first sequence, or that
 * sequence's entry count. clicSurPlaylist gives the stored playlist to the owner's
 * ajoutNouveauTitreDansPlaylistSelectionne, or opens an error dialog if init never set one.
 */
using UnityEngine;
using UnityEngine.UI;

public class JB_AfficheurPlaylistAjoutTitre : MonoBehaviour
{
    public Text nomPlaylist;
    JB_AjouterTitreDansPlaylist scriptAjouterTitre;
    AnimationAutomate localPlaylist;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public void init(AnimationAutomate inPlaylist, JB_AjouterTitreDansPlaylist inScriptAjouterTitre)
    {
        localPlaylist = inPlaylist;
        scriptAjouterTitre = inScriptAjouterTitre;
        // Only sequence 0 is read, so listSequences must have at least one element.
        int nbQuestion = inPlaylist.listSequences[0].listQuestions.Count;
        if(inPlaylist.listSequences[0].listQuestions.Contains(inScriptAjouterTitre.idSonAajouter))
        {
            nomPlaylist.text = inPlaylist.nom + " (déjà ajouté)";
            return;
        }

        // Counts of 0 and 1 use the singular suffix, for example " (1 titre)"; 2 or more use " (n
        // titres)".
        if (nbQuestion < 2)
        {
            nomPlaylist.text = inPlaylist.nom + " (" + nbQuestion.ToString() + " titre)";
            return;
        }
        nomPlaylist.text = inPlaylist.nom + " (" + nbQuestion.ToString() + " titres)";
    }

    public void clicSurPlaylist()
    {
        if(localPlaylist != null)
        {
            // The save coroutine is started on this row's MonoBehaviour, so its run is tied to
            // this row's GameObject staying active.
            StartCoroutine(scriptAjouterTitre.ajoutNouveauTitreDansPlaylistSelectionne(localPlaylist));
        }
        else
        {
            scriptAjouterTitre.dialog.Open("Une erreur est survenu...", () => { });
        }
    }
}
