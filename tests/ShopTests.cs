/*
 * These tests save GameSettings, start the game to the main menu and assert on a text dump of the
 * rendered labels and buttons with their positions. Settings must be saved before StartToMenu,
 * because startup reads them from the file. They cover the soulpoint total, the level cap it
 * produces, moving into and out of the shop, and VIP membership.
 */
using System.Collections.Generic;
using Xunit;

public class ShopTests : MenuTest
{
    [Fact]
    public void FirstStart_CreditsAReturningPlayerWithLevelCapTwenty()
    {
        FileIO.SaveGameSettings(Settings());
        string menu = StartToMenu();
        Assert.Contains("button texBtShop", menu);
        Assert.Contains("label \"LevelCap: 20\"", menu);
        Assert.Contains("label \"Soulpoints: 5500\"", menu);
        // Starting the game credits the 5500 soulpoints as a single entry in the game list.
        Assert.Equal(new List<int> { 5500 }, Menu().gameSettings.spEarned.game);
    }

    [Fact]
    public void Shop_OpensInPlaceOfTheMenuAndGoesBack()
    {
        FileIO.SaveGameSettings(Settings());
        StartToMenu();
        string shop = Run("click 250 60");
        Assert.Contains("label \"Soulpoints: 5500\" 960,270", shop);
        Assert.Contains("label \"LevelCap: 20\" 960,405", shop);
        Assert.DoesNotContain("texMuteAudio", shop);
        // This click lands on the shop's back button, so the menu replaces the shop.
        string menu = Run("click 100 1000");
        Assert.Contains("button texMuteAudio", menu);
        Assert.DoesNotContain("texBtBack", menu);
    }

    [Fact]
    public void LevelCap_FollowsTheSoulpointsWithTheOffsetUpToTheMaximum()
    {
        GameSettings settings = Settings();
        // 100 + 200 + 300 - 50 gives the 550 soulpoints asserted below, and level cap 12.
        settings.spEarned = new GUI_shop.SpEarned { vid1 = new List<int> { 100 }, vid2 = new List<int> { 200 }, game = new List<int> { 300 }, spOffset = -50 };
        FileIO.SaveGameSettings(settings);
        string menu = StartToMenu();
        Assert.Contains("label \"Soulpoints: 550\"", menu);
        Assert.Contains("label \"LevelCap: 12\"", menu);
        Assert.DoesNotContain("maxed out", menu);

        Menu().gameSettings.spEarned.spOffset = 1000000;
        // Passing true recomputes the total after the offset changes, and the short wait lets the
        // menu redraw.
        InstanceFinder.Find<GUI_shop>().GetSoulpoints(true);
        menu = Run("wait 0.1");
        Assert.Contains("label \"LevelCap: 50\"", menu);
        Assert.Contains("label \"maxed out\"", menu);

        Menu().gameSettings.spEarned.spOffset = -600;
        InstanceFinder.Find<GUI_shop>().GetSoulpoints(true);
        // A total of 100 + 200 + 300 - 600 = 0 removes the cap label from the menu, yet the shop
        // still shows 10.
        Assert.DoesNotContain("LevelCap", Run("wait 0.1"));
        Assert.Contains("label \"LevelCap: 10\"", Run("click 250 60"));
    }

    [Fact]
    public void Vip_HidesTheShopButton()
    {
        GameSettings settings = Settings();
        settings.pidPurchased[(int)eProductID.vip] = true;
        FileIO.SaveGameSettings(settings);
        string menu = StartToMenu();
        Assert.DoesNotContain("texBtShop", menu);
        Assert.Contains("label \"VIP Member\"", menu);
    }
}
