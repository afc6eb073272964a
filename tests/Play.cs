using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the game as the player does, against an in-process score server stand-in.</summary>
public static class Play
{
    static Play()
    {
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + ScoreServer.Start(0));
    }

    /// <summary>A launch with the given preferences file (null: a first launch, in memory).</summary>
    public static void Launch(string prefsFile = null) => Player.Launch(prefsFile);

    public static void Do(params string[] commands)
    {
        foreach (string c in commands) Player.Execute(c);
    }

    public static string Shown(string key) => Player.State().GetValueOrDefault(key, "");

    public static string Scene => Engine.loadedLevel;
}
