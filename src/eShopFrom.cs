/// <summary>
/// The argument type of GUI_shop.InitShop, with the single value startMenue.
/// </summary>
public enum eShopFrom
{
    startMenue
}
