using System;
[Serializable]
public class ArticleGE
{
}
