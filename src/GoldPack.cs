/// <summary>
/// Gold pack data holding a localization key, a price and an amount of gold. GetNameTranslate looks
/// the name up in Localization.
/// </summary>
public class GoldPack
{
    #region Public properties
    public string nameKey { get; private set; }
    public double price { get; private set; }
    public int addGold { get; private set; }
    #endregion

    #region Public funcitons
    public string GetNameTranslate()
    {
        return Localization.Get(nameKey);
    }
    #endregion
}
