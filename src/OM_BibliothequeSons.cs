/*
 * Opens the sound library on a starting selection taken from static hand-off fields of other
 * scenes, then clears those fields so a later visit does not reuse them.
 */
using UnityEngine;

public class OM_BibliothequeSons : MonoBehaviour
{
    public BibliothequeSon bibliothequeSon;

    // Use this for initialization
    void Start ()
    {
		
        // A karaoke sound wins and opens on extract 0; otherwise the sound and extract from
        // VisualisationSon are used only when both differ from -1.
        if(SceneKaraoke.donneeSonBiblio!= null)
        {
            FonctionDebug.Log("Donne son de karaoke : " + SceneKaraoke.donneeSonBiblio.nom);
            bibliothequeSon.init(SceneKaraoke.donneeSonBiblio.ID,0);
            SceneKaraoke.donneeSonBiblio = null;
        }
        else if (VisualisationSon.idSonChoisi != -1 && VisualisationSon.idExtraitChoisi != -1)
        {
            bibliothequeSon.init(VisualisationSon.idSonChoisi, VisualisationSon.idExtraitChoisi);
            VisualisationSon.idSonChoisi = -1;
            // The extract is reset to 0, not -1; the sound ID reset to -1 alone is enough to fail
            // the test next time.
            VisualisationSon.idExtraitChoisi = 0;
        }
        else
        {
            bibliothequeSon.init(-1,0);
        }
	}

    // Update is called once per frame
    void Update () {
		
	}

    public void clicQuitter()
    {
        if (InfoGeneral.enModeration)
            SceneControllerLauncher.loadByName("AccueilAdmin");
    }
}
