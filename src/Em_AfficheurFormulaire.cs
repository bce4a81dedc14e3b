/*
 * List row for one game form. majFormulaire shows the form's name, default time, difficulty, and
 * public and active flags. The add button appends the form's ID to the module being edited in
 * InfoOM.
 */
using UnityEngine;
using UnityEngine.UI;

public class Em_AfficheurFormulaire : MonoBehaviour
{
    //Public
    public Text nom;
    public Text temps;
    public Text difficulte;
    public Text isPublic;
    public Text actif;


    //Privé
    FormulaireJeu formulaire;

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

    public void clicAjouterFormulaire()
    {
        // Each click appends the ID, so repeated clicks list it more than once.
        InfoOM.moduleEnEdition.listFormulaire.Add(formulaire.ID);
        
    }


}
