/*
 * The typed input of the start: click PATH, tap ROW COL, toggle PATH on|off, type PATH TEXT,
 * wait SECONDS, show. A player's touch reaches a widget only while it is active and interactable;
 * a command that cannot be done prints one "error:" line.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Each Run call handles one typed line: it checks the word against usage, finds the widget,
/// refuses through Refused when the touch rule fails, acts, then advances the host.
/// </summary>
static class Commands
{
    // A command that cannot be done; the start prints its message and goes on.
    public class Refused : Exception
    {
        public Refused(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// The word count of each form is the least number of words its line needs: "tap ROW COL" has
    /// three, so "tap 3" is refused with "usage: tap ROW COL". Keys match case-sensitively.
    /// </summary>
    static readonly Dictionary<string, string> usage = new Dictionary<string, string>
    {
        { "click", "click PATH" }, { "tap", "tap ROW COL" }, { "toggle", "toggle PATH on|off" },
        { "type", "type PATH TEXT" }, { "wait", "wait SECONDS" }, { "show", "show" },
    };

    public static void Run(string line)
    {
        // At most three pieces, so the last keeps its inner spaces: "type Canvas/Name/input hello
        // world" gives TEXT "hello world". PATH itself cannot hold a space.
        string[] words = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (!usage.TryGetValue(words[0], out string form))
            throw new Refused("unknown command " + words[0]);
        // The count check runs first, so words[2] is read only once a third word exists.
        if (words.Length < form.Split(' ').Length || (words[0] == "toggle" && words[2] != "on" && words[2] != "off"))
            throw new Refused("usage: " + form);
        switch (words[0])
        {
            case "click":
                Click(Find<Button>(words[1]));
                break;
            case "tap":
                // A non-number or a cell outside the board throws a plain exception rather than
                // Refused, so the start prints the error line and also the trace on standard
                // error.
                Star star = GameManager.GetInstance().StarList[int.Parse(words[1]), int.Parse(words[2])];
                if (star == null || star.btn == null)
                    throw new Refused("no star at " + words[1] + " " + words[2]);
                Click(star.btn);
                break;
            case "toggle":
                Toggle toggle = Find<Toggle>(words[1]);
                // Checked before isOn changes, so a hidden or locked toggle is refused and keeps
                // its state; setting isOn fires the toggle's onValueChanged listeners.
                Touchable(toggle);
                toggle.isOn = words[2] == "on";
                break;
            case "type":
                InputField input = Find<InputField>(words[1]);
                Touchable(input);
                input.text = words[2];
                break;
            case "wait":
                // Invariant culture, so "0.5" parses as half in any locale; wait returns at once,
                // with no extra 0.1 step.
                EngineHost.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                return;
            case "show":
                Show();
                return;
        }
        // After click, tap, toggle and type, the host runs 0.1 just as "wait 0.1" would, so the
        // next command sees the state after that step.
        EngineHost.Run(0.1f);
    }

    static T Find<T>(string path) where T : Component
    {
        // GameObject.Find matches only active objects, and a slash path such as
        // Canvas/WXLoadingUI/wxBtn is followed down the hierarchy.
        GameObject go = GameObject.Find(path);
        if (go == null)
            throw new Refused("no active object " + path);
        T c = go.GetComponent<T>();
        if (c == null)
            throw new Refused(path + " has no " + typeof(T).Name);
        return c;
    }

    static void Touchable(Selectable s)
    {
        Graphic graphic = s.GetComponent<Graphic>();
        // The rule of the header comment, one test each: active up the hierarchy, component
        // enabled, interactable set, and raycastTarget on when the object has a Graphic; without
        // one the last test passes.
        if (!s.gameObject.activeInHierarchy || !s.enabled || !s.interactable || (graphic != null && !graphic.raycastTarget))
            throw new Refused(s.name + " is not interactable");
    }

    static void Click(Button button)
    {
        Touchable(button);
        // A new PointerEventData reports the left button, which Button.OnPointerClick needs before
        // it invokes onClick.
        button.OnPointerClick(new PointerEventData(null));
    }

    // What a player would see: the open panels, the visible texts and widgets, the latest toast and
    // the board.
    static void Show()
    {
        List<string> panels = new List<string>();
        List<string> lines = new List<string>();
        string toast = null;
        Transform canvas = GameObject.Find("Canvas").transform;
        for (int i = 0; i < canvas.childCount; i++)
            Walk(canvas.GetChild(i), "Canvas/", 1, panels, lines, ref toast);
        Console.WriteLine("panels: " + string.Join(", ", panels));
        foreach (string line in lines)
            Console.WriteLine(line);
        if (toast != null)
            Console.WriteLine("toast: " + toast);
        GameManager gm = GameManager.GetInstance();
        if (gm != null && gm.StarList != null && GameCtrl.GetInstance().mainUI.activeInHierarchy)
        {
            Console.WriteLine("board:");
            for (int r = 0; r < gm.MAX_ROW; r++)
            {
                // Cells sit on even columns with spaces between: 10 columns give 19 characters,
                // cell c at index 2c.
                char[] row = new char[gm.MAX_COL * 2 - 1];
                for (int c = 0; c < row.Length; c++)
                    row[c] = ' ';
                for (int c = 0; c < gm.MAX_COL; c++)
                {
                    Star s = gm.StarList[r, c];
                    // Empty or untagged cells print '.', others the tag's first letter
                    // upper-cased, so tag red prints R and tag orange prints O.
                    row[c * 2] = s == null || string.IsNullOrEmpty(s.tag) || s.tag == "Untagged" ? '.' : char.ToUpperInvariant(s.tag[0]);
                }
                Console.WriteLine(new string(row));
            }
        }
    }

    static void Walk(Transform t, string parentPath, int depth, List<string> panels, List<string> lines, ref string toast)
    {
        GameObject go = t.gameObject;
        // An inactive object hides its whole subtree, since its children are never visited; stars
        // are skipped because the board lists them.
        if (!go.activeSelf || go.GetComponent<Star>() != null)
            return;
        string path = parentPath + go.name;
        ToastUI toastUI = go.GetComponent<ToastUI>();
        if (toastUI != null)
        {
            // A space goes between title and content only when the title shows: empty title and
            // "Saved" give "Saved". A later toast in walk order overwrites an earlier one.
            toast = Visible(toastUI.textTitle) + (Visible(toastUI.textTitle) != "" ? " " : "") + Visible(toastUI.textContent);
            return;
        }
        bool clone = go.name.EndsWith("(Clone)");
        Button button = go.GetComponent<Button>();
        // A panel is a non-clone, non-button child of Canvas, or a deeper object with children, no
        // Button and a script from the game's assembly; it is named without the Canvas/ prefix.
        if ((depth == 1 && !clone && button == null)
            || (t.childCount > 0 && button == null && Array.Exists(go.GetComponents<MonoBehaviour>(), c => c.GetType().Assembly == typeof(GameManager).Assembly)))
            panels.Add(path.Substring("Canvas/".Length));
        Text text = go.GetComponent<Text>();
        if (Visible(text) != "")
            lines.Add("text " + path + ": " + Visible(text));
        // Disabled buttons are left out; enabled ones that are not interactable get "(off)".
        if (button != null && button.enabled)
            lines.Add("button " + path + (button.interactable ? "" : " (off)"));
        Toggle toggle = go.GetComponent<Toggle>();
        if (toggle != null)
            lines.Add("toggle " + path + ": " + (toggle.isOn ? "on" : "off"));
        InputField input = go.GetComponent<InputField>();
        if (input != null)
            lines.Add("input " + path + ": " + input.text);
        Image image = go.GetComponent<Image>();
        // Needs a named sprite: the scene's blank sprite has an empty name, while the sprites from
        // Scene.Sprites carry one.
        if (image != null && image.enabled && image.sprite != null && !string.IsNullOrEmpty(image.sprite.name) && image.color.a > 0f)
            lines.Add("image " + path + ": " + image.sprite.name);
        Scrollbar bar = go.GetComponent<Scrollbar>();
        if (bar != null)
            lines.Add("bar " + path + ": " + bar.size.ToString("F2", CultureInfo.InvariantCulture));
        for (int i = 0; i < t.childCount; i++)
            Walk(t.GetChild(i), path + "/", depth + 1, panels, lines, ref toast);
    }

    // The text as shown: rich-text tags dropped, on one line.
    static string Visible(Text text)
    {
        if (text == null || !text.enabled || !text.gameObject.activeInHierarchy || string.IsNullOrEmpty(text.text))
            return "";
        // Every <...> run is removed, so "<b>5</b> gold" becomes "5 gold"; carriage returns are
        // dropped and line feeds become spaces.
        return Regex.Replace(text.text, "<[^>]*>", "").Replace("\r", "").Replace("\n", " ").Trim();
    }
}
