// Plain stand-in for the Unity engine: Resources. Text assets are read from the Resources/ folder beside the
// binaries (else ./Resources); a prefab or other asset that is not there is a blank placeholder
// (prefabs: an asset GameObject with a RectTransform that carries the requested component).
using System;
using System.Reflection;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public sealed class Resources
    {
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        private static readonly string[] textExtensions = { ".json", ".txt", ".bytes", ".xml", ".csv", "" };

        /// <summary>The Resources folder read (stand-in's own). Settable; null means the default lookup.</summary>
        public static string RootOverride;

        public static string Root
        {
            get
            {
                if (!string.IsNullOrEmpty(RootOverride)) return RootOverride;
                string beside = Path.Combine(AppContext.BaseDirectory, "Resources");
                if (Directory.Exists(beside)) return beside;
                return Path.Combine(Directory.GetCurrentDirectory(), "Resources");
            }
        }

        internal static void ResetState() { cache.Clear(); }

        private static string FindTextFile(string path)
        {
            string root = Root;
            foreach (string ext in textExtensions)
            {
                string f = Path.Combine(root, path + ext);
                if (File.Exists(f)) return f;
            }
            return null;
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            path = path.Replace('\\', '/').TrimStart('/');
            Type type = systemTypeInstance ?? typeof(Object);
            string key = type.FullName + "|" + path;
            Object cached;
            if (cache.TryGetValue(key, out cached) && !Object.IsNull(cached)) return cached;
            Object result = Create(path, type);
            if (result != null) cache[key] = result;
            return result;
        }

        private static Object Create(string path, Type type)
        {
            string assetName = Path.GetFileName(path);
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                string file = FindTextFile(path);
                if (file != null)
                {
                    TextAsset ta = new TextAsset(File.ReadAllBytes(file));
                    ta.name = assetName;
                    return ta;
                }
                // With no file, an untyped load of a path that is not a folder gives a blank
                // placeholder GameObject, where Unity's Resources.Load returns null for a missing
                // asset. A missing TextAsset or a folder path still gives null.
                if (type == typeof(TextAsset)) return null;
                if (Directory.Exists(Path.Combine(Root, path))) return null;
                return Placeholder(assetName, typeof(GameObject));
            }
            // Other types are built as placeholders rather than looked up, unlike Unity, which
            // returns null when no asset exists at the path.
            return AssetData.Fill(Placeholder(assetName, type), FindTextFile(path));
        }

        private static Object Placeholder(string assetName, Type type)
        {
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject g = new GameObject(assetName, true, true); // RectTransform: a Transform that also serves UI prefabs
                if (type == typeof(GameObject) || type == typeof(Transform) || type == typeof(RectTransform))
                    return type == typeof(GameObject) ? (Object)g : g.transform;
                type = ConcreteType(type);
                if (type.IsAbstract) return null;
                Component c = g.AddComponent(type);
                FillBlankReferences(c, 0);
                return c;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                if (type.IsAbstract) return null;
                ScriptableObject so = ScriptableObject.CreateInstance(type);
                so.name = assetName;
                return so;
            }
            if (type == typeof(Sprite))
            {
                Texture2D tex = new Texture2D(1, 1);
                tex.name = assetName;
                Sprite s = Sprite.Create(tex, new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f));
                s.name = assetName;
                return s;
            }
            if (type == typeof(Texture2D) || type == typeof(Texture))
            {
                Texture2D tex = new Texture2D(1, 1);
                tex.name = assetName;
                return tex;
            }
            if (type == typeof(Material)) { Material m = new Material((Shader)null); m.name = assetName; return m; }
            if (type.IsAbstract) return null;
            try
            {
                Object o = (Object)Activator.CreateInstance(type, true);
                o.name = assetName;
                return o;
            }
            catch (MissingMethodException)
            {
                return null;
            }
        }

        /// <summary>
        /// A blank prefab has the shape of its component: every serialized GameObject or component
        /// reference that the prefab would wire up is a blank child object (game components one level deep).
        /// </summary>
        private static void FillBlankReferences(Component owner, int depth)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = owner.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(flags))
                {
                    if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) continue;
                    if (field.IsInitOnly || field.GetValue(owner) != null) continue;
                    Type ft = ConcreteType(field.FieldType);
                    // Unity's serializer never leaves a serialized string, array, list or plain class null.
                    object plain = BlankSerializedValue(ft, depth);
                    if (plain != null) { field.SetValue(owner, plain); continue; }
                    bool gameType = ft.Assembly != typeof(Object).Assembly;
                    if (ft != typeof(GameObject) && (!typeof(Component).IsAssignableFrom(ft) || ft.IsAbstract || (gameType && depth > 0))) continue;
                    GameObject child = new GameObject(field.Name, true, true);
                    child.transform.SetParent(owner.transform, false);
                    if (ft == typeof(GameObject)) { field.SetValue(owner, child); continue; }
                    Component part = ft == typeof(Transform) || ft == typeof(RectTransform) ? child.transform : child.AddComponent(ft);
                    field.SetValue(owner, part);
                    if (gameType) FillBlankReferences(part, depth + 1);
                }
            }
        }

        /// <summary>A reference of an abstract UI type holds, in a real scene, its usual concrete component.</summary>
        private static Type ConcreteType(Type type)
        {
            if (type == typeof(TMPro.TMP_Text)) return typeof(TMPro.TextMeshProUGUI);
            if (type == typeof(UI.Graphic) || type == typeof(UI.MaskableGraphic)) return typeof(UI.Image);
            return type;
        }

        private static object BlankSerializedValue(Type type, int depth)
        {
            if (type == typeof(string)) return "";
            // An array or list of a type Unity does not serialize (a plain class without [Serializable]) is not serialized: it stays null.
            if (type.IsArray) return ElementSerialized(type.GetElementType()) ? Array.CreateInstance(type.GetElementType(), 0) : null;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return ElementSerialized(type.GetGenericArguments()[0]) ? Activator.CreateInstance(type) : null;
            if (depth < 2 && type.IsClass && !type.IsAbstract && !typeof(Object).IsAssignableFrom(type) && type.IsSerializable
                && !typeof(Delegate).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
                return Activator.CreateInstance(type);
            return null;
        }

        private static bool ElementSerialized(Type type)
        {
            return type.IsSerializable || type.IsEnum || typeof(Object).IsAssignableFrom(type)
                || (type.IsValueType && type.Assembly == typeof(Object).Assembly);
        }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            Object[] all = LoadAll(path, typeof(T));
            T[] res = new T[all.Length];
            for (int i = 0; i < all.Length; i++) res[i] = (T)all[i];
            return res;
        }

        /// <summary>Text assets of the folder (its files, recursively). Other asset types: none (no assets on disk).</summary>
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            List<Object> res = new List<Object>();
            Type type = systemTypeInstance ?? typeof(Object);
            if (type != typeof(TextAsset) && type != typeof(Object)) return res.ToArray();
            string dir = Path.Combine(Root, (path ?? "").Replace('\\', '/').Trim('/'));
            if (!Directory.Exists(dir))
            {
                Object single = Load(path, typeof(TextAsset));
                if (single != null) res.Add(single);
                return res.ToArray();
            }
            List<string> files = new List<string>(Directory.GetFiles(dir, "*", SearchOption.AllDirectories));
            files.Sort(StringComparer.Ordinal);
            foreach (string f in files)
            {
                if (f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) continue;
                TextAsset ta = new TextAsset(File.ReadAllBytes(f));
                ta.name = Path.GetFileNameWithoutExtension(f);
                res.Add(ta);
            }
            return res.ToArray();
        }

        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            ResourceRequest r = new ResourceRequest();
            // Loads synchronously and completes before returning, unlike Unity, where the request
            // finishes on a later frame.
            r.asset = Load(path, type);
            r.Complete();
            return r;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is unloaded and the load cache keeps its entries; Unity frees unreferenced
            // assets and finishes asynchronously.
            AsyncOperation op = new AsyncOperation();
            op.Complete();
            return op;
        }

        /// <summary>
        /// An empty body: the asset stays in the load cache and Load hands it back again, whereas
        /// Unity frees it from memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }

        /// <summary>
        /// Builds a fresh placeholder named after the file, without caching it, rather than
        /// returning one of Unity's built-in assets.
        /// </summary>
        public static T GetBuiltinResource<T>(string path) where T : Object { return (T)Placeholder(Path.GetFileNameWithoutExtension(path), typeof(T)); }
    }
}
