#pragma warning disable CS0067, CS0660, CS0661, CS0626, CS0824, CS8981
namespace UnityEngine
{
    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => throw null;
        public static string ToJson(object obj) => throw null;
    }
}
