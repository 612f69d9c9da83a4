/*
 * Parses one typed line into a lowercase command word and an argument, then drives the engine host
 * the way a user would. Clicks and typing act on active scene objects found by name. Keys are
 * pressed and released through EngineHost, and waits run the host for a span of seconds. After a
 * click, a key tap or a notification, step advances one fixed frame, and a second one if that
 * frame logged a scene load, so a following show already reports the new scene. Show builds a
 * plain-text snapshot of controls, texts, bars and the hero, and Run's false result ends the input
 * loop.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The typed commands: a user's taps, keys and waiting, one line each (see README).
/// </summary>
public static class Commands
{
    /// <summary>
    /// Length of one simulated frame in seconds, used for every frame that a command runs itself.
    /// </summary>
    const float frame = 1f / 60f;

    /// <summary>Runs one command line; false once the user quits or the game called Application.Quit.</summary>
    public static bool Run(string line)
    {
        // The command word is everything before the first space, lowered so that "Click" and
        // "CLICK" match. The argument keeps its case and is trimmed: "  type  Name  Bob " gives
        // cmd "type" and arg "Name  Bob".
        line = line.Trim();
        int space = line.IndexOf(' ');
        string cmd = (space < 0 ? line : line.Substring(0, space)).ToLowerInvariant();
        string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
        KeyCode key;
        switch (cmd)
        {
            // A blank or whitespace-only line does nothing but still reports below whether the
            // game has quit.
            case "":
                break;
            case "click":
                click(arg);
                break;
            case "type":
                type(arg);
                break;
            case "key":
                // A tap: the press and the release fall in separate frames.
                if (parseKey(arg, out key))
                {
                    EngineHost.PressKey(key);
                    step();
                    EngineHost.ReleaseKey(key);
                    step();
                }
                break;
            case "hold":
                // hold and release only change key state and run no frame; the frames of a later
                // wait or tap are the ones that see it.
                if (parseKey(arg, out key)) EngineHost.PressKey(key);
                break;
            case "release":
                if (parseKey(arg, out key)) EngineHost.ReleaseKey(key);
                break;
            case "wait":
                float seconds;
                // InvariantCulture makes "2.5" parse the same on any locale; an unparsable number
                // only prints usage and runs no time.
                if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) EngineHost.Run(seconds);
                else Console.WriteLine("wait needs seconds, e.g. wait 2.5");
                break;
            case "notify":
                OneSignal.OpenNotification(arg);
                step();
                break;
            case "show":
                Console.Write(Show());
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("unknown command '" + cmd + "': click NAME, type NAME TEXT, key KEY, hold KEY, release KEY, wait SECONDS, notify TITLE, show, quit");
                break;
        }
        // Even after a command that succeeds, a game that set EngineHost.quit during its frames
        // ends the session here.
        return !EngineHost.quit;
    }

    /// <summary>
    /// Objects whose whole parent chain is active, so controls inside a closed panel can be neither
    /// clicked nor shown.
    /// </summary>
    static List<GameObject> active()
    {
        return EngineHost.objects.FindAll(go => go.activeInHierarchy);
    }

    // Presses the active button or flips the active toggle named NAME, then runs a frame.
    static void click(string name)
    {
        // Takes the first active object with that exact, case-sensitive name that has a Button or
        // a Toggle; if names repeat, list order decides.
        var go = active().Find(o => o.name == name && (o.GetComponent<Button>() != null || o.GetComponent<Toggle>() != null));
        if (go == null)
        {
            Console.WriteLine("no active button or toggle named '" + name + "'");
            return;
        }
        var button = go.GetComponent<Button>();
        var toggle = go.GetComponent<Toggle>();
        // When an object has both components, the button alone decides usability and gets the
        // click.
        if (!(button != null ? usable(button) : usable(toggle)))
        {
            Console.WriteLine("'" + name + "' is not interactable");
            return;
        }
        if (button != null)
        {
            button.onClick.Invoke();
        }
        else
        {
            // The listeners receive the new value, so a toggle that was off reports true.
            toggle.isOn = !toggle.isOn;
            toggle.onValueChanged.Invoke(toggle.isOn);
        }
        step();
    }

    // As Unity's event system: a disabled or non-interactable control takes no clicks.
    static bool usable(Selectable s)
    {
        return s.enabled && s.interactable;
    }

    // One frame; when it loaded a scene, one more, so that the new scene has started as a user sees it.
    static void step()
    {
        // Only log lines added during this frame are searched, counted from the log's length
        // before it.
        int before = EngineHost.log.Count;
        EngineHost.RunFrame(frame);
        if (EngineHost.log.FindIndex(before, l => l.StartsWith("[scene] ")) >= 0) EngineHost.RunFrame(frame);
    }

    /// <summary>
    /// NAME ends at the first space only, so the text keeps its inner spaces and is empty when
    /// nothing follows. The field is set directly and no frame is run.
    /// </summary>
    static void type(string arg)
    {
        int space = arg.IndexOf(' ');
        string name = space < 0 ? arg : arg.Substring(0, space);
        var go = active().Find(o => o.name == name && o.GetComponent<InputField>() != null);
        if (go == null)
        {
            Console.WriteLine("no active input field named '" + name + "'");
            return;
        }
        go.GetComponent<InputField>().text = space < 0 ? "" : arg.Substring(space + 1);
    }

    static bool parseKey(string s, out KeyCode key)
    {
        // Case-insensitive name match. IsDefined rejects numeric strings such as "9999", which
        // TryParse would otherwise accept.
        if (Enum.TryParse(s, true, out key) && Enum.IsDefined(typeof(KeyCode), key)) return true;
        Console.WriteLine("unknown key '" + s + "': " + string.Join(", ", Enum.GetNames(typeof(KeyCode))));
        return false;
    }

    /// <summary>
    /// The scene, its active buttons and toggles (inputs too), every active text, the bars' fill and,
    /// in Game and Tutorial, the hero's position.
    /// </summary>
    public static string Show()
    {
        // Unusable buttons are marked (locked); toggles show [on] or [off] whether or not they are
        // interactable.
        var objects = active();
        var sb = new StringBuilder();
        sb.Append("scene: ").Append(EngineHost.sceneName).Append('\n');
        var clickable = new List<string>();
        var inputs = new List<string>();
        foreach (var go in objects)
        {
            var b = go.GetComponent<Button>();
            var t = go.GetComponent<Toggle>();
            var f = go.GetComponent<InputField>();
            if (b != null) clickable.Add(usable(b) ? go.name : go.name + "(locked)");
            if (t != null) clickable.Add(go.name + (t.isOn ? "[on]" : "[off]"));
            if (f != null) inputs.Add(go.name + "=\"" + f.text + "\"");
        }
        sb.Append("buttons: ").Append(string.Join(" ", clickable)).Append('\n');
        if (inputs.Count > 0) sb.Append("inputs: ").Append(string.Join(" ", inputs)).Append('\n');
        foreach (var go in objects)
        {
            var text = go.GetComponent<Text>();
            var image = go.GetComponent<Image>();
            // Multi-line text is folded onto one line with " / ". An image on an object whose name
            // ends in "Bar" prints its fill to two decimals, so 0.5 shows as 0.50. Other images
            // print their sprite name, and only when a sprite is set.
            if (text != null && text.text != "") sb.Append(go.name).Append(": ").Append(text.text.Replace("\n", " / ")).Append('\n');
            if (image != null && go.name.EndsWith("Bar")) sb.Append(go.name).Append(": ").Append(image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture)).Append('\n');
            else if (image != null && image.sprite != null) sb.Append(go.name).Append(": ").Append(image.sprite.name).Append('\n');
        }
        // Hero position to one decimal, only while a Player instance exists.
        if (Player.instance != null)
        {
            var p = Player.instance.transform.position;
            sb.Append("hero: ").Append(p.x.ToString("0.0", CultureInfo.InvariantCulture)).Append(", ").Append(p.y.ToString("0.0", CultureInfo.InvariantCulture)).Append('\n');
        }
        return sb.ToString();
    }
}
