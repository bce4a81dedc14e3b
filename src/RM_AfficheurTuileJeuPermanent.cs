/*
 * Tile that opens the scene named in premierSceneDuJeu. initAnimation only stores the home screen,
 * dialog and popup references, and the coroutine ends without waiting. A click checks
 * accesRemueMeninge; while a download is running, it asks for confirmation before switching scene,
 * and otherwise the expiry message opens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class RM_AfficheurTuileJeuPermanent : MonoBehaviour
{

    public string premierSceneDuJeu;

    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;

    public RM_Accueil espaceAnimationRemueMeninge;

    void Awake()
    {
        
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public IEnumerator initAnimation(RM_Accueil inEspaceAnimation,DialogueModaleLauncher inDialog,PopupChargement inPopupChargement)
    {
        espaceAnimationRemueMeninge = inEspaceAnimation;
        popupChargement = inPopupChargement;
        dialog = inDialog;

        yield break;
    }

    public void clicUtiliserAnimation()
    {
        if (InfoEU.espaceUtilisateur.accesRemueMeninge)
        {
            dialog.demandeConfirmationSiCondition(TelechargementAnimation.isTelechargementEnCours(),"Le ou les téléchargements en cours vont être suspendus.", delegate {
                SceneControllerLauncher.loadByName(premierSceneDuJeu);
                });
        }
        else
        {
            dialog.ouvrirMessageDexpiration();
        }
    }
}
