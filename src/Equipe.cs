using System;
[Serializable]
public class Equipe
{
}
