using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The console host: does Unity's part for the game's scripts. It builds the scenes, sets the
/// device, steps the frames and delivers what a player and the physics would: taps, clicks, the
/// back key, collisions and triggers, and the network going on or off.
/// Input, one action a line: click NAME [N] (the n-th active button of that name) | key escape |
/// tap | wait SECONDS | hit A B | enter A B | online | offline | video on | video off (a rewarded
/// video ready or not). Lines starting with # are skipped.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Act(line);
        }
    }

    /// <summary>
    /// Registers the scenes, sets the device and opens the preload scene, which brings up the title.
    /// </summary>
    public static void Start()
    {
        Scenes.Register();
        Engine.SetDevice(1125, 2436, new Rect(0, 117, 1125, 2202), RuntimePlatform.Android);
        SceneManager.LoadScene("preload");
        Engine.Wait(1f);
    }

    public static void Act(string line)
    {
        string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#"))
        {
            return;
        }
        Console.WriteLine("> " + line.Trim());
        switch (w[0])
        {
            case "click":
                if (!Engine.Click(w[1], w.Length > 2 ? int.Parse(w[2], CultureInfo.InvariantCulture) : 1))
                {
                    Console.WriteLine("(" + w[1] + " is not clickable now)");
                }
                break;
            case "key":
                Engine.PressKey(KeyCode.Escape);
                break;
            case "tap":
                Engine.Tap();
                break;
            case "wait":
                Engine.Wait(float.Parse(w[1], CultureInfo.InvariantCulture));
                return;
            case "hit":
                Engine.Collide(Find(w[1]), Find(w[2]));
                break;
            case "enter":
                Engine.Trigger(Find(w[1]), Find(w[2]));
                break;
            case "online":
                Engine.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
                break;
            case "offline":
                Engine.Reachability = NetworkReachability.NotReachable;
                break;
            case "video":
                PublishingService.Instance.RewardedVideoAvailable = w[1] == "on";
                break;
            default:
                Console.WriteLine("(unknown action)");
                return;
        }
        Engine.Step();
    }

    // An active object of that name first, as a player would see it.
    static GameObject Find(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null)
        {
            go = Engine.Find(name);
        }
        return go;
    }
}
