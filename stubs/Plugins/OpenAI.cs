// Stands in for the OpenAI Unity client (the Unity package whose namespace is OpenAI): the
// OpenAIApi class with CreateChatCompletion and CreateEmbeddings, their request types, ChatMessage
// and the response types that src reads. Written from src's callers (OAI_DialogAvecChatGPT,
// OAI_GetEmbeddings). It posts JSON to an OpenAI-style address: InfoGeneral.adresseOpenAI, the
// application's one OpenAI address setting (default https://api.openai.com/), which the player and
// the tests point at the server stand-in (stubs/Serveur).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace OpenAI
{
    public class ChatMessage
    {
        public string Role { get; set; }
        public string Content { get; set; }
    }

    public class CreateChatCompletionRequest
    {
        public string Model { get; set; }
        public List<ChatMessage> Messages { get; set; }
    }

    public class CreateEmbeddingsRequest
    {
        public string Model { get; set; }
        public string Input { get; set; }
        public string User { get; set; }
    }

    public class ApiError
    {
        public string Message { get; set; }
        public string Type { get; set; }
    }

    public class ChatChoice
    {
        public int Index { get; set; }
        public ChatMessage Message { get; set; }
        public string FinishReason { get; set; }
    }

    public class CreateChatCompletionResponse
    {
        public ApiError Error { get; set; }
        public string Id { get; set; }
        public string Model { get; set; }
        public List<ChatChoice> Choices { get; set; }
    }

    public class EmbeddingData
    {
        public int Index { get; set; }
        public List<float> Embedding { get; set; }
    }

    public class CreateEmbeddingsResponse
    {
        public ApiError Error { get; set; }
        public string Model { get; set; }
        public List<EmbeddingData> Data { get; set; }
    }

    public class OpenAIApi
    {
        private const string adresseParDefaut = "https://api.openai.com/";

        private static readonly HttpClient client = new HttpClient();

        // The wire format is snake_case JSON ("finish_reason"); members are read case-insensitively.
        private static readonly JsonSerializerOptions optionsJson = new JsonSerializerOptions
        {
            PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower,
            PropertyNameCaseInsensitive = true,
            DefaultIgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull
        };

        private readonly string cleApi;
        private readonly string organisation;

        public OpenAIApi(string apiKey = null, string organization = null)
        {
            cleApi = apiKey;
            organisation = organization;
        }

        /// <summary>
        /// The address the requests go to: the static field InfoGeneral.adresseOpenAI of the
        /// application's assembly, read at each call (this library cannot reference that assembly,
        /// which references it), else the public OpenAI address.
        /// </summary>
        public static string Adresse
        {
            get
            {
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    FieldInfo champ = assembly.GetType("InfoGeneral")?.GetField("adresseOpenAI", BindingFlags.Public | BindingFlags.Static);
                    if (champ != null && champ.GetValue(null) is string adresse && adresse != "")
                    {
                        return adresse.EndsWith("/") ? adresse : adresse + "/";
                    }
                }
                return adresseParDefaut;
            }
        }

        public Task<CreateChatCompletionResponse> CreateChatCompletion(CreateChatCompletionRequest request)
        {
            return Poster<CreateChatCompletionResponse>("v1/chat/completions", request);
        }

        public Task<CreateEmbeddingsResponse> CreateEmbeddings(CreateEmbeddingsRequest request)
        {
            return Poster<CreateEmbeddingsResponse>("v1/embeddings", request);
        }

        /// <summary>
        /// Posts the request as JSON. A failed request (network, HTTP status or unreadable reply)
        /// gives a response whose Error is set and whose lists are null, which the callers test.
        /// </summary>
        private async Task<T> Poster<T>(string chemin, object requete) where T : new()
        {
            string texteReponse = "";
            try
            {
                using (HttpRequestMessage message = new HttpRequestMessage(HttpMethod.Post, Adresse + chemin))
                {
                    message.Content = new StringContent(JsonSerializer.Serialize(requete, requete.GetType(), optionsJson), Encoding.UTF8, "application/json");
                    if (!string.IsNullOrEmpty(cleApi))
                    {
                        message.Headers.TryAddWithoutValidation("Authorization", "Bearer " + cleApi);
                    }
                    if (!string.IsNullOrEmpty(organisation))
                    {
                        message.Headers.TryAddWithoutValidation("OpenAI-Organization", organisation);
                    }
                    using (HttpResponseMessage reponse = await client.SendAsync(message))
                    {
                        texteReponse = await reponse.Content.ReadAsStringAsync();
                        if (!reponse.IsSuccessStatusCode)
                        {
                            return Erreur<T>("HTTP " + (int)reponse.StatusCode + ": " + texteReponse);
                        }
                    }
                }
                return JsonSerializer.Deserialize<T>(texteReponse, optionsJson) ?? Erreur<T>("empty reply");
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is JsonException)
            {
                return Erreur<T>(e.Message);
            }
        }

        private static T Erreur<T>(string texte) where T : new()
        {
            T reponse = new T();
            ApiError erreur = new ApiError { Message = texte, Type = "error" };
            if (reponse is CreateChatCompletionResponse chat) chat.Error = erreur;
            if (reponse is CreateEmbeddingsResponse embeddings) embeddings.Error = erreur;
            return reponse;
        }
    }
}
