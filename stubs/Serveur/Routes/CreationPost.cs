// Stand-in for the web site's publishing scripts that ServeurCreationPostSiteInternet posts to:
// CreationPost/scriptFunctionCreationPost.php (creates or updates an article) and
// CreationPost/scriptAjoutImageBibliMediaWordpress.php (adds an image of the server to the site's media
// library and attaches it to an article). Articles and media are rows of Table("site_internet", "posts")
// and Table("site_internet", "medias"); a media's file is copied to upload/SiteInternet/medias/.
using System;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;

namespace Serveur {
    public class CreationPost : IRoutes {
        private const string BDD = "site_internet";

        private static readonly string[] champsPost = { "typePost", "idAuteur", "statut", "date", "titre", "contenu", "metaDescription", "categorie", "tags" };

        public void Map(WebApplication app, Base b) {
            // idPost -1 creates the article, another id updates it. Answers the article's id.
            Json.MapperScript(app, b, "/CreationPost/scriptFunctionCreationPost.php", form => {
                long id = Json.Entier(Json.Poste(form, "idPost", "-1"));
                var posts = b.Table(BDD, "posts");
                var post = id > 0 ? posts.FirstOrDefault(l => Json.IdDe(l) == id) : null;
                if (id > 0 && post == null) return "Erreur: article " + id + " introuvable";
                if (post == null) {
                    post = Json.NouvelleLigne();
                    post[Json.ID] = 0L;
                    post["idImage"] = -1L;
                    foreach (string champ in champsPost) post[champ] = Json.Poste(form, champ);
                    id = b.Inserer(BDD, "posts", post, Json.ID);
                } else {
                    foreach (string champ in champsPost) post[champ] = Json.Poste(form, champ);
                }
                return id.ToString();
            });

            // Copies the image named by urlImage (an address of this server) into the media library,
            // records it as the image of article idPost and answers the media's id.
            Json.MapperScript(app, b, "/CreationPost/scriptAjoutImageBibliMediaWordpress.php", form => {
                long idPost = Json.Entier(Json.Poste(form, "idPost", "-1"));
                var post = b.Table(BDD, "posts").FirstOrDefault(l => Json.IdDe(l) == idPost);
                if (post == null) return "Erreur: article " + idPost + " introuvable";
                string url = Json.Poste(form, "urlImage");
                string source = Uri.TryCreate(url, UriKind.Absolute, out Uri uri) ? Fichiers.CheminLocal(b, uri.AbsolutePath) : null;
                if (source == null || !File.Exists(source)) return "Erreur: image " + url + " introuvable";

                var media = Json.NouvelleLigne();
                media[Json.ID] = 0L;
                media["idPost"] = idPost;
                media["texteAlternatif"] = Json.Poste(form, "texteAlternatif");
                long idMedia = b.Inserer(BDD, "medias", media, Json.ID);
                string nomFichier = idMedia + "_" + Path.GetFileName(source);
                string destination = Path.Combine(b.DossierFichiers, "SiteInternet", "medias", nomFichier);
                Directory.CreateDirectory(Path.GetDirectoryName(destination));
                File.Copy(source, destination, true);
                b.Table(BDD, "medias").First(l => Json.IdDe(l) == idMedia)["fichier"] = "upload/SiteInternet/medias/" + nomFichier;
                post["idImage"] = idMedia;
                return idMedia.ToString();
            });
        }
    }
}
