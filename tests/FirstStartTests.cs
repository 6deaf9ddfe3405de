/*
 * Drives a first start with empty data through the intro's skip button and the statement's agree
 * button to the start menu, checking the screen text after each step. The menu must show no saves,
 * nine empty rows, the name field, mute, sign-in and strong info controls and no shop, and the
 * settings and stash files must already exist.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class FirstStartTests : MenuTest
{
    [Fact]
    public void FirstStart_ReachesTheStartMenuAndSavesSettingsAndStash()
    {
        Program.Start();
        Assert.Contains("button texBtSkipIntro", Run("wait 4"));
        Assert.Contains("texture texMessage", Run("click 960 1012"));
        Assert.Contains("button texBtAgree", Run("wait 4"));
        Assert.Contains("Loading Game Data", Run("click 960 800"));
        string menu = Run("wait 2");

        Assert.Contains("label \"no SaveGames\" 108,203", menu);
        Assert.Equal(9, menu.Split('\n').Count(line => line.StartsWith("label \"----------\"")));
        Assert.Contains("field \"newName\"", menu);
        Assert.Contains("button texMuteAudio", menu);
        Assert.Contains("button texBtSignIn", menu);
        Assert.Contains("texture texBtInfoStrong", menu);
        Assert.DoesNotContain("texBtShop", menu);
        Assert.True(File.Exists(Path.Combine(data, FileIO.settingsFile)));
        Assert.True(File.Exists(Path.Combine(data, FileIO.stashFile)));
    }
}
