/// <summary>
/// Holds a serializable word-and-definition pair; each constructor sets any field it is not given
/// to an empty string rather than null.
/// </summary>
[System.Serializable]
public class EntryMotPLong
{
    public string word;
    public string def;

    public EntryMotPLong()
    {
        this.word = "";
        this.def = "";
    }
    public EntryMotPLong(string inMot)
    {
        this.word = inMot;
        this.def = "";
    }
    public EntryMotPLong(string inMot, string inDef)
    {
        this.word = inMot;
        this.def = inDef;
    }
}
