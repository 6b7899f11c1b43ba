/*
 * Drives the stubbed player from a text script. Start registers the scene builders, asks for
 * "Loading" and runs one frame, and Engine builds the scene at the end of that frame. Run passes
 * each input line to Execute until the input ends or Engine.quit is set. Commands that act run an
 * Engine.Frame afterwards, so queued destroys, scene loads and new Starts settle before the next
 * line. Find turns slash paths into objects, and Show prints paths in the same form through PathOf
 * and Segment, so a printed path can be pasted back into a command.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host's part: loads the first scene, runs the frame loop, and turns typed lines into a player's input.
/// </summary>
public static class Host
{
    public static void Start()
    {
        Scenes.Register();
        Engine.LoadScene("Loading");
        // LoadScene only records the name, and BuildScene runs at the end of this frame. When
        // Start returns, the Loading scene exists, but its Start calls wait for the next frame.
        Engine.Frame();
    }

    public static void Run(TextReader input)
    {
        // Engine.quit is tested before each read, so once it is set no further line is consumed.
        for (string line; !Engine.quit && (line = input.ReadLine()) != null;)
            Execute(line);
        Application.Quit();
    }

    public static void Execute(string line)
    {
        // The split is on spaces only, with empty entries dropped: runs of spaces separate words,
        // but a tab stays inside a word.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
            return;
        switch (words[0])
        {
            // Each case is guarded by its word count, so a known command with the wrong number of
            // words falls through to the usage line.
            case "click" when words.Length == 2:
                if (!EventSystem.Click(Find(words[1])))
                    Console.WriteLine("(nothing to click at " + words[1] + ")");
                Engine.Frame();
                break;
            case "drag" when words.Length == 3:
                if (!EventSystem.Drag(Find(words[1]), Find(words[2])))
                    Console.WriteLine("(no drop at " + words[2] + ")");
                Engine.Frame();
                break;
            case "wait" when words.Length == 2:
                // Invariant culture makes "0.5" parse the same on every machine. A malformed
                // number throws FormatException out of Execute.
                Engine.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "key" when words.Length == 2 && words[1] == "escape":
                Engine.PressKey(KeyCode.Escape);
                Engine.Frame();
                break;
            case "focus" when words.Length <= 2:
                // The app stays away that many real seconds, with no frame run, as a phone pauses it.
                Engine.Focus(false);
                // Without a seconds argument, focus is lost and regained with no pause between.
                if (words.Length == 2)
                    System.Threading.Thread.Sleep(TimeSpan.FromSeconds(double.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture)));
                Engine.Focus(true);
                Engine.Frame();
                break;
            case "quit":
                Application.Quit();
                break;
            case "show":
                // A path that Find cannot resolve gives null, and Show then prints every root.
                Show(words.Length > 1 ? Find(words[1]) : null);
                break;
            default:
                Console.WriteLine("commands: click PATH | drag FROM TO | wait SECONDS | key escape | focus [SECONDS] | quit | show [PATH]");
                break;
        }
    }

    /// <summary>
    /// "Canvas/Top/Coins"; a clone among siblings of one name is told apart by an index: "House(Clone)[1]".
    /// </summary>
    public static GameObject Find(string path)
    {
        // Prefab hierarchies are taken out of Engine.Objects, so a path reaches only live scene
        // objects.
        var level = Engine.Objects.Where(g => g.transform.parent == null).ToList();
        GameObject found = null;
        foreach (string part in path.Split('/'))
        {
            string name = part;
            int index = 0;
            int bracket = part.LastIndexOf('[');
            // For "House(Clone)[1]", bracket is 12, name is "House(Clone)" and index is 1, the
            // second sibling of that name. A segment that starts with '[' stays a plain name, and
            // a non-number inside the brackets throws.
            if (bracket > 0 && part.EndsWith("]"))
            {
                name = part.Substring(0, bracket);
                index = int.Parse(part.Substring(bracket + 1, part.Length - bracket - 2));
            }
            // Past the last match ElementAtOrDefault gives null, so an index that is too large
            // ends the search with null, as an unknown name does.
            found = level.Where(g => g.name == name).ElementAtOrDefault(index);
            if (found == null)
                return null;
            level = found.transform.Cast<Transform>().Select(t => t.gameObject).ToList();
        }
        return found;
    }

    static void Show(GameObject from)
    {
        var roots = from != null ? new[] { from } : Engine.Objects.Where(g => g.transform.parent == null).ToArray();
        foreach (GameObject root in roots)
            Show(root, from != null ? PathOf(root) : root.name);
    }

    static void Show(GameObject go, string path)
    {
        if (!go.activeInHierarchy)
            return;
        Text text = go.GetComponent<Text>();
        if (text)
            Console.WriteLine(path + ": " + text.text.Replace("\n", " | "));
        Button button = go.GetComponent<Button>();
        if (button)
            Console.WriteLine(path + " [button" + (button.interactable ? "" : ", not interactable") + "]");
        Toggle toggle = go.GetComponent<Toggle>();
        if (toggle)
            Console.WriteLine(path + " [toggle " + (toggle.isOn ? "on" : "off") + "]");
        Slider slider = go.GetComponent<Slider>();
        if (slider)
            Console.WriteLine(path + " = " + slider.value.ToString("0.00"));
        Image image = go.GetComponent<Image>();
        if (image && image.sprite)
            Console.WriteLine(path + " <" + image.sprite.name + " at " + (int)Math.Round(go.transform.position.x) + ", " + (int)Math.Round(go.transform.position.y) + ">");
        Animator animator = go.GetComponent<Animator>();
        if (animator)
            Console.WriteLine(path + " (" + animator.state + ")");
        foreach (Transform child in go.transform)
            Show(child.gameObject, path + "/" + Segment(child.gameObject));
    }

    static string PathOf(GameObject go)
    {
        Transform parent = go.transform.parent;
        return parent == null ? go.name : PathOf(parent.gameObject) + "/" + Segment(go);
    }

    static string Segment(GameObject go)
    {
        // Segment needs a parent, so it is only called for children; PathOf gives roots their bare
        // name. With two siblings named "House(Clone)", the second prints as "House(Clone)[1]",
        // which is the index Find reads back.
        var same = go.transform.parent.Cast<Transform>().Where(t => t.name == go.name).ToList();
        return same.Count > 1 ? go.name + "[" + same.IndexOf(go.transform) + "]" : go.name;
    }
}
