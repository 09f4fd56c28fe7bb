// The example host: it does the engine's part that a Unity build would (the scenes and prefabs
// are built in Scenes.cs), runs frames and hands the player's input to the scripts. Commands, one
// a line, from standard input: frames N, click PATH, mouse X Y down|move|up, move PATH X Y [VX VY],
// send PATH MESSAGE [PATH2], call PATH|- TYPE METHOD [ARGS...], show, quit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    public static void Main()
    {
        Run(Console.In, Console.Out);
    }

    public static void Run(TextReader input, TextWriter output)
    {
        Player.Log = output;
        Scenes.Register();
        Player.Boot("main_menu");
        string line;
        while (!Player.HasQuit && (line = input.ReadLine()) != null)
        {
            List<string> words = Split(line);
            if (words.Count == 0 || words[0].StartsWith("#")) continue;
            try
            {
                if (!Execute(words, output)) break;
            }
            catch (Exception e)
            {
                output.WriteLine("error: " + (e is TargetInvocationException t ? t.InnerException : e).Message);
            }
        }
        Application.Quit();
        output.Flush();
    }

    static List<string> Split(string line)
    {
        List<string> words = new List<string>();
        StringBuilder word = null;
        bool quoted = false;
        foreach (char c in line)
        {
            if (c == '"') { quoted = !quoted; word = word ?? new StringBuilder(); continue; }
            if (char.IsWhiteSpace(c) && !quoted)
            {
                if (word != null) words.Add(word.ToString());
                word = null;
                continue;
            }
            (word = word ?? new StringBuilder()).Append(c);
        }
        if (word != null) words.Add(word.ToString());
        return words;
    }

    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static bool Execute(List<string> w, TextWriter output)
    {
        switch (w[0])
        {
            case "frames":
                Player.Frames(int.Parse(w[1]));
                break;
            case "click":
                Button button = Find(w[1]).GetComponent<Button>();
                if (button == null || !button.Press()) output.WriteLine("not pressable: " + w[1]);
                break;
            case "mouse":
                Input.mousePosition = new Vector3(F(w[1]), F(w[2]), 0);
                if (w[3] == "down") Input.mouseButton = true;
                else if (w[3] == "up") Input.mouseButton = false;
                Player.Frame();
                break;
            case "move":
                GameObject body = Find(w[1]);
                body.transform.position = new Vector3(F(w[2]), F(w[3]), body.transform.position.z);
                Rigidbody2D rb = body.GetComponent<Rigidbody2D>();
                if (rb != null && w.Count >= 6) rb.velocity = new Vector2(F(w[4]), F(w[5]));
                break;
            case "send":
                object arg = w.Count > 3 ? Find(w[3]).GetComponent<Collider2D>() : null;
                GameObject receiver = Find(w[1]);
                foreach (Component c in receiver.GetComponents<Component>()) Refuse(c.GetType(), w[2]);
                receiver.SendMessage(w[2], arg);
                break;
            case "call":
                Call(w, output);
                break;
            case "show":
                Show(output);
                break;
            case "quit":
                return false;
            default:
                output.WriteLine("unknown command: " + w[0]);
                break;
        }
        return true;
    }

    /// <summary>A path: a root object's name, then children by name ("Canvas/IngameGUI/start"); NAME[N] is the
    /// N-th (from 0) of several with that name.</summary>
    public static GameObject Find(string path)
    {
        IEnumerable<Transform> level = Player.Roots().OrderBy(r => r.activeSelf ? 0 : 1).Select(r => r.transform);
        Transform t = null;
        foreach (string part in path.Split('/'))
        {
            int at = part.EndsWith("]") ? part.LastIndexOf('[') : -1;
            string name = at < 0 ? part : part.Substring(0, at);
            int index = at < 0 ? 0 : int.Parse(part.Substring(at + 1, part.Length - at - 2));
            t = level.Where(c => c.gameObject.name == name).ElementAtOrDefault(index);
            if (t == null) throw new ArgumentException("no object at " + path);
            level = t.Cast<Transform>();
        }
        return t.gameObject;
    }

    static Type FindType(string name)
    {
        foreach (Assembly a in new[] { typeof(Game).Assembly, typeof(Player).Assembly })
        {
            Type t = a.GetTypes().FirstOrDefault(x => x.FullName == name || x.Name == name);
            if (t != null) return t;
        }
        throw new ArgumentException("no type " + name);
    }

    // The full version, unlocked premium weapons and starts come only through the game's own paths
    // (a purchase, a finished ad, a share): the host does not reach what grants them.
    static readonly string[] GRANTS = { "GameSave.SaveBoughtFullVersion", "Game.AddFullStartsAfterAdsSucces", "Game.CompletePurchase",
        "IAPManager.ProcessPurchase", "LockWeaponForMobile.Lock", "PlayerPrefs.SetInt" };

    static void Refuse(Type type, string member)
    {
        if (Array.IndexOf(GRANTS, type.Name + "." + member) >= 0) throw new ArgumentException(type.Name + "." + member + " is the game's own to call");
    }

    static void Call(List<string> w, TextWriter output)
    {
        Type type = FindType(w[2]);
        Refuse(type, w[3]);
        object target = w[1] == "-" ? null : type == typeof(GameObject) ? Find(w[1]) : (object)Find(w[1]).GetComponent(type);
        if (w[1] != "-" && target == null) throw new ArgumentException(w[1] + " has no " + w[2]);
        string[] args = w.Skip(4).ToArray();
        BindingFlags flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);
        MethodInfo method = type.GetMethods(flags).FirstOrDefault(m => m.Name == w[3]
            && args.Length <= m.GetParameters().Length
            && m.GetParameters().Skip(args.Length).All(p => p.IsOptional));
        FieldInfo field = type.GetField(w[3], flags) ?? type.GetField(w[3], flags & ~BindingFlags.Public | BindingFlags.NonPublic);
        if (method == null && field != null && (field.IsPublic || field.IsDefined(typeof(SerializeField), false)))
        {
            // A field is read, or set as the inspector would set it.
            if (args.Length == 1) field.SetValue(target, Convert(args[0], field.FieldType));
            else output.WriteLine("=> " + Describe(field.GetValue(target)));
            return;
        }
        if (method == null) throw new ArgumentException("no method " + w[2] + "." + w[3] + " for " + args.Length + " arguments");
        ParameterInfo[] ps = method.GetParameters();
        object[] values = ps.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
        object result = method.Invoke(target, values);
        if (method.ReturnType != typeof(void)) output.WriteLine("=> " + Describe(result));
    }

    static object Convert(string s, Type t)
    {
        if (t == typeof(string)) return s.StartsWith("@") ? File.ReadAllText(Path.Combine(Application.persistentDataPath, s.Substring(1))) : s;
        if (t == typeof(int)) return int.Parse(s, CultureInfo.InvariantCulture);
        if (t == typeof(float)) return F(s);
        if (t == typeof(bool)) return bool.Parse(s);
        if (t.IsEnum) return Enum.Parse(t, s, true);
        if (t == typeof(Vector3)) { string[] p = s.Split(','); return new Vector3(F(p[0]), F(p[1]), p.Length > 2 ? F(p[2]) : 0); }
        if (t == typeof(Quaternion)) return Quaternion.Euler(0, 0, F(s));
        if (t == typeof(GameObject) || t == typeof(UnityEngine.Object)) return Find(s);
        if (t == typeof(int[])) return s.Split(',').Select(int.Parse).ToArray();
        if (typeof(Component).IsAssignableFrom(t)) return Find(s).GetComponent(t);
        if (t == typeof(List<GameObject>)) return Find(s).transform.Cast<Transform>().Select(c => c.gameObject).ToList();
        throw new ArgumentException("cannot pass " + s + " as " + t.Name);
    }

    static string Describe(object o)
    {
        if (o == null) return "null";
        if (o is GameObject go) return PathOf(go.transform);
        if (o is Component c) return PathOf(c.transform);
        if (o is string s) return s;
        if (o is IEnumerable e) return "[" + string.Join(", ", e.Cast<object>().Select(Describe)) + "]";
        return System.Convert.ToString(o, CultureInfo.InvariantCulture);
    }

    static string PathOf(Transform t)
    {
        return t.parent == null ? t.gameObject.name : PathOf(t.parent) + "/" + t.gameObject.name;
    }

    /// <summary>Every active Text and TextMesh with its path, and which buttons can be pressed.</summary>
    static void Show(TextWriter output)
    {
        foreach (GameObject root in Player.Roots()) Show(root, output);
    }

    static void Show(GameObject go, TextWriter output)
    {
        if (!go.activeSelf) return;
        string path = PathOf(go.transform);
        Text text = go.GetComponent<Text>();
        if (text != null && text.enabled) output.WriteLine(path + ": " + text.text);
        TextMesh mesh = go.GetComponent<TextMesh>();
        if (mesh != null) output.WriteLine(path + ": " + mesh.text);
        Button button = go.GetComponent<Button>();
        if (button != null) output.WriteLine("button " + path + (button.interactable && button.enabled ? "" : " (not pressable)"));
        foreach (Transform child in go.transform) Show(child.gameObject, output);
    }
}
