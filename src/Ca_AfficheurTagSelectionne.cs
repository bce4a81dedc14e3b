using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//----------------------------------------------------------------------
// Affichage d'un tag selectionné dans la recherche par theme du menu catalogue
//----------------------------------------------------------------------
public class Ca_AfficheurTagSelectionne : MonoBehaviour
{

    public Text affichageNomTag;
    public Ca_RechercheAnimationParTheme scriptRechercheParTag;
    private TagRechercheCatalogue localTagRechercheCatalogue;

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
    public void init(TagRechercheCatalogue inTag)
    {
        localTagRechercheCatalogue = inTag;
        // inTag must not be null.
        affichageNomTag.text = inTag.nomTag;
    }

    //----------------------------------------------------------------------
    // Fonction de retrait d'un tag
    //----------------------------------------------------------------------
    public void clicRetirerTagRecherche()
    {
        // Removes the first entry with this name from the shared list of chosen tags; the search
        // then rebuilds its display from that list.
        Ca_RechercheAnimationParTheme.tagActuellementChoisi.Remove(localTagRechercheCatalogue.nomTag);
        scriptRechercheParTag.majSuiteChoixTag();
    }

}
