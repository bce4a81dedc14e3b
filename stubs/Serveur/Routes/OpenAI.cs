// Stand-in for the OpenAI API routes that the application calls (under InfoGeneral.adresseOpenAI, pointed
// here): v1/chat/completions and v1/completions (OperationApiOpenAI, the OpenAI Unity client), v1/embeddings
// (OAI_GetEmbeddings), and the assistants' v1/threads/runs, v1/threads/{thread}/runs/{run} and
// v1/threads/{thread}/messages (AssistantApiOpenAI). No language model can run here, so a reply is put
// together from the request's own text, in the shape its caller parses:
//  - chat and completions: the text holds {"question":"","bonneReponse":""} objects, one a line. Asked for
//    "N (nouvelles) questions" on a thématique "T", it gives N of them built from T; otherwise the first
//    question object of the request comes back reworded, or the request's own sentence as a question.
//  - assistants: the message posted to the thread is a JSON object (sometimes followed by free text); the
//    reply is a JSON object whose fields depend on what was posted: nbQuestions -> listeQuestions;
//    thematiquesPossibles -> listThematiques; texte -> texte and url; question/bonneReponse -> the same
//    question back (nothing is found false) with url, indice, indices (4), anecdote and mauvaisesReponses
//    (3), since the several question assistants are told apart only by ids configured on OpenAI's side;
//    plain text (the spelling corrector) -> texteCorrige. No source is looked up: url is "".
//  - embeddings: hashed counts of the text's words and letter trigrams (accents and case ignored), 1536
//    values of unit length, so that texts sharing words lie near each other.
// Threads, their messages and runs are rows of Table("openai", "threads" / "messages" / "runs"). A run is
// "in_progress" when created and writes its reply and becomes "completed" when first retrieved.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Serveur {
    public class OpenAI : IRoutes {
        private const string BDD = "openai";
        private const int DIMENSION_EMBEDDING = 1536;

        private static readonly JsonSerializerOptions optionsTexte = new JsonSerializerOptions {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        private static long rang = 0;

        /// <summary>
        /// Nothing here checks an Authorization header, so every request is answered, whereas
        /// OpenAI rejects a missing or invalid API key with 401; the model named in a body is never
        /// checked either, while OpenAI answers an unknown model with an error.
        /// </summary>
        public void Map(WebApplication app, Base b) {
            // {"model","messages":[{"role","content"}]} -> {"choices":[{"message":{"role","content"}}]}
            app.MapPost("/v1/chat/completions", async (HttpContext ctx) => {
                JsonNode corps = await LireCorps(ctx);
                if (!(corps?["messages"] is JsonArray messages)) return Erreur(400, "'messages' is a required property");
                string texte = "";
                foreach (JsonNode m in messages) {
                    // Only the last user message is read, and the system and earlier messages,
                    // temperature, max_tokens and n are ignored, so there is always exactly one
                    // choice; OpenAI conditions its reply on the whole conversation and returns n
                    // choices.
                    if (m?["role"]?.ToString() == "user") texte = ContenuMessage(m["content"]);
                }
                string reponse = RedigerReponseChat(texte);
                var choix = new JsonObject {
                    ["index"] = 0,
                    ["message"] = new JsonObject { ["role"] = "assistant", ["content"] = reponse },
                    ["finish_reason"] = "stop"
                };
                return Repondre(new JsonObject {
                    ["id"] = "chatcmpl-" + NouvelId(),
                    ["object"] = "chat.completion",
                    ["created"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                    ["model"] = corps["model"]?.ToString() ?? "",
                    ["choices"] = new JsonArray(choix),
                    ["usage"] = Usage(texte, reponse)
                });
            });

            // {"model","prompt"} -> the choice's "text", and the same reply as "message" since that is what
            // OperationApiOpenAI.lancerRequeteFineTuneModel reads.
            app.MapPost("/v1/completions", async (HttpContext ctx) => {
                JsonNode corps = await LireCorps(ctx);
                if (corps?["prompt"] == null) return Erreur(400, "'prompt' is a required property");
                string texte = corps["prompt"].ToString();
                string reponse = RedigerReponseChat(texte);
                var choix = new JsonObject {
                    ["index"] = 0,
                    ["text"] = reponse,
                    ["message"] = new JsonObject { ["role"] = "assistant", ["content"] = reponse },
                    ["finish_reason"] = "stop"
                };
                return Repondre(new JsonObject {
                    ["id"] = "cmpl-" + NouvelId(),
                    ["object"] = "text_completion",
                    ["created"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                    ["model"] = corps["model"]?.ToString() ?? "",
                    ["choices"] = new JsonArray(choix),
                    ["usage"] = Usage(texte, reponse)
                });
            });

            // {"model","input": text or [texts]} -> {"data":[{"embedding":[...],"index"}]}
            app.MapPost("/v1/embeddings", async (HttpContext ctx) => {
                JsonNode corps = await LireCorps(ctx);
                JsonNode entree = corps?["input"];
                if (entree == null) return Erreur(400, "'input' is a required property");
                var textes = entree is JsonArray liste ? liste.Select(x => x?.ToString() ?? "").ToList() : new List<string> { entree.ToString() };
                var donnees = new JsonArray();
                for (int i = 0; i < textes.Count; i++) {
                    var vecteur = new JsonArray();
                    // The vector always has 1536 values sent as a JSON array of floats: the model,
                    // a dimensions parameter and encoding_format (which OpenAI honours, including
                    // base64) are all ignored.
                    foreach (float v in Embedding(textes[i])) vecteur.Add(v);
                    donnees.Add(new JsonObject { ["object"] = "embedding", ["index"] = i, ["embedding"] = vecteur });
                }
                // Usage counts letter-and-digit words, not tokens, so the counts here differ from
                // the tokenizer counts OpenAI reports for the same text.
                int jetons = textes.Sum(t => Mots(t).Count);
                return Repondre(new JsonObject {
                    ["object"] = "list",
                    ["data"] = donnees,
                    ["model"] = corps["model"]?.ToString() ?? "",
                    ["usage"] = new JsonObject { ["prompt_tokens"] = jetons, ["total_tokens"] = jetons }
                });
            });

            // {"assistant_id","thread":{"messages":[{"role","content"}]}} -> the run {"id","thread_id","status"}
            app.MapPost("/v1/threads/runs", async (HttpContext ctx) => {
                JsonNode corps = await LireCorps(ctx);
                string assistant = corps?["assistant_id"]?.ToString();
                if (string.IsNullOrEmpty(assistant)) return Erreur(400, "'assistant_id' is a required property");
                string idThread = "thread_" + NouvelId();
                string idRun = "run_" + NouvelId();
                // Any non-empty assistant_id is accepted and nothing about the assistant is looked
                // up, while OpenAI answers an unknown assistant with 404.
                lock (b) {
                    var thread = Json.NouvelleLigne();
                    thread["id"] = idThread;
                    thread["created_at"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                    b.Table(BDD, "threads").Add(thread);
                    if (corps["thread"]?["messages"] is JsonArray messages) {
                        foreach (JsonNode m in messages) {
                            AjouterMessage(b, idThread, m?["role"]?.ToString() ?? "user", ContenuMessage(m?["content"]), null, null);
                        }
                    }
                    var run = Json.NouvelleLigne();
                    run["id"] = idRun;
                    run["thread_id"] = idThread;
                    run["assistant_id"] = assistant;
                    run["status"] = "in_progress";
                    run["created_at"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                    b.Table(BDD, "runs").Add(run);
                    return Repondre(Run(run));
                }
            });

            // The run; the first retrieval of a run in progress writes the assistant's reply to its thread.
            app.MapGet("/v1/threads/{thread}/runs/{run}", (string thread, string run) => {
                lock (b) {
                    var ligne = b.Table(BDD, "runs").FirstOrDefault(l => Json.Texte(l["id"]) == run && Json.Texte(l["thread_id"]) == thread);
                    if (ligne == null) return Erreur(404, "No run found with id '" + run + "'.");
                    // A run goes straight from in_progress to completed on its first retrieval,
                    // with no queued, requires_action or failed states and no time spent, unlike
                    // OpenAI's runs, which advance on their own between polls.
                    if (Json.Texte(ligne["status"]) == "in_progress") {
                        var derniere = b.Table(BDD, "messages")
                            .Where(l => Json.Texte(l["thread_id"]) == thread && Json.Texte(l["role"]) == "user")
                            .OrderBy(l => Json.Entier(l["rang"])).LastOrDefault();
                        string reponse = RedigerReponseAssistant(derniere == null ? "" : Json.Texte(derniere["content"]));
                        AjouterMessage(b, thread, "assistant", reponse, Json.Texte(ligne["assistant_id"]), run);
                        ligne["status"] = "completed";
                        ligne["completed_at"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                    }
                    return Repondre(Run(ligne));
                }
            });

            // The thread's messages, newest first: {"data":[{"role","content":[{"type":"text","text":{"value"}}]}]}
            app.MapGet("/v1/threads/{thread}/messages", (string thread) => {
                lock (b) {
                    if (!b.Table(BDD, "threads").Any(l => Json.Texte(l["id"]) == thread)) return Erreur(404, "No thread found with id '" + thread + "'.");
                    var donnees = new JsonArray();
                    // The limit, order, after and before query parameters are ignored, so every
                    // message of the thread comes back newest first with has_more false, whereas
                    // OpenAI pages the list, 20 messages by default.
                    foreach (var l in b.Table(BDD, "messages").Where(l => Json.Texte(l["thread_id"]) == thread).OrderByDescending(l => Json.Entier(l["rang"]))) {
                        var texte = new JsonObject { ["value"] = Json.Texte(l["content"]), ["annotations"] = new JsonArray() };
                        donnees.Add(new JsonObject {
                            ["id"] = Json.Texte(l["id"]),
                            ["object"] = "thread.message",
                            ["created_at"] = Json.Entier(l["created_at"]),
                            ["thread_id"] = thread,
                            ["role"] = Json.Texte(l["role"]),
                            ["content"] = new JsonArray(new JsonObject { ["type"] = "text", ["text"] = texte }),
                            ["assistant_id"] = l["assistant_id"] == null ? null : Json.Texte(l["assistant_id"]),
                            ["run_id"] = l["run_id"] == null ? null : Json.Texte(l["run_id"])
                        });
                    }
                    return Repondre(new JsonObject {
                        ["object"] = "list",
                        ["data"] = donnees,
                        ["first_id"] = donnees.Count > 0 ? donnees[0]["id"].ToString() : null,
                        ["last_id"] = donnees.Count > 0 ? donnees[donnees.Count - 1]["id"].ToString() : null,
                        ["has_more"] = false
                    });
                }
            });
        }

        // ---------------------------------------------------------------- requests and answers

        private static async Task<JsonNode> LireCorps(HttpContext ctx) {
            using var lecteur = new StreamReader(ctx.Request.Body, Encoding.UTF8);
            string texte = await lecteur.ReadToEndAsync();
            try {
                return JsonNode.Parse(texte);
            } catch (JsonException) {
                return null;
            }
        }

        private static IResult Repondre(JsonObject objet) {
            return Results.Text(objet.ToJsonString(optionsTexte), "application/json", Encoding.UTF8);
        }

        private static IResult Erreur(int statut, string message) {
            var erreur = new JsonObject { ["message"] = message, ["type"] = "invalid_request_error", ["param"] = null, ["code"] = null };
            return Results.Text(new JsonObject { ["error"] = erreur }.ToJsonString(optionsTexte), "application/json", Encoding.UTF8, statut);
        }

        // A message's content: a text, or parts [{"type":"text","text":"..."}].
        private static string ContenuMessage(JsonNode contenu) {
            if (contenu is JsonArray parties) {
                return string.Join("\n", parties.Select(p => p?["text"] is JsonObject t ? t["value"]?.ToString() : p?["text"]?.ToString()).Where(t => t != null));
            }
            return contenu?.ToString() ?? "";
        }

        private static JsonObject Usage(string question, string reponse) {
            // Usage is counted by words rather than by model tokens, so prompt_tokens and
            // completion_tokens here will not match what OpenAI would bill for the same text.
            int entree = Mots(question).Count, sortie = Mots(reponse).Count;
            return new JsonObject { ["prompt_tokens"] = entree, ["completion_tokens"] = sortie, ["total_tokens"] = entree + sortie };
        }

        private static JsonObject Run(Dictionary<string, object> run) {
            return new JsonObject {
                ["id"] = Json.Texte(run["id"]),
                ["object"] = "thread.run",
                ["created_at"] = Json.Entier(run["created_at"]),
                ["assistant_id"] = Json.Texte(run["assistant_id"]),
                ["thread_id"] = Json.Texte(run["thread_id"]),
                ["status"] = Json.Texte(run["status"])
            };
        }

        private static void AjouterMessage(Base b, string thread, string role, string contenu, string assistant, string run) {
            var message = Json.NouvelleLigne();
            message["id"] = "msg_" + NouvelId();
            message["thread_id"] = thread;
            message["role"] = role;
            message["content"] = contenu;
            message["assistant_id"] = assistant;
            message["run_id"] = run;
            message["created_at"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            message["rang"] = System.Threading.Interlocked.Increment(ref rang);
            b.Table(BDD, "messages").Add(message);
        }

        private static string NouvelId() {
            return Guid.NewGuid().ToString("N").Substring(0, 24);
        }

        // ---------------------------------------------------------------- chat replies

        private static string RedigerReponseChat(string texte) {
            List<(string question, string reponse)> exemples = QuestionsDuTexte(texte);
            Match nombre = Regex.Match(texte, @"(\d+)\s+(?:nouvelles\s+)?questions", RegexOptions.IgnoreCase);
            if (nombre.Success) {
                int n = Math.Max(1, Math.Min(50, int.Parse(nombre.Groups[1].Value, CultureInfo.InvariantCulture)));
                MatchCollection themes = Regex.Matches(texte, "th[ée]matique\\s+\"([^\"]*)\"", RegexOptions.IgnoreCase);
                string theme = themes.Count > 0 ? themes[themes.Count - 1].Groups[1].Value.Trim() : "";
                if (theme == "") theme = "culture générale";
                var lignes = new List<string> { "Voici " + n + " questions sur la thématique \"" + theme + "\" :" };
                foreach (var q in QuestionsSurTheme(theme, "", n)) lignes.Add(QuestionJson(q.question, q.reponse));
                return string.Join("\n", lignes);
            }
            if (exemples.Count > 0) {
                var q = exemples[0];
                return "Voici la question reformulée :\n" + QuestionJson(Reformuler(q.question), q.reponse);
            }
            // A request with no question in it: its first sentence becomes the question, its last word the answer.
            string phrase = Regex.Split(texte.Trim(), @"(?<=[.?!])\s+").FirstOrDefault() ?? "";
            List<string> mots = Mots(phrase);
            if (mots.Count == 0) return "Je n'ai pas compris la demande.";
            return QuestionJson(Question(phrase.TrimEnd('.', '!', ' ')), Majuscule(mots[mots.Count - 1]));
        }

        // The {"question":..,"bonneReponse":..} objects written in a text.
        private static List<(string question, string reponse)> QuestionsDuTexte(string texte) {
            var liste = new List<(string, string)>();
            foreach (Match m in Regex.Matches(texte, "\\{\\s*\"question\"")) {
                JsonObject o = ObjetEnTete(texte.Substring(m.Index), out _);
                string q = o?["question"]?.ToString() ?? "", r = o?["bonneReponse"]?.ToString() ?? "";
                if (q != "" && r != "") liste.Add((q, r));
            }
            return liste;
        }

        // One question a line as the callers cut it out: compact, ending with "}, no double quote inside a value.
        private static string QuestionJson(string question, string reponse) {
            var o = new JsonObject { ["question"] = question.Replace('"', '\''), ["bonneReponse"] = reponse.Replace('"', '\'') };
            return o.ToJsonString(optionsTexte);
        }

        private static string Reformuler(string question) {
            string q = question.Trim().TrimEnd('?', ' ');
            return Question("Selon vous, " + (q.Length > 0 ? char.ToLower(q[0], CultureInfo.GetCultureInfo("fr-FR")) + q.Substring(1) : q));
        }

        // n questions on a theme: the answers are the theme's words in turn (the imposed answers when given).
        private static List<(string question, string reponse)> QuestionsSurTheme(string theme, string sousTheme, int n, List<string> reponses = null, List<string> questions = null) {
            var liste = new List<(string, string)>();
            string sujet = sousTheme == "" ? theme : theme + " (" + sousTheme + ")";
            List<string> motsTheme = Mots(sousTheme + " " + theme).Where(m => m.Length > 3).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            if (motsTheme.Count == 0) motsTheme = Mots(sousTheme + " " + theme);
            if (motsTheme.Count == 0) motsTheme.Add("Réponse");
            for (int i = 0; i < n; i++) {
                string reponse = reponses != null && reponses.Count > 0 ? reponses[i % reponses.Count] : Majuscule(motsTheme[i % motsTheme.Count]);
                string question = questions != null && questions.Count > 0 ? questions[i % questions.Count]
                    : "Question " + (i + 1) + " sur " + sujet + " : quel mot répond à cette question ?";
                liste.Add((question, reponse));
            }
            return liste;
        }

        // ---------------------------------------------------------------- assistant replies

        private static string RedigerReponseAssistant(string texte) {
            JsonObject demande = ObjetEnTete(texte, out string suite);
            var reponse = new JsonObject();
            if (demande == null) {
                reponse["texteCorrige"] = Corriger(texte);
            } else if (demande.ContainsKey("nbQuestions")) {
                int n = Math.Max(0, Math.Min(50, (int)Json.Entier(demande["nbQuestions"]?.ToString())));
                var questions = new JsonArray();
                foreach (var q in QuestionsSurTheme(Chaine(demande, "thematiquePrincipale"), Chaine(demande, "thematiqueSecondaire"), n,
                             Liste(demande, "listReponsePossible"), Liste(demande, "listQuestionPossible"))) {
                    questions.Add(new JsonObject { ["question"] = q.question, ["bonneReponse"] = q.reponse });
                }
                reponse["listeQuestions"] = questions;
            } else if (demande.ContainsKey("thematiquesPossibles")) {
                reponse["listThematiques"] = new JsonArray(ThematiquesRetenues(demande).Select(t => (JsonNode)t).ToArray());
            } else if (demande.ContainsKey("texte")) {
                reponse["texte"] = Chaine(demande, "texte");
                reponse["url"] = "";
            } else {
                string question = Chaine(demande, "question"), bonne = Chaine(demande, "bonneReponse");
                List<string> indices = Indices(question, bonne);
                List<string> exclus = Regex.Matches(suite, "\"([^\"]*)\"").Select(m => m.Groups[1].Value).ToList();
                reponse["question"] = question;
                reponse["bonneReponse"] = bonne;
                reponse["url"] = "";
                reponse["indice"] = indices.FirstOrDefault(i => !exclus.Contains(i)) ?? indices[0];
                reponse["indices"] = new JsonArray(indices.Select(i => (JsonNode)i).ToArray());
                reponse["anecdote"] = "Le saviez-vous ? " + Question(question.TrimEnd('?', ' ')) + " La réponse est : " + bonne + ".";
                reponse["mauvaisesReponses"] = new JsonArray(MauvaisesReponses(demande, question, bonne).Select(m => (JsonNode)m).ToArray());
            }
            return reponse.ToJsonString(optionsTexte);
        }

        // The JSON object a text starts with (after blanks), and the text after it; null when there is none.
        private static JsonObject ObjetEnTete(string texte, out string suite) {
            suite = texte;
            string t = texte.TrimStart();
            if (!t.StartsWith("{")) return null;
            byte[] octets = Encoding.UTF8.GetBytes(t);
            try {
                var lecteur = new Utf8JsonReader(octets, new JsonReaderOptions { AllowTrailingCommas = true });
                using JsonDocument doc = JsonDocument.ParseValue(ref lecteur);
                suite = Encoding.UTF8.GetString(octets, (int)lecteur.BytesConsumed, octets.Length - (int)lecteur.BytesConsumed);
                return JsonNode.Parse(doc.RootElement.GetRawText()) as JsonObject;
            } catch (JsonException) {
                return null;
            }
        }

        private static string Chaine(JsonObject o, string nom) {
            return o[nom]?.ToString() ?? "";
        }

        private static List<string> Liste(JsonObject o, string nom) {
            return o[nom] is JsonArray a ? a.Select(x => x?.ToString() ?? "").Where(x => x != "").ToList() : new List<string>();
        }

        // The possible themes whose words appear in the question or its answer; the first one when none does.
        private static List<string> ThematiquesRetenues(JsonObject demande) {
            List<string> possibles = Liste(demande, "thematiquesPossibles");
            var motsQuestion = new HashSet<string>(Mots(Chaine(demande, "question") + " " + Chaine(demande, "bonneReponse")).Select(Normaliser));
            var retenues = possibles.Where(p => Mots(p).Where(m => m.Length > 3).Any(m => motsQuestion.Contains(Normaliser(m)))).ToList();
            if (retenues.Count == 0 && possibles.Count > 0) retenues.Add(possibles[0]);
            return retenues;
        }

        // Four clues drawn from the answer and the question.
        private static List<string> Indices(string question, string bonne) {
            string r = bonne.Trim();
            string lettres = new string(r.Where(char.IsLetterOrDigit).ToArray());
            string motCle = Mots(question).Where(m => m.Length > 3).OrderByDescending(m => m.Length).FirstOrDefault() ?? question.Trim();
            return new List<string> {
                "La réponse commence par « " + (r.Length > 0 ? r.Substring(0, 1).ToUpperInvariant() : "") + " ».",
                "La réponse se termine par « " + (r.Length > 0 ? r.Substring(r.Length - 1) : "") + " ».",
                "La réponse compte " + lettres.Length + " lettres.",
                "Pensez à « " + motCle + " »."
            };
        }

        // Three wrong answers: those already in the request, then neighbours of a numeric answer, then words
        // of the question that the answer does not hold, then answers that fit any question.
        private static List<string> MauvaisesReponses(JsonObject demande, string question, string bonne) {
            var candidats = new List<string>(Liste(demande, "mauvaisesReponses"));
            if (long.TryParse(bonne.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out long nombre)) {
                candidats.AddRange(new[] { nombre + 1, nombre - 1, nombre + 10, nombre - 10 }.Select(x => x.ToString(CultureInfo.InvariantCulture)));
            }
            var motsBonne = new HashSet<string>(Mots(bonne).Select(Normaliser));
            candidats.AddRange(Mots(question).Where(m => m.Length > 3 && !motsBonne.Contains(Normaliser(m))).Select(Majuscule));
            candidats.AddRange(Mots(question).Where(m => m.Length == 3 && !motsBonne.Contains(Normaliser(m))).Select(Majuscule));
            candidats.AddRange(new[] { "Aucune de ces réponses", "Toutes ces réponses", "Je ne sais pas" });
            var retenues = new List<string>();
            foreach (string c in candidats) {
                if (retenues.Count == 3) break;
                if (c != "" && Normaliser(c) != Normaliser(bonne) && !retenues.Any(x => Normaliser(x) == Normaliser(c))) retenues.Add(c);
            }
            return retenues;
        }

        // Blanks reduced to one space, none before and one after a comma or a full stop, and a capital letter at
        // the start of each sentence.
        private static string Corriger(string texte) {
            string t = Regex.Replace(texte.Trim(), @"[ \t]+", " ");
            t = Regex.Replace(t, @" +([,.])", "$1");
            t = Regex.Replace(t, @"([,.;!?])(\p{L})", "$1 $2");
            var sortie = new StringBuilder(t.Length);
            bool debutPhrase = true;
            foreach (char c in t) {
                if (debutPhrase && char.IsLetter(c)) {
                    sortie.Append(char.ToUpper(c, CultureInfo.GetCultureInfo("fr-FR")));
                    debutPhrase = false;
                } else {
                    sortie.Append(c);
                    if (c == '.' || c == '!' || c == '?') debutPhrase = true;
                    else if (char.IsLetterOrDigit(c)) debutPhrase = false;
                }
            }
            return sortie.ToString();
        }

        // ---------------------------------------------------------------- words and embeddings

        private static List<string> Mots(string texte) {
            return Regex.Matches(texte ?? "", @"[\p{L}\p{N}]+").Select(m => m.Value).ToList();
        }

        // Lower case without accents.
        private static string Normaliser(string texte) {
            var sortie = new StringBuilder();
            foreach (char c in texte.ToLowerInvariant().Normalize(NormalizationForm.FormD)) {
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark) sortie.Append(c);
            }
            return sortie.ToString();
        }

        private static string Majuscule(string mot) {
            return mot.Length == 0 ? mot : char.ToUpper(mot[0], CultureInfo.GetCultureInfo("fr-FR")) + mot.Substring(1);
        }

        private static string Question(string phrase) {
            string p = phrase.Trim();
            return p.EndsWith("?") ? p : p + " ?";
        }

        // Each word (weight 1) and each trigram of " word " (weight 0.5) adds to one of 1536 values, with a
        // sign, both from a fixed hash; the vector is then scaled to length 1.
        private static float[] Embedding(string texte) {
            var vecteur = new double[DIMENSION_EMBEDDING];
            List<string> mots = Mots(Normaliser(texte ?? "")).Where(m => m.Length > 1).ToList();
            if (mots.Count == 0) mots.Add("");
            foreach (string mot in mots) {
                Ajouter(vecteur, "m:" + mot, 1.0);
                string borne = " " + mot + " ";
                for (int i = 0; i + 3 <= borne.Length; i++) Ajouter(vecteur, "t:" + borne.Substring(i, 3), 0.5);
            }
            double norme = Math.Sqrt(vecteur.Sum(v => v * v));
            return vecteur.Select(v => (float)(norme == 0 ? 0 : v / norme)).ToArray();
        }

        private static void Ajouter(double[] vecteur, string trait, double poids) {
            uint h = 2166136261;
            foreach (byte o in Encoding.UTF8.GetBytes(trait)) {
                h ^= o;
                h *= 16777619;
            }
            vecteur[(h & 0x7FFFFFFF) % DIMENSION_EMBEDDING] += (h & 0x80000000) != 0 ? -poids : poids;
        }
    }
}
