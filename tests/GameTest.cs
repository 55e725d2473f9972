using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the game from its start in a fresh folder with copies of Data/, with the engine
/// reset and the console captured.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    readonly string previousFolder = Environment.CurrentDirectory;
    protected readonly string folder = Path.Combine(Path.GetTempPath(), "mech-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(Path.Combine(folder, "Data"));
        foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Data")))
        {
            File.Copy(file, Path.Combine(folder, "Data", Path.GetFileName(file)));
        }
        Environment.CurrentDirectory = folder;
        Console.SetOut(output);
        Engine.Reset();
        Game.Start();
    }

    /// <summary>
    /// Everything printed so far.
    /// </summary>
    protected string Printed => output.ToString();

    /// <summary>
    /// Runs the commands and returns what they printed.
    /// </summary>
    protected string Run(params string[] commands)
    {
        int start = output.GetStringBuilder().Length;
        foreach (string command in commands)
        {
            Game.Execute(command);
        }
        return output.ToString().Substring(start);
    }

    protected static T Find<T>(string name) where T : Component
    {
        return UnityEngine.Object.FindObjectsOfType<T>().First(c => c.name == name);
    }

    protected string Saved(string file)
    {
        return File.ReadAllText(Path.Combine(folder, "Data", file));
    }

    protected void Save(string file, string json)
    {
        File.WriteAllText(Path.Combine(folder, "Data", file), json);
    }

    /// <summary>
    /// The last printed value of a line starting with prefix.
    /// </summary>
    protected static string Last(string printed, string prefix)
    {
        return printed.Split('\n').Last(l => l.StartsWith(prefix)).Substring(prefix.Length).Trim();
    }

    protected static int Count(string printed, string what)
    {
        return Regex.Matches(printed, Regex.Escape(what)).Count;
    }

    public void Dispose()
    {
        Engine.Reset();
        Console.SetOut(console);
        Environment.CurrentDirectory = previousFolder;
        Directory.Delete(folder, true);
    }
}
