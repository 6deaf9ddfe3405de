/// <summary>
/// Index into GameSettings.pidPurchased; vip is 0, as GUI_shop.IsVip reads it.
/// </summary>
public enum eProductID
{
    vip
}
