using System;
using System.Collections.Generic;

/// <summary>
/// Page de la gazette d'un établissement : un ou deux articles, ou un PDF personnalisé à la place.
/// </summary>
[Serializable]
public class PageGE
{
    public string nom;
    public List<ArticleGE> listeArticle;
    public string pdfPersonalise;   // nom du PDF dans le répertoire des PDF de l'établissement, "" sinon

    public PageGE()
    {
        nom = "";
        listeArticle = new List<ArticleGE>();
        pdfPersonalise = "";
    }

    /// <summary>
    /// Reprend le contenu de inPage, pour que la page déjà rangée dans la gazette en édition change.
    /// </summary>
    public void maj(PageGE inPage)
    {
        nom = inPage.nom;
        listeArticle = inPage.listeArticle;
        pdfPersonalise = inPage.pdfPersonalise;
    }
}
