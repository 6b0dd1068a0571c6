// The script: one command a line ('#' comments, blank lines skipped), each printed with "> " as it runs; an error
// in a line is printed with "! " and the script goes on. Commands: see the README lines of examples/Host.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.RegularExpressions;
using Sfs2X.Server;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using WebServices;

/// <summary>
/// Runs the script lines with one cursor, next, shared by RunLeadingEnv and Run, so Run picks up
/// exactly where the leading env lines stopped; Do dispatches each command, and Paths resolves,
/// converts and reads the values.
/// </summary>
class Script
{
    readonly string[] lines;
    /// <summary>
    /// Can be null; Sent then prints no web requests.
    /// </summary>
    readonly WebServices.WebServer web;
    /// <summary>
    /// next is the index of the line being run and gives the 1-based number in error messages;
    /// sentCount and webCount count the server and web requests Sent has already printed.
    /// </summary>
    int next, sentCount, webCount;

    public Script(string[] lines, WebServer web) { this.lines = lines; this.web = web; }

    // env lines before the first other command run before the first scene is built.
    public void RunLeadingEnv()
    {
        for (; next < lines.Length; next++)
        {
            var line = lines[next].Trim();
            // The break comes before next++, so next stays on the first real command for Run; e.g.
            // "env A 1", "# x", "load Lobby" runs the first two lines and stops at index 2.
            if (line != "" && !line.StartsWith("#") && !line.StartsWith("env ")) break;
            Line(line);
        }
    }

    public void Run()
    {
        // Quitting stops the script between lines; a line that is already running finishes.
        for (; next < lines.Length && !EngineLoop.quitRequested; next++) Line(lines[next].Trim());
        // Unless quit was requested, the script ends with the same call as the script line "wait
        // 1".
        if (!EngineLoop.quitRequested) Program.Wait(1);
    }

    void Line(string line)
    {
        // Callers trim first, so an indented comment is still skipped.
        if (line == "" || line.StartsWith("#")) return;
        Console.WriteLine("> " + line);
        // Every exception is caught here, so one bad line never stops the script.
        try { Do(line); }
        catch (Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            // Reflection calls wrap errors in TargetInvocationException, which the loop above
            // unwraps; HostError and JsonException print only their message, anything else prints
            // its full text with the stack trace.
            Console.WriteLine("! line " + (next + 1) + ": " + (e is HostError || e is JsonException ? e.Message : e.ToString()));
        }
    }

    void Do(string line)
    {
        // The first word is the command; rest is the remainder, trimmed and possibly empty.
        var (cmd, rest) = Word(line);
        switch (cmd)
        {
            case "reply":
            {
                var (c, json) = Word(rest);
                // FromJson runs on the text before Reply, and its result is dropped; if it throws,
                // the line stops before Reply.
                GameServer.FromJson(json);
                GameServer.Reply(c, json);
                break;
            }
            case "push":
            {
                var (c, r) = Word(rest);
                var bytes = System.Text.Encoding.UTF8.GetBytes(r);
                // Read moves onto the first token and Skip moves past the whole object or array,
                // so BytesConsumed covers only the leading JSON value.
                var reader = new Utf8JsonReader(bytes);
                reader.Read();
                reader.Skip();
                // Decoding that byte prefix gives its length in chars, which differs from the byte
                // count for non-ASCII text; e.g. {"a":1} Lobby gives n = 7 and the room "Lobby".
                int n = System.Text.Encoding.UTF8.GetString(bytes, 0, (int)reader.BytesConsumed).Length;
                var room = r.Substring(n).Trim();
                GameServer.FromJson(r.Substring(0, n));
                // With no text after the JSON, Push gets a null room.
                GameServer.Push(c, r.Substring(0, n), room == "" ? null : room);
                break;
            }
            case "web": { var (p, body) = Word(rest); web.Answer(p, body); break; }
            // Two quote characters stand for the empty string; any other value is passed as typed,
            // quotes included.
            case "set": { var (p, v) = Word(rest); Set(p, v == "\"\"" ? "" : v); break; }
            case "click": Click(Paths.Value(rest), rest); break;
            case "call": Call(rest); break;
            case "key": EngineLoop.PressKey((KeyCode)Paths.Conv(rest, typeof(KeyCode))); Program.Step(); break;
            case "wait": Program.Wait((double)Paths.Conv(rest, typeof(double))); break;
            case "sleep": Program.Sleep((double)Paths.Conv(rest, typeof(double))); break;
            case "show": Console.WriteLine(rest + ": " + Show(Paths.Value(rest))); break;
            case "sent": Sent(); break;
            // An empty value removes the variable, because SetEnvironmentVariable deletes it when
            // given null.
            case "env": { var (n, v) = Word(rest); Environment.SetEnvironmentVariable(n, v == "" ? null : v); break; }
            case "load": SceneManager.LoadScene(rest); break;
            case "drop": GameServer.DropConnections(); break;
            default: throw new HostError("unknown command " + cmd);
        }
    }

