/*
 * A product sold for real money. IAPManager finds the item by its commonKey when the store
 * confirms a purchase, skips it when IsAlreadyBought, and otherwise calls Bought to grant it.
 */
public interface IIAPItem
{
    string commonKey { get; }

    bool IsAlreadyBought { get; }

    string GetNameTranslate();

    void Bought();
}
