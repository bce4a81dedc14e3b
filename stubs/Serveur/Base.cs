// Stand-in for the remote MySQL databases behind the PHP scripts: tables held in memory,
// keyed by the posted database name (nomBdd) and table name, seeded from a JSON file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace Serveur {
    public class Base {
        // nomBdd -> nomTable -> rows; names compared without case, as MySQL does on the server.
        private readonly Dictionary<string, Dictionary<string, List<Dictionary<string, object>>>> bases =
            new Dictionary<string, Dictionary<string, List<Dictionary<string, object>>>>(StringComparer.OrdinalIgnoreCase);

        public string DossierFichiers { get; }

        public Base(string dossierFichiers = null) {
            DossierFichiers = dossierFichiers ?? Path.Combine(Path.GetTempPath(), "serveur-local-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DossierFichiers);
        }

        // The rows of a table (created empty if absent). Callers that read or write it take lock(base).
        public List<Dictionary<string, object>> Table(string nomBdd, string nomTable) {
            lock (this) {
                nomBdd = nomBdd ?? "";
                nomTable = (nomTable ?? "").Trim().Trim('`');
                if (!bases.TryGetValue(nomBdd, out var tables)) {
                    tables = new Dictionary<string, List<Dictionary<string, object>>>(StringComparer.OrdinalIgnoreCase);
                    bases[nomBdd] = tables;
                }
                if (!tables.TryGetValue(nomTable, out var lignes)) {
                    lignes = new List<Dictionary<string, object>>();
                    tables[nomTable] = lignes;
                }
                return lignes;
            }
        }

        // The names of the tables that exist in a database.
        public List<string> Tables(string nomBdd) {
            lock (this) {
                return bases.TryGetValue(nomBdd ?? "", out var tables) ? tables.Keys.ToList() : new List<string>();
            }
        }

        public bool TableExiste(string nomBdd, string nomTable) {
            lock (this) {
                return bases.TryGetValue(nomBdd ?? "", out var tables) && tables.ContainsKey((nomTable ?? "").Trim().Trim('`'));
            }
        }

        // Inserts a row as MySQL would with an AUTO_INCREMENT key: when the key column is absent, empty or 0,
        // it gets max + 1. Returns the row's key.
        public long Inserer(string nomBdd, string nomTable, Dictionary<string, object> ligne, string colonneId = Json.ID) {
            lock (this) {
                var lignes = Table(nomBdd, nomTable);
                var copie = Json.NouvelleLigne(ligne);
                long id = Json.Entier(copie.TryGetValue(colonneId, out var v) ? v : null);
                if (id <= 0) {
                    id = ProchainId(nomBdd, nomTable, colonneId);
                    copie[colonneId] = id;
                }
                lignes.Add(copie);
                return id;
            }
        }

        // The next AUTO_INCREMENT value of a table.
        public long ProchainId(string nomBdd, string nomTable, string colonneId = Json.ID) {
            lock (this) {
                long max = 0;
                foreach (var l in Table(nomBdd, nomTable)) {
                    if (l.TryGetValue(colonneId, out var v)) max = Math.Max(max, Json.Entier(v));
                }
                return max + 1;
            }
        }

        // A mail the server would send: recorded as a row of serveur.mail_envoye, never sent.
        public void EnregistrerMail(string destinataire, string sujet, string corps) {
            lock (this) {
                var ligne = Json.NouvelleLigne();
                ligne["destinataire"] = destinataire;
                ligne["sujet"] = sujet;
                ligne["corps"] = corps;
                ligne["date"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                Inserer("serveur", "mail_envoye", ligne);
            }
        }

        // Seeds the tables from a JSON file { "nomBdd": { "nomTable": [ {row}, ... ] } }; keys starting with '_' are comments.
        public void Charger(string fichier) {
            using var doc = JsonDocument.Parse(File.ReadAllText(fichier), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
            lock (this) {
                foreach (var bdd in doc.RootElement.EnumerateObject()) {
                    if (bdd.Name.StartsWith("_") || bdd.Value.ValueKind != JsonValueKind.Object) continue;
                    foreach (var table in bdd.Value.EnumerateObject()) {
                        if (table.Name.StartsWith("_")) continue;
                        var lignes = Table(bdd.Name, table.Name);
                        foreach (var ligne in table.Value.EnumerateArray()) {
                            lignes.Add(Json.Ligne(ligne));
                        }
                    }
                }
            }
        }
    }
}
