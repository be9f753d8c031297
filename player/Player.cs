/*
 * Runs the game from a text console. Main switches to the invariant culture, resets the engine and
 * loads the Loader scene, then reads one command per line until "quit", the end of input or
 * Engine.HasQuit. Each line goes through Execute, which either shows the object tree, waits,
 * presses a key or acts on a named active object. Execute always advances exactly one engine frame
 * afterwards, even when the command failed.
 */
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace MelsaVo
{
    public static class Player
    {
        /// <summary>
        /// These commands are handled by Act; "click" and "toggle" both fall through to its default
        /// case.
        /// </summary>
        static readonly string[] actions = { "click", "toggle", "hover", "leave", "type", "slide", "send" };

        public static void Main()
        {
            // The invariant culture keeps "." as the decimal point when parsing wait and slide
            // values and when printing numbers.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Start();
            string line;
            while (!Engine.HasQuit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                Execute(line);
            }
        }

        public static void Start()
        {
            // Reset comes first, and Register must run before LoadScene looks up "Loader"; one
            // frame then runs before any command is read.
            Engine.Reset();
            GameScenes.Register();
            SceneManager.LoadScene("Loader");
            Engine.Frame();
        }

        public static void Execute(string line)
        {
            // The line splits into at most three parts, so everything after the object name stays
            // together: "type ProfileNameInput New Player" gives name "ProfileNameInput" and rest
            // "New Player".
            string[] words = line.Trim().Split(' ', 3);
            string command = words[0], name = words.Length > 1 ? words[1] : "", rest = words.Length > 2 ? words[2] : "";
            try
            {
                if (command == "show") Show(name);
                else if (command == "wait") Engine.Wait(float.Parse(name, CultureInfo.InvariantCulture));
                else if (command == "key") Engine.PressKey(Enum.Parse<KeyCode>(name));
                else if (actions.Contains(command)) Act(command, name, rest);
                else if (command != "") Console.WriteLine("Unknown command: " + command);
            }
            catch (Exception e)
            {
                // Any failure is logged with its innermost exception, and the frame below still
                // runs.
                Debug.LogError(e.GetBaseException());
            }
            Engine.Frame();
        }

        static void Act(string command, string name, string rest)
        {
            // Only active objects can be acted on, and when names repeat, the first match in
            // Engine.Objects wins.
            GameObject target = Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
            if (target == null)
            {
                // Tells an object that exists but is hidden apart from one that does not exist at
                // all.
                Console.WriteLine(name + (Engine.Objects.Any(o => o.name == name) ? " is not shown" : " is not found"));
                return;
            }
            Button button = target.GetComponent<Button>();
            Toggle toggle = target.GetComponent<Toggle>();
            string[] call = rest.Split(' ', 2);
            switch (command)
            {
                case "hover": target.SendMessage("OnMouseEnter"); break;
                case "leave": target.SendMessage("OnMouseExit"); break;
                case "type": target.GetComponent<TMP_InputField>().text = rest; break;
                case "slide": target.GetComponent<Slider>().value = float.Parse(rest, CultureInfo.InvariantCulture); break;
                // "send Method some text" calls Method with the remaining text as one string
                // argument, or with null if no text follows.
                case "send": target.SendMessage(call[0], call.Length > 1 ? call[1] : null); break;
                default:
                    // A Button is preferred over a Toggle, and an object with neither receives
                    // OnMouseDown.
                    if (button != null && !button.interactable) Console.WriteLine(name + " is disabled");
                    else if (button != null) button.onClick.Invoke();
                    else if (toggle != null) toggle.isOn = !toggle.isOn;
                    else target.SendMessage("OnMouseDown");
                    break;
            }
        }

        static void Show(string name)
        {
            // The header gives the scene name, the fullscreen state and the cursor texture's name,
            // or "system" when no texture is set.
            Console.WriteLine($"scene {SceneManager.GetActiveScene().name} | {(Screen.fullScreen ? "full screen" : "windowed")} | cursor {Cursor.CurrentTexture?.name ?? "system"}");
            // With no name, every active root is printed; otherwise every active object with that
            // name is. ToArray snapshots the matches before printing.
            foreach (GameObject go in Engine.Objects.Where(o => o.activeInHierarchy && (name == "" ? o.transform.parent == null : o.name == name)).ToArray())
            {
                Print(go, "");
            }
        }

        static void Print(GameObject go, string indent)
        {
            // Builds one line per object: the name, then a note for each recognized component,
            // such as a quoted text or "[button disabled]". Other components add nothing.
            string line = indent + go.name;
            foreach (Component c in go.GetComponents<Component>())
            {
                line += c switch
                {
                    TMP_Text text => $" \"{text.text}\"",
                    TMP_InputField input => $" [input \"{input.text}\"]",
                    Button button => button.interactable ? " [button]" : " [button disabled]",
                    Slider slider => $" [slider {slider.value:0.##}]",
                    Toggle toggle => toggle.isOn ? " [on]" : " [off]",
                    AudioSource audio when audio.isPlaying => $" playing {audio.clip.name} at volume {audio.volume:0.##}",
                    Animator animator when animator.enabled && animator.CurrentState != null => $" animation \"{animator.CurrentState}\"",
                    ScrollRect scroll => $" scrolled to {scroll.content.anchoredPosition}",
                    _ => ""
                };
            }
            Console.WriteLine(line);
            for (int i = 0; i < go.transform.childCount; i++)
            {
                // Children are indented two more spaces. Only children active on their own are
                // checked, since this object is already known to be active.
                if (go.transform.GetChild(i).gameObject.activeSelf) Print(go.transform.GetChild(i).gameObject, indent + "  ");
            }
        }
    }
}
