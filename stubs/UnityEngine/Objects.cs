// Stand-in for Unity: objects, components and behaviours, with their lifecycle run by Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static void Destroy(Object obj)
        {
            // Destruction happens at once here, and destroying a component takes its whole
            // GameObject with it; Unity removes only that component, and only after the current
            // Update loop.
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go == null || go.destroyed) return;
            if (go.activeInHierarchy) Engine.Disable(go);
            Engine.Remove(go);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject ?? ((Component)target).gameObject).kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            // Every GameObject gets a RectTransform here, whereas Unity gives a new object a plain
            // Transform.
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value || destroyed) return;
            bool was = activeInHierarchy;
            active = value;
            if (Engine.building) return;
            if (!was && activeInHierarchy) Engine.Enable(this);
            else if (was && !value) Engine.Disable(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            Engine.Fill(component, 0);
            components.Add(component);
            if (!Engine.building && activeInHierarchy) Engine.Enable(this);
            return component;
        }

        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (MonoBehaviour b in GetComponents<MonoBehaviour>())
            {
                MethodInfo method = Engine.Method(b.GetType(), methodName, value == null ? 0 : 1);
                if (method == null) continue;
                received = true;
                Type type = value == null ? null : method.GetParameters()[0].ParameterType;
                object argument = type == null ? null : type.IsEnum ? Enum.Parse(type, value.ToString()) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
                method.Invoke(b, argument == null ? null : new[] { argument });
            }
            if (!received) Debug.LogError($"SendMessage {methodName} has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform parent)
        {
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get; set; }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This flag is only stored: Engine still calls OnEnable, Start and Update on a disabled
        /// behaviour, unlike Unity.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, live;

        public void Invoke(string methodName, float time) => Engine.invokes.Add((Engine.Time + time, this, methodName));

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Unlike Unity, starting a coroutine on an inactive GameObject is not refused here.
            Coroutine coroutine = new Coroutine(routine, this);
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine) => Engine.coroutines.Remove(routine);

        public void StopAllCoroutines() => Engine.coroutines.RemoveAll(c => c.owner == this);
    }

    public sealed class Coroutine
    {
        readonly IEnumerator routine;
        internal readonly MonoBehaviour owner;
        internal double resumeAt;

        internal Coroutine(IEnumerator routine, MonoBehaviour owner)
        {
            this.routine = routine;
            this.owner = owner;
        }

        internal void Step()
        {
            if (!routine.MoveNext()) Engine.coroutines.Remove(this);
            else resumeAt = Engine.Time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0.001);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}
