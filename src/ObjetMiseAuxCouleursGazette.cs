using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Passe une scene de jeu aux couleurs d'impression : celles d'Oblera ou celles de la gazette
/// Pelradex. Les elements crees pendant le jeu s'ajoutent a listObjetsModifCouleur.
/// </summary>
public class ObjetMiseAuxCouleursGazette : MonoBehaviour
{
    // numeros de couleur dans les palettes
    public static class numGazette
    {
        public const int couleur2 = 2;
        public const int couleurCache1 = 4;
    }

    public const int TYPE_COULEUR_APPLI = 0;
    public const int TYPE_COULEUR_OBLERA = 1;
    public const int TYPE_COULEUR_GAZETTE_PELRADEX = 2;

    /// <summary>
    /// Palette en cours, partagee par les elements de la scene qui ne passent pas par ce script.
    /// </summary>
    public static int typeCouleurActuelle = TYPE_COULEUR_APPLI;

    public List<Color> listCouleurAppli = new List<Color>();
    public List<Color> listCouleurOblera = new List<Color>();
    public List<Color> listCouleurGazettePelradex = new List<Color>();

    public List<SousObjetMiseAuxCouleursGazette> listObjetsModifCouleur = new List<SousObjetMiseAuxCouleursGazette>();

    void Awake()
    {
        typeCouleurActuelle = TYPE_COULEUR_APPLI;
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public void mettreAuxCouleursOblera()
    {
        typeCouleurActuelle = TYPE_COULEUR_OBLERA;
        appliquerCouleurs();
    }

    public void mettreAuxCouleursGazettePelradex()
    {
        typeCouleurActuelle = TYPE_COULEUR_GAZETTE_PELRADEX;
        appliquerCouleurs();
    }

    /// <summary>
    /// Couleur numero inNumCouleur de la palette en cours ; blanc hors de la palette.
    /// </summary>
    public Color getCouleur(int inNumCouleur)
    {
        List<Color> palette = listCouleurAppli;
        if (typeCouleurActuelle == TYPE_COULEUR_OBLERA)
        {
            palette = listCouleurOblera;
        }
        else if (typeCouleurActuelle == TYPE_COULEUR_GAZETTE_PELRADEX)
        {
            palette = listCouleurGazettePelradex;
        }

        if (inNumCouleur >= 0 && inNumCouleur < palette.Count)
        {
            return palette[inNumCouleur];
        }
        return Color.white;
    }

    private void appliquerCouleurs()
    {
        // Les entrees nulles (element sans le composant) sont sautees.
        for (int i = 0; i < listObjetsModifCouleur.Count; i++)
        {
            if (listObjetsModifCouleur[i] != null)
            {
                listObjetsModifCouleur[i].mettreAuxCouleurs(this);
            }
        }
    }
}
