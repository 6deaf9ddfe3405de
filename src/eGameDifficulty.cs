/// <summary>
/// Three difficulties, stored as their numbers in the JSON saves.
/// </summary>
public enum eGameDifficulty
{
    Atrium,
    Purgatory,
    Inferno
}
