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
using System.Reflection.Emit;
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
                // What the physics or an animator delivers: a contact between two colliders, or an event of the receiver's clips.
                GameObject receiver = Find(w[1]);
                Collider2D other = w.Count > 3 ? Find(w[3]).GetComponent<Collider2D>() : null;
                bool contact = (w[2].StartsWith("OnTrigger") || w[2].StartsWith("OnCollision")) && other != null && receiver.GetComponent<Collider2D>() != null;
                Animator animator = receiver.GetComponent<Animator>();
                if (!contact && (animator == null || Array.IndexOf(animator.events, w[2]) < 0))
                    throw new ArgumentException(w[2] + " is neither a contact nor an event of " + w[1] + "'s animator");
                receiver.SendMessage(w[2], other);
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

    // A round past the free-start check, starts, the full version and unlocked weapons come only through the game's
    // own buttons and the stand-ins' events (a purchase, a finished ad, a share): call reaches no method that leads to
    // these, directly or through the game's calls and the coroutines that they start. Nor to one that changes which
    // weapons that check sees on the grid (its list, a weapon's type) but as the weapons are created and destroyed.
    static readonly string[] GRANTS = { "Game.StartGame", "Game.StartAllWeapons", "BaseWeapon.PlayMode", "Game.AddFullStartsAfterAdsSucces",
        "Game.CompletePurchase", "IAPManager.ProcessPurchase", "GameSave.SaveBoughtFullVersion", "LockWeaponForMobile.Lock",
        "PlacementGrid.Initialise", "GridElement.SetWeaponType", "GridElement.CopyData" };

    static readonly Dictionary<short, OpCode> OPCODES = typeof(OpCodes).GetFields().Select(f => (OpCode)f.GetValue(null)).ToDictionary(o => o.Value);

    static void Refuse(MethodInfo method)
    {
        string name = method.DeclaringType.Name + "." + method.Name;
        if (method.DeclaringType.Assembly == typeof(Player).Assembly && !EngineAllows(method))
            throw new ArgumentException(name + " is the engine's own: call reads the engine's objects, moves bodies and sets widget values");
        HashSet<MethodBase> seen = new HashSet<MethodBase>();
        Stack<MethodBase> todo = new Stack<MethodBase>(new[] { method });
        while (todo.Count > 0)
        {
            MethodBase m = todo.Pop();
            if (!seen.Add(m)) continue;
            for (Type t = m.DeclaringType; t != null; t = t.BaseType)
                if (Array.IndexOf(GRANTS, t.Name + "." + m.Name) >= 0) throw new ArgumentException((m == method ? "" : name + " leads to ") + t.Name + "." + m.Name + ", the game's own to call");
            if (m.Module.Assembly != typeof(Game).Assembly) continue;
            // CreateObject gives the weapon that it creates the type of its prefab.
            foreach (MethodBase callee in Callees(m)) if (m.Name != "CreateObject" || callee.Name != "SetWeaponType") todo.Push(callee);
        }
    }

    /// <summary>Of the engine, call reaches what reads (getters, and methods of components that return a value), a
    /// Transform's setters but its parent (the physics' part) and a widget's value (the player's).</summary>
    static bool EngineAllows(MethodInfo m)
    {
        if (m.Name.StartsWith("get_")) return true;
        if (m.IsStatic) return false;
        if (m.Name.StartsWith("set_")) return m.DeclaringType == typeof(Transform) && m.Name != "set_parent" || m.Name == "set_value";
        return m.ReturnType != typeof(void) && typeof(Component).IsAssignableFrom(m.DeclaringType);
    }

    /// <summary>The methods that M calls, and the steps of the coroutines that it creates (not the delegates that it hands to
    /// a button or a stand-in: those run on the player's press or the stand-in's event).</summary>
    static IEnumerable<MethodBase> Callees(MethodBase m)
    {
        byte[] il = m.GetMethodBody()?.GetILAsByteArray() ?? new byte[0];
        Type[] typeArgs = m.DeclaringType.IsGenericType ? m.DeclaringType.GetGenericArguments() : null;
        Type[] methodArgs = m.IsGenericMethod ? m.GetGenericArguments() : null;
        for (int i = 0; i < il.Length;)
        {
            OpCode op = OPCODES[il[i] == 0xFE ? (short)(0xFE00 | il[i + 1]) : il[i]];
            i += op.Size;
            if (op == OpCodes.Call || op == OpCodes.Callvirt || op == OpCodes.Newobj)
            {
                MethodBase callee = m.Module.ResolveMethod(BitConverter.ToInt32(il, i), typeArgs, methodArgs);
                yield return callee;
                if (callee.IsConstructor && typeof(IEnumerator).IsAssignableFrom(callee.DeclaringType))
                    yield return callee.DeclaringType.GetMethod("MoveNext", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            switch (op.OperandType)
            {
                case OperandType.InlineNone: break;
                case OperandType.ShortInlineBrTarget: case OperandType.ShortInlineI: case OperandType.ShortInlineVar: i += 1; break;
                case OperandType.InlineVar: i += 2; break;
                case OperandType.InlineI8: case OperandType.InlineR: i += 8; break;
                case OperandType.InlineSwitch: i += 4 + 4 * BitConverter.ToInt32(il, i); break;
                default: i += 4; break;
            }
        }
    }

    static void Call(List<string> w, TextWriter output)
    {
        Type type = FindType(w[2]);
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
            if (args.Length == 1 && target == null) throw new ArgumentException(w[2] + "." + w[3] + " is no inspector value");
            if (args.Length == 1) field.SetValue(target, Convert(args[0], field.FieldType));
            else output.WriteLine("=> " + Describe(field.GetValue(target)));
            return;
        }
        if (method == null) throw new ArgumentException("no method " + w[2] + "." + w[3] + " for " + args.Length + " arguments");
        Refuse(method);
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
