/// <summary>
/// Four ad occasions, numbered 0 to 3 in declaration order.
/// </summary>
public enum eShowAdType
{
    arcadeStart,
    arcadeClear,
    rllStart,
    rllClear
}
