using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The player loop's state is global, as Unity's is: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts with empty PlayerPrefs and reads what the game prints.
/// </summary>
public abstract class SceneTest
{
    protected readonly StringWriter output = new StringWriter();

    protected SceneTest()
    {
        PlayerPrefs.DeleteAll();
        Console.SetOut(output);
    }

    protected static MainProcess Main
    {
        get { return SimpleSingleton<MainProcess>.Instance; }
    }

    protected static string Shown
    {
        get { return Program.Shown().name; }
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Run(command);
        }
    }

    protected static T Find<T>(int step, string path)
    {
        return Main.gameStep[step].transform.Find(path).GetComponent<T>();
    }

    protected static string Score
    {
        get { return Find<Text>(3, "scoreImage/Text").text; }
    }

    protected static string Timer
    {
        get { return Find<Text>(3, "timeCounterImage/Text").text; }
    }

    protected static void Until(Func<bool> done)
    {
        for (int frame = 0; !done(); frame++)
        {
            Assert.True(frame < 6000, "waited too long");
            PlayerLoop.Frame();
        }
    }

    /// <summary>
    /// A fresh scene, the name Ann, and the mode's button pressed, up to the frame Play starts.
    /// </summary>
    protected static void StartRun(string modeButton)
    {
        Scene.Load();
        Run("type Ann", "click SelectModeBut", "wait 1", "click " + modeButton);
        Until(() => Shown == "Play");
    }

    protected static void HitHerb(string input = "space")
    {
        Until(() => Main.aesWoman.isWomanHerbDroped);
        Run(input);
    }

    /// <summary>
    /// Hits the herbs dropped on the way, up to the frame the hand drops.
    /// </summary>
    protected static void UntilHandDrops()
    {
        Until(() => Main.aesWoman.isWomanHerbDroped || Main.aesWoman.isWomanHandDroped);
        while (Main.aesWoman.isWomanHerbDroped)
        {
            HitHerb();
            Until(() => Main.aesWoman.isWomanHerbDroped || Main.aesWoman.isWomanHandDroped);
        }
    }
}
