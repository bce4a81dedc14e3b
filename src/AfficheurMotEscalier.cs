/*
 * Builds the display of one word. An optional added letter appears after a plus sign, or two blank
 * slots appear when there is none, followed by one cloned letter display for each character of the
 * word. The cloned letter scripts are kept in a list, so the whole word can be uncovered or
 * covered again in one call, and each letter applies its own reveal or cover logic.
 */
using System.Collections.Generic;
using UnityEngine;

public class AfficheurMotEscalier : MonoBehaviour
{
    public GameObject afficheurVide1;
    public GameObject afficheurVide2;
    public GameObject afficheurPlus;
    public AfficheurLettreEscalier afficheurLettreAjoutee;
    public GameObject afficheurLettre;
    public GameObject supportAfficheurLettre;



    List<AfficheurLettreEscalier> lettresMot = new List<AfficheurLettreEscalier>();

    // Start is called before the first frame update
    private void Awake()
    {
        // The template stays hidden so that only its clones, activated in init, appear under the
        // support.
        afficheurLettre.SetActive(false);
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void init(string inLettreAjoutee, string inMot, bool inDecouvrir)
    {
        afficheurVide1.SetActive(false);
        afficheurVide2.SetActive(false);
        afficheurPlus.SetActive(false);
        afficheurLettreAjoutee.gameObject.SetActive(false);


        if (inLettreAjoutee == "")
        {
            afficheurVide1.SetActive(true);
            afficheurVide2.SetActive(true);
        }
        else
        {
            afficheurPlus.SetActive(true);
            afficheurLettreAjoutee.gameObject.SetActive(true);
            afficheurLettreAjoutee.init(inLettreAjoutee, true);
        }

        // Letters are appended to lettresMot without clearing it, so calling init a second time
        // adds a second set of letters after the first.
        for (int cpt = 0; cpt < inMot.Length; cpt++)
        {
            GameObject nouveauGODecorationThemeAjoute = Object.Instantiate(afficheurLettre, supportAfficheurLettre.transform);
            nouveauGODecorationThemeAjoute.SetActive(true);
            AfficheurLettreEscalier nouvScriptDecorThemeAjoute = nouveauGODecorationThemeAjoute.GetComponent<AfficheurLettreEscalier>();
            lettresMot.Add(nouvScriptDecorThemeAjoute);

            lettresMot[lettresMot.Count - 1].init(inMot[cpt] + "", inDecouvrir);
        }
    }

    public void decouvrirMot()
    {
        for (int cpt = 0; cpt < lettresMot.Count; cpt++)
        {
            lettresMot[cpt].decouvrirLettre();
        }
    }

    public void recouvrirMot()
    {
        for (int cpt = 0; cpt < lettresMot.Count; cpt++)
        {
            lettresMot[cpt].recouvrirLettre();
        }
    }
}
