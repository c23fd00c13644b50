// The host's part, which the Unity engine does from the scene files: builds the scenes "Menu" and
// "Game" in code (objects, scripts, [SerializeField] values, prefabs; no art), registers them for
// SceneManager.LoadScene, starts "Menu", and runs frames by the commands read on standard input.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using XboxCtrlrInput;

public static partial class Host
{
    /// <summary>
    /// Reads one command per line until input ends or a script calls Application.Quit, which sets
    /// Engine.quit. A failing command prints its message, and the loop goes on with the next line.
    /// </summary>
    public static void Main()
    {
        Start();
        for (string line; !Engine.quit && (line = Console.ReadLine()) != null;)
        {
            try { Do(line); }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
        }
    }

    /// <summary>A new run: every object gone, time at zero, the scenes registered, "Menu" loaded.</summary>
    public static void Start()
    {
        // Parsing and formatting use the invariant culture, so "wait 0.5" and the status numbers
        // keep a dot as the decimal mark on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.Reset();
        Engine.scenes["Menu"] = BuildMenu;
        Engine.scenes["Game"] = BuildGame;
        SceneManager.LoadScene("Menu");
    }

    /// <summary>Carries out one command; a wait returns the status line that it prints.</summary>
    public static string Do(string line)
    {
        // Anything after '#' is ignored. A blank or comment-only line has no first word, so it
        // gives null and does nothing.
        string[] w = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (w.FirstOrDefault())
        {
            case null:
                break;
            case "wait":
                // Seconds are turned into whole frames of Engine.Step: "wait 1" runs 50 frames,
                // and "wait 0.03" gives 1.5, which rounds to 2. The status is printed even when
                // quit stops the loop early.
                for (int i = (int)Math.Round(float.Parse(w[1]) / Engine.Step); i > 0 && !Engine.quit; i--) Engine.Frame();
                string status = Status();
                Console.WriteLine(status);
                return status;
            case "press":
            case "release":
                // The key is parsed by its exact enum name. A press only counts as a new key-down
                // when the key was not already held, so pressing twice gives one down.
                Engine.keys.Set(Enum.Parse<KeyCode>(w[1]), w[0] == "press");
                break;
            case "axis":
                Engine.axes[w[1]] = float.Parse(w[2]);
                break;
            case "hit":
                // Both names go through Find, so a name matches its "(Clone)" copies too, and an
                // unknown name throws.
                Engine.Touch(Find(w[1]), Find(w[2]));
                break;
            case "click":
                // Every script on the object that has a public method of that name is called. The
                // remaining words are passed as string arguments, and scripts without the method
                // are skipped.
                foreach (MonoBehaviour s in Find(w[1]).GetComponents<MonoBehaviour>())
                    s.GetType().GetMethod(w[2])?.Invoke(s, w.Skip(3).ToArray());
                break;
            case "pads":
                XCI.plugged = int.Parse(w[1]);
                break;
            case "pad":
                var pad = (XboxController)int.Parse(w[1]);
                // The third word is tried as a button first; otherwise it must name an axis, or
                // Enum.Parse throws. For a button, "1" presses it and any other value releases it.
                if (Enum.TryParse(w[2], out XboxButton button)) XCI.buttons.Set((pad, button), w[3] == "1");
                else XCI.axes[(pad, Enum.Parse<XboxAxis>(w[2]))] = float.Parse(w[3]);
                break;
            default:
                throw new ArgumentException("unknown command " + w[0]);
        }
        return null;
    }

    /// <summary>The live object of that name, or a copy of it.</summary>
    public static GameObject Find(string name) =>
        Engine.objects.FirstOrDefault(go => go.name == name || go.name == name + "(Clone)") ?? throw new ArgumentException("no object " + name);

    private static string Status()
    {
        // The status line always starts with the frame time and the scene name; other fields
        // follow only when their objects exist.
        var s = new StringBuilder($"t={Time.time:0.00} scene={Engine.scene}");
        // Adds key=value only when an object of exactly that name is live and the reader gives
        // non-null. This way, fields that belong to the other scene drop out of the line.
        void Show(string key, string objectName, Func<GameObject, string> read)
        {
            GameObject go = Engine.objects.FirstOrDefault(o => o.name == objectName);
            string value = go ? read(go) : null;
            if (value != null) s.Append($" {key}={value}");
        }
        // A null or empty text shows as "-", so every field stays one word.
        string Or(string text) => string.IsNullOrEmpty(text) ? "-" : text;
        // Gives the position to one decimal and the carried item's name, e.g. "(-3.0,-2.0)
        // holds=-" when the hands are empty.
        string Holds(GameObject player) => $"({player.transform.position.x:0.0},{player.transform.position.y:0.0}) holds={Or(player.GetComponent<CollectObjects>().GetCurrentItem?.name)}";
        // Gives the first live item object whose parent is that cupboard, or "-" if none.
        string In(Transform cupboard) => Or(Engine.objects.FirstOrDefault(o => o.GetComponent<Item>() && o.transform.parent == cupboard)?.name);

        Show("info", "Info", go => go.activeSelf ? go.GetComponent<Text>().text : "-");
        Show("round", "Round", go => go.GetComponent<TextMeshProUGUI>().text);
        Show("points", "Points", go => go.GetComponent<TextMeshProUGUI>().text);
        Show("noise", "NoiseBar", go => $"{go.GetComponent<Slider>().normalizedValue:0.00}");
        // Lists which of these five objects are active. Find throws if one of them is not live.
        Show("shown", "WinText", go => Or(string.Join(",", new[] { "RoundOne", "RoundTwo", "EndGame", "Blue", "Red" }.Where(n => Find(n).activeSelf))));
        Show("blue", "BlueText", go => Or(go.GetComponent<Text>().text));
        Show("red", "RedText", go => Or(go.GetComponent<Text>().text));
        Show("collector", "Collector", Holds);
        Show("shooter", "Shooter", Holds);
        Show("cupboards", "Cupboard1", go => In(go.transform) + "," + In(Find("Cupboard2").transform));
        // Only the Menu scene's Menu object has a PanelOpener. In Game this gives null and the
        // field is left out; in Menu it counts the live Panel scripts.
        Show("panels", "Menu", go => go.GetComponent<PanelOpener>() ? Engine.objects.Count(o => o.GetComponent<Panel>()).ToString() : null);
        return s.ToString();
    }
}
