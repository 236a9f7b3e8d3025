// The start: `<scene> [<input-file>]` runs a scene with input from the file (or standard input);
// `postfx <included-shader>... [-- <other-name>...]` is the library example.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.PostProcessing;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length > 0 && args[0] == "postfx") return PostFx(args.Skip(1).ToArray());
        Scenes.Register();
        string scene = args.Length > 0 ? args[0] : "MainMenu";
        using (TextReader input = args.Length > 1 ? File.OpenText(args[1]) : Console.In)
            Host.Run(scene, input);
        return 0;
    }

    /// <summary>Names before "--" are included in the build; every name is got twice from one factory.</summary>
    static int PostFx(string[] args)
    {
        int split = Array.IndexOf(args, "--");
        var included = split < 0 ? args : args.Take(split).ToArray();
        var names = args.Where(a => a != "--").ToArray();
        foreach (var name in included) Engine.IncludedShaders.Add(name);

        var factory = new MaterialFactory();
        var materials = new System.Collections.Generic.List<Material>();
        foreach (var name in names)
        {
            try
            {
                Material first = factory.Get(name), second = factory.Get(name);
                materials.Add(first);
                Console.WriteLine(name + ": material \"" + first.name + "\", same instance on both gets: " + ReferenceEquals(first, second));
            }
            catch (ArgumentException e)
            {
                Console.WriteLine(name + ": ArgumentException: " + e.Message);
            }
        }
        factory.Dispose();
        foreach (var m in materials)
            Console.WriteLine("after Dispose, \"" + m.name + "\" destroyed: " + (m == null));
        return 0;
    }
}
