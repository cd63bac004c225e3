// Test helper: a new start of the game through the host, in a fresh data folder, with its output kept.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Play : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    public readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    /// <summary>Starts the game; prefs are stored before the start, as a player's earlier runs left them.</summary>
    public Play(params (string key, int value)[] prefs)
    {
        Directory.CreateDirectory(DataPath);
        File.WriteAllLines(Path.Combine(DataPath, "PlayerPrefs.txt"), prefs.Select(p => p.key + "=" + p.value));
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", DataPath);
        Environment.SetEnvironmentVariable("AD_VIDEO_RESULT", null);
        UnityEngine.Application.systemLanguage = UnityEngine.SystemLanguage.Japanese;
        UnityEngine.Random.InitState(1);
        ResetStatics();
        Console.SetOut(output);
        Host.Boot();
    }

    /// <summary>The game's static state as a new process has it.</summary>
    static void ResetStatics()
    {
        foreach (var t in typeof(MainController).Assembly.GetTypes())
            foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (f.IsLiteral || f.IsInitOnly && !(f.GetValue(null) is IDictionary)) { (f.GetValue(null) as IList)?.Clear(); continue; }
                object v = f.GetValue(null);
                if (v is IList list) list.Clear();
                else if (v is IDictionary d) d.Clear();
                else if (f.FieldType.IsValueType) f.SetValue(null, Activator.CreateInstance(f.FieldType));
            }
    }

    /// <summary>Runs the commands and returns what they printed.</summary>
    public string Do(params string[] commands)
    {
        int from = output.GetStringBuilder().Length;
        foreach (var c in commands) Host.Execute(c);
        return output.ToString().Substring(from);
    }

    public string Output => output.ToString();
    public int Pref(string key) => UnityEngine.PlayerPrefs.GetInt(key, 0);

    public void Dispose()
    {
        Console.SetOut(console);
        try { Directory.Delete(DataPath, true); } catch (IOException) { }
    }
}
