/*
 * Each test seeds saves or settings through FileIO before starting, then drives the start menu
 * with clicks, presses, typed text and waits. It checks the returned screen text, the JSON files
 * left in the data folder, the captured console output, or menu state read directly, such as
 * textures and the music source.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuJobTests : MenuTest
{
    [Fact]
    public void NewGame_SavesTheHeroAndSettingsAndLoadsTheGame()
    {
        StartToMenu();
        // Seven backspaces clear the default text newName, which the field shows, before the new
        // name is typed.
        Run("type \\b\\b\\b\\b\\b\\b\\bHero");
        string dialog = Run("click 1750 950");
        // With no finished save, only the first difficulty is offered: its ON texture is drawn and
        // the second level's OFF button is missing.
        Assert.Contains("texture texBtDifficulty_ON0", dialog);
        Assert.DoesNotContain("texBtDifficulty_OFF1", dialog);
        Run("click 750 740");
        // The test expects nothing drawn a second after the difficulty is chosen, once the game is
        // being loaded.
        Assert.Equal("", Run("wait 1"));

        ArcadeData hero = Saved<ArcadeData>(data, "Hero.hgp");
        // A new hero starts at level 1 at the chosen difficulty, with three skill levels and five
        // equip slots.
        Assert.Equal((1, eGameDifficulty.Atrium, 3, 5), (hero.player_lvl, hero.difficulty, hero.skillLevel.Length, hero.skillsEquip.Length));
        GameSettings settings = Saved<GameSettings>(data, FileIO.settingsFile);
        Assert.Equal((true, false, eGameDifficulty.Atrium, "Hero"), (settings.alreadyPlayed, settings.continueArcadeSession, settings.difficultyToPlay, settings.gameToPlay));
        // Analytics events are checked as lines written to the captured console.
        Assert.Contains("analytics: newGame difficulty=Atrium savedGames=0 firstSession=True", output.ToString());
    }

    [Fact]
    public void NameField_CutsDropsSignsAndRejectsADuplicate()
    {
        // The existing save makes Hero a duplicate name later in this test.
        FileIO.SaveArcadeGame(Hero("Hero"));
        Assert.Contains("texture texBtStartNewOff", StartToMenu());
        // The start-new button stays off both for the default name and for an empty field.
        Assert.Contains("texture texBtStartNewOff", Run("type \\b\\b\\b\\b\\b\\b\\b"));
        // The typed text is expected to end as SirLancelot: the space and exclamation marks are
        // dropped, and the trailing x is cut off.
        string typed = Run("type Sir Lancelot!!x");
        Assert.Contains("field \"SirLancelot\"", typed);
        // The trailing space in the expected text keeps texBtStartNewOff from matching, so this
        // checks that the enabled button is drawn.
        Assert.Contains("button texBtStartNew ", typed);

        // Eleven backspaces clear SirLancelot before the duplicate name is typed.
        Run("type \\b\\b\\b\\b\\b\\b\\b\\b\\b\\b\\bHero");
        string duplicate = Run("click 1750 950");
        // Starting with the name of an existing save opens no difficulty dialog, and the field
        // goes back to newName.
        Assert.Contains("field \"newName\"", duplicate);
        Assert.DoesNotContain("texDifficultyBG", duplicate);
    }

    [Fact]
    public void DifficultyDialog_OpensPurgatoryAfterAFinishedAtriumAndCancels()
    {
        // A save at stage 11 is a finished Atrium game; it unlocks the second difficulty but not
        // the third.
        FileIO.SaveArcadeGame(Hero("Done", stage: 11));
        StartToMenu();
        Run("type \\b\\b\\b\\b\\b\\b\\bNext");
        string dialog = Run("click 1750 950");
        Assert.Contains("button texBtDifficulty_OFF1", dialog);
        Assert.DoesNotContain("texBtDifficulty_OFF2", dialog);
        // Clicking the second difficulty turns it on; the next click cancels and closes the
        // dialog.
        Assert.Contains("texture texBtDifficulty_ON1", Run("click 960 470"));
        Assert.DoesNotContain("texDifficultyBG", Run("click 1100 740"));
    }

    [Fact]
    public void SaveList_ShowsHighestScoreFirstAndSelectsARow()
    {
        FileIO.SaveArcadeGame(Hero("Low", score: 10));
        FileIO.SaveArcadeGame(Hero("High", score: 1234));
        FileIO.SaveArcadeGame(Hero("Mid", score: 20, stage: 11));
        string menu = StartToMenu();
        // Rows follow score, highest first, not the order the saves were written.
        Assert.Equal((0, 1, 2), (Row(menu, "High"), Row(menu, "Mid"), Row(menu, "Low")));
        // Scores are shown with thousands separators.
        Assert.Contains("label \"1,234\"", menu);
        // The finished save, Mid, shows Finished at x 581 and y 284, which Row puts at row 1.
        Assert.Contains("label \"Finished\" 581,284", menu);
        // At start the top row is selected, and its name is also shown at 1380,770.
        Assert.Contains("label \"High\" 1380,770", menu);

        // The click at 500 402 is expected to select the third row, Low, whose name and level then
        // replace High's.
        string selected = Run("click 500 402");
        Assert.Contains("label \"Low\" 1380,770", selected);
        Assert.Contains("label \"LEVEL 2\"", selected);
    }

    [Fact]
    public void Continue_SavesTheSessionAndLoadsTheGame()
    {
        FileIO.SaveArcadeGame(Hero("Hero"));
        StartToMenu();
        // The click at 1380 470 continues the selected save.
        Run("click 1380 470");
        Assert.Equal("", Run("wait 1"));
        GameSettings settings = Saved<GameSettings>(data, FileIO.settingsFile);
        Assert.Equal((true, "Hero"), (settings.continueArcadeSession, settings.gameToPlay));
        // level=2 comes from Hero, and savedGames=1 counts the single save.
        Assert.Contains("analytics: continueGame difficulty=Atrium level=2 stage=1 savedGames=1 firstSession=True", output.ToString());
    }

    [Fact]
    public void FullSlots_ShowNoNameField()
    {
        // Ten saves fill every slot, so the menu shows the full-slots message in place of the name
        // field.
        for (int i = 0; i < 10; i++)
        {
            FileIO.SaveArcadeGame(Hero("Hero" + i));
        }
        string menu = StartToMenu();
        Assert.Contains("label \"no free slots avaliable\\nto start a new Game\\ndelete one slot first\"", menu);
        Assert.DoesNotContain("field", menu);
    }

    [Fact]
    public void Delete_RemovesTheSaveAfterTwoSecondsHeldOnly()
    {
        FileIO.SaveArcadeGame(Hero("Gone", score: 2));
        FileIO.SaveArcadeGame(Hero("Keep", score: 1));
        // The pin-up file named after Gone must be removed along with its save.
        File.Copy("data/pinup.png", Path.Combine(data, "Gone_pinup.png"));
        StartToMenu();
        // Held for one second, the delete button only shows its hold prompt.
        Assert.Contains("label \"Hold to delete <Gone>\"", Run("press 1740 270", "wait 1"));
        // Releasing early keeps Gone in row 0 and its save file on disk.
        Assert.Equal(0, Row(Run("release"), "Gone"));
        Assert.True(File.Exists(Path.Combine(data, "Gone.hgp")));

        // Held for 2.5 s, past the two seconds needed, the save, its pin-up file and its row all
        // go, so Keep moves up to row 0.
        string menu = Run("press 1740 270", "wait 2.5");
        Assert.Equal(0, Row(menu, "Keep"));
        Assert.DoesNotContain("Gone", menu);
        Assert.False(File.Exists(Path.Combine(data, "Gone.hgp")));
        Assert.False(File.Exists(Path.Combine(data, "Gone_pinup.png")));
    }

    [Fact]
    public void BackFromTheGame_ShowsTheMenuWithTheSavesReadAgain()
    {
        FileIO.SaveArcadeGame(Hero("Hero"));
        StartToMenu();
        Run("click 1380 470", "wait 1");
        // The save is rewritten at level 5 while the game is running, so the menu must read the
        // saves again on return to show LEVEL 5.
        ArcadeData played = Hero("Hero");
        played.player_lvl = 5;
        FileIO.SaveArcadeGame(played);

        // Coming back from the game goes straight to the menu, with no intro and no statement.
        string menu = Run("load menu", "wait 1");
        Assert.DoesNotContain("texBtSkipIntro", menu);
        Assert.DoesNotContain("texBtAgree", menu);
        Assert.Contains("label \"LEVEL 5\"", menu);
    }

    [Fact]
    public void Portraits_ComposeThePinUpIntoItsFrameThroughTheMask()
    {
        ArcadeData archer = Hero("Archer", score: 2);
        archer.damTotalRanged = 5f;
        FileIO.SaveArcadeGame(archer);
        ArcadeData plain = Hero("Plain", score: 1);
        plain.damTotalRanged = 5f;
        // Both heroes have ranged damage, but only Archer has a pin-up file, so Plain uses
        // defaultPinup.
        FileIO.SaveArcadeGame(plain);
        File.Copy("data/pinup.png", Path.Combine(data, "Archer_pinup.png"));
        Program.Start();
        // The textures are filled after Program.Start, when the menu's textures exist, and before
        // ToMenu builds the portraits, so each expected pixel can be traced from flat colors.
        Fill(Menu().texArcadePortraitWarrior, new Color(0f, 0f, 1f, 1f));
        Fill(Menu().texArcadePortraitHunter, new Color(0f, 1f, 0f, 1f));
        Fill(Menu().texArcadePortraitMask, new Color(0.5f, 0f, 0f, 1f));
        Fill(Menu().defaultPinup, new Color(1f, 1f, 1f, 1f));
        ToMenu();

        Color[] archerPortrait = Menu().arcadePinUp[0].GetPixels();
        Assert.Equal(new Color(0f, 1f, 0f, 1f), archerPortrait[0]);
        Assert.Equal(new Color(0.5f, 0.5f, 0f, 1f), archerPortrait[511]);
        // Plain's pixel 0, (0.5, 0.5, 1), is a half-and-half mix of the blue warrior frame and the
        // white default pin-up, matching the mask's red of 0.5.
        Assert.Equal(new Color(0.5f, 0.5f, 1f, 1f), Menu().arcadePinUp[1].GetPixels()[0]);
    }

    static void Fill(Texture2D texture, Color color)
    {
        texture.SetPixels(Enumerable.Repeat(color, texture.width * texture.height).ToArray());
    }

    [Fact]
    public void Mute_PausesAndResumesTheMusic()
    {
        StartToMenu();
        // The music is the AudioSource on the menu's own object.
        AudioSource music = Menu().gameObject.components.OfType<AudioSource>().First();
        // The button at 60 60 toggles: its texture flips to the unmute one and playback pauses,
        // and a second click resumes it.
        Assert.Contains("button texUnMuteAudio", Run("click 60 60"));
        Assert.False(music.isPlaying);
        Assert.Contains("button texMuteAudio", Run("click 60 60"));
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void Info_ShowsWhileHeldAndTheIconBlinksOnlyWithHints()
    {
        GameSettings settings = Settings();
        settings.showHints = false;
        FileIO.SaveGameSettings(settings);
        // With hints off the icon is drawn as plain texBtInfo; the trailing space keeps
        // texBtInfoStrong from matching.
        Assert.Contains("texture texBtInfo ", StartToMenu());
        Assert.Contains("texture texInfo", Run("press 1850 60", "wait 0.5"));
        // The info texture shows only while the press is held and is gone after release.
        Assert.DoesNotContain("texInfo", Run("release"));
    }

    [Fact]
    public void MessageLog_CountsRepeatsAndDrainsAfterFiveSeconds()
    {
        Program.Start();
        Run("wait 1", "lowmemory");
        // The second low-memory warning is expected to appear once, marked §2, instead of as a
        // second line.
        string log = Run("lowmemory");
        Assert.Contains("label \"> gpg instantiated\"", log);
        Assert.Contains("label \"> shop instantiated\"", log);
        Assert.Contains("label \"> iap instantiated\"", log);
        Assert.Contains("label \"> <color=#cc3300>Low Memory warning!</color>§2\"", log);
        Assert.Contains("> ", Run("wait 4.9"));
        // Log lines are still shown after 4.9 s more and are gone after 5.1 s, so the whole log
        // drains at five seconds.
        Assert.DoesNotContain("> ", Run("wait 0.2"));
    }

    [Fact]
    public void LowMemory_DropsGraphicsToLevelZeroAndKeepsIt()
    {
        Program.Start();
        // The newline makes the match cover the whole level name.
        Assert.Contains("log: Set GraphicsQuality to Low" + Environment.NewLine, output.ToString());
        Run("lowmemory");
        // A low-memory warning drops the quality to level 0, which QualitySettings names Very Low,
        // and reaching the menu does not raise it again.
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Assert.Contains("log: Set GraphicsQuality to Very Low", output.ToString());
        ToMenu();
        Assert.Equal(0, QualitySettings.GetQualityLevel());
    }

    [Fact]
    public void Pause_SavesTheSettingsOnceThereAreSome()
    {
        Program.Start();
        Run("pause");
        // Pausing before any settings exist writes no settings file.
        Assert.False(File.Exists(Path.Combine(data, FileIO.settingsFile)));
        ToMenu();
        // The file is deleted, so only the pause can have written it again.
        File.Delete(Path.Combine(data, FileIO.settingsFile));
        Run("pause");
        Assert.True(File.Exists(Path.Combine(data, FileIO.settingsFile)));
    }
}
