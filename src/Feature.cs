/*
 * Describes one levelled, purchasable upgrade of a game and derives its price, value,
 * availability, icon and task from its level. The level lives in persistent Data under a key built
 * from gameID and id, so each property reads saved state on every access. BuyFeature charges
 * CurrentPrice before raising the level by one, then fires the purchase events.
 */
#region __ USINGS __
using System;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
#endregion // USINGS
public class Feature
{
    #region PROPERTIES
    public string nameKey { get; private set; }
    public string descriptionKey { get; private set; }

    public int tier { get; private set; }
    public int id { get; private set; }
    public int gameID { get; private set; }
    public int parentID { get; private set; }
    public int[] taskIDs { get; private set; }
    public List<int> values { get; private set; }
    public string resourceKey { get; private set; }
    #endregion // PROPERTIES


    #region METHODS
    /// <summary>
    /// Returns the feature name with the next level value
    /// </summary>
    public string GetGeneratedNameTranslate()
    {
        // Formats the name with the value the next purchase gives.
        return Localization.GetRightTranslateWithFormat(nameKey, NextValue);
    }

    /// <summary>
    /// Returns feature description
    /// </summary>
    public string GetDescriptionTranslate()
    {
        return Localization.Get(descriptionKey);
    }


    public int CurrentPrice
    {
        get
        {
            // A fully bought feature costs nothing, and one with at most one value has a single
            // price. Others index the price list by current level, so level 0 reads the
            // first-purchase price.
            if (IsLastLevel && IsOpen)
                return 0;
            if (values == null || values.Count == 1)
                return GetTierValues().singlePrice;
            return GetTierValues().multiplePrices[CurrentLevel];
        }
    }

    [NonSerialized]
    private GamePrice.Tier m_tier;
    public GamePrice.Tier GetTierValues()
    {
        if (m_tier == null)
        {
            var game = User.ActiveGames.FirstOrDefault(x => x.id == gameID);
            // The game's 1-based position in User.ActiveGames picks the price table, so the third
            // active game reads table 3; a game not in the list uses table 1. The result is
            // cached.
            int priceTier = game != null ? User.ActiveGames.IndexOf(game) + 1 : 1;
            m_tier = SingletonGameObject<Balance>.Instance.GetGamePricesFor(priceTier).GetTierBy(tier);
        }
        return m_tier;
    }

    /// <summary>
    /// Current level of the feature
    /// </summary>
    public int CurrentLevel
    {
        get
        {
            // The key is plain concatenation, so gameID 2 and id 5 give "F25Lvl". The stored level
            // is clamped to the number of values.
            int lvl = Data.GetInt("F" + gameID + id + "Lvl");
            if (values != null && lvl > values.Count)
                lvl = values.Count;
            return lvl;
        }
    }

    /// <summary>
    /// Setting the current level
    /// </summary>
    public void SetLevel(int lvl)
    {
        Data.SetInt(lvl, "F" + gameID + id + "Lvl");
    }

    public int CurrentValue
    {
        get
        {
            // Level n maps to values[n - 1].
            if (values == null || !IsOpen || CurrentLevel == 0)
                return 0;
            return values[CurrentLevel - 1];
        }
    }

    /// <summary>
    /// Point (%) growth of the next feature level
    /// </summary>
    private int NextValue
    {
        get
        {
            if (values == null)
                return 0;
            int lvl = CurrentLevel;
            // Past the last level the last value repeats, so 3 values at level 3 return values[2].
            if (lvl >= values.Count)
                lvl = values.Count - 1;
            return values[lvl];
        }
    }

    /// <summary>
    /// Open / Closed
    /// </summary>
    public bool IsOpen
    {
        get
        {
            return CurrentLevel > 0;
        }
    }

    /// <summary>
    /// If on the last level
    /// </summary>
    public bool IsLastLevel
    {
        get
        {
            if (values == null)
                return CurrentLevel > 0;
            return CurrentLevel >= values.Count;
        }
    }

    /// <summary>
    /// Available to purchase
    /// </summary>
    public bool IsAvailabe
    {
        get
        {
            // Needs the user's level to reach the tier requirement and, unless parentID is 0, the
            // parent feature to be open.
            if (SingletonGameObject<User>.Instance.CurrentLevel.levelValue < GetTierValues().levelRequired)
                return false;
            if (parentID == 0)
                return true;
            return SingletonGameObject<Balance>.Instance.GetFeature(gameID, parentID).IsOpen;
        }
    }

    /// <summary>
    /// Buy Feature
    /// </summary>
    public void BuyFeature()
    {
        if (!IsOpen)
        {
            // Checked before the level rises, so it fires only on the first purchase.
            EventManager.NewFeatureHasBeenOpenedEvent.SafeInvoke(this);
        }
        SingletonGameObject<User>.Instance.ChangeGold(-CurrentPrice);
        SetLevel(CurrentLevel + 1);
        EventManager.FeatureHasBeenBoughtEvent.SafeInvoke(this);
        Scenario6_buyFetaure.Finish();
    }

    /// <summary>
    /// Return image / sprite to feature
    /// </summary>
    public Sprite GetIconResource()
    {
        // Unavailable features get the unknown icon, ignoring resourceKey; any failed load falls
        // back to the default icon.
        string path = IsAvailabe ? "features/feature_icon_{0}" : "features/feature_icon_unknown";
        Sprite sprite = ResourcesLoader.Get<Sprite>(string.Format(path, resourceKey));
        if (sprite == null)
        {
            sprite = ResourcesLoader.Get<Sprite>("features/feature_icon_default");
        }
        return sprite;
    }

    /// <summary>
    /// Getting the task for the feature 
    /// </summary>
    public Task GetCurrentTask()
    {
        if (taskIDs == null)
            return null;
        List<Task> tasksByGameName = SingletonGameObject<Balance>.Instance.GetTasksListFor(((GameName)gameID).ToString());
        // Levels 0 and 1 both use the first task id; levels beyond the list reuse the last.
        int curId = CurrentLevel > 0 ? CurrentLevel - 1 : 0;
        int taskId = curId >= taskIDs.Length ? taskIDs[taskIDs.Length - 1] : taskIDs[curId];
        Task task = tasksByGameName.FirstOrDefault(x => x.id == taskId);
        // Null when the game's task list lacks that id.
        return task != null ? task.GenerateValues() : null;
    }

    [System.NonSerialized]
    private Game m_game;
    public Game GetMyGame()
    {
        if (m_game == null)
        {
            m_game = SingletonGameObject<Balance>.Instance.GamesDictionary.Values.FirstOrDefault(x => x.id == gameID);
        }
        return m_game;
    }
    #endregion // METHODS
}
