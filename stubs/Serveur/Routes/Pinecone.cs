// Stand-in for the Pinecone vector indexes that PineconeOperations calls: an index address becomes
// <server>/pinecone/<index name>, to which the client appends /vectors/upsert and /query (JSON bodies as
// Pinecone's REST API takes them). Vectors are rows of Table("pinecone", <index name>): id, namespace,
// values and metadata (JSON text). A query ranks the vectors of its namespace by cosine similarity,
// after its filter ({"field": value}, {"field": {"$eq": value}} or {"field": {"$in": [values]}}).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Serveur {
    public class Pinecone : IRoutes {
        private const string BDD = "pinecone";

        public void Map(WebApplication app, Base b) {
            // {"vectors":[{"id","values","metadata"}],"namespace"} -> {"upsertedCount":n}; a vector replaces
            // the one of the same id and namespace.
            app.MapPost("/pinecone/{index}/vectors/upsert", async (HttpContext ctx, string index) => {
                JsonNode corps = await LireCorps(ctx);
                if (corps == null || !(corps["vectors"] is JsonArray vecteurs)) return Erreur("vectors manquant");
                string ns = corps["namespace"]?.GetValue<string>() ?? "";
                int nb = 0;
                lock (b) {
                    var table = b.Table(BDD, index);
                    foreach (JsonNode v in vecteurs) {
                        string id = v?["id"]?.ToString();
                        if (string.IsNullOrEmpty(id) || !(v["values"] is JsonArray)) return Erreur("vecteur sans id ou sans values");
                        table.RemoveAll(l => Json.Texte(l["id"]) == id && Json.Texte(l["namespace"]) == ns);
                        var ligne = Json.NouvelleLigne();
                        ligne["id"] = id;
                        ligne["namespace"] = ns;
                        ligne["values"] = v["values"].ToJsonString();
                        ligne["metadata"] = v["metadata"]?.ToJsonString() ?? "{}";
                        table.Add(ligne);
                        nb++;
                    }
                }
                return Results.Json(new Dictionary<string, object> { ["upsertedCount"] = nb });
            });

            // {"vector","topK","namespace","filter","includeValues","includeMetadata"} ->
            // {"results":[],"matches":[{"id","score"(,"values")(,"metadata")}],"namespace"}, best first.
            app.MapPost("/pinecone/{index}/query", async (HttpContext ctx, string index) => {
                JsonNode corps = await LireCorps(ctx);
                // Pinecone also accepts a stored vector's "id" in place of "vector"; this stub
                // requires "vector" and answers 400 without it.
                if (corps == null || !(corps["vector"] is JsonArray vecteurJson)) return Erreur("vector manquant");
                double[] vecteur = vecteurJson.Select(x => x.GetValue<double>()).ToArray();
                // Pinecone requires topK, while here it defaults to 10.
                int topK = corps["topK"]?.GetValue<int>() ?? 10;
                string ns = corps["namespace"]?.GetValue<string>() ?? "";
                bool avecValeurs = corps["includeValues"]?.GetValue<bool>() ?? false;
                bool avecMetadata = corps["includeMetadata"]?.GetValue<bool>() ?? false;
                JsonObject filtre = corps["filter"] as JsonObject;
                var resultats = new List<(string id, double score, JsonNode valeurs, JsonNode metadata)>();
                lock (b) {
                    foreach (var l in b.Table(BDD, index)) {
                        if (Json.Texte(l["namespace"]) != ns) continue;
                        JsonNode metadata = JsonNode.Parse(Json.Texte(l["metadata"]));
                        if (!Retenu(metadata, filtre)) continue;
                        JsonNode valeurs = JsonNode.Parse(Json.Texte(l["values"]));
                        double[] v = valeurs.AsArray().Select(x => x.GetValue<double>()).ToArray();
                        resultats.Add((Json.Texte(l["id"]), Cosinus(vecteur, v), valeurs, metadata));
                    }
                }
                var matches = new JsonArray();
                foreach (var r in resultats.OrderByDescending(r => r.score).Take(topK)) {
                    var m = new JsonObject { ["id"] = r.id, ["score"] = r.score };
                    m["values"] = avecValeurs ? r.valeurs : new JsonArray();
                    if (avecMetadata) m["metadata"] = r.metadata;
                    matches.Add(m);
                }
                var reponse = new JsonObject { ["results"] = new JsonArray(), ["matches"] = matches, ["namespace"] = ns };
                return Results.Text(reponse.ToJsonString(), "application/json");
            });
        }

        private static async Task<JsonNode> LireCorps(HttpContext ctx) {
            using var lecteur = new StreamReader(ctx.Request.Body);
            string texte = await lecteur.ReadToEndAsync();
            try {
                return JsonNode.Parse(texte);
            } catch (JsonException) {
                return null;
            }
        }

        private static IResult Erreur(string message) {
            return Results.Json(new Dictionary<string, object> { ["code"] = 3, ["message"] = message }, statusCode: 400);
        }

        // Every field of the filter must match the vector's metadata.
        private static bool Retenu(JsonNode metadata, JsonObject filtre) {
            if (filtre == null) return true;
            foreach (var condition in filtre) {
                // Top-level $and or $or are read here as metadata field names, so they match
                // nothing, whereas Pinecone combines their conditions.
                JsonNode valeur = metadata?[condition.Key];
                if (valeur == null) return false;
                if (condition.Value is JsonObject operateurs) {
                    foreach (var op in operateurs) {
                        // Only $eq and $in are known here, and any other operator (such as $ne,
                        // $gt or $nin) excludes the vector, where Pinecone evaluates it.
                        bool ok = op.Key switch {
                            "$eq" => Egal(valeur, op.Value),
                            "$in" => op.Value is JsonArray liste && liste.Any(x => Egal(valeur, x)),
                            _ => false,
                        };
                        if (!ok) return false;
                    }
                } else if (!Egal(valeur, condition.Value)) {
                    return false;
                }
            }
            return true;
        }

        private static bool Egal(JsonNode a, JsonNode b) {
            return a != null && b != null && Json.Egal(a.ToString(), b.ToString());
        }

        private static double Cosinus(double[] a, double[] b) {
            // Pinecone rejects a query vector whose dimension differs from the index, but here it
            // just scores 0. Scores are always cosine, whatever metric a real index was created
            // with.
            if (a.Length != b.Length) return 0;
            double produit = 0, na = 0, nb = 0;
            for (int i = 0; i < a.Length; i++) {
                produit += a[i] * b[i];
                na += a[i] * a[i];
                nb += b[i] * b[i];
            }
            return na == 0 || nb == 0 ? 0 : produit / Math.Sqrt(na * nb);
        }
    }
}