    static (string, string) Word(string s)
    {
        // Group 1 is the leading run of non-space characters and group 2 is everything after the
        // gap; e.g. "reply login {}" gives ("reply", "login {}"), and "" gives ("", "").
        var m = Regex.Match(s.Trim(), @"^(\S*)\s*(.*)$");
        return (m.Groups[1].Value, m.Groups[2].Value.Trim());
    }

    // Typing: an InputField gets the text, then its onEndEdit; a toggle isOn, a dropdown or slider value, a text its text;
    // a u-value its Value; anything else is assigned.
    static void Set(string path, string value)
    {
        var r = Paths.Walk(path);
        if (r.isStatic) Paths.Value(path);
        // Unity's bool conversion is false for destroyed objects, so these fall through to the
        // branches below.
        if (r.value is UnityEngine.Object o && o)
        {
            // The search order is: the object itself if it is a widget, then an InputField on its
            // GameObject, then the component itself if it has a writable isOn, value or text, then
            // the first type in widgets found on the GameObject; e.g. a GameObject with a Toggle
            // and a Text gives the Toggle.
            var w = o is Component c && Widget(c) ? c : GameObjectOf(o).GetComponent<InputField>() ?? (HasSetter(o) ? (Component)o : null)
                ?? widgets.Select(t => GameObjectOf(o).GetComponent(t)).FirstOrDefault(x => x != null);
            if (w == null) throw new HostError("nothing to type into at " + path);
            if (w is InputField f) { f.text = value; f.onEndEdit.Invoke(f.text); return; }
            // Setter tries isOn before value before text, so a Toggle is set through isOn and a
            // Dropdown or Slider through value.
            var p = Setter(w);
            p.SetValue(w, Paths.Conv(value, p.PropertyType));
            return;
        }
        // Strings and value types are excluded, so only reference objects with a Value property
        // are set through it; everything else is assigned through r.set.
        var vp = r.value == null || r.value is string || r.value.GetType().IsValueType ? null : r.value.GetType().GetProperty("Value");
        if (vp != null && vp.CanWrite) { vp.SetValue(r.value, Paths.Conv(value, vp.PropertyType)); return; }
        if (r.set == null) throw new HostError(path + " can't be set");
        r.set(Paths.Conv(value, r.type));
    }

    /// <summary>
    /// The array order is the search order in Set.
    /// </summary>
    static readonly Type[] widgets = { typeof(InputField), typeof(Toggle), typeof(ExtensionsToggle), typeof(Dropdown), typeof(TMP_Dropdown), typeof(Slider), typeof(Text), typeof(TMP_Text) };
    static bool Widget(Component c) => widgets.Any(t => t.IsInstanceOfType(c));
    static GameObject GameObjectOf(UnityEngine.Object o) => o as GameObject ?? ((Component)o).gameObject;
    /// <summary>
    /// Returns the first public, writable, non-indexed instance property among isOn, value and
    /// text, or null if there is none.
    /// </summary>
    static PropertyInfo Setter(object o) => new[] { "isOn", "value", "text" }.Select(n => o.GetType().GetProperty(n, BindingFlags.Public | BindingFlags.Instance))
        .FirstOrDefault(p => p != null && p.CanWrite && p.GetIndexParameters().Length == 0);
    /// <summary>
    /// Only components count, so a GameObject is never typed into through its own properties.
    /// </summary>
    static bool HasSetter(UnityEngine.Object o) => o is Component && Setter(o) != null;

