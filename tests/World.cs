using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in engine is one global world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test from a fresh world: the game launched from the preload scene as the example
/// host does it, with everything printed collected in Output.
/// </summary>
public static class World
{
    static StringWriter output;

    public static string Output => output.ToString();

    // A fresh launch, stepped until the title's buttons are on.
    public static void Start()
    {
        Engine.Reset();
        output = new StringWriter();
        Console.SetOut(output);
        Program.Start();
    }

    public static void Act(params string[] lines)
    {
        foreach (string line in lines)
        {
            Program.Act(line);
        }
    }

    public static GameObject Find(string name)
    {
        GameObject go = Engine.Find(name);
        Assert.True(go != null, name + " not found");
        return go;
    }

    public static T Get<T>(string name) where T : Component => Find(name).GetComponent<T>();

    public static string Text(string name) => Get<Text>(name).text;

    // Output printed since the given length of Output.
    public static string Since(int mark) => Output.Substring(mark);
}
