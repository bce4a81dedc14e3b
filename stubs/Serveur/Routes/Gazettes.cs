// Stand-in for the remote server's gazette PDF script scriptCreationPDF/creationGazettePdfBDD7.php
// (CreationPDFGazetteBDD.envoyerCreationGazette): builds the establishment's gazette as a real PDF file
// (a cover with the establishment's and the gazette's names, one page per establishment page with its
// articles' titles and texts, or the name of its own PDF, then the gazette's remaining pages) at
// <the edition's folder>/gazetteEtablissement.pdf, served by GET as the caller then opens it; answers "ok".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;

namespace Serveur {
    public class Gazettes : IRoutes {
        private const int caracteresParLigne = 90;
        private const int lignesParPage = 50;

        public void Map(WebApplication app, Base b) {
            Json.MapperScript(app, b, "/scriptCreationPDF/creationGazettePdfBDD7.php", form => {
                JsonElement gazette, etablissement, pelradex;
                try {
                    gazette = JsonDocument.Parse(Json.Poste(form, "OBJET_GAZETTE_ETABLISSEMENT", "{}")).RootElement;
                    etablissement = JsonDocument.Parse(Json.Poste(form, "OBJET_ETABLISSEMENT", "{}")).RootElement;
                    pelradex = JsonDocument.Parse(Json.Poste(form, "OBJET_GAZETTE_PELRADEX", "{}")).RootElement;
                } catch (JsonException) {
                    return "Erreur: objet illisible";
                }
                long idEtablissement = Json.Entier(Champ(gazette, "IDetablissement"));
                long idGazette = Json.Entier(Champ(gazette, "IDgazettePelradex"));
                if (idEtablissement <= 0 || idGazette <= 0) return "Erreur: gazette sans etablissement ou sans gazette";

                var pages = new List<List<string>>();
                string nom = Json.Texte(Champ(gazette, "nomEtablissement"));
                if (nom == "") nom = Json.Texte(Champ(etablissement, "raisonSocial"));
                pages.Add(new List<string> { nom, Json.Texte(Champ(pelradex, "nom")) + " n° " + Json.Texte(Champ(pelradex, "numero")) });
                foreach (var page in Tableau(gazette, "listePages")) {
                    var lignes = new List<string>();
                    string pdf = Json.Texte(Champ(page, "pdfPersonalise"));
                    if (pdf != "") {
                        lignes.Add("PDF : " + pdf);
                    }
                    foreach (var article in Tableau(page, "listeArticle")) {
                        lignes.Add(Json.Texte(Champ(article, "titre")));
                        foreach (var paragraphe in Json.Texte(Champ(article, "texte")).Split('\n')) lignes.AddRange(Couper(paragraphe));
                        lignes.Add("");
                    }
                    pages.Add(lignes);
                }
                var supprimees = Tableau(gazette, "listIndexPagesSupprimees").Select(i => Json.Entier(Json.Valeur(i))).ToHashSet();
                var suite = pelradex.ValueKind == JsonValueKind.Object && pelradex.TryGetProperty("gazetteEditable", out var editable) ? Tableau(editable, "listApres") : new List<JsonElement>();
                for (int i = 0; i < suite.Count; i++) {
                    if (!supprimees.Contains(i)) pages.Add(new List<string> { Json.Texte(Champ(suite[i], "nom")) });
                }

                string local = Fichiers.CheminLocal(b, "GazetteEditable/DocumentEtablissement/etablissement" + idEtablissement + "/gazette" + idGazette + "/gazetteEtablissement.pdf");
                Directory.CreateDirectory(Path.GetDirectoryName(local));
                File.WriteAllBytes(local, Pdf(pages.SelectMany(p => Decouper(p)).ToList()));
                return "ok";
            });
        }

        private static object Champ(JsonElement objet, string nom) {
            return objet.ValueKind == JsonValueKind.Object && objet.TryGetProperty(nom, out var v) ? Json.Valeur(v) : null;
        }

