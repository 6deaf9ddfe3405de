using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The SHOP object's component: the soul points earned, the level cap they reach, VIP, and the
/// shop screen. Nothing is sold here.
/// </summary>
public class GUI_shop : MonoBehaviour
{
    // Step n of the level cap above startCap costs n times this many soul points.
    const int soulpointsPerStep = 100;

    public BasePlayerStats basePlayerStats;
    public Texture2D texBtBack;

    public bool isActive;
    public ShopInfo shopInfo = new ShopInfo();

    GameSettings gameSettings;
    float boxSide;

    /// <summary>
    /// The soul points earned: lists of amounts, and spOffset, a correction added to their sum.
    /// </summary>
    [Serializable]
    public class SpEarned
    {
        public List<int> vid1;
        public List<int> vid2;
        public List<int> game;
        public int spOffset;
    }

    public class ShopInfo
    {
        public int soulpoints;
        public int levelCap;
    }

    public void Initialize(GameSettings settings, float boxSideDiv)
    {
        gameSettings = settings;
        boxSide = Screen.height / boxSideDiv;
        GetSoulpoints(true);
    }

    /// <summary>
    /// The soul points; with recalculate, they and the level cap are worked out again first.
    /// </summary>
    public int GetSoulpoints(bool recalculate)
    {
        if (recalculate)
        {
            SpEarned spEarned = gameSettings.spEarned;
            shopInfo.soulpoints = spEarned.vid1.Sum() + spEarned.vid2.Sum() + spEarned.game.Sum() + spEarned.spOffset;
            shopInfo.levelCap = basePlayerStats.startCap;
            while (shopInfo.levelCap < basePlayerStats.startCap + basePlayerStats.maxCap && GetSoulpointsFromLevelCap(shopInfo.levelCap + 1) <= shopInfo.soulpoints)
            {
                shopInfo.levelCap++;
            }
        }
        return shopInfo.soulpoints;
    }

    /// <summary>
    /// The soul points that reaching levelCap from startCap costs.
    /// </summary>
    public int GetSoulpointsFromLevelCap(int levelCap)
    {
        int steps = levelCap - basePlayerStats.startCap;
        return soulpointsPerStep * steps * (steps + 1) / 2;
    }

    public bool IsVip()
    {
        return gameSettings.pidPurchased[(int)eProductID.vip];
    }

    public void InitShop(eShopFrom from)
    {
        isActive = true;
    }

    void OnGUI()
    {
        if (isActive)
        {
            GUI.color = Color.white;
            GUI.Label(new Rect(Screen.width / 2, 2f * boxSide, 0, 0), string.Format("Soulpoints: {0:0}", shopInfo.soulpoints), "header_center");
            GUI.Label(new Rect(Screen.width / 2, 3f * boxSide, 0, 0), string.Format("LevelCap: {0:0}", shopInfo.levelCap), "header_center");
            if (GUI.Button(new Rect(0, Screen.height - boxSide, 2f * boxSide, boxSide), texBtBack, "button"))
            {
                isActive = false;
            }
        }
    }
}
