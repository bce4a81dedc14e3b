// ECGS_balafon
// script pour l'édition d'une page d'un CGS

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Edit panel for one page's text, bound to the mini-page display that opened it.
/// </summary>
public class ECGS_EditerPageCGS : MonoBehaviour
{

    #region variable gameobject unity

    public GameObject ensembleVisible;

    public InputField ifTextePage;

    #endregion

    // on prépare la variable pour le AfficherPagerCGS
    private ECGS_AfficheurMiniPage scriptAfficheurMiniPage;

    
    void Start()
    {
        
    } // fin de la fonction Start

    // Update is called once per frame
    void Update()
    {
        
    } // fin de la fonction Update


    // fonction d'intiation pour l'edition d'une page du CGS
    public void init(ECGS_AfficheurMiniPage inAfficheurMiniPage)
    {
        // on affiche l'ensemble
        ensembleVisible.SetActive(true);

        // on enregistre le script pour le refresh des données en cas de sauvegarde
        scriptAfficheurMiniPage = inAfficheurMiniPage;

        // on met le texte dans la zone d'edition
        ifTextePage.text = inAfficheurMiniPage.textePageChoisi;
    } // fin de la fonction init


    #region fonction de gestion du clique

    // fonction de gestion du clique pour valider le texte
    public void clicValider()
    {
        // refresh du texte de la page
        scriptAfficheurMiniPage.textePageChoisi = ifTextePage.text;

        // on cache l'ensemble
        ensembleVisible.SetActive(false);
    } // fin de la fonction clicValider

    #endregion
} // fin du script ECGS_EditerPageCGS
