// Stand-in for Unity: the player loop that the Unity player runs (scenes, lifecycle messages, simulated time).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Each Frame advances time by exactly 0.02 seconds and calls FixedUpdate once, whereas
        /// Unity can run FixedUpdate several times or not at all in one rendered frame.
        /// </summary>
        public const float DeltaTime = 0.02f;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(double at, MonoBehaviour target, string method)> invokes = new List<(double, MonoBehaviour, string)>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static bool building;

        public static double Time { get; private set; }
        public static string ActiveScene { get; private set; } = "";
        public static bool HasQuit { get; internal set; }
        public static string PersistentDataPath { get; set; } = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "MelsaVo");
        public static IReadOnlyList<GameObject> Objects => objects;

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        public static void PressKey(KeyCode key) => keys.Add(key);

        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) Remove(go);
            invokes.Clear();
            coroutines.Clear();
            loads.Clear();
            keys.Clear();
            Time = 0;
            ActiveScene = "";
            HasQuit = false;
            Screen.fullScreen = false;
            Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        }

        public static void Wait(float seconds)
        {
            for (int i = (int)Math.Ceiling(seconds / DeltaTime - 0.001); i > 0; i--) Frame();
        }

        public static void Frame()
        {
            Time += DeltaTime;
            foreach (AsyncOperation load in loads.ToArray())
            {
                loads.Remove(load);
                LoadScene(load.scene);
                load.Complete();
            }
            MonoBehaviour[] behaviours = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToArray();
            foreach (MonoBehaviour b in behaviours)
                if (b.live && !b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            foreach (MonoBehaviour b in behaviours) if (b.live) Call(b, "FixedUpdate");
            foreach (MonoBehaviour b in behaviours) if (b.live) Call(b, "Update");
            foreach (var invoke in invokes.Where(i => i.at <= Time).ToArray())
            {
                invokes.Remove(invoke);
                Call(invoke.target, invoke.method);
            }
            foreach (Coroutine c in coroutines.Where(c => c.resumeAt <= Time).ToArray())
                if (coroutines.Contains(c)) Safe(c.Step);
            keys.Clear();
        }

        internal static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.kept) Object.Destroy(go);
            ActiveScene = name;
            int first = objects.Count;
            building = true;
            try { build(); }
            finally { building = false; }
            foreach (GameObject go in objects.Skip(first).ToArray())
                if (go.transform.parent == null && go.activeSelf) Enable(go);
        }

        internal static void Enable(GameObject go)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (!b.awoken)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
                if (go.activeInHierarchy && !b.live)
                {
                    b.live = true;
                    Call(b, "OnEnable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeInHierarchy) Enable(child.gameObject);
        }

        internal static void Disable(GameObject go)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
            {
                coroutines.RemoveAll(c => c.owner == b);
                if (b.live)
                {
                    b.live = false;
                    Call(b, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Disable(child.gameObject);
        }

        internal static void Remove(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>())
            {
                b.live = false;
                invokes.RemoveAll(i => i.target == b);
                coroutines.RemoveAll(c => c.owner == b);
            }
            foreach (Transform child in go.transform.children.ToArray()) Remove(child.gameObject);
            go.transform.SetParent(null);
        }

        internal static void Call(MonoBehaviour target, string name)
        {
            MethodInfo method = Method(target.GetType(), name, 0);
            if (method != null) Safe(() => method.Invoke(target, null));
        }

        internal static void Safe(Action action)
        {
            try { action(); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
            catch (Exception e) { Debug.LogError(e); }
        }

        internal static MethodInfo Method(Type type, string name, int parameters)
        {
            if (!methods.TryGetValue((type, name, parameters), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
                methods[(type, name, parameters)] = method;
            }
            return method;
        }

        internal static void Fill(object target, int depth)
        {
            for (Type t = target.GetType(); t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.GetValue(target) != null) continue;
                    Type type = f.FieldType;
                    if (type == typeof(string)) f.SetValue(target, "");
                    else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(type));
                    else if (depth < 4 && type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(type)
                        && !typeof(Delegate).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
                    {
                        object value = Activator.CreateInstance(type);
                        Fill(value, depth + 1);
                        f.SetValue(target, value);
                    }
                }
        }
    }
}
