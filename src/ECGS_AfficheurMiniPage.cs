// CGS_balafon
// Script pour l'affichage d'une page d'un cgs


using UnityEngine;
using UnityEngine.UI;

public class ECGS_AfficheurMiniPage : MonoBehaviour
{

    #region variable gameobject unity

    public Text nomPage;

    // le texte correspondant a cette page
    public string textePageChoisi;


    // reference au script d'edition des page
    public ECGS_EditerPageCGS scriptEditerPage;

    #endregion

    
    void Start()
    {
        
    } // fin de la fonction Start

    // Update is called once per frame
    void Update()
    {
        
    } // fin de la fonction Update

    // fonction d'initiatilsation pour l'affichage de la page
    public void init(string inPage, int inNumPage)
    {
        // The label shows the page number passed in, not the page text.
        nomPage.text = inNumPage.ToString();

        // The edit panel reads this field and writes the edited text back into it.
        textePageChoisi = inPage;
    } // fin de la fonction init

    // fonction de gestion du clique pour editer cette page
    public void clicEdit()
    {
        // Passes itself so the panel knows where to write the validated text.
        scriptEditerPage.init(this);
    } // fin de la fonction clicEdit

} // fin du script ECGS_AfficheurMiniPage
