/*
 * Holds the player's settings, which FileIO writes whole to gameSettings.json and reads back with
 * Newtonsoft; missing fields deserialize to their defaults.
 */
using System;

/// <summary>
/// The player's settings, saved as JSON by FileIO.
/// </summary>
[Serializable]
public class GameSettings
{
    public bool alreadyPlayed;
    public string lastGamePlayed;
    public string gameToPlay;
    public bool continueArcadeSession;
    public eGameDifficulty difficultyToPlay;
    public eGameDifficulty difficultyLimit;
    /// <summary>
    /// Indexed by (int)eProductID, so GUI_shop.IsVip reads element 0 and needs an array with at
    /// least one element.
    /// </summary>
    public bool[] pidPurchased;
    /// <summary>
    /// GUI_shop.GetSoulpoints sums vid1, vid2 and game, so all three lists must be non-null before
    /// it recalculates.
    /// </summary>
    public GUI_shop.SpEarned spEarned;

    public float[] audioVolume;
    public float[] audioVolumeSave;
    public bool[] audioMute;

    public bool showMinimap;
    public float minimapValue;
    public bool autofight;
    public float autofightValue;
    public bool autoheal;
    public float autohealValue;
    public bool autoOpenChests;
    public bool autoOpenShrines;
    public bool showDamageNumbers;
    public bool showTargetVisualisation;
    public bool showHints;
    public bool adjustStatsForItems;

    public int graphicsQuality;
    public bool showFogMesh;
    public bool showWeatherParticles;
    public bool showFps;
    public bool renderShadows;
    public bool lightQualityHigh;
    public bool showFloorLoot;

    public DateTime[] showAdLastTime;
    public DateTime lastTimePlayed;
}
