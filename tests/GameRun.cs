using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example host, as the start command does, in an assembly context of its own so that
/// every run begins with the game's static state fresh, on the data folder given.
/// </summary>
public sealed class GameRun : IDisposable
{
    static readonly string[] OWN = { "example", "Assembly-CSharp", "UnityEngine", "System.Runtime.Serialization.Formatters" };

    public readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    sealed class Context : AssemblyLoadContext
    {
        public Context() : base("game", true) { }
        protected override Assembly Load(AssemblyName name)
        {
            string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
            return Array.IndexOf(OWN, name.Name) >= 0 && System.IO.File.Exists(path) ? LoadFromAssemblyPath(path) : null;
        }
    }

    Context m_context;

    /// <summary>The engine assembly of the run in progress, for a test's own calls into it.</summary>
    public Assembly Engine { get; private set; }

    public static void Setting(string name, string value) { Environment.SetEnvironmentVariable(name, value); }

    public const string MENU = "Canvas/doors_holder/doors_mobile/doorLeft/mainMenuButtons/";

    public const string WEAPON = "click Canvas/BuildingGUI_mobile/weapons/weapon_";

    /// <summary>A player's press at a point of the room, in world units.</summary>
    public static string[] Press(float x, float y)
    {
        string at = " " + x + " " + y;
        return new[] { "mouse" + at + " move", "mouse" + at + " down", "mouse" + at + " up" };
    }

    /// <summary>A weapon of TYPE placed at (X, Y); the next one that follows the pointer is deleted.</summary>
    public static object[] Place(int type, float x, float y)
    {
        return new object[] { WEAPON + type, Press(x, y), "click Canvas/BuildingGUI_mobile/delete", "frames 1" };
    }

    /// <summary>A weapon of TYPE placed at (X, 0) and its partner at (X + 2, 0).</summary>
    public static object[] Pair(int type, float x)
    {
        return new object[] { WEAPON + type, Press(x, 0), Press(x + 2, 0) };
    }

    /// <summary>The commands that enter a mode from the menu (play, sandbox or desert) and wait for the first ragdoll.</summary>
    public static string[] Enter(string button) { return new[] { "frames 3", "click " + MENU + button, "frames 40" }; }

    /// <summary>Runs the host on these commands (one a line, as standard input gives them; lists of them flattened) and returns what it printed.</summary>
    public string Run(params object[] commands) { return Run(null, commands); }

    public string Run(Action<GameRun> beforeStart, params object[] items)
    {
        string[] commands = Flatten(items).ToArray();
        Setting("GAME_DATA_PATH", DataPath);
        m_context = new Context();
        using (m_context.EnterContextualReflection())
        {
            Assembly host = m_context.LoadFromAssemblyName(new AssemblyName("example"));
            Engine = m_context.LoadFromAssemblyName(new AssemblyName("UnityEngine"));
            beforeStart?.Invoke(this);
            StringWriter output = new StringWriter();
            host.GetType("Host").GetMethod("Run").Invoke(null, new object[] { new StringReader(string.Join("\n", commands)), output });
            return output.ToString();
        }
    }

    static System.Collections.Generic.IEnumerable<string> Flatten(object[] items)
    {
        return items.SelectMany(i => i is object[] list ? Flatten(list) : i is string[] lines ? lines : new[] { (string)i });
    }

    /// <summary>Sets a static field of the engine stand-in (the test's own call).</summary>
    public void SetStatic(string type, string field, object value)
    {
        Engine.GetType(type).GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
    }

    public string File(string name) { return Path.Combine(DataPath, name); }

    public void Dispose()
    {
        if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
        foreach (string s in new[] { "GAME_ADS_READY", "GAME_ADS_RESULT", "GAME_ADMOB_LOADS", "GAME_ADMOB_TAPPED", "GAME_SYSTEM_LANGUAGE" }) Setting(s, null);
    }
}