    static void Click(object v, string path)
    {
        if (!(v is UnityEngine.Object o && o)) throw new HostError(path + " is null");
        // The object itself is used if it handles clicks, otherwise the first click handler on its
        // GameObject.
        var h = v as IPointerClickHandler ?? GameObjectOf(o).GetComponents<IPointerClickHandler>().FirstOrDefault() ?? throw new HostError("nothing to click at " + path);
        // An inactive target is still clicked; this line only notes it.
        if (!GameObjectOf(o).activeInHierarchy) Console.WriteLine("  (" + path + " is inactive)");
        // Only the click is sent, with a fresh PointerEventData; there is no pointer down or up.
        h.OnPointerClick(new PointerEventData(EventSystem.current));
    }

    static void Call(string rest)
    {
        // Arguments are split on whitespace, and double quotes group words; e.g. call A.b.Send "hi
        // there" 3 gives ["A.b.Send", "hi there", "3"].
        var words = Regex.Matches(rest, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value).ToArray();
        // The last dot separates the owner path from the method name.
        int dot = words.Length == 0 ? -1 : words[0].LastIndexOf('.');
        if (dot < 0) throw new HostError("call <Type[.field…].method> [args…]");
        var owner = Paths.Walk(words[0].Substring(0, dot));
        if (owner.value == null && !owner.isStatic) throw new HostError(words[0].Substring(0, dot) + " is null");
        // Instance calls look the method up on the runtime type, so subclass methods are found.
        var type = owner.isStatic ? owner.type : owner.value.GetType();
        var args = words.Skip(1).ToArray();
        var m = Paths.Method(type, words[0].Substring(dot + 1), args.Length, owner.isStatic)
            ?? throw new HostError("no method " + words[0].Substring(dot + 1) + " with " + args.Length + " argument(s) in " + type.Name);
        var ps = m.GetParameters();
        // Parameters beyond the given arguments take their DefaultValue.
        var values = ps.Select((p, i) => i < args.Length ? Paths.Conv(args[i], p.ParameterType) : p.DefaultValue).ToArray();
        var result = m.Invoke(m.IsStatic ? null : owner.value, values);
        if (m.ReturnType != typeof(void)) Console.WriteLine("  = " + Show(result));
    }

