// Stand-in for Unity: events, UI widgets, TextMeshPro texts and the scene manager.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        /// <summary>
        /// Only listeners added from code are held here; Unity's UnityEvent also calls persistent
        /// listeners set in the inspector, which don't exist in this stub.
        /// </summary>
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);

        public void RemoveListener(UnityAction call) => calls.Remove(call);

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray()) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => calls.Add(call);

        public void RemoveListener(UnityAction<T0> call) => calls.Remove(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls.ToArray()) call(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public bool interactable { get; set; } = true;
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class Slider : Behaviour
    {
        float current;

        public UnityEvent<float> onValueChanged { get; } = new UnityEvent<float>();

        public float value
        {
            get => current;
            set
            {
                // Always clamps to 0..1, whereas Unity clamps to the slider's minValue and
                // maxValue.
                value = Math.Clamp(value, 0f, 1f);
                if (current == value) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Toggle : Behaviour
    {
        bool on;

        public UnityEvent<bool> onValueChanged { get; } = new UnityEvent<bool>();

        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>
        /// The scene is built within this call, while Unity's LoadScene completes on the next
        /// frame.
        /// </summary>
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation operation = new AsyncOperation(sceneName);
            Engine.loads.Add(operation);
            return operation;
        }

        public static Scene GetActiveScene() => new Scene { name = Engine.ActiveScene };
    }
}

namespace TMPro
{
    using UnityEngine;

    public class TMP_Text : Behaviour
    {
        public string text { get; set; } = "";
    }

    public class TMP_InputField : Behaviour
    {
        string current = "";

        public UnityEvent<string> onValueChanged { get; } = new UnityEvent<string>();
        public bool isFocused { get; private set; }

        public string text
        {
            get => current;
            set
            {
                value ??= "";
                if (current == value) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }

        public void ActivateInputField() => isFocused = true;
    }
}
