using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Script permettant de model l'animtion d'un lettre d'une reponse ouverte
/// </summary>
public class AffichageLettreQuestionOuverte : MonoBehaviour
{
    public static string lettrePossible="ABCDEFGHIJKLMNOPQRSTUVWXYZ";
    public Text afficheLettreReponse;
    public GameObject cacheLettre;
    public GameObject curseur;
    public Text afficheLettreChoisie;
    public Image fondLettre;

    public Color couleurFondBonneLettre;
    public Color couleurTexteBonneReponse;
    public Color couleurFondMauvaiseLettre;
    public Color couleurTexteMauvaiseReponse;
    public float secondEntreAnimationLettre;

    private string lettreReponse;

    private void Awake()
    {
        cacheLettre.SetActive(true);
        curseur.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Initialise le script avec la lettre a afficher
    /// </summary>
    /// <param name="inLettre">lettre a afficher dans la case</param>
    public void init(string inLettre)
    {
        afficheLettreReponse.text = inLettre;
        if (lettrePossible.Contains(inLettre))
        {
            afficheLettreChoisie.text = "";
            cacheLettre.SetActive(true);
        }
        else
        {
            fondLettre.gameObject.SetActive(false);
            cacheLettre.SetActive(false);
        }
    }

    /// <summary>
    /// Permet d'ecrire la lettre choisi
    /// </summary>
    /// <param name="inLettre">lettre</param>
    /// <returns>retourne vrai quand la case est vide</returns>
    public bool choisiLettre(string inLettre)
    {
        curseur.SetActive(false);
        if (cacheLettre.activeSelf)
        {
            
            afficheLettreChoisie.text = inLettre;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Montre la lettre cachée comme etant decouverte
    /// </summary>
    public void decouvreLettre()
    {
        cacheLettre.SetActive(false);
    }
    /// <summary>
    /// recupere la lettre choisi ou decouverte dans la case
    /// </summary>
    /// <returns></returns>
    public string recupLettre()
    {
        
        if (cacheLettre.activeSelf)
            return afficheLettreChoisie.text;
        return afficheLettreReponse.text;
    }

    /// <summary>
    /// Affiche le curseur dans la case
    /// </summary>
    public void afficheCurseur()
    {
        curseur.SetActive(true);

    }

    /// <summary>
    /// Anime la case pour demonter si la lettre est bonne ou mauvaise
    /// </summary>
    /// <returns></returns>
    public IEnumerator animationLettre()
    {
        if (cacheLettre.activeSelf)
        {
            if (afficheLettreReponse.text == afficheLettreChoisie.text)
            {
                afficheLettreReponse.color = couleurTexteBonneReponse;
                fondLettre.color = couleurFondBonneLettre;
            }
            else
            {
                afficheLettreReponse.color = couleurTexteMauvaiseReponse;
                fondLettre.color = couleurFondMauvaiseLettre;
            }

            cacheLettre.SetActive(false);
        }
        yield break;
    }
}
