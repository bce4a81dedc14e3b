using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Publishes the article of an animation on the web site (scriptCreationPostBDDphp) and adds the
/// animation's image to the site's media library (scriptAjoutImageBibliWordpressphp). The server's
/// answer, the article id or the media id, stays in retour.
/// </summary>
public class ServeurCreationPostSiteInternet : MonoBehaviour
{
    public string retour = "";

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// An article ID of -1 creates the article; any other ID updates that article.
    /// </summary>
    public IEnumerator lancerCreationPost(AnimationAutomate inAnimation)
    {
        ArticleSiteInternet article = inAnimation.articleSiteInternet;
        WWWForm form = new WWWForm();
        form.AddField("idPost", article.ID);
        form.AddField("typePost", FonctionCreationPostSiteInternet.typeArticlePOST);
        form.AddField("idAuteur", FonctionCreationPostSiteInternet.idAuthorPost);
        form.AddField("statut", article.brouillon ? FonctionCreationPostSiteInternet.statusBrouillon : FonctionCreationPostSiteInternet.statusPublie);
        form.AddField("date", FonctionCreationPostSiteInternet.recupDateWeb(inAnimation.dateCreation));
        form.AddField("titre", FonctionCreationPostSiteInternet.recupNomArticleVsAnimation(inAnimation));
        form.AddField("contenu", FonctionCreationPostSiteInternet.recupContenuArticleVsAnimation(inAnimation));
        form.AddField("metaDescription", article.metaDescription);
        form.AddField("categorie", FonctionCreationPostSiteInternet.recupThemePrincipale(inAnimation));
        form.AddField("tags", FonctionCreationPostSiteInternet.recupTagsPostVsAnimation(inAnimation));
        yield return StartCoroutine(envoi(InfoGeneral.scriptCreationPostBDDphp, form));
    }

    /// <summary>
    /// The server fetches the animation's image (its small version when there is one) and attaches
    /// it to the article inIdArticle.
    /// </summary>
    public IEnumerator lancerUploadImageBibliWordPress(AnimationAutomate inAnimation, int inIdArticle)
    {
        string nomImage = OptimisationImage.recupNomImageServeurAvecExtension(InfoPCA.repertoireImageAnimationAuto, inAnimation.lienIcone);
        WWWForm form = new WWWForm();
        form.AddField("idPost", inIdArticle);
        form.AddField("urlImage", InfoGeneral.adresseServer + InfoPCA.repertoireImageAnimationAuto + nomImage);
        form.AddField("texteAlternatif", FonctionCreationPostSiteInternet.recupNomArticleVsAnimationAvecCible(inAnimation));
        yield return StartCoroutine(envoi(InfoGeneral.scriptAjoutImageBibliWordpressphp, form));
    }

    private IEnumerator envoi(string inScript, WWWForm inForm)
    {
        retour = "";
        using (UnityWebRequest www = UnityWebRequest.Post(InfoGeneral.adresseServer + inScript, inForm))
        {
            yield return www.SendWebRequest();
            if (www.result != UnityWebRequest.Result.Success)
            {
                FonctionDebug.Log("ERREUR PHP: " + www.error);
            }
            else
            {
                retour = www.downloadHandler.text;
                FonctionDebug.Log(inScript + " : " + retour);
            }
        }
    }
}
