// Stand-in for Unity's Resources and SceneManager. Assets come from the Resources folder beside
// the program: prefabs as plain text layouts (NAME.prefab), data and ScriptableObject assets as
// JSON (NAME.json), art (sprites, clips) as blank placeholders by name. Build indices
// come from Resources/scenes.txt, one scene path a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
    /// <summary>A text or JSON file under Resources, read whole.</summary>
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        public static string Folder { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type type)
        {
            var key = path + "|" + type.FullName;
            if (cache.TryGetValue(key, out var hit)) return hit;
            var file = Path.Combine(Folder, path);
            Object result = null;
            if (File.Exists(file + ".prefab"))
            {
                var go = Prefab.Read(file + ".prefab");
                result = type == typeof(Object) || type == typeof(GameObject) ? go : (Object)go.GetComponent(type);
            }
            else if (type == typeof(TextAsset) && (File.Exists(file + ".json") || File.Exists(file + ".txt")))
            {
                result = new TextAsset { text = File.ReadAllText(File.Exists(file + ".json") ? file + ".json" : file + ".txt") };
            }
            else if (File.Exists(file + ".json"))
            {
                result = (Object)JsonConvert.DeserializeObject(File.ReadAllText(file + ".json"), type, UnityJson.Settings);
            }
            else if (typeof(Sprite).IsAssignableFrom(type) || typeof(AudioClip).IsAssignableFrom(type))
            {
                // A blank sprite or clip is made for any path, even one with no file, whereas
                // Unity's Resources.Load returns null for a missing asset.
                result = (Object)Activator.CreateInstance(type);
            }
            if (result != null) { result.name = Path.GetFileName(path); cache[key] = result; }
            return result;
        }
    }

    /// <summary>
    /// Unity's serialization rules for JSON assets: the fields that are public or [SerializeField]
    /// (not properties); a reference to an asset (a sprite, a prefab) is written as its Resources path.
    /// </summary>
    static class UnityJson
    {
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ContractResolver = new FieldResolver(),
            Converters = { new AssetReference() },
        };

        class FieldResolver : Newtonsoft.Json.Serialization.DefaultContractResolver
        {
            protected override List<System.Reflection.MemberInfo> GetSerializableMembers(Type type)
            {
                var members = new List<System.Reflection.MemberInfo>();
                for (var t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                    foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                        if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized) members.Add(f);
                return members;
            }

            protected override Newtonsoft.Json.Serialization.JsonProperty CreateProperty(System.Reflection.MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                property.Readable = property.Writable = true;
                return property;
            }
        }

        class AssetReference : JsonConverter
        {
            public override bool CanConvert(Type t) { return typeof(Object).IsAssignableFrom(t) && !typeof(ScriptableObject).IsAssignableFrom(t); }
            public override object ReadJson(JsonReader reader, Type t, object existing, JsonSerializer serializer)
            {
                return reader.Value is string path ? Resources.Load(path, t) : null;
            }
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) { writer.WriteValue(((Object)value).name); }
        }
    }

    /// <summary>
    /// Reads a plain text prefab: one object a line, two spaces of indentation a level of children,
    /// and after the name a colon with the component type names, comma-separated. A name written
    /// "-Name" starts inactive; "#tag" after the name sets its tag. A line ".field = value" under an
    /// object sets that field of its first component that has it: a path of child names for an
    /// object or component reference (empty for the object itself), else a JSON value. A line
    /// ".event += PATH.Method(ARG)" adds a persistent call to that event: the public method of a
    /// component on the object at PATH from the root (no "PATH." for the root), with an optional
    /// int argument.
    /// </summary>
    static class Prefab
    {
        internal static GameObject Read(string file)
        {
            var stack = new List<GameObject>();
            var fields = new List<(GameObject owner, string field, string value)>();
            GameObject root = null;
            Host.loadingAsset = true;
            try
            {
                foreach (var raw in File.ReadAllLines(file))
                {
                    if (raw.Trim().Length == 0 || raw.TrimStart().StartsWith("//")) continue;
                    int depth = (raw.Length - raw.TrimStart().Length) / 2;
                    if (raw.Trim().StartsWith("."))
                    {
                        var kv = raw.Trim().Substring(1).Split('=', 2);
                        fields.Add((stack[depth - 1], kv[0].Trim(), kv[1].Trim()));
                        continue;
                    }
                    var parts = raw.Trim().Split(':', 2);
                    var head = parts[0].Trim().Split('#');
                    var name = head[0].Trim();
                    var go = new GameObject(name.TrimStart('-'));
                    go.active = !name.StartsWith("-");
                    if (head.Length > 1) go.tag = head[1].Trim();
                    if (parts.Length > 1)
                        foreach (var t in parts[1].Split(',').Select(s => s.Trim()).Where(s => s.Length > 0))
                            go.AddComponent(FindType(t));
                    while (stack.Count > depth) stack.RemoveAt(stack.Count - 1);
                    if (stack.Count > 0) { go.transform.parentRef = stack[^1].transform; stack[^1].transform.children.Add(go.transform); }
                    else root = go;
                    stack.Add(go);
                }
                foreach (var (owner, field, value) in fields)
                    if (field.EndsWith("+")) AddCall(owner, field.TrimEnd('+').Trim(), value, root);
                    else SetField(owner, field, value);
            }
            finally { Host.loadingAsset = false; }
            return root;
        }

        static void SetField(GameObject owner, string name, string value)
        {
            foreach (var c in owner.components)
            {
                var f = c.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                if (f == null) continue;
                if (typeof(Object).IsAssignableFrom(f.FieldType))
                {
                    var target = value.Length == 0 ? owner.transform : owner.transform.Find(value);
                    f.SetValue(c, f.FieldType == typeof(GameObject) ? target.gameObject : (object)target.gameObject.GetComponent(f.FieldType));
                }
                else f.SetValue(c, JsonConvert.DeserializeObject(value, f.FieldType));
                return;
            }
            throw new ArgumentException("No field " + name + " on " + owner.name);
        }

        static void AddCall(GameObject owner, string name, string call, GameObject root)
        {
            var open = call.IndexOf('(');
            var head = call.Substring(0, open).Trim();
            var arg = call.Substring(open + 1).TrimEnd(')').Trim();
            var args = arg.Length == 0 ? new object[0] : new object[] { int.Parse(arg) };
            int dot = head.LastIndexOf('.');
            var target = dot < 0 ? root.transform : root.transform.Find(head.Substring(0, dot));
            var methodName = head.Substring(dot + 1);
            var ev = owner.components.Select(c => c.GetType().GetField(name)?.GetValue(c)).OfType<Events.UnityEventBase>().First();
            foreach (var c in target.gameObject.components)
            {
                var method = c.GetType().GetMethods().FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
                if (method != null) { ev.calls.Add((c, method, args)); return; }
            }
            throw new ArgumentException("No method " + call + " on " + target.name);
        }

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        internal static Type FindType(string name)
        {
            if (types.TryGetValue(name, out var t)) return t;
            var all = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch { return new Type[0]; } })
                .Where(x => typeof(Component).IsAssignableFrom(x) && (x.FullName == name || x.Name == name)).ToList();
            t = all.FirstOrDefault(x => x.FullName == name) ?? all.FirstOrDefault();
            return types[name] = t ?? throw new ArgumentException("No component type " + name);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public string path { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active = new Scene { name = "", path = "", buildIndex = -1 };
        static (Scene scene, AsyncOperation op)? pending;
        static List<string> list;

        static List<string> BuildList
        {
            get
            {
                var file = Path.Combine(Resources.Folder, "scenes.txt");
                return list ??= File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Trim()).Where(l => l.Length > 0).ToList() : new List<string>();
            }
        }

        internal static void Reset() { active = new Scene { name = "", path = "", buildIndex = -1 }; pending = null; }

        static Scene Resolve(string name)
        {
            int i = BuildList.FindIndex(p => string.Equals(p, name, StringComparison.OrdinalIgnoreCase));
            if (i < 0) i = BuildList.FindIndex(p => string.Equals(p.Split('/').Last(), name, StringComparison.OrdinalIgnoreCase));
            // Unity logs an error and loads nothing for a scene that is not in the build settings;
            // this throws instead, at the call.
            if (i < 0) throw new ArgumentException("Scene '" + name + "' is not in the build list (Resources/scenes.txt)");
            return At(i);
        }
        static Scene At(int i) { return new Scene { name = BuildList[i].Split('/').Last(), path = BuildList[i], buildIndex = i }; }

        public static Scene GetActiveScene() { return active; }

        /// <summary>Loads at the start of the next frame, as Unity does.</summary>
        public static void LoadScene(string name) { pending = (Resolve(name), new AsyncOperation()); }
        /// <summary>
        /// An index outside the build list throws here, from the list lookup, whereas Unity logs an
        /// error instead.
        /// </summary>
        public static void LoadScene(int buildIndex) { pending = (At(buildIndex), new AsyncOperation()); }
        public static AsyncOperation LoadSceneAsync(string name) { LoadScene(name); return pending.Value.op; }
        public static AsyncOperation LoadSceneAsync(int buildIndex) { LoadScene(buildIndex); return pending.Value.op; }

        /// <summary>Opens a scene at once, as the app's first scene (no OnLevelWasLoaded): the host's way to start one.</summary>
        public static void Open(string name) { pending = (Resolve(name), new AsyncOperation()); RunPendingLoad(false); }

        internal static void RunPendingLoad(bool announce = true)
        {
            if (pending == null) return;
            var (scene, op) = pending.Value;
            pending = null;
            foreach (var go in Host.objects.Where(o => o.transform.parent == null && !o.dontDestroy).ToList()) Host.DestroyNow(go);
            active = scene;
            if (Host.Scenes.TryGetValue(scene.name, out var build) || Host.Scenes.TryGetValue(scene.path, out build)) build();
            op.isDone = true;
            if (announce)
                foreach (var b in Host.behaviours.ToList())
                    if (b && b.gameObject.activeInHierarchy && b.enabled) Host.Send(b, "OnLevelWasLoaded", scene.buildIndex);
        }
    }
}
