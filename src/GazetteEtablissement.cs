using System;
[Serializable]
public class GazetteEtablissement
{
}
