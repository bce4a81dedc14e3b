using System;
[Serializable]
public class PageGE
{
}
