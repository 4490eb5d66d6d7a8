using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Runs the example as a user runs it (a process of its own, a data folder, a command script); reads what it printed.
static class App
{
    static readonly List<string> made = new();

    static App() => AppDomain.CurrentDomain.ProcessExit += (s, e) =>
    {
        lock (made) foreach (string d in made) try { Directory.Delete(d, true); } catch (IOException) { }
    };

    // A new temporary folder, removed when the tests end.
    public static string NewDir()
    {
        string d = Path.Combine(Path.GetTempPath(), "example-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(d);
        lock (made) made.Add(d);
        return d;
    }

    // Runs the script (one command a line) on the data folder (a new one when null); every command must be taken.
    public static (string Out, string Data) Run(string script, string data = null, string external = null, Dictionary<string, string> env = null)
    {
        data ??= NewDir();
        string file = NewDir() + "/script.txt";
        File.WriteAllText(file, script + "\nquit\n");
        var psi = new ProcessStartInfo("dotnet") { WorkingDirectory = AppContext.BaseDirectory, RedirectStandardOutput = true, RedirectStandardError = true };
        foreach (string a in new[] { "Example.dll", data, "--script", file }.Concat(external == null ? new string[0] : new[] { "--external", external }))
            psi.ArgumentList.Add(a);
        foreach (var kv in env ?? new()) psi.Environment[kv.Key] = kv.Value;
        using var p = Process.Start(psi);
        var err = p.StandardError.ReadToEndAsync();
        var output = p.StandardOutput.ReadToEndAsync();
        bool done = p.WaitForExit(60000);
        if (!done) p.Kill(true);
        p.WaitForExit();
        Assert.True(done, "timed out:\n" + output.Result);
        Assert.DoesNotContain(output.Result.Split('\n'), l => l.StartsWith("error:"));
        return (output.Result + err.Result, data);
    }

    // The first character's bytes in a saved scene (SM.SaveSceneToFile): type, skin, user skin, limbs shape,
    // right and left prop, their scales and texture offsets, hat.
    public static byte[] FirstCharacter(string sceneFile)
    {
        using var r = new BinaryReader(File.OpenRead(sceneFile));
        r.ReadBytes(2); // version, spare
        r.ReadString(); // land
        r.ReadBytes(1 + 4 * 4 + 1); // object type, its position and turn, characters
        return r.ReadBytes(11);
    }

    // A PNG of w x h opaque red pixels.
    public static byte[] Png(int w, int h)
    {
        var tex = new UnityEngine.Texture2D(w, h);
        tex.SetPixels(Enumerable.Repeat(UnityEngine.Color.red, w * h).ToArray());
        return tex.EncodeToPNG();
    }

    // The commands n times over, as script lines.
    public static string Rep(int n, params string[] commands) => string.Concat(Enumerable.Repeat(string.Join("\n", commands) + "\n", n));

    // The lines `show PATH` printed, in order.
    public static string[] Shows(string output, string path) => output.Split('\n').Where(l => l.StartsWith(path + " active=")).ToArray();

    // A field (active, pos, rot, scale, text, sprite, material, ...) of each `show PATH` line.
    public static string[] Gets(string output, string path, string field) =>
        Shows(output, path).Select(l => Regex.Match(l, " " + field + "=(\"[^\"]*\"|\\([^)]*\\)|\\S+)").Groups[1].Value.Trim('"')).ToArray();

    public static string Get(string output, string path, string field) => Gets(output, path, field).Last();

    // Asserts the values a field showed, one for each `show PATH`.
    public static void Is(string output, string path, string field, params string[] values) => Assert.Equal(values, Gets(output, path, field));
}
