// Stand-in for the Unity engine: Application, Debug, Screen, PlayerPrefs (kept in a file),
// JsonUtility (Unity's JSON format, parsed by System.Text.Json) and SceneManager.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>As Unity on Linux: ~/.config/unity3d/company/product.</summary>
        public static string persistentDataPath
        {
            // The company and product folders are fixed here, unlike Unity, which takes them from
            // the project's player settings.
            get { return Path.Combine(Environment.GetEnvironmentVariable("HOME") ?? Path.GetTempPath(), ".config/unity3d/DefaultCompany/Game"); }
        }

        public static void Quit()
        {
            // A Unity player closes the application; this stub only prints a line and sets
            // Engine.QuitRequested.
            Console.WriteLine("quit");
            Engine.QuitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        /// <summary>
        /// The context object is dropped, whereas Unity uses it to highlight that object in the
        /// editor.
        /// </summary>
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Console.WriteLine("warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Console.WriteLine("error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        /// <summary>
        /// Both DrawRay overloads draw nothing here; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;

        /// <summary>
        /// The new size shows at once in width and height, whereas Unity applies a resolution
        /// change when the current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        internal static void Reset() { SetResolution(1920, 1080, true); }
    }

    /// <summary>Read from a file under persistentDataPath at first use; written by Save, as Unity does on quit.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.json"); } }

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                return values;
            }
        }

        static void Set(string key, object value) { Values[key] = JsonSerializer.SerializeToElement(value); }

        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out var i) ? i : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        }

        public static void Save()
        {
            if (values == null) return;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }
    }

    /// <summary>Public fields and [SerializeField] private ones; arrays as JSON arrays; missing keys keep the default.</summary>
    public static class JsonUtility
    {
        static IEnumerable<FieldInfo> Fields(Type t)
        {
            return t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(f => !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField))));
        }

        public static string ToJson(object obj)
        {
            var sb = new StringBuilder();
            Write(sb, obj);
            return sb.ToString();
        }

        static void Write(StringBuilder sb, object value)
        {
            switch (value)
            {
                case null: sb.Append("{}"); return;
                case string s: sb.Append(JsonSerializer.Serialize(s)); return;
                case bool b: sb.Append(b ? "true" : "false"); return;
                case float f: sb.Append(f.ToString("R", CultureInfo.InvariantCulture)); return;
                case double d: sb.Append(d.ToString("R", CultureInfo.InvariantCulture)); return;
                // Only arrays become JSON arrays here; Unity also writes List<T> fields as arrays,
                // but this stub finds no public fields on a list and writes it as {}.
                case Array a:
                    sb.Append('[');
                    for (int i = 0; i < a.Length; i++) { if (i > 0) sb.Append(','); Write(sb, a.GetValue(i)); }
                    sb.Append(']');
                    return;
            }
            if (value.GetType().IsPrimitive || value is Enum) { sb.Append(Convert.ToInt64(value, CultureInfo.InvariantCulture)); return; }
            sb.Append('{');
            bool first = true;
            foreach (var f in Fields(value.GetType()))
            {
                if (!first) sb.Append(',');
                first = false;
                sb.Append('"').Append(f.Name).Append("\":");
                Write(sb, f.GetValue(value));
            }
            sb.Append('}');
        }

        public static T FromJson<T>(string json)
        {
            JsonDocument doc;
            try { doc = JsonDocument.Parse(json); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
            if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
            var obj = Activator.CreateInstance(typeof(T), true);
            Fill(obj, doc.RootElement);
            return (T)obj;
        }

        static void Fill(object obj, JsonElement e)
        {
            foreach (var f in Fields(obj.GetType()))
                if (e.TryGetProperty(f.Name, out var v)) f.SetValue(obj, Read(v, f.FieldType));
        }

        static object Read(JsonElement e, Type type)
        {
            if (type.IsArray)
            {
                var items = e.ValueKind == JsonValueKind.Array ? e.EnumerateArray().ToList() : new List<JsonElement>();
                var a = Array.CreateInstance(type.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++) a.SetValue(Read(items[i], type.GetElementType()), i);
                return a;
            }
            if (type == typeof(string) || type.IsPrimitive || type.IsEnum) return e.Deserialize(type);
            var obj = Activator.CreateInstance(type, true);
            Fill(obj, e);
            return obj;
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            int index = Engine.SceneIndex(sceneName);
            if (index < 0) { Console.WriteLine("no scene named " + sceneName + " in the build"); return new AsyncOperation(); }
            return LoadSceneAsync(index);
        }

        /// <summary>The load happens one second of game time later; while one is pending, further requests are dropped.</summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            if (!Engine.HasScene(sceneBuildIndex)) { Console.WriteLine("no scene with build index " + sceneBuildIndex + " in the build"); return new AsyncOperation(); }
            if (Engine.pendingScene < 0)
            {
                Engine.pendingScene = sceneBuildIndex;
                // Unity starts loading at once and tracks progress in the returned operation,
                // which here carries nothing.
                Engine.pendingSceneAt = Time.time + 1;
            }
            return new AsyncOperation();
        }
    }
}
