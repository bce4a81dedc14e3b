// CGS_balafon
//Affichage d'un CGS dans la liste des csg

using UnityEngine;
using UnityEngine.UI;

public class CGS_AfficheurCGS : MonoBehaviour
{

    #region variable gameobject unity

    public Text nomCGS;
    public Text versionCGS;
    public Text nombrePage;
    public Text statusActif;

    #endregion

    private CGS localCGS;

    
    void Start()
    {
        
    } // fin de la fonction Start

    // Update is called once per frame
    void Update()
    {
        
    } // fin de la fonction Update

    // fonction d'initialisation du script avec un CGS 
    public void init(CGS inCGS)
    {
        // Keeps a reference to the shared object, not a copy. The editor receives that same CGS
        // held in CGS.listPreCharge.
        localCGS = inCGS;

        nomCGS.text = localCGS.nom;

        versionCGS.text = localCGS.version.ToString();
        nombrePage.text = localCGS.listPages.Count.ToString();

        if (localCGS.actif)
        {
            statusActif.text = "actif";
        }
        else
        {
            // Any CGS with actif false is labelled "désactivé".
            statusActif.text = "désactivé";
        }
    } // fin de la fonction init

    #region fonction de gestion du clique

    // fonction de gestion du clique sur un cgs
    public void clicSurCGS()
    {
        // on prepare le CGS cliqué pour l'edition
        ECGS_EditeurCGS.cgsEnCoursEdition = localCGS;

        SceneControllerLauncher.loadByName("ECGS_EditeurCGS");
    } // fin de la fonction clicSurSGS

    #endregion

} // fin du script CGS_AfficheurCGS
