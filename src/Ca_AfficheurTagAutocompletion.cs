using UnityEngine;
using UnityEngine.UI;

//----------------------------------------------------------------------
// Affichage d'un tag d'autocompletion dans la recherche par theme du menu catalogue
//----------------------------------------------------------------------
public class Ca_AfficheurTagAutocompletion : MonoBehaviour
{
    public Text affichageNomTag;
    public Text affichageNombreAnimation;
    private TagRechercheCatalogue localTagRechercheCatalogue;
    // script de liaison
    private Ca_PopupAutoCompletionTagRecherche scriptPopUpAutoCompletion;

    //---------------------------------------------------
    // Start is called before the first frame update
    //---------------------------------------------------
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    //----------------------------------------------------------------------
    // Fonction d'initialisation de l'afficheur
    //----------------------------------------------------------------------
    public void init(TagRechercheCatalogue inTag,Ca_PopupAutoCompletionTagRecherche inCa_PopupAutoCompletionTagRecherche)
    {
        affichageNomTag.text = inTag.nomTag;
        // Shows the count the tag held at init; it is not refreshed afterwards.
        affichageNombreAnimation.text = inTag.nombreAnimation.ToString();
        localTagRechercheCatalogue= inTag;  
        scriptPopUpAutoCompletion = inCa_PopupAutoCompletionTagRecherche;
    }

    //----------------------------------------------------------------------
    // Fonction de clic sur l'afficheur
    //----------------------------------------------------------------------
    public void clicSurTag()
    {
        // init must have run first, since the click is forwarded to the popup that created this
        // item.
        scriptPopUpAutoCompletion.clicSurTag(localTagRechercheCatalogue);
    }

    //----------------------------------------------------------------------
    // Fonction de recuperation de l'entree
    //----------------------------------------------------------------------
    public TagRechercheCatalogue recupTag()
    {
        // Lets the popup's Enter key handling pick the tag of the first suggestion.
        return localTagRechercheCatalogue;
    }
}
