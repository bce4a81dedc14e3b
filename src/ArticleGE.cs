using System;
using System.Collections.Generic;

/// <summary>
/// Article d'une page de la gazette d'un établissement : un titre, un texte et les noms des images
/// enregistrées dans le répertoire de l'établissement sur le serveur.
/// </summary>
[Serializable]
public class ArticleGE
{
    public string titre;
    public string texte;
    public List<string> listImages;

    public ArticleGE()
    {
        titre = "";
        texte = "";
        listImages = new List<string>();
    }
}