        private static List<JsonElement> Tableau(JsonElement objet, string nom) {
            return objet.ValueKind == JsonValueKind.Object && objet.TryGetProperty(nom, out var v) && v.ValueKind == JsonValueKind.Array
                ? v.EnumerateArray().ToList() : new List<JsonElement>();
        }

        // A paragraph cut into lines of at most caracteresParLigne characters, at spaces where it can.
        private static IEnumerable<string> Couper(string texte) {
            texte = texte.TrimEnd('\r');
            while (texte.Length > caracteresParLigne) {
                int coupure = texte.LastIndexOf(' ', caracteresParLigne);
                if (coupure <= 0) coupure = caracteresParLigne;
                yield return texte.Substring(0, coupure);
                texte = texte.Substring(coupure).TrimStart();
            }
            yield return texte;
        }

        // A page's lines over as many PDF pages as they need.
        private static IEnumerable<List<string>> Decouper(List<string> lignes) {
            if (lignes.Count == 0) yield return lignes;
            for (int i = 0; i < lignes.Count; i += lignesParPage) yield return lignes.Skip(i).Take(lignesParPage).ToList();
        }

        // A PDF 1.4 document, A4 pages of Helvetica text (WinAnsi), with its cross-reference table.
        private static byte[] Pdf(List<List<string>> pages) {
            var latin = Encoding.Latin1;
            var objets = new List<byte[]>();
            int nbPages = pages.Count;
            // 1 catalog, 2 page tree, 3 font, then for each page: page object, content stream.
            string kids = string.Join(" ", Enumerable.Range(0, nbPages).Select(i => (4 + 2 * i) + " 0 R"));
            objets.Add(latin.GetBytes("<< /Type /Catalog /Pages 2 0 R >>"));
            objets.Add(latin.GetBytes("<< /Type /Pages /Kids [" + kids + "] /Count " + nbPages + " >>"));
            objets.Add(latin.GetBytes("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"));
            for (int i = 0; i < nbPages; i++) {
                var contenu = new StringBuilder("BT /F1 11 Tf 14 TL 50 800 Td\n");
                foreach (var ligne in pages[i]) contenu.Append('(').Append(Echapper(ligne)).Append(") Tj T*\n");
                contenu.Append("ET");
                byte[] flux = latin.GetBytes(contenu.ToString());
                objets.Add(latin.GetBytes("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (5 + 2 * i) + " 0 R >>"));
                objets.Add(latin.GetBytes("<< /Length " + flux.Length + " >>\nstream\n").Concat(flux).Concat(latin.GetBytes("\nendstream")).ToArray());
            }
            using var sortie = new MemoryStream();
            void Ecrire(string s) { var o = latin.GetBytes(s); sortie.Write(o, 0, o.Length); }
            Ecrire("%PDF-1.4\n");
            var positions = new List<long>();
            for (int i = 0; i < objets.Count; i++) {
                positions.Add(sortie.Position);
                Ecrire((i + 1) + " 0 obj\n");
                sortie.Write(objets[i], 0, objets[i].Length);
                Ecrire("\nendobj\n");
            }
            long xref = sortie.Position;
            Ecrire("xref\n0 " + (objets.Count + 1) + "\n0000000000 65535 f \n");
            foreach (var p in positions) Ecrire(p.ToString("D10", CultureInfo.InvariantCulture) + " 00000 n \n");
            Ecrire("trailer\n<< /Size " + (objets.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            return sortie.ToArray();
        }

        // Text for a PDF string in WinAnsi: backslash and parentheses escaped, characters it lacks as '?'.
        private static string Echapper(string texte) {
            var s = new StringBuilder();
            foreach (char c in texte) {
                if (c == '\\' || c == '(' || c == ')') s.Append('\\').Append(c);
                else if (c == '\u2019') s.Append('\'');
                else if (c < 32 || c > 255) s.Append('?');
                else s.Append(c);
            }
            return s.ToString();
        }
    }
}
