// Stand-in for UnityEngine.JsonUtility. Newtonsoft.Json reads and writes the JSON text and converts
// primitive values; the walk over fields follows Unity's serializer rules: public instance fields
// and [SerializeField] private ones (no properties, statics, consts, readonly or [NonSerialized]);
// nested classes only if [Serializable], never null after FromJson; List<T> and T[] of those;
// enums as integers; Vector2/Vector3/Color as objects of their fields; invariant culture.
#pragma warning disable CS0067, CS0660, CS0661, CS0626, CS0824, CS8981
#pragma warning disable SYSLIB0050 // [Serializable]/[NonSerialized] are read as Unity reads them
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Parses text into a JObject with Newtonsoft.Json, then walks fields by reflection. Lire
    /// checks the root, Remplir and Convertir fill an instance field by field, and EcrireChamps and
    /// Valeur build the output. Champs caches each type's field list in a thread-safe dictionary
    /// that both directions share.
    /// </summary>
    public static class JsonUtility
    {
        // Unity stops descending past this depth.
        private const int ProfondeurMax = 10;

        private static readonly ConcurrentDictionary<Type, FieldInfo[]> champsParType = new ConcurrentDictionary<Type, FieldInfo[]>();

        private static readonly JsonSerializer convertisseur = JsonSerializer.Create(new JsonSerializerSettings
        {
            Culture = CultureInfo.InvariantCulture,
            DateParseHandling = DateParseHandling.None,
        });

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return "";
            }
            Type t = obj.GetType();
            JObject racine = new JObject();
            if (!t.IsPrimitive && t != typeof(string) && !t.IsEnum && !EstCollection(t))
            {
                EcrireChamps(racine, obj, t, 0);
            }
            using StringWriter sw = new StringWriter(CultureInfo.InvariantCulture);
            using (JsonTextWriter w = new JsonTextWriter(sw) { Culture = CultureInfo.InvariantCulture })
            {
                if (prettyPrint)
                {
                    w.Formatting = Formatting.Indented;
                    w.Indentation = 4;
                }
                racine.WriteTo(w);
            }
            return sw.ToString();
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            if (type == null)
            {
                throw new ArgumentNullException(nameof(type));
            }
            if (type.IsAbstract || type.IsInterface || typeof(global::UnityEngine.Object).IsAssignableFrom(type))
            {
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            }
            JObject jo = Lire(json);
            object cible = Creer(type);
            Remplir(cible, type, jo, 0);
            return cible;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json))
            {
                return;
            }
            if (objectToOverwrite == null)
            {
                throw new ArgumentNullException(nameof(objectToOverwrite));
            }
            JObject jo = Lire(json);
            Remplir(objectToOverwrite, objectToOverwrite.GetType(), jo, 0);
        }

        private static JObject Lire(string json)
        {
            JToken jeton;
            try
            {
                using JsonTextReader r = new JsonTextReader(new StringReader(json))
                {
                    DateParseHandling = DateParseHandling.None,
                    FloatParseHandling = FloatParseHandling.Double,
                    Culture = CultureInfo.InvariantCulture,
                };
                jeton = JToken.ReadFrom(r);
                while (r.Read())
                {
                    if (r.TokenType != JsonToken.Comment)
                    {
                        throw new JsonReaderException("The document root must not be followed by other values.");
                    }
                }
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
            if (jeton is JObject jo)
            {
                return jo;
            }
            throw new ArgumentException("JSON must represent an object type.");
        }

        // ---- which fields and types take part -------------------------------------------------

        private static FieldInfo[] Champs(Type t)
        {
            return champsParType.GetOrAdd(t, type =>
            {
                List<Type> lignee = new List<Type>();
                for (Type b = type; b != null && b != typeof(object) && b != typeof(ValueType); b = b.BaseType)
                {
                    // Engine base classes (MonoBehaviour...) add nothing of their own.
                    if (b.Assembly == typeof(JsonUtility).Assembly && !b.IsValueType) break;
                    lignee.Insert(0, b);
                }
                List<FieldInfo> champs = new List<FieldInfo>();
                HashSet<string> noms = new HashSet<string>();
                foreach (Type b in lignee)
                {
                    foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
                        // Engine structs follow this same rule. Rect keeps its data in private
                        // fields without [SerializeField], so here it writes as {} and reads
                        // nothing, whereas Unity writes and reads its x, y, width and height.
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                        if (!TypeSerialisable(f.FieldType, false)) continue;
                        if (!noms.Add(f.Name)) continue;
                        champs.Add(f);
                    }
                }
                return champs.ToArray();
            });
        }

        private static bool EstCollection(Type t)
        {
            return t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>));
        }

        private static Type TypeElement(Type t) => t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];

        private static bool EstPrimitif(Type t) => t.IsPrimitive || t == typeof(string) || t.IsEnum;

        private static bool EstObjet(Type t)
        {
            if (EstPrimitif(t) || EstCollection(t) || t.IsAbstract || t.IsInterface || t.IsPointer) return false;
            if (typeof(global::UnityEngine.Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Nullable<>)) return false;
            // Engine value types (Vector2, Vector3, Color...) serialize as their fields.
            if (t.IsValueType && t.Assembly == typeof(JsonUtility).Assembly) return true;
            // Framework types (Dictionary, DateTime...) are not serialized, [Serializable] or not.
            if (t.Assembly == typeof(object).Assembly || (t.Namespace != null && t.Namespace.StartsWith("System", StringComparison.Ordinal))) return false;
            return (t.Attributes & TypeAttributes.Serializable) != 0;
        }

        private static bool TypeSerialisable(Type t, bool dansCollection)
        {
            if (t.IsArray && t.GetArrayRank() != 1) return false;
            if (EstPrimitif(t)) return t != typeof(IntPtr) && t != typeof(UIntPtr);
            if (EstCollection(t)) return !dansCollection && TypeSerialisable(TypeElement(t), true);
            return EstObjet(t);
        }

        private static object Creer(Type t)
        {
            if (t.IsValueType) return RuntimeHelpers.GetUninitializedObject(t);
            if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(t, true);
            }
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        // ---- writing --------------------------------------------------------------------------

        private static void EcrireChamps(JObject jo, object obj, Type t, int profondeur)
        {
            foreach (FieldInfo f in Champs(t))
            {
                jo.Add(f.Name, Valeur(f.GetValue(obj), f.FieldType, profondeur + 1));
            }
        }

        private static JToken Valeur(object v, Type t, int profondeur)
        {
            if (t == typeof(string)) return new JValue((string)v ?? "");
            if (t.IsEnum) return new JValue(Convert.ToInt64(v, CultureInfo.InvariantCulture));
            if (t == typeof(char)) return new JValue((int)(char)v);
            if (t.IsPrimitive) return new JValue(v);
            if (EstCollection(t))
            {
                JArray ja = new JArray();
                if (v != null)
                {
                    Type te = TypeElement(t);
                    foreach (object e in (IEnumerable)v)
                    {
                        ja.Add(Valeur(e, te, profondeur));
                    }
                }
                return ja;
            }
            JObject jo = new JObject();
            if (profondeur <= ProfondeurMax)
            {
                EcrireChamps(jo, v ?? Creer(t), t, profondeur);
            }
            return jo;
        }

        // ---- reading --------------------------------------------------------------------------

        private static void Remplir(object cible, Type t, JObject jo, int profondeur)
        {
            foreach (FieldInfo f in Champs(t))
            {
                object existant = f.GetValue(cible);
                if (jo.TryGetValue(f.Name, out JToken jeton))
                {
                    if (Convertir(jeton, f.FieldType, existant, profondeur + 1, out object v))
                    {
                        f.SetValue(cible, v);
                        existant = v;
                    }
                }
                if (existant == null && EstObjet(f.FieldType) && profondeur < ProfondeurMax)
                {
                    object defaut = Creer(f.FieldType);
                    Remplir(defaut, f.FieldType, new JObject(), profondeur + 1);
                    f.SetValue(cible, defaut);
                }
            }
        }

        private static bool Convertir(JToken jeton, Type t, object existant, int profondeur, out object v)
        {
            v = null;
            if (jeton.Type == JTokenType.Null || jeton.Type == JTokenType.Undefined)
            {
                return false;
            }
            if (EstPrimitif(t))
            {
                if (jeton is JContainer) return false;
                try
                {
                    v = jeton.ToObject(t, convertisseur);
                    return v != null;
                }
                catch (Exception e) when (e is JsonException || e is FormatException || e is InvalidCastException || e is OverflowException || e is ArgumentException)
                {
                    return false;
                }
            }
            if (EstCollection(t))
            {
                if (!(jeton is JArray ja)) return false;
                Type te = TypeElement(t);
                IList liste = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(te));
                foreach (JToken e in ja)
                {
                    if (!Convertir(e, te, null, profondeur, out object ve))
                    {
                        ve = EstObjet(te) ? Creer(te) : (te.IsValueType ? Activator.CreateInstance(te) : null);
                    }
                    liste.Add(ve);
                }
                if (t.IsArray)
                {
                    Array tableau = Array.CreateInstance(te, liste.Count);
                    liste.CopyTo(tableau, 0);
                    v = tableau;
                }
                else
                {
                    v = liste;
                }
                return true;
            }
            if (!(jeton is JObject jo)) return false;
            object cible = existant ?? Creer(t);
            if (profondeur <= ProfondeurMax)
            {
                Remplir(cible, t, jo, profondeur);
            }
            v = cible;
            return true;
        }
    }
}
