using System;
[Serializable]
public class WordBonMot
{
}
