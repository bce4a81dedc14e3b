using System;
[Serializable]
public class ElementGazetteEditable
{
}