    // Texts, values and active states as the screen would show them.
    static string Show(object v)
    {
        // Case order matters: destroyed objects come before widgets, specific widgets before
        // Component, and string, IFormattable and IDictionary before IEnumerable.
        switch (v)
        {
            case null: return "null";
            case UnityEngine.Object o when !o: return "null (destroyed)";
            case Text t: return Quote(t.text) + Inactive(t);
            case TMP_Text t: return Quote(t.text) + Inactive(t);
            case InputField f: return Quote(f.text) + Inactive(f);
            case Toggle t: return "isOn " + t.isOn + Inactive(t);
            case ExtensionsToggle t: return "isOn " + t.isOn + Inactive(t);
            // The option text is shown only when value indexes an existing option; e.g. value 3
            // with 2 options gives value 3 "".
            case Dropdown d: return "value " + d.value + " " + Quote(d.options.Count > d.value ? d.options[d.value].text : "") + Inactive(d);
            case TMP_Dropdown d: return "value " + d.value + " " + Quote(d.options.Count > d.value ? d.options[d.value].text : "") + Inactive(d);
            // The invariant culture always writes the decimal point as ".".
            case Slider s: return "value " + s.value.ToString(CultureInfo.InvariantCulture) + Inactive(s);
            case Image i: return "sprite " + (i.sprite ? i.sprite.name : "none") + ", color " + i.color + ", fillAmount " + i.fillAmount.ToString(CultureInfo.InvariantCulture) + Inactive(i);
            // A non-widget component whose GameObject also has an InputField is shown as that
            // InputField.
            case Component c when !Widget(c) && c.GetComponent<InputField>() != null: return Show(c.GetComponent<InputField>());
            case Component c: return State(c.gameObject) + (c is Behaviour b && !b.enabled ? ", disabled" : "") + Texts(c.gameObject);
            case GameObject g: return State(g) + Texts(g);
            case string s: return Quote(s);
            case UICollectionItemDataBase d: return "(" + d.GetDumpString() + ")";
            case IFormattable f: return f.ToString(null, CultureInfo.InvariantCulture);
            case IDictionary d: return "{" + string.Join(", ", d.Keys.Cast<object>().Select(k => Show(k) + ": " + Show(d[k]))) + "}";
            // Live Unity objects in a collection show only their name; other items recurse.
            case IEnumerable e: var items = e.Cast<object>().ToList(); return items.Count + " [" + string.Join(", ", items.Select(x => x is UnityEngine.Object o && o ? o.name : Show(x))) + "]";
        }
        var vp = v.GetType().GetProperty("Value");
        // A writable Value property marks the u-value kind; any other object falls back to
        // ToString.
        if (vp == null || !vp.CanWrite) return v.ToString();
        // Gathers live Text and TMP_Text components from every instance field, private ones
        // included, and from collections held in those fields.
        var shown = v.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).Select(f => f.GetValue(v))
            .SelectMany(x => x is IEnumerable e && !(x is string) ? e.Cast<object>() : new[] { x }).Where(x => (x is Text || x is TMP_Text) && (UnityEngine.Object)x)
            .Select(x => Quote(x is Text t ? t.text : ((TMP_Text)x).text)).ToList();
        return "Value " + Show(vp.GetValue(v)) + (shown.Count > 0 ? ", shown " + string.Join(", ", shown) : "");
    }

    static string Quote(string s) => "\"" + s + "\"";
    static string Inactive(Component c) => c.gameObject.activeInHierarchy ? "" : " (inactive)";
    /// <summary>
    /// activeSelf without activeInHierarchy means an ancestor is inactive.
    /// </summary>
    static string State(GameObject g) => g.activeInHierarchy ? "active" : g.activeSelf ? "inactive (a parent is inactive)" : "inactive";
    /// <summary>
    /// Lists g's own Texts and those of all its children, inactive ones included, Text first and
    /// then TMP_Text, one per line.
    /// </summary>
    static string Texts(GameObject g) => string.Concat(g.GetComponentsInChildren<Text>(true).Select(t => "\n  " + t.name + ": " + Quote(t.text) + Inactive(t))
        .Concat(g.GetComponentsInChildren<TMP_Text>(true).Select(t => "\n  " + t.name + ": " + Quote(t.text) + Inactive(t))));

    // The extension requests the client sent (and the web requests it made) since the last "sent".
    void Sent()
    {
        // Skip(sentCount) prints only the new requests; the dump's lines are trimmed, blank lines
        // dropped and the rest joined with ", ".
        foreach (var r in GameServer.Requests.Skip(sentCount).ToList())
            Console.WriteLine("  " + r.Cmd + (r.Room != null ? " room " + r.Room : "") + " {" + string.Join(", ", (r.Params?.GetDump() ?? "").Split('\n').Select(l => l.Trim()).Where(l => l != "")) + "}");
        sentCount = GameServer.Requests.Count;
        if (web != null) lock (web.Requests)
        {
            // Newlines are flattened so each request prints on one line.
            foreach (var w in web.Requests.Skip(webCount)) Console.WriteLine("  web " + w.Replace("\n", " "));
            webCount = web.Requests.Count;
        }
    }
}
