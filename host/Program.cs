/*
 * The start of the game: plays the Unity player's part. It registers the scenes, loads the boot
 * scene, runs frames of 1/60 s, and reads the player's input as commands from standard input, one
 * a line, printing the screen after each:
 *   press Class.Method [arg]    what a button of the scene is wired to call (a hidden one's too),
 *                               with the argument the scene gives it
 *   click NAME                  a Button's onClick and IPointerClickHandler on the object NAME that
 *                               the screen shows and nothing covers ("Parent/NAME" picks one among
 *                               several; Parent: a name or a shown caption)
 *   drag X1 Y1 X2 Y2            mouse down, moves over several frames, up (world units)
 *   key escape                  the Escape key and the "Cancel" button
 *   type NAME TEXT              set the text of the InputField on NAME
 *   wait SECONDS                let the game run
 *   pause | resume              the app goes to the background and comes back
 *   show | quit
 * Game logs go to standard error; standard output holds only the screens and "! " notes.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Host.Scenes;
using Object = UnityEngine.Object;

namespace Host
{
    public static class Program
    {
        /// <summary>Game time run after every command before the screen is printed.</summary>
        const float SettleSeconds = 0.5f;
        const int DragFrames = 12;
        /// <summary>Frames the finger rests at the end before it lifts (a dragged figure grows to full size).</summary>
        const int HoldFrames = 10;

        public static int Main(string[] args)
        {
            SceneList.Register();
            SceneManager.LoadScene(Host.Scenes.BootScene.Name);
            Player.Run(2f);
            Console.Write(Screen.Print());

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                if (line == "quit")
                {
                    break;
                }

                Console.WriteLine("> " + line);
                try
                {
                    Execute(line);
                }
                catch (Exception e)
                {
                    var inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                    Console.WriteLine("! " + inner.GetType().Name + ": " + inner.Message);
                    Console.Error.WriteLine(inner);
                }
                Player.Run(SettleSeconds);
                Console.Write(Screen.Print());
            }
            return 0;
        }

        public static void Execute(string line)
        {
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            string rest = line.Substring(words[0].Length).Trim();

            switch (words[0])
            {
                case "press": Press(words[1], rest.Substring(words[1].Length).Trim()); break;
                case "click": Click(rest); break;
                case "drag": Drag(Number(words[1]), Number(words[2]), Number(words[3]), Number(words[4])); break;
                case "key": Key(words[1]); break;
                case "type": Type(words[1], rest.Substring(words[1].Length).TrimStart()); break;
                case "wait": Player.Run(Number(words[1])); break;
                // Paused before the focus goes: the game schedules its box notifications on pause
                // while AppTimer, which drops the server time on focus loss, still has it.
                case "pause": Player.ApplicationPause(true); Player.ApplicationFocus(false); break;
                case "resume": Player.ApplicationPause(false); Player.ApplicationFocus(true); break;
                case "show": break;
                default: Console.WriteLine("! unknown command: " + words[0]); break;
            }
        }

        /// <summary>What a Button of the loaded scene is wired in the editor to call (a hidden one's too),
        /// with the argument the scene gives it, on an active component in no closed dialog.</summary>
        static void Press(string target, string argument)
        {
            var call = AllObjects().SelectMany(go => go.GetComponents<PersistentCall>()).FirstOrDefault(c => c.Calls(target, argument));
            if (call == null)
            {
                Console.WriteLine("! no button of this scene calls " + target + (argument.Length > 0 ? " " + argument : ""));
                return;
            }
            var component = call.Target as Component;
            if (component != null && (!component.gameObject.activeInHierarchy || Screen.IsInAClosedDialog(component.gameObject)
                || component is Behaviour && !((Behaviour)component).enabled))
            {
                Console.WriteLine("! " + target + ": its object is not on the screen");
                return;
            }
            if (IsInputOff())
            {
                return;
            }
            call.Invoke();
        }

        /// <summary>A tap on the object: it reaches only what the screen shows and nothing covers, and
        /// nothing, as on the device, while the EventSystem is off.</summary>
        static void Click(string name)
        {
            var go = FindActive(name, o => (o.GetComponent<Button>() != null || o.GetComponents<Component>().Any(c => c is IPointerClickHandler))
                && Screen.IsShown(o) && !IsCovered(o));
            if (go == null)
            {
                Console.WriteLine("! no object " + name + " shown and uncovered to click");
                return;
            }
            if (IsInputOff())
            {
                return;
            }

            var button = go.GetComponent<Button>();
            if (button != null)
            {
                if (!button.enabled || !button.interactable)
                {
                    Console.WriteLine("! " + go.name + " is not interactable");
                    return;
                }
                button.onClick.Invoke();
            }
            foreach (var handler in go.GetComponents<Component>().OfType<IPointerClickHandler>().ToList())
            {
                handler.OnPointerClick(new PointerEventData(EventSystem.current));
            }
        }

        static void Drag(float x1, float y1, float x2, float y2)
        {
            var camera = Camera.main;
            if (camera == null)
            {
                Console.WriteLine("! no main camera");
                return;
            }

            var from = new Vector3(x1, y1, 0f);
            var to = new Vector3(x2, y2, 0f);
            Input.SetMouse(camera.WorldToScreenPoint(from), true);
            Player.Frame();
            for (int i = 1; i <= DragFrames; i++)
            {
                Input.SetMouse(camera.WorldToScreenPoint(Vector3.Lerp(from, to, (float)i / DragFrames)), true);
                Player.Frame();
            }
            for (int i = 0; i < HoldFrames; i++)
            {
                Player.Frame();
            }
            Input.SetMouse(camera.WorldToScreenPoint(to), false);
            Player.Frame();
        }

        static void Key(string key)
        {
            if (key != "escape")
            {
                Console.WriteLine("! unknown key: " + key);
                return;
            }
            Input.SetKeyDown(KeyCode.Escape);
            Input.SetButtonDown("Cancel");
            Player.Frame();
        }

        static void Type(string name, string text)
        {
            var go = FindActive(name, o => o.GetComponent<InputField>() != null && Screen.IsShown(o) && !IsCovered(o));
            if (go == null)
            {
                Console.WriteLine("! no input field " + name + " shown and uncovered");
                return;
            }
            go.GetComponent<InputField>().text = text;
        }

        static float Number(string word)
        {
            return float.Parse(word, CultureInfo.InvariantCulture);
        }

        static System.Collections.Generic.IEnumerable<GameObject> AllObjects()
        {
            return Player.RootObjects.ToList().SelectMany(Unity.SelfAndDescendants);
        }

        static System.Collections.Generic.IEnumerable<GameObject> ActiveObjects()
        {
            return AllObjects().Where(go => go.activeInHierarchy);
        }

        /// <summary>True while the scene's EventSystem is off: the game takes no tap then.</summary>
        static bool IsInputOff()
        {
            bool off = EventSystem.current == null && AllObjects().Any(go => go.GetComponent<EventSystem>() != null);
            if (off)
            {
                Console.WriteLine("! input is off (EventSystem disabled)");
            }
            return off;
        }

        /// <summary>True when something lies over the object: the shadow of the top open dialog covers
        /// all but that dialog, the tutorial's mask shown over the whole screen covers all but its own
        /// canvas, which lies over everything.</summary>
        static bool IsCovered(GameObject go)
        {
            var mask = ActiveObjects().Select(o => o.GetComponent<TutorialMask>()).FirstOrDefault(m => m != null);
            if (mask != null && IsUnder(go, mask.transform.parent))
            {
                return false;
            }
            if (mask != null && mask.Image.color.a > 0f && mask.Image.sprite == Build.Get<Sprite>(mask, "m_blackSquare"))
            {
                return true;
            }
            var dialogs = (System.Collections.Generic.List<DlgAbstract>)typeof(DlgAbstract)
                .GetField("m_activeScreens", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            var top = dialogs.LastOrDefault(d => d != null);
            return top != null && !IsUnder(go, top.transform);
        }

        static bool IsUnder(GameObject go, Transform ancestor)
        {
            for (var t = go.transform; t != null; t = t.parent)
            {
                if (t == ancestor)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>The first active object named so ("A/B": a B somewhere under an A) that fits.</summary>
        static GameObject FindActive(string path, Func<GameObject, bool> fits)
        {
            string[] names = path.Split('/');
            // The name first: what fits (shown, uncovered) looks over the whole scene.
            return ActiveObjects().Where(go => PathEndsWith(go, names)).FirstOrDefault(fits);
        }

        static bool PathEndsWith(GameObject go, string[] names)
        {
            if (go.name != names[names.Length - 1])
            {
                return false;
            }
            var parent = go.transform.parent;
            for (int i = names.Length - 2; i >= 0; i--)
            {
                // A parent is named, or picked by the caption it shows (a game card by its game's name).
                while (parent != null && parent.name != names[i]
                    && (parent.GetComponent<Text>() == null || parent.GetComponent<Text>().text != names[i]))
                {
                    parent = parent.parent;
                }
                if (parent == null)
                {
                    return false;
                }
                parent = parent.parent;
            }
            return true;
        }
    }
}
