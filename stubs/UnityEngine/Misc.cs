// Stand-in for Unity's scene manager, PlayerPrefs, Debug, Resources, AssetBundle, WWW, JsonUtility,
// inspector attributes and ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's inspector attributes, ScriptableObject, TextAsset, Debug, PlayerPrefs,
    /// Resources, AssetBundle, Caching, WWW, JsonUtility and SceneManager, so that game code can
    /// run outside the engine, with settings, text resources and web requests taken from
    /// environment variables, the program folder and a plain HTTP client.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class SpaceAttribute : Attribute { }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class CreateAssetMenuAttribute : Attribute { public string menuName { get; set; } public string fileName { get; set; } public int order { get; set; } }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)Activator.CreateInstance(typeof(T), true); }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which shows the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class PlayerPrefs
    {
        // The file the store persists to is named by this environment variable; without it the store lives in memory.
        public const string FileSetting = "UNITY_PLAYERPREFS";
        static Dictionary<string, JsonElement> store;

        static Dictionary<string, JsonElement> Store
        {
            get
            {
                if (store != null) return store;
                string path = Environment.GetEnvironmentVariable(FileSetting);
                store = !string.IsNullOrEmpty(path) && File.Exists(path)
                    ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path))
                    : new Dictionary<string, JsonElement>();
                return store;
            }
        }

        /// <summary>
        /// Each Set writes the whole store to the file at once here, whereas Unity may hold changes
        /// until Save or quit.
        /// </summary>
        static void Put(string key, object value)
        {
            Store[key] = JsonSerializer.SerializeToElement(new Dictionary<string, object> { { "t", value.GetType().Name }, { "v", value } });
            Save();
        }
        static bool TryGet(string key, string type, out JsonElement value)
        {
            value = default(JsonElement);
            JsonElement e;
            if (!Store.TryGetValue(key, out e) || e.GetProperty("t").GetString() != type) return false;
            value = e.GetProperty("v");
            return true;
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { JsonElement v; return TryGet(key, "Int32", out v) ? v.GetInt32() : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { JsonElement v; return TryGet(key, "Single", out v) ? v.GetSingle() : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { JsonElement v; return TryGet(key, "String", out v) ? v.GetString() : defaultValue; }
        public static void SetInt(string key, int value) { Put(key, value); }
        public static void SetFloat(string key, float value) { Put(key, value); }
        public static void SetString(string key, string value) { Put(key, value); }
        public static bool HasKey(string key) { return Store.ContainsKey(key); }
        public static void DeleteKey(string key) { Store.Remove(key); Save(); }
        public static void DeleteAll() { Store.Clear(); Save(); }
        public static void Save()
        {
            string path = Environment.GetEnvironmentVariable(FileSetting);
            if (!string.IsNullOrEmpty(path)) File.WriteAllText(path, JsonSerializer.Serialize(Store));
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        // Data files ship under Resources/ beside the program; any other asset asked for is a blank placeholder.
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(TextAsset))
            {
                string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
                string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
                return file == null ? null : (T)(Object)new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
            }
            return Placeholder<T>(loaded, path);
        }

        internal static T Placeholder<T>(Dictionary<string, Object> cache, string path) where T : Object
        {
            string key = typeof(T).Name + ":" + path;
            Object asset;
            if (!cache.TryGetValue(key, out asset) || asset == null)
            {
                asset = typeof(T) == typeof(GameObject) || typeof(T) == typeof(Object) ? Engine.Asset(path) : (Object)Activator.CreateInstance(typeof(T), true);
                asset.name = path;
                cache[key] = asset;
            }
            return asset as T;
        }

        /// <summary>
        /// Frees nothing and returns nothing in this stub, unlike Unity, which returns an
        /// AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public class AssetBundle : Object
    {
        readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public bool unloaded;

        internal AssetBundle(string name) { this.name = name; }

        // Every asset asked of a bundle is a blank placeholder named after its path.
        public T LoadAsset<T>(string path) where T : Object { return unloaded ? null : Resources.Placeholder<T>(assets, path); }
        /// <summary>
        /// The argument is ignored; the bundle is only marked unloaded.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { unloaded = true; }
    }

    public static class Caching
    {
        public static int Cleared;
        /// <summary>
        /// Only counts calls here; Unity deletes the cached downloads.
        /// </summary>
        public static bool ClearCache() { Cleared++; return true; }
    }

    public class WWW : IDisposable
    {
        // Sends every request's scheme, host and port to this base URL (the local stand-in server) when set.
        public const string RedirectSetting = "UNITY_WWW_REDIRECT";
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public string text { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public AssetBundle assetBundle { get; private set; }

        /// <summary>
        /// The request finishes inside the constructor, so isDone is true and progress is 1 from
        /// the start, unlike Unity's WWW, which downloads in the background.
        /// </summary>
        public WWW(string url)
        {
            Uri uri = new Uri(url);
            string redirect = Environment.GetEnvironmentVariable(RedirectSetting);
            var request = new HttpRequestMessage(HttpMethod.Get, string.IsNullOrEmpty(redirect) ? uri : new Uri(new Uri(redirect), uri.PathAndQuery));
            request.Headers.Add("X-Original-Host", uri.Host);
            try
            {
                HttpResponseMessage response = client.Send(request);
                text = System.Text.Encoding.UTF8.GetString(response.Content.ReadAsByteArrayAsync().Result);
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                text = "";
                error = e.GetBaseException().Message;
            }
        }

        /// <summary>
        /// The version is ignored and nothing is cached: each call downloads again.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            var www = new WWW(url);
            if (www.error == null) www.assetBundle = new AssetBundle(www.text);
            return www;
        }

        public void Dispose() { }
    }

    public static class JsonUtility
    {
        // Reads public and [SerializeField] fields, as the engine's serializer does.
        public static T FromJson<T>(string json) { return (T)Read(JsonDocument.Parse(json).RootElement, typeof(T)); }

        static object Read(JsonElement e, Type type)
        {
            if (type == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.ToString();
            if (type == typeof(bool)) return e.GetBoolean();
            if (type.IsEnum) return Enum.ToObject(type, e.GetInt32());
            if (type.IsPrimitive) return Convert.ChangeType(e.GetDouble(), type);
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type item = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(item));
                foreach (JsonElement x in e.EnumerateArray()) list.Add(Read(x, item));
                if (!type.IsArray) return list;
                Array arr = Array.CreateInstance(item, list.Count);
                list.CopyTo(arr, 0);
                return arr;
            }
            object o = Activator.CreateInstance(type, true);
            foreach (JsonProperty p in e.EnumerateObject())
            {
                FieldInfo f = type.GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && p.Value.ValueKind != JsonValueKind.Null)
                    f.SetValue(o, Read(p.Value, f.FieldType));
            }
            return o;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0 }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        // The build list of scene names, set by the host.
        public static readonly List<string> BuildList = new List<string>();
        static Scene active;

        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return active; }
        // Takes effect at the end of the frame, as in the engine.
        public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(BuildList[sceneBuildIndex]); }

        internal static void SetActive(string name) { active = new Scene { name = name }; }
        internal static void RaiseLoaded() { sceneLoaded?.Invoke(active, LoadSceneMode.Single); }
        internal static void Reset() { active = new Scene(); sceneLoaded = null; }
    }
}
