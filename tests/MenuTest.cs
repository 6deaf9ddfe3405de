/*
 * Base for the menu tests. It points the program at fresh temporary data and cloud folders through
 * environment variables and captures the console. Run feeds text commands to Program one by one
 * and returns the recorded screen as text. The helpers build saves and settings, write cloud JSON,
 * read saved JSON back and find a name's row in the save list. Parallel runs are turned off
 * because the engine, the environment variables and the console are shared by the whole process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a new process: a reset engine, empty data and cloud folders, no Play Games user.
/// </summary>
public class MenuTest : IDisposable
{
    /// <summary>
    /// Each instance makes its own folders, and Dispose deletes them with their contents.
    /// </summary>
    protected string data = Directory.CreateTempSubdirectory().FullName;
    protected string cloud = Directory.CreateTempSubdirectory().FullName;
    protected StringWriter output = new StringWriter();

    protected MenuTest()
    {
        Engine.Reset();
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", data);
        Environment.SetEnvironmentVariable("PLAYGAMES_CLOUD", cloud);
        // A null value removes the variable, so Authenticate finds no user unless a test sets one
        // before Program.Start.
        Environment.SetEnvironmentVariable("PLAYGAMES_USER", null);
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Directory.Delete(data, true);
        Directory.Delete(cloud, true);
    }

    protected static string Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Command(command);
        }
        // Only the screen after the last command is returned.
        return Program.ScreenText();
    }

    /// <summary>Starts the example and plays through the intro and the statement.</summary>
    protected static string StartToMenu()
    {
        Program.Start();
        return ToMenu();
    }

    /// <summary>Skips the intro and agrees to the statement.</summary>
    protected static string ToMenu()
    {
        return Run("wait 4", "click 960 1012", "wait 4", "click 960 800", "wait 2");
    }

    protected static startManager Menu()
    {
        return InstanceFinder.Find<startManager>();
    }

    protected static ArcadeData Hero(string name, int score = 0, int exp = 0, eGameDifficulty difficulty = eGameDifficulty.Atrium, int stage = 0)
    {
        // Every hero is level 2, which the menu shows as LEVEL 2, with stage 0 and Atrium unless
        // given.
        return new ArcadeData { player_name = name, player_lvl = 2, player_exp = exp, score = score, difficulty = difficulty, stageIndex = stage };
    }

    protected static GameSettings Settings()
    {
        // Settings of a player who has already played and has hints on, with a one-entry purchase
        // list and empty earned lists.
        return new GameSettings { alreadyPlayed = true, showHints = true, pidPurchased = new bool[1], spEarned = new GUI_shop.SpEarned { vid1 = new List<int>(), vid2 = new List<int>(), game = new List<int>() } };
    }

    protected void ToCloud(string fileName, object saved)
    {
        // A cloud file is the object's JSON written under its file name, the same format Saved
        // reads back.
        File.WriteAllText(Path.Combine(cloud, fileName), JsonConvert.SerializeObject(saved));
    }

    protected T Saved<T>(string folder, string fileName)
    {
        return JsonConvert.DeserializeObject<T>(File.ReadAllText(Path.Combine(folder, fileName)));
    }

    /// <summary>The row of the save list (0 at the top) whose name label is this.</summary>
    protected static int Row(string screen, string name)
    {
        string line = screen.Split('\n').First(label => label.StartsWith("label \"" + name + "\" 108,"));
        // Name labels sit at x 108 and rows step 81 down from y 203: a label at 108,284 gives (284
        // - 203) / 81 = 1. First throws if the name has no label in the list.
        return (int.Parse(line.Split(' ')[2].Split(',')[1]) - 203) / 81;
    }
}
