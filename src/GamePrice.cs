/*
 * Price data for one game: a base price and four tiers, each with a required level, a single price
 * and an array of multiple prices.
 */
using System;
using UnityEngine;

public class GamePrice 
{
    public int price { get; private set; }
    public Tier Tier_1 { get; private set; }
    public Tier Tier_2 { get; private set; }
    public Tier Tier_3 { get; private set; }
    public Tier Tier_4 { get; private set; }

    public Tier GetTierBy(int tier)
    {
        // Any tier outside 1 to 4, such as 0 or 5, falls back to Tier_1 instead of failing.
        switch (tier)
        {
            case 1:
                return Tier_1;
            case 2:
                return Tier_2;
            case 3:
                return Tier_3;
            case 4:
                return Tier_4;
            default:
                return Tier_1;
        }
    }

    /// <summary>
    /// Its members can be set only through private setters, so they are read-only outside the
    /// class.
    /// </summary>
    [Serializable]
    public class Tier
    {
        public int levelRequired { get; private set; }
        public int singlePrice { get; private set; }
        public int[] multiplePrices { get; private set; }
    }

}
