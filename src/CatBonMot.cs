using System;
[Serializable]
public class CatBonMot
{
}
