using System.Collections.Generic;

/// <summary>
/// Fichier du dictionnaire avec conjugaisons pour une longueur de mot (Resources/DicoAvecConjug/catN.json).
/// </summary>
[System.Serializable]
public class CatBonMot
{
    public List<WordBonMot> entries = new List<WordBonMot>();
}
