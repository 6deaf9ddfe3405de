/*
 * Covers the menu's Play Games paths. The signed-in user comes from PLAYGAMES_USER, and the cloud
 * is a folder of JSON files. Tests set the user before starting, seed local saves through FileIO
 * and cloud files through ToCloud. They then check the menu rows, the sign-in or sign-out button,
 * and the files in both folders after the first-start merge, sign-in, sign-out, new game and
 * delete.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayGamesTests : MenuTest
{
    [Fact]
    public void FirstStartSignedIn_TakesCloudHeroesWithEqualOrMoreExperience()
    {
        // Set before Program.Start, so the first start signs in.
        Environment.SetEnvironmentVariable("PLAYGAMES_USER", "alice");
        FileIO.SaveArcadeGame(Hero("Both", score: 3, exp: 10));
        FileIO.SaveArcadeGame(Hero("Mine", score: 2, exp: 50));
        ArcadeData cloudBoth = Hero("Both", score: 3, exp: 10);
        cloudBoth.player_lvl = 7;
        ToCloud("Both.hgp", cloudBoth);
        ArcadeData cloudMine = Hero("Mine", score: 2, exp: 40);
        cloudMine.player_lvl = 9;
        // Both has equal experience locally and in the cloud, while Mine has more locally (50
        // against 40); the cloud copies' levels show which version is kept.
        ToCloud("Mine.hgp", cloudMine);
        ToCloud("Cloudy.hgp", Hero("Cloudy", score: 1));

        string menu = StartToMenu();
        Assert.Contains("button texBtSignOut", menu);
        // Rows follow score, with the cloud-only Cloudy, at score 1, last.
        Assert.Equal((0, 1, 2), (Row(menu, "Both"), Row(menu, "Mine"), Row(menu, "Cloudy")));
        // Equal experience takes the cloud copy (level 7); more local experience keeps the local
        // one (level 2, from Hero).
        Assert.Equal((7, 2), (Saved<ArcadeData>(data, "Both.hgp").player_lvl, Saved<ArcadeData>(data, "Mine.hgp").player_lvl));
    }

    [Fact]
    public void FirstStartSignedIn_AddsCloudOnlyHeroesUpToTen()
    {
        Environment.SetEnvironmentVariable("PLAYGAMES_USER", "alice");
        for (int i = 0; i < 8; i++)
        {
            FileIO.SaveArcadeGame(Hero("Local" + i));
        }
        // Eight local saves plus three cloud-only ones: only two cloud heroes fit, filling all ten
        // slots.
        for (int i = 0; i < 3; i++)
        {
            ToCloud("Cloud" + i + ".hgp", Hero("Cloud" + i));
        }
        string menu = StartToMenu();
        // Only name labels in the list column, x 108, are counted, so other Cloud labels do not
        // count.
        Assert.Equal(2, menu.Split('\n').Count(line => line.StartsWith("label \"Cloud") && line.Contains(" 108,")));
        Assert.Contains("no free slots avaliable", menu);
    }

    [Fact]
    public void FirstStartSignedIn_TakesPlayedCloudSettingsAndACleanStash()
    {
        Environment.SetEnvironmentVariable("PLAYGAMES_USER", "alice");
        GameSettings local = Settings();
        local.graphicsQuality = 4;
        FileIO.SaveGameSettings(local);
        GameSettings cloudSettings = Settings();
        cloudSettings.graphicsQuality = 2;
        // Local quality 4 and cloud quality 2: the saved settings are expected to take the cloud
        // value.
        ToCloud(FileIO.settingsFile, cloudSettings);
        // The cloud save of a finished hero comes with the expected difficulty limit of Purgatory.
        ToCloud("Done.hgp", Hero("Done", stage: 11));
        StoryData stash = new StoryData { inventoryItem = new List<List<StoryData.ItemSave>>() };
        stash.inventoryItem.Add(new List<StoryData.ItemSave> { new StoryData.ItemSave { component = "sword", property = "+1" }, new StoryData.ItemSave { component = "axe" } });
        stash.inventoryItem.Add(new List<StoryData.ItemSave>());
        stash.inventoryItem.Add(new List<StoryData.ItemSave> { new StoryData.ItemSave { component = "ring", property = "+2" } });
        // Items without a property and empty lists are expected to go: only sword and ring remain,
        // one in each list.
        ToCloud(FileIO.stashFile, stash);
        StartToMenu();

        GameSettings settings = Saved<GameSettings>(data, FileIO.settingsFile);
        Assert.Equal((2, eGameDifficulty.Purgatory), (settings.graphicsQuality, settings.difficultyLimit));
        StoryData saved = Saved<StoryData>(data, FileIO.stashFile);
        Assert.Equal(new[] { "sword", "ring" }, saved.inventoryItem.Select(items => items.Single().component));
    }

    [Fact]
    public void SignIn_WithNoUserFailsBackToTheMenuWithLocalSaves()
    {
        FileIO.SaveArcadeGame(Hero("Mine"));
        StartToMenu();
        // With no user set, sign-in shows the loading screen, then falls back to the menu with the
        // sign-in button and the local save.
        Assert.Contains("Loading Game Data", Run("click 540 60"));
        string menu = Run("wait 1");
        Assert.Contains("button texBtSignIn", menu);
        Assert.Equal(0, Row(menu, "Mine"));
        // The failed sign-in writes nothing to the cloud folder.
        Assert.Empty(Directory.GetFiles(cloud));
    }

    [Fact]
    public void SignOutThenSignIn_ReadsTheCloudAgain()
    {
        Environment.SetEnvironmentVariable("PLAYGAMES_USER", "alice");
        ToCloud("Cloudy.hgp", Hero("Cloudy"));
        StartToMenu();
        // The first click at 540 60 signs out; the second signs in again, and the cloud hero is
        // read once more after the wait.
        Assert.Contains("button texBtSignIn", Run("click 540 60"));
        Assert.False(Social.localUser.authenticated);
        string menu = Run("click 540 60", "wait 1");
        Assert.Contains("button texBtSignOut", menu);
        Assert.Equal(0, Row(menu, "Cloudy"));
    }

    [Fact]
    public void SignedIn_NewGameAndDeleteReachTheCloud()
    {
        Environment.SetEnvironmentVariable("PLAYGAMES_USER", "alice");
        StartToMenu();
        Run("type \\b\\b\\b\\b\\b\\b\\bHero", "click 1750 950", "click 750 740", "wait 1");
        // A new game started while signed in reaches the cloud, both the hero save and the
        // settings naming it.
        Assert.Equal("Hero", Saved<ArcadeData>(cloud, "Hero.hgp").player_name);
        Assert.Equal("Hero", Saved<GameSettings>(cloud, FileIO.settingsFile).gameToPlay);

        // Back in the menu, holding delete on the only row for 2.5 s removes the cloud copy too.
        Run("load menu", "wait 1", "press 1740 270", "wait 2.5");
        Assert.False(File.Exists(Path.Combine(cloud, "Hero.hgp")));
    }
}
