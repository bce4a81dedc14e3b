using UnityEngine;

/// <summary>
/// Moderation scene that opens the image library with no image preselected.
/// </summary>
public class OM_BibliothequeImage : MonoBehaviour
{
    public BibliothequeImage bibliothequeImage;

    // Use this for initialization
    void Start () {
        bibliothequeImage.init(-1);
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void clicQuitter()
    {
        // Leaving is possible only in moderation mode.
        if (InfoGeneral.enModeration)
            SceneControllerLauncher.loadByName("AccueilAdmin");
    }
}
