/*
 * Each page button moves the catalogue's page number by one, marks the filter as in progress, and
 * then makes the catalogue filter and redraw its animations.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Ca_BoutonSuivantPrecedant : MonoBehaviour
{
    public Ca_Catalogue catalogue;

    void Start()
    {

    }

    void Update()
    {

    }

    public void clicPageSuivante()
    {
        catalogue.numPageActuelle++;
        catalogue.filtreCatalogue.filtreEnCours = true;
        catalogue.filtreAfficheAnimation();
    }

    public void clicPagePrecedant()
    {

        catalogue.numPageActuelle--;
        catalogue.filtreCatalogue.filtreEnCours = true;
        catalogue.filtreAfficheAnimation();
    }

}
