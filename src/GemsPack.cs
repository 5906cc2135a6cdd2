/// <summary>
/// An in-app purchase item that grants gems. Its display name comes from Localization, and
/// IsAlreadyBought always returns false. Bought announces the pack, reports addGems as earned under
/// "buyGemsPack", and signals a successful purchase with commonKey.
/// </summary>
public class GemsPack : IIAPItem
{
    #region Public properties
    public string nameKey { get; private set; }
    public double price { get; private set; }
    public int addGems { get; private set; }

    public string commonKey { get; set; }
    public string googlePlayKey { get; set; }
    public string appleAppStoreKey { get; set; }

    public bool IsAlreadyBought { get { return false; } }
    #endregion

    #region IIAPItem implementation
    public string GetNameTranslate()
    {
        return Localization.Get(nameKey);
    }

    public void Bought()
    {
        EventManager.GemsPackWasBoughtEvent.SafeInvoke(this);
        EventManager.GemsEarningEvent.SafeInvoke("buyGemsPack", addGems);
        EventManager.SuccessfulIAPEvent.SafeInvoke(commonKey);
    }
    #endregion
}
