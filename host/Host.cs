/*
 * The start: does the Unity player's part for HOB. Registers every [UISceneName] controller as a
 * scene (a root GameObject named as the scene, carrying a Canvas and the controller; Splash also
 * holds the InternetCheckController object), loads "Splash", runs about 30 frames a second and
 * reads commands from stdin, one a line: click PATH (pointer down, then click), type PATH TEXT,
 * toggle PATH, show, wait SECONDS, quit. PATH is the GameObject names from the scene root joined by
 * '/'; the n-th of several siblings with one name is NAME#n, as show prints it. Tests use
 * Host.Execute in-process.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using HOB.Domain;
using HOB.UI.Components;
using HOB.UI.Game.Components;
using HOB.UI.Internet;
using HOB.UI.MainMenu.Components;
using SyroLio.UI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace HobHost
{
    public class Host
    {
        /// <summary>
        /// Sleep between frames in Main and in Wait; 1000 / 33 is about 30 frames a second.
        /// </summary>
        private const int kFrameMilliseconds = 33;

        /// <summary>
        /// Round rows kept on each RoundProgressScreen; BuildScene trims Progreses to this many and
        /// numbers them 1 to 3.
        /// </summary>
        private const int kRounds = 3;
        /// <summary>
        /// Resources path of the challenge row prefab whose Accept and Reject buttons BuildScene
        /// moves into the your-turn block.
        /// </summary>
        private const string kChallengeRowPrefab = "MainMenu/Components/GameChallengeComponent";

        // Scene data that the filling leaves at its defaults: the language switches' two toggles (below too
        // the friends game button's type, the text sizer on the root, the objects hidden until a state
        // shows them, three round rows numbered from 1, the top bars' buttons hidden until SetButton
        // shows them, and the challenge row's Accept and Reject inside its your-turn block).
        private static readonly Dictionary<string, LanguageCode> kToggleLanguages = new Dictionary<string, LanguageCode>
        {
            { "_buttons0", LanguageCode.English },
            { "_buttons1", LanguageCode.Norwegian }
        };

        /// <summary>
        /// Each object under a scene root, inactive ones included, whose name equals one of these
        /// exactly is switched off, however many match.
        /// </summary>
        private static readonly string[] kHidden =
        {
            nameof(ConnectionErrorPopUp), "ConnectingDialog", "SearchingDialog", "MessageDialog", nameof(SelectLanguagePopUp),
            "ProgressScreenCreator", nameof(GameScreenComponent), nameof(GameReportScreenComponent)
        };

        /// <summary>
        /// Registers one builder per concrete UISceneController subclass carrying UISceneName,
        /// keyed by the attribute's Name; abstract types are dropped before the attribute is read.
        /// Each lambda captures its own scene and type, since a foreach variable is new in every
        /// pass. Main builds the Host before calling Start, so the names are registered before
        /// Splash is loaded.
        /// </summary>
        public Host()
        {
            foreach (var type in typeof(UISceneController).Assembly.GetTypes())
            {
                var scene = type.IsAbstract ? null : UIManager.GetSceneNameAttribute(type);
                if (scene != null && typeof(UISceneController).IsAssignableFrom(type))
                    SceneManager.RegisterScene(scene.Name, () => BuildScene(scene.Name, type));
            }
        }

        private static GameObject BuildScene(string name, Type controller)
        {
            var root = new GameObject(name);
            root.AddComponent<Canvas>();
            if (name == "MainMenu" || name == "Game")
                root.AddComponent<ConsistantTextSize>();
            // The controller is added before the adjustments below, which act on whatever lies
            // under root by then.
            root.AddComponent(controller);
            // Each language switch keeps only its first two _buttons entries, one per
            // kToggleLanguages entry, and Keep destroys the rest; passing true reaches inactive
            // objects too.
            foreach (var switches in root.GetComponentsInChildren<MonoBehaviour>(true).Where(c => c is SelectChallengeLanguageComponent || c is ChangeLanguageComponent))
                Keep(switches, "_buttons", kToggleLanguages.Count);
            // Toggles are matched by GameObject name, so only ones named _buttons0 or _buttons1
            // get a language.
            foreach (var toggle in root.GetComponentsInChildren<ToggleComponent>(true))
                if (kToggleLanguages.TryGetValue(toggle.name, out var language))
                    toggle.LanguageCode = language;
            foreach (var buttons in root.GetComponentsInChildren<StartGameButtonsComponent>(true))
                buttons.FriendsChallenge.GameType = GameType.WithFriend;
            foreach (var hidden in root.GetComponentsInChildren<Transform>(true).Where(t => kHidden.Contains(t.name)))
                hidden.gameObject.SetActive(false);
            foreach (var screen in root.GetComponentsInChildren<RoundProgressScreen>(true))
            {
                // Keep's array is created with RoundProgressBar elements, so the cast holds; a
                // screen with fewer than three rows makes Array.Copy throw ArgumentException.
                var rows = (RoundProgressBar[])Keep(screen, nameof(RoundProgressScreen.Progreses), kRounds);
                for (int i = 0; i < rows.Length; i++)
                    Field(rows[i], "_roundVal").SetValue(rows[i], i + 1);
            }
            foreach (var bar in root.GetComponentsInChildren<TopBarComponent>(true))
                bar.Reset(string.Empty);
            if (name == "MainMenu")
            {
                // No instance is made here, so the buttons are moved inside the loaded prefab
                // object itself.
                var row = ((GameObject)Resources.Load(kChallengeRowPrefab)).GetComponent<GameChallengeComponent>();
                var block = ((GameObject)Field(row, "_yourTurnButtonsBlock").GetValue(row)).transform;
                ((Button)Field(row, "_accept").GetValue(row)).transform.SetParent(block, false);
                ((Button)Field(row, "_reject").GetValue(row)).transform.SetParent(block, false);
            }
            if (name == "Splash")
                SceneFiller.Fill(new GameObject(nameof(InternetCheckController)).AddComponent<InternetCheckController>().gameObject);
            return root;
        }

        // A serialized field of the scene's object, as the inspector sets it.
        private static FieldInfo Field(Component owner, string field)
        {
            // Fields are looked up on the runtime type, public or not; a private field declared
            // only in a base class is not found and gives null, which makes the callers' GetValue
            // throw.
            return owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        // Keeps the first count elements of a serialized array field; the others' objects are destroyed.
        private static Array Keep(Component owner, string field, int count)
        {
            // The field must hold an array of Components at least count long.
            var all = (Array)Field(owner, field).GetValue(owner);
            // A new array of the same element type, so callers can cast the result, e.g. to
            // RoundProgressBar[].
            var kept = Array.CreateInstance(all.GetType().GetElementType(), count);
            Array.Copy(all, kept, count);
            // With four elements and count 2, the objects of elements 2 and 3 are destroyed; a
            // null element there throws NullReferenceException.
            for (int i = count; i < all.Length; i++)
                UnityEngine.Object.Destroy(((Component)all.GetValue(i)).gameObject);
            // Writing the shorter array back leaves the owner with no references to the destroyed
            // objects.
            Field(owner, field).SetValue(owner, kept);
            return kept;
        }

        public void Start()
        {
            // One frame is run straight after loading; Main calls this once, after the constructor
            // and before its loop.
            SceneManager.LoadScene("Splash");
            PlayerLoop.Frame();
        }

        public List<string> Execute(string line)
        {
            var output = new List<string>();
            // At most three parts: verb, path and the rest of the line, so "type Root/Name hello
            // world" keeps "hello world" whole.
            var parts = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            var verb = parts.Length > 0 ? parts[0] : string.Empty;
            // Any second word is looked up as a path except for wait, where it is the seconds;
            // "show X" still needs X to exist, though show then ignores it.
            var target = parts.Length > 1 && verb != "wait" ? Find(parts[1]) : null;
            // A missing object ends the command here: "click Splash/Nope" gives "no such object:
            // Splash/Nope".
            if (parts.Length > 1 && verb != "wait" && target == null)
                output.Add("no such object: " + parts[1]);
            else if (verb == "click")
            {
                // Handlers come from the target object only, not its children or parents; every
                // pointer-down handler runs before any click handler, each with a new
                // PointerEventData.
                foreach (var handler in target.GetComponents<IPointerDownHandler>())
                    handler.OnPointerDown(new PointerEventData(EventSystem.current));
                foreach (var handler in target.GetComponents<IPointerClickHandler>())
                    handler.OnPointerClick(new PointerEventData(EventSystem.current));
                output.Add("clicked " + parts[1]);
            }
            else if (verb == "type" && target.GetComponent<InputField>() != null)
            {
                var input = target.GetComponent<InputField>();
                // With no text after the path the field is cleared.
                input.text = parts.Length > 2 ? parts[2] : string.Empty;
                // onEndEdit is raised by hand with the new text, as though editing had ended.
                input.onEndEdit.Invoke(input.text);
                output.Add("typed " + parts[1]);
            }
            else if (verb == "toggle" && target.GetComponent<Toggle>() != null)
            {
                target.GetComponent<Toggle>().isOn = !target.GetComponent<Toggle>().isOn;
                output.Add("toggled " + parts[1]);
            }
            else if (verb == "show")
            {
                // Every root and its active subtree are printed depth first, with root paths
                // numbered as Find reads them.
                foreach (var root in Named(SceneManager.GetRootObjects().Select(go => go.transform)))
                    Show(root.Key.gameObject, root.Value, output);
            }
            else if (verb == "wait" && parts.Length > 1)
            {
                // The number is parsed with the invariant culture, so the decimal separator is a
                // dot; text that is no number throws FormatException out of Execute.
                Wait(float.Parse(parts[1], CultureInfo.InvariantCulture));
                output.Add("waited " + parts[1]);
            }
            else if (verb == "quit")
                Application.Quit();
            else
                output.Add("unknown command: " + line);
            // Every command, failed ones too, runs one frame before its output is returned.
            PlayerLoop.Frame();
            return output;
        }

        public void Wait(float seconds)
        {
            // Frames run until Time.time reaches its value at the call plus seconds, or until
            // PlayerLoop.Quit is set; zero or a negative number runs no frame.
            var end = Time.time + seconds;
            while (Time.time < end && !PlayerLoop.Quit)
            {
                PlayerLoop.Frame();
                // Between frames it sleeps 2 ms when PlayerLoop.FixedStep is positive, otherwise
                // 33 ms.
                Thread.Sleep(PlayerLoop.FixedStep > 0 ? 2 : kFrameMilliseconds);
            }
        }

        private static GameObject Find(string path)
        {
            // Matching of the first path segment starts among the scene roots.
            return Find(SceneManager.GetRootObjects().Select(root => root.transform), path.Split('/'), 0);
        }

        private static GameObject Find(IEnumerable<Transform> candidates, string[] names, int index)
        {
            foreach (var child in Named(candidates))
            {
                // A segment matches the bare name or the NAME#n form, so Row matches every sibling
                // named Row while Row#2 matches only the second.
                if (names[index] != child.Key.gameObject.name && names[index] != child.Value)
                    continue;
                // If a match leads nowhere below, the search goes on with the next sibling: with
                // two Row children, Row/Label finds the Label under the second when the first has
                // none.
                var found = index == names.Length - 1 ? child.Key.gameObject : Find(Children(child.Key), names, index + 1);
                if (found != null)
                    return found;
            }
            return null;
        }

        private static IEnumerable<Transform> Children(Transform parent)
        {
            for (int i = 0; i < parent.childCount; i++)
                yield return parent.GetChild(i);
        }

        // Each object with its name in a path: NAME, or NAME#n for the n-th sibling of that name.
        private static IEnumerable<KeyValuePair<Transform, string>> Named(IEnumerable<Transform> siblings)
        {
            var seen = new Dictionary<string, int>();
            foreach (var sibling in siblings)
            {
                var name = sibling.gameObject.name;
                // Counting is by name in sibling order: children named A, B, A come out as A, B
                // and A#2; the first of a name never gets #1.
                seen[name] = seen.TryGetValue(name, out var n) ? n + 1 : 1;
                yield return new KeyValuePair<Transform, string>(sibling, seen[name] > 1 ? name + "#" + seen[name] : name);
            }
        }

        private static void Show(GameObject go, string path, List<string> output)
        {
            // An inactive object prints nothing, and neither do its children.
            if (!go.activeInHierarchy)
                return;
            var line = new StringBuilder(path);
            var text = go.GetComponent<Text>();
            var tmp = go.GetComponent<TMP_Text>();
            var input = go.GetComponent<InputField>();
            var button = go.GetComponent<Button>();
            var toggle = go.GetComponent<Toggle>();
            var slider = go.GetComponent<Slider>();
            // Every control found adds to the same line, e.g. a disabled Button holding a Text
            // prints Root/Play text="Play" button (disabled); the text is not escaped.
            if (text != null)
                line.Append(" text=\"" + text.text + "\"");
            if (tmp != null)
                line.Append(" text=\"" + tmp.text + "\"");
            if (input != null)
                line.Append(" input=\"" + input.text + "\"" + (input.interactable ? "" : " (disabled)"));
            if (button != null)
                line.Append(button.interactable ? " button" : " button (disabled)");
            if (toggle != null)
                line.Append(toggle.isOn ? " toggle=on" : " toggle=off");
            if (slider != null)
                line.Append(" slider=" + slider.value.ToString("0.##", CultureInfo.InvariantCulture) + "/" + slider.maxValue.ToString("0.##", CultureInfo.InvariantCulture));
            output.Add(line.ToString());
            // Children follow their parent's line, in sibling order, with the NAME#n numbering
            // that Find accepts.
            foreach (var child in Named(Children(go.transform)))
                Show(child.Key.gameObject, path + "/" + child.Value, output);
        }

        public static void Main()
        {
            var commands = new BlockingCollection<string>();
            // stdin is read on a background thread, so a blocking ReadLine never holds up the
            // frame loop or keeps the process alive; end of input queues quit.
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                    commands.Add(line);
                commands.Add("quit");
            }) { IsBackground = true }.Start();
            var host = new Host();
            host.Start();
            // Each pass runs a frame, then every queued command, each of which runs its own frame
            // in Execute, then sleeps; commands only run on this thread.
            while (!PlayerLoop.Quit)
            {
                PlayerLoop.Frame();
                while (commands.TryTake(out var command))
                    foreach (var line in host.Execute(command))
                        Console.WriteLine(line);
                Thread.Sleep(kFrameMilliseconds);
            }
        }
    }
}
