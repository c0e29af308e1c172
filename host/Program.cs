/*
 * Reads commands from standard input, one a line, and drives the scene that Scenes.Boot composes.
 * Main splits each line into words and hands them to Run, which dispatches on the first word. Find
 * and Number turn the remaining words into a GameObject and an optional int or float, and Show
 * prints one object's components on a line. An exception from any command is printed, and the loop
 * goes on to the next line.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>The start: composes scene 0 and runs typed commands, one a line (see Usage).</summary>
public static class Program
{
    const string Usage =
@"click <GameObject> <Method> [int]    a UI Button's OnClick: calls Method by name on the object (refused where its button takes no click)
event <GameObject> <Method> [number] an animation event: calls Method by name on the object
state <GameObject> <Behaviour> <enter|exit>  what a state of its Animator does, e.g. state Dio(Clone) PlayerSpell enter
slider <GameObject> <value>          sets a Slider's value and runs its onValueChanged
toggle <GameObject> <0|1>            sets a Toggle's isOn and runs its onValueChanged
key <Horizontal|Vertical|A|B|C|D> <-1|0|1>  holds (1, or -1 on an axis) or releases (0) an input
wait <frames>                        runs that many frames at 60 Hz
show <GameObject>                    prints what it shows: active, position, text, sprite, value, audio clip, set triggers
prefs <key>                          prints a PlayerPrefs value
help                                 this text
quit                                 ends";

    public static void Main()
    {
        // Subscribed before Boot loads scene 0, so the first load is printed too.
        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("Scene " + scene.name);
        Scenes.Boot();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Removing empty entries lets words be separated by any run of spaces; a blank line
            // gives no words and is skipped.
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            // Echoing piped input puts each command in the output just above what it printed.
            if (Console.IsInputRedirected) Console.WriteLine("> " + line.Trim());
            if (w[0] == "quit") break;
            // A missing word, for example click with no method, throws IndexOutOfRangeException
            // and lands here; when one exception wraps another, the inner message is shown.
            try { Run(w); }
            catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
        }
    }

    static void Run(string[] w)
    {
        switch (w[0])
        {
            case "click":
                string refused = Compose.Click(Find(w[1]), w[2], w.Length > 3 ? Number(w[3]) : null);
                if (refused != null) Console.WriteLine("refused: " + refused);
                break;
            case "event":
                Find(w[1]).SendMessage(w[2], w.Length > 3 ? Number(w[3]) : null);
                break;
            case "state":
                // The behaviour type is looked up by name in the assembly that defines
                // PlayerSpell, and GetType with true throws when there is none. A new instance is
                // made for each command and called with a default AnimatorStateInfo and layer 0.
                StateMachineBehaviour b = (StateMachineBehaviour)Activator.CreateInstance(typeof(PlayerSpell).Assembly.GetType(w[2], true));
                Animator animator = Find(w[1]).GetComponent<Animator>();
                if (w[3] == "enter") b.OnStateEnter(animator, default, 0);
                else b.OnStateExit(animator, default, 0);
                break;
            case "slider":
                Slider s = Find(w[1]).GetComponent<Slider>();
                s.value = float.Parse(w[2], CultureInfo.InvariantCulture);
                Compose.Changed(s);
                break;
            case "toggle":
                Toggle t = Find(w[1]).GetComponent<Toggle>();
                t.isOn = w[2] == "1";
                Compose.Changed(t);
                break;
            case "key":
                // For A to D any nonzero value holds the button, so -1 presses it as well as 1.
                int v = int.Parse(w[2]);
                if (w[1] == "Horizontal" || w[1] == "Vertical") Input.SetAxis(w[1], v);
                else Input.SetButton(w[1], v != 0);
                break;
            case "wait":
                // Each frame advances a fixed 1/60 s; a count of zero or less runs none.
                for (int n = int.Parse(w[1]); n > 0; n--) EngineLoop.Step(1 / 60f);
                break;
            case "show":
                Show(Find(w[1]));
                break;
            case "prefs":
                int pi = PlayerPrefs.GetInt(w[1]);
                float pf = PlayerPrefs.GetFloat(w[1]);
                // The int is printed unless it is 0 while the float is not: pi 3 prints 3, pi 0
                // with pf 0.75 prints 0.75, and both 0 print 0.
                Console.WriteLine(w[1] + " = " + (pi != 0 || pf == 0 ? pi.ToString() : pf.ToString(CultureInfo.InvariantCulture)));
                break;
            case "help":
                Console.WriteLine(Usage);
                break;
            default:
                Console.WriteLine("unknown command (try help): " + w[0]);
                break;
        }
    }

    static object Number(string s)
    {
        // "2" gives a boxed int 2, "2.5" a float 2.5f; other text makes float.Parse throw.
        if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) return i;
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    static GameObject Find(string name)
    {
        GameObject go = Compose.Find(name);
        // An unknown name becomes a readable error line from Main rather than a null reference
        // later.
        if (go == null) throw new ArgumentException("no GameObject " + name);
        return go;
    }

    static void Show(GameObject go)
    {
        string s = go.name + ": active=" + go.activeInHierarchy;
        foreach (Component c in go.GetComponents<Component>())
        {
            // Each component adds at most one field, from the first type it matches; a
            // RectTransform is a Transform, so it prints position.
            if (c is Text text) s += " text=" + text.text;
            else if (c is Image image) s += " sprite=" + (image.sprite == null ? "none" : image.sprite.name);
            else if (c is Slider slider) s += " value=" + slider.value;
            else if (c is Toggle toggle) s += " isOn=" + toggle.isOn;
            else if (c is Button button) s += " interactable=" + button.interactable;
            else if (c is Transform tr) s += " position=" + tr.position;
            else if (c is AudioSource a) s += " clip=" + (a.clip == null ? "none" : a.clip.name) + " volume=" + a.volume;
            else if (c is Radar radar) s += " vertices=" + string.Join(" ", Compose.Get<Vector2[]>(radar, "vertices"));
            else if (c is Animator anim)
            {
                // Checking type >= Bool keeps Bool and Trigger parameters and skips Float and Int,
                // whose enum values are lower; only those currently true are listed.
                foreach (AnimatorControllerParameter p in anim.parameters)
                    if (p.type >= AnimatorControllerParameterType.Bool && anim.GetBool(p.name)) s += " " + p.name;
            }
        }
        Console.WriteLine(s);
    }
}
