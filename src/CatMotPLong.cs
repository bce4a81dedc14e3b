using System;
[Serializable]
public class CatMotPLong
{
}
