/*
 * Shows one title row: init stores the title, author and listen count in public fields and writes
 * them into three Text elements, with the count converted to a string.
 */
using UnityEngine;
using UnityEngine.UI;

public class OM_afficheurTitre : MonoBehaviour {

    /// <summary>
    /// Hidden in the Inspector and set through init.
    /// </summary>
    [HideInInspector]
    public string nomTitre = "";
    [HideInInspector]
    public string nomAuteur = "";
    [HideInInspector]
    public int nbEcoute = 0;

    public Text affichageNomTitre;
    public Text affichageNomAuteur;
    public Text affichageNbreEcoute;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}


    public void init(string inNomTitre,string inNomAuteur, int inNbEcoute)
    {

        nomTitre = inNomTitre;
        nomAuteur = inNomAuteur;
        nbEcoute = inNbEcoute;

        affichageNomTitre.text = inNomTitre;
        affichageNomAuteur.text = inNomAuteur;
        affichageNbreEcoute.text = inNbEcoute.ToString();
    }
}
