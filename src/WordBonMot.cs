/// <summary>
/// Mot du dictionnaire avec conjugaisons (Resources/DicoAvecConjug/catN.json) : le mot et sa
/// définition, comme une entrée du mot le plus long.
/// </summary>
[System.Serializable]
public class WordBonMot : EntryMotPLong
{
}
