using System.Collections.Generic;

/// <summary>
/// Catégorie du dictionnaire du mot le plus long (Resources catN.json) : les mots d'une longueur.
/// </summary>
[System.Serializable]
public class CatMotPLong
{
    public List<EntryMotPLong> entries = new List<EntryMotPLong>();
}
