/// <summary>
/// Holds one achievement's tier thresholds (achValues) and gem awards (awardGems), and stores its
/// progress and claimed-tier count in Data. Setting typeID builds the matching tracker and links it
/// back to this object with a callback that raises AchievementCompletedEvent. Subscribe turns that
/// tracker's listening on or off, and OnGetAwardBtnDown claims a tier.
/// </summary>
public class Achievement
{
    public int id { get; private set; }
    public string nameKey { get; private set; }
    public int gameID { get; private set; }
    //Task amount
    public int[] achValues { get; private set; }
    //Award amount
    public int[] awardGems { get; private set; }

    private int m_typeID;
    private AchievementTypeAbstract m_achType;

    public int typeID
    {
        get { return m_typeID; }
        // SetAchievement reads saved progress through a key that includes gameID, typeID and id.
        // For that reason gameID and id must be set before typeID, and m_typeID is stored before
        // the tracker is built.
        private set
        {
            m_typeID = value;
            m_achType = GetAchType(m_typeID);
            m_achType.SetAchievement(this);
            m_achType.SetCallbackAction(AchievementCompleteCallBack);
        }
    }

    /// <summary>
    /// Maps an AchievementType value to a new tracker; any value not listed returns null.
    /// </summary>
    private static AchievementTypeAbstract GetAchType(int typeID)
    {
        switch (typeID)
        {
            case (int)AchievementType.ScorePoints:
                return new AchScorePoints();
            case (int)AchievementType.DropRows:
                return new AchDropRows();
            case (int)AchievementType.DrawFigures:
                return new AchDrawFigures();
            case (int)AchievementType.CompletedTask:
                return new AchCompletedTasks();
            case (int)AchievementType.DropTopRow:
                return new AchDropTopRows();
            case (int)AchievementType.CleanField:
                return new AchCleanField();
            case (int)AchievementType.MadeCombo:
                return new AchMakeCombo();
            case (int)AchievementType.MadeRecord:
                return new AchMadeRecord();
        }
        return null;
    }

    /// <summary>
    /// Claims the current tier. The gem amount is read before the awarded level is raised, because
    /// GetCurrAwardValue indexes awardGems by that level. Example: awarded level 1 pays
    /// awardGems[1] and then stores 2.
    /// </summary>
    public void OnGetAwardBtnDown()
    {
        int gemsCount = GetCurrAwardValue();
        EventManager.AchievementWasAwardedEvent.SafeInvoke(this);
        EventManager.GemsEarningEvent.SafeInvoke("getAchievement", GetCurrAwardValue());
        SetAwardedLvl(GetAwardedLvl() + 1);
        SingletonGameObject<User>.Instance.ChangeGems(gemsCount);
    }

    /// <summary>
    /// Passing true subscribes the tracker to its game events and false unsubscribes it; when there
    /// is no tracker, nothing happens.
    /// </summary>
    public void Subscribe(bool state)
    {
        if (m_achType != null && state)
            m_achType.Subscribe();
        else if (m_achType != null && state == false)
            m_achType.Unsubscribe();
    }

    private void AchievementCompleteCallBack()
    {
        EventManager.AchievementCompletedEvent.SafeInvoke(this);
    }

    public string GetGeneratedNameTranslate()
    {
        return Localization.GetRightTranslateWithFormat(nameKey, GetCurrTaskValue());
    }

    public int GetCurrTaskValue()
    {
        // Once every tier is claimed, the index is clamped to the last threshold. Example: with 3
        // thresholds and awarded level 3, this returns achValues[2].
        return achValues[GetAwardedLvl() >= achValues.Length ? achValues.Length - 1 : GetAwardedLvl()];
    }

    /// <summary>
    /// Indexed by the claimed-tier count; RefreshData reads it only while IsCompletelyAwarded is
    /// false.
    /// </summary>
    public int GetCurrAwardValue()
    {
        return awardGems[GetAwardedLvl()];
    }

    public int GetCurrLevel()
    {
        return m_achType.GetCurrentMadeTaskLevel();
    }

    public int GetProgress()
    {
        // The key is the plain concatenation of gameID, typeID, id and a suffix. For example, game
        // 2, type 1 and id 3 give "213Progress".
        return Data.GetInt("" + gameID + typeID + id + "Progress");
    }

    public void SetProgress(int progress)
    {
        Data.SetInt(progress, "" + gameID + typeID + id + "Progress");
    }

    public int GetAwardedLvl()
    {
        return Data.GetInt("" + gameID + typeID + id + "awarded");
    }

    public void SetAwardedLvl(int lvl)
    {
        Data.SetInt(lvl, "" + gameID + typeID + id + "awarded");
    }

    /// <summary>
    /// Compares saved progress with the threshold of the next unclaimed tier, so a reached tier
    /// stays done until it is claimed and the next threshold applies.
    /// </summary>
    public bool CurrentTaskIsDone
    {
        get { return GetProgress() >= GetCurrTaskValue(); }
    }

    public bool IsCompletelyAwarded
    {
        get { return GetAwardedLvl() >= achValues.Length; }
    }
}
