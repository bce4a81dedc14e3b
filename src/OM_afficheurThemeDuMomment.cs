/*
 * Shows one theme in a list chosen through OM_ChoixThemeAnimation, with flags for a new addition
 * or a pending removal, and asks that script to refresh its animations on every click.
 */
using UnityEngine;
using UnityEngine.UI;

public class OM_afficheurThemeDuMomment : MonoBehaviour
{
    public Text nomTheme;
    public GameObject flagAjoute;
    public GameObject flagRetire;

    public ThemeEnLigne localTheme;
    OM_ChoixThemeAnimation scriptChoixThemeAnimationMoment;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void init(ThemeEnLigne inThemeEnLigne, bool inDejaMomment, OM_ChoixThemeAnimation inOM_ChoixThemeAnimation)
    {
        scriptChoixThemeAnimationMoment = inOM_ChoixThemeAnimation;
        localTheme = inThemeEnLigne;
        nomTheme.text = inThemeEnLigne.nom;
        flagRetire.SetActive(false);
        // A theme not already in the moment starts flagged as added.
        flagAjoute.SetActive(!inDejaMomment);
    }

    public void clicTheme()
    {
        // Click cycles the state: a pending removal is undone, a new addition is dropped by
        // destroying the row, and a plain theme is marked for removal.
        scriptChoixThemeAnimationMoment.lancerMajAnimationAffiche = true;
        if (flagRetire.activeSelf)
        {
            flagRetire.SetActive(false);
        }
        else if (flagAjoute.activeSelf)
        {
            FonctionDebug.Log("Detruit theme affiche");
            Destroy(gameObject);
            Destroy(this);
        }
        else
        {
            flagRetire.SetActive(true);
        }
    }
}
