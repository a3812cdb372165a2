// Stand-in for Unity's assets and Resources: prefabs, tables (ScriptableObject) and level maps are
// JSON and text files under the Resources folder; art is not rendered, so a missing typed load of
// a model, sprite, sound, font, material or texture gives a blank placeholder named after it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class ScriptableObject : Object { }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Sprite : Object { }
    public class Texture : Object { }
    public class Texture2D : Texture { }
    /// <summary>
    /// length is always 0 here, where Unity gives the clip's duration in seconds, so anything timed
    /// by a clip's length ends at once.
    /// </summary>
    public class AudioClip : Object { public float length => 0; }
    public class Mesh : Object { }
    /// <summary>
    /// Find returns a new shader for any name here, where Unity returns null when no shader of that
    /// name is in the build.
    /// </summary>
    public class Shader : Object { public static Shader Find(string name) => new Shader { name = name }; }

    public class Font : Object { public Material material => Resources.Placeholder<Material>(name); }

    public class Material : Object
    {
        public Color color = Color.white;
        public Vector2 mainTextureScale = Vector2.one;
        public Material() { }
        public Material(Shader shader) { name = shader?.name; }
    }

    public enum RenderTextureFormat { ARGB32, Default }
    public class RenderTexture : Texture
    {
        /// <summary>
        /// Size, depth and format are ignored here, where Unity allocates a texture of that size.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { name = "RenderTexture"; }
    }

    public class ResourceRequest
    {
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        /// <summary>UNITY_RESOURCES_PATH, or the Resources folder beside the program.</summary>
        internal static string Root
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH");
                return string.IsNullOrEmpty(env) ? Path.Combine(AppContext.BaseDirectory, "Resources") : env;
            }
        }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, null);
        /// <summary>
        /// The asset is loaded at once and set before this returns, where Unity finishes a
        /// ResourceRequest on a later frame.
        /// </summary>
        public static ResourceRequest LoadAsync(string path) => new ResourceRequest { asset = Load(path) };
        /// <summary>
        /// Does nothing here, where Unity unloads assets that are no longer referenced.
        /// </summary>
        public static void UnloadUnusedAssets() { }

        public static Object Load(string path, Type type)
        {
            string key = path + "|" + type;
            if (s_Cache.TryGetValue(key, out Object cached)) return cached;
            Object asset = LoadFile(path, type);
            // A missing prefab path gives an empty GameObject here rather than Unity's null, so a
            // null check after Load<GameObject> does not catch it.
            if (asset == null && type != null && (type == typeof(GameObject) || typeof(Sprite).IsAssignableFrom(type) || type == typeof(AudioClip)
                || type == typeof(Font) || type == typeof(Material) || typeof(Texture).IsAssignableFrom(type)))
                asset = Placeholder(type, path);
            if (asset != null) s_Cache[key] = asset;
            return asset;
        }

        internal static T Placeholder<T>(string path) where T : Object => (T)Placeholder(typeof(T), path);
        static Object Placeholder(Type type, string path)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(GameObject)) return new GameObject(name, true) { m_Prefab = new PrefabNode { m_Json = JsonDocument.Parse("{}").RootElement, m_Name = name } };
            Object o = (Object)Activator.CreateInstance(type == typeof(Texture) ? typeof(Texture2D) : type, true);
            o.name = name;
            return o;
        }

        static Object LoadFile(string path, Type type)
        {
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            string name = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            foreach (string file in Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == name).OrderBy(f => f))
            {
                string ext = Path.GetExtension(file).ToLowerInvariant();
                Object asset = null;
                if (ext == ".prefab") asset = PrefabLoader.LoadAsset(file, name);
                else if (ext == ".asset")
                {
                    using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file));
                    string typeName = doc.RootElement.TryGetProperty("type", out JsonElement t) ? t.GetString() : type?.Name;
                    Type soType = PrefabLoader.FindType(typeName) ?? type;
                    asset = (Object)JsonSerializer.Deserialize(doc.RootElement.GetRawText(), soType, JsonUtility.s_Options);
                }
                else if (ext == ".txt" || ext == ".json" || ext == ".bytes" || ext == ".csv") asset = new TextAsset { text = File.ReadAllText(file) };
                else if (ext == ".wav" || ext == ".mp3" || ext == ".ogg") asset = new AudioClip();
                else if (ext == ".ttf" || ext == ".otf") asset = new Font();
                else if (ext == ".mat") asset = new Material();
                else if (ext == ".png" || ext == ".jpg") asset = type != null && typeof(Sprite).IsAssignableFrom(type) ? new Sprite() : new Texture2D();
                if (asset == null) continue;
                asset.name = name;
                if (type == null || type.IsInstanceOfType(asset)) return asset;
            }
            return null;
        }
    }

    /// <summary>A prefab asset's JSON, kept so Instantiate builds a fresh hierarchy from it.</summary>
    internal sealed class PrefabNode
    {
        internal JsonElement m_Json;
        internal string m_Name;
    }

    internal static class PrefabLoader
    {
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        /// <summary>Component references of the prefab being built, set once its hierarchy stands.</summary>
        static readonly List<Action<Transform>> s_References = new List<Action<Transform>>();

        internal static GameObject LoadAsset(string file, string name)
        {
            JsonElement json = JsonDocument.Parse(File.ReadAllText(file)).RootElement;
            return new GameObject(Str(json, "name") ?? name, true) { m_Prefab = new PrefabNode { m_Json = json, m_Name = name } };
        }

        /// <summary>Builds the hierarchy inactive, sets each component's listed members, then wakes it.</summary>
        internal static GameObject Build(PrefabNode prefab, Transform parent)
        {
            s_References.Clear();
            GameObject go = BuildNode(prefab.m_Json, prefab.m_Name, parent);
            foreach (Action<Transform> reference in s_References.ToArray()) reference(go.transform);
            bool active = !prefab.m_Json.TryGetProperty("active", out JsonElement a) || a.GetBoolean();
            go.m_ActiveSelf = false;
            go.SetActive(active);
            return go;
        }

        static GameObject BuildNode(JsonElement json, string defaultName, Transform parent)
        {
            GameObject go = new GameObject(Str(json, "name") ?? defaultName);
            go.m_ActiveSelf = false;
            go.tag = Str(json, "tag") ?? "Untagged";
            if (json.TryGetProperty("layer", out JsonElement layer)) go.layer = layer.GetInt32();
            if (json.TryGetProperty("components", out JsonElement comps))
            {
                foreach (JsonElement c in comps.EnumerateArray())
                {
                    string typeName = c.ValueKind == JsonValueKind.String ? c.GetString() : Str(c, "type");
                    // An unknown component type throws here, as does a listed member the component
                    // lacks, where Unity keeps the object with a missing-script warning and skips
                    // serialized fields it no longer knows.
                    Type type = FindType(typeName) ?? throw new InvalidOperationException("Unknown component type in prefab: " + typeName);
                    go.AddComponent(type, comp => { if (c.ValueKind == JsonValueKind.Object) SetMembers(comp, c); });
                }
            }
            go.transform.SetParent(parent, false);
            if (json.TryGetProperty("position", out JsonElement p)) go.transform.localPosition = (Vector3)Convert(p, typeof(Vector3));
            if (json.TryGetProperty("rotation", out JsonElement r)) go.transform.localEulerAngles = (Vector3)Convert(r, typeof(Vector3));
            if (json.TryGetProperty("scale", out JsonElement s)) go.transform.localScale = (Vector3)Convert(s, typeof(Vector3));
            if (json.TryGetProperty("children", out JsonElement children))
                foreach (JsonElement child in children.EnumerateArray())
                {
                    GameObject c = BuildNode(child, "GameObject", go.transform);
                    c.m_ActiveSelf = !child.TryGetProperty("active", out JsonElement ca) || ca.GetBoolean();
                }
            return go;
        }

        static string Str(JsonElement json, string key) => json.ValueKind == JsonValueKind.Object && json.TryGetProperty(key, out JsonElement v) ? v.GetString() : null;

        internal static Type FindType(string name)
        {
            if (name == null) return null;
            if (!s_Types.TryGetValue(name, out Type type))
            {
                type = AppDomain.CurrentDomain.GetAssemblies()
                    .Where(asm => asm == typeof(Object).Assembly || asm.GetReferencedAssemblies().Any(r => r.Name == "UnityEngine"))
                    .SelectMany(asm => { try { return asm.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); } })
                    .FirstOrDefault(t => t.Name == name && !t.IsNested);
                s_Types[name] = type;
            }
            return type;
        }

        static void SetMembers(Component comp, JsonElement json)
        {
            foreach (JsonProperty prop in json.EnumerateObject())
            {
                if (prop.Name == "type") continue;
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                FieldInfo f = null; PropertyInfo pi = null;
                for (Type t = comp.GetType(); t != null && f == null && pi == null; t = t.BaseType)
                {
                    f = t.GetField(prop.Name, flags | BindingFlags.DeclaredOnly);
                    pi = f == null ? t.GetProperty(prop.Name, flags | BindingFlags.DeclaredOnly) : null;
                }
                Type memberType = f?.FieldType ?? pi?.PropertyType;
                if (memberType != null && typeof(Component).IsAssignableFrom(memberType))
                {
                    // A component of the object at this path from the prefab's root.
                    string path = prop.Value.GetString();
                    s_References.Add(root => { Component target = root.Find(path)?.GetComponent(memberType); if (f != null) f.SetValue(comp, target); else pi.SetValue(comp, target); });
                }
                else if (f != null) f.SetValue(comp, Convert(prop.Value, f.FieldType));
                else if (pi != null && pi.CanWrite) pi.SetValue(comp, Convert(prop.Value, pi.PropertyType));
                else throw new InvalidOperationException($"Prefab member {comp.GetType().Name}.{prop.Name} not found");
            }
        }

        static object Convert(JsonElement v, Type type)
        {
            float F(int i) => v[i].GetSingle();
            if (type == typeof(Vector3)) return new Vector3(F(0), F(1), v.GetArrayLength() > 2 ? F(2) : 0);
            if (type == typeof(Vector2)) return new Vector2(F(0), F(1));
            if (type == typeof(Vector4)) return new Vector4(F(0), F(1), F(2), F(3));
            if (type == typeof(Color)) return new Color(F(0), F(1), F(2), v.GetArrayLength() > 3 ? F(3) : 1);
            if (type == typeof(Color32)) return (Color32)new Color(F(0), F(1), F(2), v.GetArrayLength() > 3 ? F(3) : 1);
            // An asset member is loaded by its Resources path here, where a Unity prefab stores a
            // direct reference to the asset.
            if (typeof(Object).IsAssignableFrom(type)) return Resources.Load(v.GetString(), type);
            if (type.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString()) : Enum.ToObject(type, v.GetInt32());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && v.ValueKind == JsonValueKind.Array)
            {
                Type item = type.GetGenericArguments()[0];
                var list = (System.Collections.IList)Activator.CreateInstance(type);
                foreach (JsonElement e in v.EnumerateArray())
                    list.Add(e.ValueKind == JsonValueKind.String && item != typeof(string) && !typeof(Object).IsAssignableFrom(item) ? Activator.CreateInstance(item, e.GetString()) : Convert(e, item));
                return list;
            }
            return JsonSerializer.Deserialize(v.GetRawText(), type, JsonUtility.s_Options);
        }
    }
}
