using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game the way the host does, on PlayerPrefs of the test's own in a fresh file.
/// </summary>
public static class Play
{
    public static void Start(Action savedProgress = null)
    {
        string prefs = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId + ".prefs");
        File.Delete(prefs);
        Environment.SetEnvironmentVariable("PLAYER_PREFS", prefs);
        Engine.Reset();
        UnityEngine.Random.InitState(7);
        if (savedProgress != null)
            savedProgress();
        Session.Start();
    }

    /// <summary>Quits the host and starts it again on the same PlayerPrefs.</summary>
    public static void Restart()
    {
        Session.Start();
    }

    public static string Screen
    {
        get { return Session.ScreenText(); }
    }

    /// <summary>Level select, the campaign button of that room (1 is the first), play.</summary>
    public static void Room(int number)
    {
        Run("MenuBar.Play", "Campaign" + number + ".ButtonClick", "MenuBar.Play");
    }

    public static void Run(params string[] lines)
    {
        foreach (string line in lines)
            Session.Run(line);
    }
}
