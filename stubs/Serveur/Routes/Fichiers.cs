// Stand-in for the remote server's file scripts: scriptCommun/UploadFileToServer.php (UploadFileToServer,
// UploadImageToServer), scriptCommun/MoveFileServeur.php (MoveFileServer) and
// scriptOutilModeration/DeleteFileFromServer.php. A server path "upload/a/b.png" is the file a/b.png of
// Base.DossierFichiers (served by GET /upload/a/b.png); a path outside upload/ ("DocumentAnimation/x.pdf")
// lives under DossierFichiers/_racine and is served by GET /DocumentAnimation/x.pdf.
using System;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Serveur {
    public class Fichiers : IRoutes {
        private const string RACINE = "_racine";

        public void Map(WebApplication app, Base b) {
            // Stores the posted "file" as filePath + its file name; answers "Stored in: filePath/name".
            Json.MapperScript(app, b, "/scriptCommun/UploadFileToServer.php", form => {
                IFormFile fichier = form.Files.GetFile("file");
                string dossier = Json.Poste(form, "filePath");
                if (fichier == null || string.IsNullOrEmpty(fichier.FileName)) return "Invalid file";
                string nom = Path.GetFileName(fichier.FileName.Replace('\\', '/'));
                string local = CheminLocal(b, dossier + "/" + nom);
                if (local == null) return "Invalid file";
                Directory.CreateDirectory(Path.GetDirectoryName(local));
                using (var sortie = File.Create(local)) {
                    fichier.CopyTo(sortie);
                }
                return "Upload: " + nom + "<br>Type: " + fichier.ContentType + "<br>Size: " + (fichier.Length / 1024.0).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture)
                    + " kB<br>Stored in: " + dossier + nom;
            });

            // Moves nomFichier from repertoireSource to repertoireDestination (replacing a file of that name).
            Json.MapperScript(app, b, "/scriptCommun/MoveFileServeur.php", form => {
                string nom = Json.Poste(form, "nomFichier");
                string source = CheminLocal(b, Json.Poste(form, "repertoireSource") + "/" + nom);
                string destination = CheminLocal(b, Json.Poste(form, "repertoireDestination") + "/" + nom);
                if (nom == "" || source == null || destination == null || !File.Exists(source)) return "Erreur: fichier " + nom + " introuvable";
                Directory.CreateDirectory(Path.GetDirectoryName(destination));
                File.Move(source, destination, true);
                return "Deplacement reussi";
            });

            // Deletes Path + FileName.
            Json.MapperScript(app, b, "/scriptOutilModeration/DeleteFileFromServer.php", form => {
                string local = CheminLocal(b, Json.Poste(form, "Path") + "/" + Json.Poste(form, "FileName"));
                if (local == null || !File.Exists(local)) return "Fichier introuvable";
                File.Delete(local);
                return "Fichier supprime";
            });

            // Files stored outside upload/ (documents, invoices), read back as the server would serve them.
            app.MapMethods("/{**chemin}", new[] { "GET", "HEAD" }, (HttpContext ctx, string chemin) => {
                string local = CheminLocal(b, chemin ?? "");
                if (local == null || !File.Exists(local)) {
                    Console.WriteLine("Serveur: aucune route pour " + ctx.Request.Method + " " + ctx.Request.Path);
                    return Results.NotFound();
                }
                return Results.File(local, "application/octet-stream");
            });
        }

        // The local file of a server path, or null when the path leaves the server's folders.
        internal static string CheminLocal(Base b, string cheminServeur) {
            var segments = Uri.UnescapeDataString(cheminServeur.Split('?')[0]).Replace('\\', '/')
                .Split('/', StringSplitOptions.RemoveEmptyEntries).Where(s => s != ".").ToList();
            if (segments.Count == 0 || segments.Contains("..")) return null;
            if (segments[0] == "upload") segments.RemoveAt(0);
            else segments.Insert(0, RACINE);
            if (segments.Count == 0) return null;
            return Path.Combine(new[] { b.DossierFichiers }.Concat(segments).ToArray());
        }
    }
}
