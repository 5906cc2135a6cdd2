/// <summary>
/// Starting values and level requirements for a new user.
/// </summary>
public class UserStartStats
{
    public int startGold
    {
        get;
        private set;
    }

    public int startGems
    {
        get;
        private set;
    }

    public int awardModifare
    {
        get;
        private set;
    }

    public int taskValueModifare
    {
        get;
        private set;
    }

    public int interstitialLvlReq
    {
        get;
        private set;
    }

    public int rateUsLvlReq
    {
        get;
        private set;
    }

    public int rateUsShowsNumber
    {
        get;
        private set;
    }

    /// <summary>
    /// Award modifare as a fraction (percent / 100).
    /// </summary>
    public float AwardModifare
    {
        get
        {
            return awardModifare * 0.01f;
        }
    }

    /// <summary>
    /// Task value modifare as a fraction (percent / 100).
    /// </summary>
    public float TaskValueModifare
    {
        get
        {
            return taskValueModifare * 0.01f;
        }
    }

    public int[] startGameIDs
    {
        get;
        private set;
    }

    public int asisistantLvlReq
    {
        get;
        private set;
    }
}
