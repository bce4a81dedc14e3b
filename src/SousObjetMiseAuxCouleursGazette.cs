using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A poser sur un element d'une scene de jeu a imprimer : chaque texte ou image listes prend la
/// couleur de la palette (Oblera ou gazette) donnee par le numero de couleur a la meme place.
/// </summary>
public class SousObjetMiseAuxCouleursGazette : MonoBehaviour
{
    public List<Text> listTexte = new List<Text>();
    public List<int> listNumCouleurTexte = new List<int>();
    public List<Image> listImage = new List<Image>();
    public List<int> listNumCouleurImage = new List<int>();

    void Start()
    {
    }

    void Update()
    {
    }

    public void mettreAuxCouleurs(ObjetMiseAuxCouleursGazette inScriptCouleur)
    {
        for (int i = 0; i < listTexte.Count && i < listNumCouleurTexte.Count; i++)
        {
            if (listTexte[i] != null)
            {
                listTexte[i].color = inScriptCouleur.getCouleur(listNumCouleurTexte[i]);
            }
        }
        for (int i = 0; i < listImage.Count && i < listNumCouleurImage.Count; i++)
        {
            if (listImage[i] != null)
            {
                listImage[i].color = inScriptCouleur.getCouleur(listNumCouleurImage[i]);
            }
        }
    }
}
