/// <summary>
/// Five mixer channels; in order, their int values run from 0 to 4.
/// </summary>
public enum eAudioMixerType
{
    Master,
    Music,
    UI,
    SFX,
    Voice
}
