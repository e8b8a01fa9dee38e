/*
 * Drives the running game from text. Run reads lines, and Execute dispatches each one on its first
 * word. The click and type handlers act on a UI object found by name, then advance the engine one
 * frame so the effects are in place for the next command. Show walks the active hierarchy and uses
 * Describe to print each object's visible state on an indented line. A lookup failure comes back
 * as a text line rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The player's side of the game: it takes typed commands (click, type, wait, show, quit),
    /// runs the frames and prints what the screen holds.
    /// </summary>
    public static class Host
    {
        /// <summary>Reads commands until quit or the end of input; then the app quits.</summary>
        public static void Run(TextReader input, TextWriter output)
        {
            string line;
            // Lines are trimmed, blank lines are skipped, and only an exact "quit" stops early.
            // Running out of input ends the loop too, and Engine.Quit runs in both cases.
            while ((line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0) continue;
                if (line == "quit") break;
                output.Write(Execute(line));
            }
            Engine.Quit();
        }

        public static string Execute(string line)
        {
            // Only the first space splits, so "type Name hello world" gives the command "type" and
            // the argument "Name hello world". A bare command gets an empty argument.
            var parts = line.Split(new[] { ' ' }, 2);
            var arg = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "click":
                    return Click(arg);
                case "type":
                    return Type(arg);
                case "wait":
                    // The seconds are parsed with the invariant culture, so "0.5" means half a
                    // second on any locale. Text that is not a number makes float.Parse throw.
                    Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                    return "";
                case "show":
                    return Show(arg);
                default:
                    return "Unknown command: " + line + "\n";
            }
        }

        private static string Click(string name)
        {
            var go = Find(name);
            // The checks run in order: the object must be found active, it must carry an active
            // and enabled Button, and that Button must be interactable. The first check that fails
            // gives the message.
            if (go == null) return "No active object " + name + "\n";
            var button = go.GetComponent<Button>();
            if (button == null || !button.isActiveAndEnabled) return name + " is not a button\n";
            if (!button.interactable) return name + " is not interactable\n";
            button.onClick.Invoke();
            // One frame runs after the listeners, so the changes they start are applied before the
            // next command.
            Engine.Frame();
            return "";
        }

        private static string Type(string arg)
        {
            // The first word names the field and the rest, spaces included, is the text. With no
            // rest, the field is emptied.
            var parts = arg.Split(new[] { ' ' }, 2);
            var go = Find(parts[0]);
            var field = go == null ? null : go.GetComponent<InputField>();
            if (field == null) return "No active input field " + parts[0] + "\n";
            field.text = parts.Length > 1 ? parts[1] : "";
            // Setting text does not end an edit, so onEndEdit is raised by hand with the new text
            // to run the handlers a submitted entry would.
            field.onEndEdit.Invoke(field.text);
            Engine.Frame();
            return "";
        }

        /// <summary>
        /// Finds an active object by name, or by a path of names: the last is the object's, the
        /// others those of its ancestors, in order ("PanelVip/CloseButton").
        /// </summary>
        public static GameObject Find(string path)
        {
            // Slashes at either end are dropped, so "/A/B/" is read as A, then B.
            var names = path.Trim('/').Split('/');
            // Candidates are the active objects whose own name is the last part. The first one
            // whose ancestors match the rest is returned, or null if none does.
            return Engine.Objects.Where(g => g.activeInHierarchy && g.name == names[names.Length - 1]).FirstOrDefault(g =>
            {
                var t = g.transform.parent;
                // Ancestors are matched from the nearest outwards, and levels between them may be
                // skipped. For "PanelVip/CloseButton", a CloseButton under PanelVip/Content still
                // matches, because the while loop climbs past Content to PanelVip.
                for (var i = names.Length - 2; i >= 0; i--, t = t.parent)
                {
                    while (t != null && t.name != names[i]) t = t.parent;
                    if (t == null) return false;
                }
                return true;
            });
        }

        /// <summary>Prints the active objects (under one of them) with what they show.</summary>
        public static string Show(string name)
        {
            var text = new StringBuilder();
            IEnumerable<GameObject> roots;
            // With a name, only that object's subtree is printed; with none, every active root
            // object is printed.
            if (name.Length > 0)
            {
                var go = Find(name);
                if (go == null) return "No active object " + name + "\n";
                roots = new[] { go };
            }
            else roots = Engine.Objects.Where(g => g.transform.parent == null && g.activeSelf);
            foreach (var root in roots) Show(root, 0, text);
            return text.ToString();
        }

        private static void Show(GameObject go, int depth, StringBuilder text)
        {
            // Each depth level indents by two spaces, so depth 2 starts with four.
            text.Append(' ', depth * 2).Append(go.name).Append(Describe(go)).Append('\n');
            foreach (Transform child in go.transform)
            {
                // Children are printed only when active themselves, and a printed root is active,
                // so every printed chain is active.
                if (child.gameObject.activeSelf) Show(child.gameObject, depth + 1, text);
            }
        }

        public static string Describe(GameObject go)
        {
            var parts = new List<string>();
            // Each component adds its own clauses, and the line lists them in the object's
            // component order.
            foreach (var c in go.GetComponents<Component>())
            {
                switch (c)
                {
                    // A disabled Text or Image matches no case and adds nothing. Newlines are
                    // escaped so each object stays on one printed line.
                    case Text t when t.enabled:
                        if (t.text.Length > 0) parts.Add("\"" + t.text.Replace("\n", "\\n") + "\"");
                        break;
                    case Image i when i.enabled:
                        if (i.sprite != null) parts.Add("sprite " + i.sprite.name);
                        // Fill is reported only below 1, colour only when not plain white, and an
                        // alpha of 0 is reported as transparent instead of as a colour.
                        if (i.fillAmount < 1) parts.Add("fill " + Number(i.fillAmount));
                        if (i.color.a == 0) parts.Add("transparent");
                        else if (!IsWhite(i.color)) parts.Add("colour " + i.color);
                        break;
                    case Slider s:
                        parts.Add("slider " + Number(s.value) + " of " + Number(s.minValue) + ".." + Number(s.maxValue));
                        break;
                    case InputField f:
                        parts.Add("input \"" + f.text + "\"");
                        break;
                    case Button b:
                        parts.Add(b.interactable ? "button" : "button (not interactable)");
                        break;
                    case SpriteRenderer r:
                        if (r.sprite != null) parts.Add("sprite " + r.sprite.name + " " + Number(r.sprite.rect.width) + "x" + Number(r.sprite.rect.height));
                        if (!IsWhite(r.color)) parts.Add("colour " + r.color);
                        parts.Add("at " + go.transform.position + " scale " + go.transform.localScale);
                        if (go.transform.eulerAngles != Vector3.zero) parts.Add("rotation " + go.transform.eulerAngles);
                        if (r.sortingOrder != 0) parts.Add("order " + r.sortingOrder);
                        break;
                    case TextMesh m:
                        parts.Add("\"" + m.text + "\"");
                        break;
                    case AudioSource a when a.isPlaying:
                        // A sound started as a one-shot is named by that clip; otherwise it is
                        // named by the source's own clip.
                        parts.Add("playing " + (a.lastOneShot != null ? a.lastOneShot.name : a.clip.name));
                        break;
                }
            }
            // With nothing to report, the name stands alone; otherwise the name is followed by
            // clauses such as ": button".
            return parts.Count == 0 ? "" : ": " + string.Join(", ", parts);
        }

        private static bool IsWhite(Color c)
        {
            // The comparison is exact: only a colour whose four channels are all 1 counts as
            // white.
            return c.r == 1 && c.g == 1 && c.b == 1 && c.a == 1;
        }

        private static string Number(float value)
        {
            // Values are rounded to two decimals and printed with a point, so 0.333 prints as 0.33
            // and 2.5 as 2.5.
            return Math.Round(value, 2).ToString(CultureInfo.InvariantCulture);
        }
    }
}
