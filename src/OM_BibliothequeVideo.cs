/*
 * Opens the video library scene with the id that PCA_AjoutVideo left in its static field, or -1,
 * and clears that field so it is used only once.
 */
using UnityEngine;
using UnityEngine.UI;

public class OM_BibliothequeVideo : MonoBehaviour
{
    public BV_BibliothequeVideo bibliothequeVideo;

    void Start()
    {
        if (PCA_AjoutVideo.idVideoChoisi != -1)
        {
            bibliothequeVideo.init(PCA_AjoutVideo.idVideoChoisi);
            PCA_AjoutVideo.idVideoChoisi = -1;
        }
        else
        {
            bibliothequeVideo.init(-1);
        }
    }


    void Update()
    {
        
    }


    public void clicQuitter()
    {
        if (InfoGeneral.enModeration)
        {
            SceneControllerLauncher.loadByName("AccueilAdmin");
        }
    }


}
