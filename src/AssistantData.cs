/*
 * Builds a list of suggestion items from the player's state. The list can hold a claimable
 * achievement, an opened timer pack, a buyable game, feature, task pack or gold pack, and video,
 * rate, share and random active game entries. Each helper filters Balance catalogs against the
 * user's gold, gems, level and timers, and picks one item at random where several qualify.
 * GetActualData calls the helpers in a fixed order, so the kinds of item keep their order while
 * the picks vary.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


public class AssistantData
{
    private Balance m_balance;
    private System.Random m_random;

    public AssistantData()
    {
        m_balance = SingletonGameObject<Balance>.Instance;
        m_random = new System.Random();
    }

    private Achievement GetAvailableFirstAchievement()
    {
        foreach (var game in User.ActiveGames)
        {
            // Takes the first achievement, in active game order, whose current tier is reached but
            // not yet claimed.
            var ach = m_balance.AchievementsDictionary[game.name].FirstOrDefault(x => !x.IsCompletelyAwarded && x.CurrentTaskIsDone);
            if (ach != null)
            {
                return ach;
            }
        }

        return null;
    }

    private Game GetAvailableToBuyRandomGame()
    {
        // The price depends on how many games would be owned after buying. For example, with 2
        // active games the price for 3 is checked against gold, and nothing is offered if it is
        // not affordable.
        int curComission = m_balance.GetGamePricesFor(User.ActiveGames.Count + 1).price;
        if (User.Gold < curComission)
            return null;

        List<Game> itemsToBuy = m_balance.GamesDictionary.Values.Where(x => x.IsAvaliableInShop())
                                                                      .ToList();
        if (itemsToBuy == null || itemsToBuy.Count == 0)
            return null;
        // Next(Count) returns 0 to Count-1, so any listed game can be chosen.
        return itemsToBuy.ElementAt(m_random.Next(itemsToBuy.Count));
    }

    private Feature GetRandomAvailableFeature()
    {
        List<Feature> avalibleForBuyFeatures = new List<Feature>();
        foreach (var game in User.ActiveGames)
        {
            avalibleForBuyFeatures.AddRange(m_balance.GetFeaturesDictionaryFor(game.name).Values.ToList());
        }
        // Features are dropped when they are unavailable, cost more than the current gold, or are
        // already at their last level.
        avalibleForBuyFeatures.RemoveAll(x => !x.IsAvailabe || User.Gold < x.CurrentPrice || x.IsLastLevel);

        return (avalibleForBuyFeatures.Count > 0) ? avalibleForBuyFeatures[m_random.Next(avalibleForBuyFeatures.Count)] : null;
    }

    private TaskPack GetRandomAvailableTaskPack()
    {
        List<TaskPack> avalibleToBuyPacks = new List<TaskPack>()
        {
            m_balance.TaskPackDictionary["WoodenPack"],
            m_balance.TaskPackDictionary["SilverPack"],
            m_balance.TaskPackDictionary["GiantPack"],
            m_balance.TaskPackDictionary["Gold"],
            m_balance.TaskPackDictionary["Platinum"],
            m_balance.TaskPackDictionary["Diamond"]
        };

        // A pack stays only if the user's level meets lvlRequired and the user has enough gems.
        // All six keys must exist in TaskPackDictionary, or the indexer throws.
        avalibleToBuyPacks.RemoveAll(x => SingletonGameObject<User>.Instance.CurrentLevel.levelValue < x.lvlRequired || User.Gems < x.price);

        return avalibleToBuyPacks.Count > 0 ? avalibleToBuyPacks[m_random.Next(avalibleToBuyPacks.Count)] : null;
    }

    private GoldPack GetRandomAvailableGoldPack()
    {
        var avalibleToBuyPacks = m_balance.GoldPacksDictionary.Values.Where(x => User.Gems >= x.price).ToList();

        return avalibleToBuyPacks.Count > 0 ? avalibleToBuyPacks[m_random.Next(avalibleToBuyPacks.Count)] : null;
    }

    private TaskPack GetRandomAvailableTimerTaskPack()
    {
        if (AppTimer.IsConnectedToServer == false)
            return null;

        foreach (var timerPack in SingletonGameObject<User>.Instance.TimersTasks)
        {
            if (m_balance.TaskPackDictionary.ContainsKey(timerPack) == false)
                continue;

            var taskPack = m_balance.TaskPackDictionary[timerPack];
            if (SingletonGameObject<User>.Instance.CurrentLevel.levelValue >= taskPack.lvlRequired &&
                taskPack.IsTimerEnded == false && User.Gems >= taskPack.GetSpeedUpPrice())
                return taskPack;
        }

        return null;
    }

    private TaskPack GetOpenedTaskPack()
    {
        // Without a server time from AppTimer, no opened pack is offered.
        if (AppTimer.IsConnectedToServer == false)
            return null;

        foreach (var timerPack in SingletonGameObject<User>.Instance.TimersTasks)
        {
            // Timer entries that are missing from the catalog are skipped instead of throwing.
            if (m_balance.TaskPackDictionary.ContainsKey(timerPack) == false)
                continue;

            var taskPack = m_balance.TaskPackDictionary[timerPack];
            // Returns the first pack in TimersTasks order whose level requirement is met and whose
            // timer has ended.
            if (SingletonGameObject<User>.Instance.CurrentLevel.levelValue >= taskPack.lvlRequired &&
                taskPack.IsTimerEnded == true)
                return taskPack;
        }

        return null;
    }

    public ArrayList GetActualData()
    {
        ArrayList actualBannerData = new ArrayList();

        Achievement ach = GetAvailableFirstAchievement();
        if (ach != null)
            actualBannerData.Add(ach);

        TaskPack taskPack = GetOpenedTaskPack();
        if (taskPack != null)
            actualBannerData.Add(taskPack);

        Game game = GetAvailableToBuyRandomGame();
        if (game != null)
            actualBannerData.Add(game);

        Feature rndFeature = GetRandomAvailableFeature();
        if (rndFeature != null)
            actualBannerData.Add(rndFeature);

        // The video pack is offered only when a rewarded video is ready.
        if (ADSManager.IsRewardVideoReady())
            actualBannerData.Add(SingletonGameObject<Balance>.Instance.TaskPackDictionary["VideoPack"]);

        TaskPack rndTaskpack = GetRandomAvailableTaskPack();
        if (rndTaskpack != null)
            actualBannerData.Add(rndTaskpack);
       
        // Rate appears only until the user has rated, while Share is always added.
        if (!DlgRateUs.IsAlreadyRated)
            actualBannerData.Add("Rate");

        actualBannerData.Add("Share");

        GoldPack rndGoldPack = GetRandomAvailableGoldPack();
        if (rndGoldPack != null)
            actualBannerData.Add(rndGoldPack);

        // A random active game is always appended, which requires at least one active game.
        actualBannerData.Add(User.ActiveGames[m_random.Next(User.ActiveGames.Count)]);
       

        return actualBannerData;
    }
}
