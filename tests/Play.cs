using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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

    /// <summary>A preferences file holding KEY=VALUE pairs.</summary>
    public static string Prefs(params string[] pairs)
    {
        string path = Path.GetTempFileName();
        File.WriteAllLines(path, pairs.Select(p => p.Replace('=', '\t')));
        return path;
    }

    /// <summary>A launch at the menu, the tutorial done, 50 stars; later pairs override.</summary>
    public static void Menu(params string[] pairs) =>
        Launch(Prefs(new[] { "TUTO=10", "LANG=1", "FIRST=1", "STAR=50" }.Concat(pairs).ToArray()));

    /// <summary>Runs player commands; a script exception fails the test.</summary>
    public static void Do(params string[] commands)
    {
        foreach (string c in commands)
        {
            Player.Execute(c);
            Assert.Empty(Engine.errors);
        }
    }

    public static string Shown(string key) => Player.State().GetValueOrDefault(key, "");
    public static bool Open(string popup) => Shown("open").Split(", ").Contains(popup);
    public static int Pref(string key) => PlayerPrefs.GetInt(key, 0);
    public static string Scene => Engine.loadedLevel;
    public static bool Logged(string line) => Engine.log.Contains(line);
    public static List<string> Sent => PhotonOpponent.sent;

    /// <summary>Stores a score row for a stage on the server, as the game's SaveData does.</summary>
    public static void ScoreRow(int stage, int usernum, int best, int avg)
    {
        WWWForm form = new WWWForm();
        form.AddField("stage", stage);
        form.AddField("usernum", usernum);
        form.AddField("best", best);
        form.AddField("avg", avg);
        Assert.Null(new WWW("http://scores.example/SaveData.php", form).error);
    }

    /// <summary>From the menu through stage select to a stage, its guide closed.</summary>
    public static void Stage(int stage) =>
        Do("press MenuCtrl.LoadStage", "press StageCtrl.SelectStage " + stage, "press Map.YesTouch");
}
