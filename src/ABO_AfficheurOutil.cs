/*
 * Tile for one tool. init stores the tool, the dialog and the loading popup, and shows the tool's
 * name. A click opens the popup and loads the tool's first scene, or shows an error dialog when
 * that scene name is empty.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ABO_AfficheurOutil : MonoBehaviour
{
    public Text nomDeLoutil;

    OutilPelradex localOutil;
    DialogueModaleLauncher dialog;

    PopupChargement popupChargement;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public void init(OutilPelradex inOutil, DialogueModaleLauncher inDialog, PopupChargement inPopup)
    {
        localOutil = inOutil;
        dialog = inDialog;
        popupChargement = inPopup;

        nomDeLoutil.text = inOutil.nom;
    }

    public void clicSurOutil()
    {
        if (localOutil.nomPremiereSceneOutil != "")
        {
            popupChargement.Open();
            SceneControllerLauncher.loadByName(localOutil.nomPremiereSceneOutil);
        }
        else
        {
            dialog.Open("Impossible d'ouvrir " + localOutil.nom, () => { return; });
        }
    }
}
