/*
 * Serializable texts of one website article for an animation. An ID of -1 means no post exists
 * yet, and new articles start as drafts.
 */
using UnityEngine;

[System.Serializable]
public class ArticleSiteInternet
{
    public int ID = -1;
    public string nomModuleTitre = "";
    public string motsClefs ="";
    public string cible = "";
    public string nomAnimation = "";
    public string phraseAvecDateCreation = "";
    public string descriptionAnimation = "";
    public string nomModuleTexte = "";
    public string suitePhraseDifficulte = "";
    public string phraseTempsAnimation = "";
    public string metaDescription = "";
    public bool brouillon = true;
}
