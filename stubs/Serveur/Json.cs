// Stand-in for the PHP side's row handling (mysqli rows, json_decode / json_encode): the one shared way
// to turn what the client posts into a table row and a row back into the text the scripts answered.
//
// How the tables hold the client's objects: the generic scripts post an object as Unity JSON
// (OBJET_UNITY) with a few index columns (ACTIF, VERSION, PUBLIC, NIVEAU_UTILISATEUR, NIVEAU_EXPERIENCE),
// so a row is { "ID": long, "OBJET_UNITY": "<the object's JSON>", "ACTIF": 1, "VERSION": 0, ... }.
// Reads answer the object's JSON with its "ID" set to the row's ID, rows joined by the posted
// `separateur` ("&ù&é&è&"). In donnees.json an OBJET_UNITY may be written as a JSON object.
//
// Public helpers (use them from every route file):
//   Json.NouvelleLigne() / NouvelleLigne(ligne)   an empty row / a copy; column names compared without case
//   Json.Ligne(JsonElement) / Ligne(string json)  a JSON object -> a row (numbers long/double, text, bool,
//                                        null; a nested object or array kept as its compact JSON text)
//   Json.Valeur(JsonElement)             one JSON value -> a stored value
//   Json.Texte(object)                   a stored value -> its text as PHP prints it (null -> "", bool -> "1"/"0")
//   Json.Entier(object) / Reel(object)   a stored or posted value -> number (0 when not a number)
//   Json.Egal(a, b) / Comparer(a, b)     MySQL's '=' and ordering (numbers as numbers, text without case)
//   Json.Ecrire(ligne) / Ecrire(lignes)  a row / rows -> JSON (long, double, bool, string, null as such)
//   Json.EcrireValeurs(object)           any value (list, dictionary, string, number...) -> JSON
//   Json.Liste(texte, separateur)        a posted list "3&ù&é&è&7" -> its items (empty items dropped)
//   Json.Joindre(textes, separateur)     items -> one answer text, joined by the separator, none at the end
//
//   Objects in rows (OBJET_UNITY):
//   Json.ID, OBJET, ACTIF, VERSION, PUBLIC, NIVEAU_UTILISATEUR, NIVEAU_EXPERIENCE   the column names
//   Json.LigneObjet(id, objetJson, form) a new row from an object's JSON (or the posted OBJET_UNITY) and the
//                                        posted index columns, the object's "ID" set to id
//   Json.MettreAJour(ligne, form)        sets the row's OBJET_UNITY and index columns from those posted
//   Json.IdDe(ligne)                     the row's ID (0 when it has none)
//   Json.Objet(ligne)                    the row's object JSON with "ID" set to the row's ID (what reads answer)
//   Json.ObjetAvecId(json, id)           an object JSON with its "ID" set (added first when absent)
//   Json.Champ(ligne, "contact.email")   a field of the row's object (a column when the row has one of that
//                                        name and no object), as a stored value; null when absent
//   Json.ChampJson(json, chemin)         the same on an object's JSON text
//   Json.ModifierChamp(json, chemin, v)  an object's JSON with one field set (string, long, double, bool, null)
//   Json.Objets(lignes, separateur)      the objects of rows, joined: the answer of every read script
//
//   Base.Inserer(nomBdd, nomTable, ligne) / Base.ProchainId(nomBdd, nomTable)   AUTO_INCREMENT on "ID"
//
//   Posted forms:
//   Json.Poste(form, nom, defaut)        a posted field's text (defaut when absent)
//   Json.Separateur(form)                the posted separator, "&ù&é&è&" when absent
//   Json.DepuisFormulaire(form, exclus)  posted fields (except the names in exclus) -> a row of strings
//   Json.MapperScript(app, b, "/dossier/script.php", form => reponse)   maps a POST script: reads the form
//                                        (url-encoded or multipart), runs the work under lock(b), answers
//                                        the returned text as text/html UTF-8
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Serveur {
    public static class Json {
        public const string ID = "ID";
        public const string OBJET = "OBJET_UNITY";
        public const string ACTIF = "ACTIF";
        public const string VERSION = "VERSION";
        public const string PUBLIC = "PUBLIC";
        public const string NIVEAU_UTILISATEUR = "NIVEAU_UTILISATEUR";
        public const string NIVEAU_EXPERIENCE = "NIVEAU_EXPERIENCE";
        public const string SEPARATEUR = "&ù&é&è&";

        private static readonly string[] colonnesIndex = { ACTIF, VERSION, PUBLIC, NIVEAU_UTILISATEUR, NIVEAU_EXPERIENCE };

        private static readonly JsonSerializerOptions options = new JsonSerializerOptions {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        // ---------------------------------------------------------------- rows and values

        public static Dictionary<string, object> NouvelleLigne() {
            return new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        }

        public static Dictionary<string, object> NouvelleLigne(IDictionary<string, object> ligne) {
            var copie = NouvelleLigne();
            if (ligne != null) foreach (var kv in ligne) copie[kv.Key] = kv.Value;
            return copie;
        }

        public static Dictionary<string, object> Ligne(JsonElement objet) {
            var ligne = NouvelleLigne();
            foreach (var p in objet.EnumerateObject()) ligne[p.Name] = Valeur(p.Value);
            return ligne;
        }

        public static Dictionary<string, object> Ligne(string json) {
            using var doc = JsonDocument.Parse(json);
            return Ligne(doc.RootElement);
        }

        public static object Valeur(JsonElement v) {
            switch (v.ValueKind) {
                case JsonValueKind.String: return v.GetString();
                case JsonValueKind.Number: return v.TryGetInt64(out long l) ? l : v.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                case JsonValueKind.Null:
                case JsonValueKind.Undefined: return null;
                default: return JsonSerializer.Serialize(v, options);
            }
        }

        public static string Texte(object valeur) {
            switch (valeur) {
                case null: return "";
                case string s: return s;
                case bool b: return b ? "1" : "0";
                case double d: return d.ToString("R", CultureInfo.InvariantCulture);
                case float f: return f.ToString("R", CultureInfo.InvariantCulture);
                case IFormattable f: return f.ToString(null, CultureInfo.InvariantCulture);
                default: return valeur.ToString();
            }
        }

        public static long Entier(object valeur) {
            switch (valeur) {
                case null: return 0;
                case long l: return l;
                case int i: return i;
                case double d: return (long)d;
                case bool b: return b ? 1 : 0;
            }
            string s = Texte(valeur).Trim();
            if (long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out long r)) return r;
            if (bool.TryParse(s, out bool vrai)) return vrai ? 1 : 0;
            if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d2)) return (long)d2;
            return 0;
        }

        public static double Reel(object valeur) {
            switch (valeur) {
                case null: return 0;
                case long l: return l;
                case int i: return i;
                case double d: return d;
                case bool b: return b ? 1 : 0;
            }
            return double.TryParse(Texte(valeur).Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out double r) ? r : 0;
        }

        private static bool EstNombre(object valeur) {
            return valeur is long || valeur is int || valeur is double || valeur is bool;
        }

        private static bool TexteNombre(object valeur, out double d) {
            d = 0;
            if (valeur == null) return false;
            if (EstNombre(valeur)) { d = Reel(valeur); return true; }
            return double.TryParse(Texte(valeur).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d);
        }

        public static bool Egal(object a, object b) {
            if (a == null || b == null) return false;
            return Comparer(a, b) == 0;
        }

        public static int Comparer(object a, object b) {
            if (a == null) return b == null ? 0 : -1;
            if (b == null) return 1;
            // A number against anything, or two texts that both read as numbers, compare as numbers
            // (MySQL converts the text side).
            if (TexteNombre(a, out double da) && TexteNombre(b, out double db)) {
                return da.CompareTo(db);
            }
            return string.Compare(Texte(a).TrimEnd(), Texte(b).TrimEnd(), CultureInfo.InvariantCulture, CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace);
        }

        public static string Ecrire(IDictionary<string, object> ligne) {
            return JsonSerializer.Serialize(ligne, options);
        }

        public static string Ecrire(IEnumerable<Dictionary<string, object>> lignes) {
            return JsonSerializer.Serialize(lignes.ToList(), options);
        }

        public static string EcrireValeurs(object valeur) {
            return JsonSerializer.Serialize(valeur, options);
        }

        public static List<string> Liste(string texte, string separateur = SEPARATEUR) {
            if (string.IsNullOrEmpty(texte)) return new List<string>();
            return texte.Split(new[] { string.IsNullOrEmpty(separateur) ? SEPARATEUR : separateur }, StringSplitOptions.None)
                .Select(s => s.Trim()).Where(s => s != "").ToList();
        }

        public static string Joindre(IEnumerable<string> textes, string separateur = SEPARATEUR) {
            return string.Join(string.IsNullOrEmpty(separateur) ? SEPARATEUR : separateur, textes);
        }

        // ---------------------------------------------------------------- objects in rows

        public static Dictionary<string, object> LigneObjet(long id, string objetJson, IFormCollection form = null) {
            var ligne = NouvelleLigne();
            ligne[ID] = id;
            ligne[OBJET] = objetJson ?? "{}";
            ligne[ACTIF] = 1L;
            ligne[VERSION] = 0L;
            ligne[PUBLIC] = 1L;
            ligne[NIVEAU_UTILISATEUR] = 0L;
            ligne[NIVEAU_EXPERIENCE] = 0L;
            if (form != null) MettreAJour(ligne, form);
            ligne[OBJET] = ObjetAvecId(Texte(ligne[OBJET]), id);
            return ligne;
        }

        public static void MettreAJour(Dictionary<string, object> ligne, IFormCollection form) {
            if (form.ContainsKey(OBJET)) ligne[OBJET] = form[OBJET].ToString();
            foreach (var colonne in colonnesIndex) {
                if (form.ContainsKey(colonne)) ligne[colonne] = Entier(form[colonne].ToString());
            }
        }

        public static long IdDe(IDictionary<string, object> ligne) {
            return ligne.TryGetValue(ID, out var id) ? Entier(id) : 0;
        }

        public static string Objet(IDictionary<string, object> ligne) {
            ligne.TryGetValue(ID, out var id);
            if (ligne.TryGetValue(OBJET, out var objet) && objet != null) {
                return ObjetAvecId(Texte(objet), Entier(id));
            }
            // A row without object (a plain table): its columns as an object.
            return Ecrire(ligne);
        }

        public static string ObjetAvecId(string json, long id) {
            JsonObject objet;
            try {
                objet = JsonNode.Parse(json) as JsonObject;
            } catch (JsonException) {
                return json;
            }
            if (objet == null) return json;
            if (objet.TryGetPropertyValue(ID, out var actuel) && actuel is JsonValue v && v.TryGetValue<long>(out long l) && l == id) {
                return json;
            }
            if (objet.ContainsKey(ID)) {
                objet[ID] = id;
            } else {
                objet.Insert(0, ID, id);
            }
            return objet.ToJsonString(options);
        }

        public static object Champ(IDictionary<string, object> ligne, string chemin) {
            if (ligne.TryGetValue(OBJET, out var objet) && objet != null) {
                if (string.Equals(chemin, ID, StringComparison.OrdinalIgnoreCase) && ligne.TryGetValue(ID, out var id)) return id;
                return ChampJson(Texte(objet), chemin);
            }
            return ligne.TryGetValue(chemin, out var v) ? v : null;
        }

        public static object ChampJson(string json, string chemin) {
            try {
                using var doc = JsonDocument.Parse(json);
                JsonElement e = doc.RootElement;
                foreach (var nom in chemin.Split('.')) {
                    if (e.ValueKind != JsonValueKind.Object || !e.TryGetProperty(nom, out e)) return null;
                }
                return Valeur(e);
            } catch (JsonException) {
                return null;
            }
        }

        public static string ModifierChamp(string json, string chemin, object valeur) {
            var racine = JsonNode.Parse(json) as JsonObject;
            if (racine == null) return json;
            var noms = chemin.Split('.');
            JsonObject o = racine;
            for (int i = 0; i < noms.Length - 1; i++) {
                if (!(o[noms[i]] is JsonObject enfant)) {
                    enfant = new JsonObject();
                    o[noms[i]] = enfant;
                }
                o = enfant;
            }
            o[noms[noms.Length - 1]] = Noeud(valeur);
            return racine.ToJsonString(options);
        }

        private static JsonNode Noeud(object valeur) {
            switch (valeur) {
                case null: return null;
                case string t: return JsonValue.Create(t);
                case long l: return JsonValue.Create(l);
                case int i: return JsonValue.Create(i);
                case double d: return JsonValue.Create(d);
                case bool v: return JsonValue.Create(v);
                default: return JsonNode.Parse(EcrireValeurs(valeur));
            }
        }

        public static string Objets(IEnumerable<IDictionary<string, object>> lignes, string separateur = SEPARATEUR) {
            return Joindre(lignes.Select(Objet), separateur);
        }

        // ---------------------------------------------------------------- posted forms

        public static string Poste(IFormCollection form, string nom, string defaut = "") {
            return form.TryGetValue(nom, out var v) ? v.ToString() : defaut;
        }

        public static string Separateur(IFormCollection form) {
            string s = Poste(form, "separateur");
            return string.IsNullOrEmpty(s) ? SEPARATEUR : s;
        }

        public static void MapperScript(WebApplication app, Base b, string chemin, Func<IFormCollection, string> traitement) {
            app.MapPost(chemin.StartsWith("/") ? chemin : "/" + chemin, async (HttpContext ctx) => {
                var form = ctx.Request.HasFormContentType ? await ctx.Request.ReadFormAsync() : new FormCollection(null);
                string reponse;
                lock (b) {
                    reponse = traitement(form);
                }
                return Results.Text(reponse, "text/html; charset=utf-8");
            });
        }

        public static Dictionary<string, object> DepuisFormulaire(IFormCollection form, params string[] exclus) {
            var ligne = NouvelleLigne();
            foreach (var kv in form) {
                if (exclus != null && exclus.Contains(kv.Key, StringComparer.OrdinalIgnoreCase)) continue;
                ligne[kv.Key] = kv.Value.ToString();
            }
            return ligne;
        }
    }
}
