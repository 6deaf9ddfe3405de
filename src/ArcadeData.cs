using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One hero's save, stored by FileIO as <player_name>.hgp.
/// </summary>
[Serializable]
public class ArcadeData
{
    public string player_name;
    public int player_lvl;
    public int player_exp;

    public int player_str;
    public int player_dex;
    public int player_vit;

    public int player_skillPointsAvaliable;
    public int player_skillPointsUsed;
    public int player_statPointsAvaliable;

    public List<StoryData.ItemSave> bodyItem;
    public List<List<StoryData.ItemSave>> inventoryItem;
    public int gold;

    public List<int>[] skillLevel;
    public List<int>[] skillPoints;
    public Vector2Int[] skillsEquip;
    public int[] tierLvl;

    public eGameDifficulty difficulty;
    public int stageIndex;
    public int score;
    public float playTime;
    public float damTotalMelee;
    public float damTotalRanged;
    public bool deflowered;
    public bool sgOpen;
    public bool replayed;

    /// <summary>
    /// A new hero: no items, three empty skill trees, five empty skill slots and three tiers.
    /// </summary>
    public ArcadeData()
    {
        bodyItem = new List<StoryData.ItemSave>();
        inventoryItem = new List<List<StoryData.ItemSave>>();
        skillLevel = new List<int>[3];
        skillPoints = new List<int>[3];
        for (int i = 0; i < 3; i++)
        {
            skillLevel[i] = new List<int>();
            skillPoints[i] = new List<int>();
        }
        skillsEquip = new Vector2Int[5];
        tierLvl = new int[3];
    }

    /// <summary>
    /// Orders the save list, highest score first.
    /// </summary>
    public static int CompareScore(ArcadeData a, ArcadeData b)
    {
        return b.score.CompareTo(a.score);
    }
}
