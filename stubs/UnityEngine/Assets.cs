// Stand-in for the Unity engine: serialized fields, text assets, asset bundles and Resources.
// A bundle is a JSON text file: {"assets":[{"name":..., "gameObject":{node}} | {"name":..., "text":...}]}.
// A node is {"name","active","layer","tag","position","rotation","scale","components":[{"type":..., field: value...}],"children":[...]}.
// A field that holds an engine object takes "#path/in/tree" (a path from the asset's root, "#" for the root;
// "#path:TypeName" for one component of that object)
// or "@assetName" (another asset of the bundle, else of Resources).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using LitJson;

namespace UnityEngine
{
    public static class Serialization
    {
        public static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || f.Name.Contains('<')) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    list.Add(f);
                }
            return list;
        }

        public static bool IsSerializableClass(Type t) => t.IsClass && !typeof(Object).IsAssignableFrom(t) && t.IsSerializable && !t.IsArray && t != typeof(string) && !t.IsGenericType;

        /// <summary>Fills an object's serialized fields from JSON; strings left out become "", as the engine never leaves them null.</summary>
        public static void Fill(object target, JsonData data, Func<string, Type, Object> resolve)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                if (data != null && data.IsObject && data.ContainsKey(f.Name)) f.SetValue(target, Convert(data[f.Name], f.FieldType, resolve));
                else if (f.FieldType == typeof(string) && f.GetValue(target) == null) f.SetValue(target, "");
            }
            if (data != null && data.IsObject && data.ContainsKey("enabled") && target is Behaviour b) b.enabledRaw((bool)data["enabled"]);
        }

        public static object Convert(JsonData v, Type type, Func<string, Type, Object> resolve)
        {
            if (v == null) return null;
            if (type == typeof(string)) return v.IsString ? (string)v : v.ToJson();
            if (type == typeof(bool)) return v.IsBoolean ? (bool)v : v.IsInt ? (int)v != 0 : bool.Parse(v.ToString());
            if (type.IsEnum) return v.IsString ? Enum.Parse(type, (string)v) : Enum.ToObject(type, (int)v);
            if (type.IsPrimitive) return System.Convert.ChangeType(v.IsString ? (object)(string)v : Number(v), type, System.Globalization.CultureInfo.InvariantCulture);
            if (type == typeof(Vector3)) return new Vector3(F(v, 0), F(v, 1), F(v, 2));
            if (type == typeof(Vector2)) return new Vector2(F(v, 0), F(v, 1));
            if (type == typeof(Vector4)) return new Vector4(F(v, 0), F(v, 1), F(v, 2), F(v, 3));
            if (type == typeof(Quaternion)) return v.Count == 3 ? Quaternion.Euler(F(v, 0), F(v, 1), F(v, 2)) : new Quaternion(F(v, 0), F(v, 1), F(v, 2), F(v, 3));
            if (type == typeof(Color)) return new Color(F(v, 0), F(v, 1), F(v, 2), v.Count > 3 ? F(v, 3) : 1f);
            if (typeof(Object).IsAssignableFrom(type)) return v.IsString ? resolve((string)v, type) : null;
            if (type.IsArray)
            {
                Type et = type.GetElementType();
                Array a = Array.CreateInstance(et, v.Count);
                for (int i = 0; i < v.Count; i++) a.SetValue(Convert(v[i], et, resolve), i);
                return a;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = type.GetGenericArguments()[0];
                var l = (IList)Activator.CreateInstance(type);
                for (int i = 0; i < v.Count; i++) l.Add(Convert(v[i], et, resolve));
                return l;
            }
            // Any other class is created and filled whether or not it is marked Serializable,
            // while Unity's serializer fills only classes marked [Serializable].
            object o = Activator.CreateInstance(type, true);
            Fill(o, v, resolve);
            return o;
        }
        static object Number(JsonData v) => v.IsInt ? (int)v : v.IsLong ? (long)v : v.IsDouble ? (double)v : v.IsBoolean ? ((bool)v ? 1 : 0) : 0;
        static float F(JsonData v, int i) => i < v.Count ? (float)System.Convert.ToDouble(Number(v[i])) : 0f;

        /// <summary>Finds a game type by name in the loaded assemblies.</summary>
        public static Type FindType(string name)
        {
            if (typeCache.TryGetValue(name, out Type t)) return t;
            // The game's scripts, as the engine loads them.
            try { t = Assembly.Load("Assembly-CSharp").GetType(name); } catch (IOException) { }
            if (t == null) foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                t = a.GetType(name);
                if (t != null) break;
            }
            return typeCache[name] = t;
        }
        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; } = "";
        /// <summary>
        /// Encodes the text back to UTF-8 on each call, so a binary file does not come back byte
        /// for byte as Unity's TextAsset.bytes gives it.
        /// </summary>
        public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(text);
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }
    }

    public class AssetBundle : Object
    {
        readonly Dictionary<string, JsonData> entries = new Dictionary<string, JsonData>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        readonly List<string> order = new List<string>();

        public static AssetBundle CreateFromFile(string path) => File.Exists(path) ? FromText(File.ReadAllText(path), Path.GetFileName(path)) : null;
        public static AssetBundle LoadFromFile(string path) => CreateFromFile(path);
        public static AssetBundle CreateFromMemoryImmediate(byte[] bytes) => FromText(System.Text.Encoding.UTF8.GetString(bytes), "memory");
        public static AssetBundle FromText(string json, string name)
        {
            JsonData root;
            try { root = JsonMapper.ToObject(json); }
            catch (Exception e) { Debug.LogError("The asset bundle '" + name + "' can't be loaded: " + e.Message); return null; }
            var bundle = new AssetBundle { name = name };
            JsonData assets = root["assets"];
            for (int i = 0; i < assets.Count; i++)
            {
                string n = (string)assets[i]["name"];
                bundle.entries[n] = assets[i];
                bundle.order.Add(n);
            }
            return bundle;
        }

        public Object mainAsset => order.Count > 0 ? Load(order[0]) : null;
        public bool Contains(string name) => entries.ContainsKey(name);
        public string[] GetAllAssetNames() => order.ToArray();
        public Object Load(string name) => Load(name, typeof(Object));
        public Object LoadAsset(string name) => Load(name, typeof(Object));
        public T LoadAsset<T>(string name) where T : Object => (T)Load(name, typeof(T));
        public Object LoadAsset(string name, Type type) => Load(name, type);
        public Object Load(string name, Type type)
        {
            if (destroyed || name == null) return null;
            if (!entries.TryGetValue(name, out JsonData entry))
            {
                // A path-like name is looked up by its last part too.
                string shortName = Path.GetFileNameWithoutExtension(name);
                if (!entries.TryGetValue(shortName, out entry)) return null;
                name = shortName;
            }
            if (!loaded.TryGetValue(name, out Object asset))
            {
                asset = AssetReader.Read(entry, (n, t) => n == name ? null : Load(n, t) ?? Resources.Load(n, t));
                loaded[name] = asset;
            }
            if (type == typeof(Object) || type.IsInstanceOfType(asset)) return asset;
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }
        public Object[] LoadAll() => order.Select(n => Load(n)).ToArray();
        public Object[] LoadAll(Type type) => order.Select(n => Load(n, type)).Where(o => o != null).ToArray();
        /// <summary>
        /// Loads at once and returns a request that is already done, whereas Unity's asynchronous
        /// loads may finish on a later frame.
        /// </summary>
        public AssetBundleRequest LoadAsync(string name, Type type) => new AssetBundleRequest { asset = Load(name, type), isDone = true };
        public AssetBundleRequest LoadAssetAsync(string name, Type type) => LoadAsync(name, type);
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) foreach (Object o in loaded.Values) if (o is GameObject g) EngineLoop.DestroyNow(g); else if (o != null) o.destroyed = true;
            destroyed = true;
        }
    }
    public class AssetBundleRequest : AsyncOperation { public Object asset { get; internal set; } }
    public class ResourceRequest : AsyncOperation { public Object asset { get; internal set; } }

    internal static class AssetReader
    {
        public static Object Read(JsonData entry, Func<string, Type, Object> other)
        {
            string name = (string)entry["name"];
            if (entry.ContainsKey("text")) return new TextAsset((string)entry["text"]) { name = name };
            if (!entry.ContainsKey("gameObject"))
            {
                Type t = entry.ContainsKey("type") ? Serialization.FindType((string)entry["type"]) : null;
                if (t == null || !typeof(Object).IsAssignableFrom(t)) return null;
                var o = (Object)Activator.CreateInstance(t, true);
                o.name = name;
                return o;
            }
            var pending = new List<(object target, JsonData data)>();
            GameObject root = Build(entry["gameObject"], null, pending);
            root.name = name;
            Object Resolve(string path, Type type)
            {
                Object o;
                if (path.StartsWith("#"))
                {
                    // "#path:TypeName" names one component of the object, for fields typed MonoBehaviour or Component.
                    string p = path.Substring(1), typeName = null;
                    int colon = p.LastIndexOf(':');
                    if (colon >= 0) { typeName = p.Substring(colon + 1); p = p.Substring(0, colon); }
                    Transform t = p.Length == 0 ? root.transform : root.transform.Find(p);
                    o = t == null ? null : typeName != null ? t.gameObject.GetComponent(typeName) : (Object)t.gameObject;
                }
                else o = other(path.TrimStart('@'), type);
                if (o is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
                return o;
            }
            foreach (var (target, data) in pending) Serialization.Fill(target, data, Resolve);
            return root;
        }

        static GameObject Build(JsonData node, Transform parent, List<(object, JsonData)> pending)
        {
            var go = new GameObject(node.ContainsKey("name") ? (string)node["name"] : "GameObject", true);
            if (node.ContainsKey("active")) go.activeSelf_ = (bool)node["active"];
            if (node.ContainsKey("layer")) go.layer = (int)node["layer"];
            if (node.ContainsKey("tag")) go.tag = (string)node["tag"];
            if (parent != null) go.transform.SetParentRaw(parent);
            Func<string, Type, Object> none = (a, b) => null;
            if (node.ContainsKey("position")) go.transform.localPosition = (Vector3)Serialization.Convert(node["position"], typeof(Vector3), none);
            if (node.ContainsKey("rotation")) go.transform.localRotation = (Quaternion)Serialization.Convert(node["rotation"], typeof(Quaternion), none);
            if (node.ContainsKey("scale")) go.transform.localScale = (Vector3)Serialization.Convert(node["scale"], typeof(Vector3), none);
            if (node.ContainsKey("components"))
                foreach (JsonData c in (IEnumerable)node["components"])
                {
                    string typeName = (string)c["type"];
                    Type t = Serialization.FindType(typeName);
                    if (t == null) { Debug.LogWarning("The referenced script (" + typeName + ") on this Behaviour is missing!"); continue; }
                    pending.Add((go.AddComponentSilently(t), c));
                }
            if (node.ContainsKey("children"))
                foreach (JsonData child in (IEnumerable)node["children"]) Build(child, go.transform, pending);
            return go;
        }
    }

    /// <summary>Resources.Load(path) reads the bundle file Assets/Resources/&lt;path&gt;.json and gives its first asset.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();
        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type type)
        {
            if (!bundles.TryGetValue(path, out AssetBundle bundle))
            {
                string file = Path.Combine(Application.dataPath, "Resources", path + ".json");
                bundles[path] = bundle = AssetBundle.CreateFromFile(file);
            }
            if (bundle == null) return null;
            string first = bundle.GetAllAssetNames().FirstOrDefault();
            return first == null ? null : bundle.Load(first, type);
        }
        public static ResourceRequest LoadAsync(string path) => new ResourceRequest { asset = Load(path), isDone = true };
        public static ResourceRequest LoadAsync(string path, Type type) => new ResourceRequest { asset = Load(path, type), isDone = true };
        /// <summary>
        /// Returns an operation that is already done, and frees nothing.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
        /// <summary>
        /// Ignores the asset, whereas Unity unloads it from memory.
        /// </summary>
        public static void UnloadAsset(Object asset) { }
    }
}
