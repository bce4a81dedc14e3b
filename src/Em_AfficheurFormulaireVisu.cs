/*
 * Row for a form already in the module being edited. It shows the same fields as the add row. Its
 * remove button takes the form's ID out of InfoOM.moduleEnEdition.listFormulaire and destroys the
 * row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Em_AfficheurFormulaireVisu : MonoBehaviour
{
    //Public
    public Text nom;
    public Text temps;
    public Text difficulte;
    public Text isPublic;
    public Text actif;

    //Privé
    private FormulaireJeu formulaire;
    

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

    public void majFormulaire(FormulaireJeu inFormulaire)
    {
        formulaire = inFormulaire;
        nom.text = inFormulaire.afficherNomFormulaire();
        temps.text = inFormulaire.tempsDefaut.ToString();
        difficulte.text = inFormulaire.difficulteDefaut.ToString();
        isPublic.text = inFormulaire.formulairePublic.ToString();
        actif.text = inFormulaire.actif.ToString();

    }

    public void clicRetirerFormulaire()
    {
        // List.Remove drops only the first matching ID, so a form added twice keeps one entry. The
        // row is destroyed either way.
        InfoOM.moduleEnEdition.listFormulaire.Remove(formulaire.ID);
        Destroy(this.gameObject);
    }
}
