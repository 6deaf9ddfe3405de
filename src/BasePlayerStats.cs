using UnityEngine;

/// <summary>
/// The hero's base values: the level cap to start with and how far the shop can raise it.
/// </summary>
public class BasePlayerStats : ScriptableObject
{
    public int startCap;
    public int maxCap;
}
