using System;
[Serializable]
public class GazetteEditable
{
}
