using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the start command (the built example) on a scene with an input text, HOME in a temporary folder.</summary>
public sealed class Run
{
    public readonly string Home = Directory.CreateTempSubdirectory("game-home").FullName;
    public string Output { get; private set; }

    public string Scene(string scene, string input)
    {
        string file = Path.Combine(Home, "input.txt");
        File.WriteAllText(file, input);
        var info = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true };
        info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Example.dll"));
        info.ArgumentList.Add(scene);
        info.ArgumentList.Add(file);
        info.Environment["HOME"] = Home;
        using (var p = Process.Start(info))
        {
            var error = p.StandardError.ReadToEndAsync();
            Output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            Assert.True(p.ExitCode == 0, Output + error.Result);
        }
        Assert.DoesNotContain("Exception", Output);
        return Output;
    }

    /// <summary>Runs the game's own SaveLoad with HOME pointed at this run's folder.</summary>
    public T WithHome<T>(Func<T> action)
    {
        var pathField = typeof(SaveLoad).GetField("ruta", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
        string previousHome = Environment.GetEnvironmentVariable("HOME");
        Environment.SetEnvironmentVariable("HOME", Home);
        pathField.SetValue(null, null);
        try { return action(); }
        finally { pathField.SetValue(null, null); Environment.SetEnvironmentVariable("HOME", previousHome); }
    }

    /// <summary>The screens printed by `show`, in order.</summary>
    public static string[] Shows(string output) { return output.Split("--- show").Skip(1).ToArray(); }

    /// <summary>The line of the first object of that name in a show, trimmed, or null.</summary>
    public static string Line(string show, string name)
    {
        return show.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith(name + " ("));
    }

    /// <summary>The x (axis 0) or y (axis 1) of an object's line.</summary>
    public static float Pos(string line, int axis)
    {
        var m = System.Text.RegularExpressions.Regex.Match(line, @"\((-?[\d.]+), (-?[\d.]+)\)");
        return float.Parse(m.Groups[axis + 1].Value, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>The save file that SaveLoad wrote under this HOME.</summary>
    public string SaveFile { get { return Directory.GetFiles(Home, "savedGames.dr", SearchOption.AllDirectories).Single(); } }

    public void WriteSave(Game game) { WithHome(() => { SaveLoad.Save(game); return 0; }); }
    public Game ReadSave() { return WithHome(SaveLoad.Load); }
}
