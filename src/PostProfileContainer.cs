/*
 * Holds RestoreProfile, which writes a profile snapshot (ProfileMap) back into the player's saved
 * data: level, experience, currencies, slots, name and profile version, the games, tasks, timer
 * tasks and purchased features, and each game's record, achievement progress and feature levels.
 * User.RestoreProfile then reloads itself from that data.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class PostProfileContainer
{
    public class RestoreProfile
    {
        private ProfileMap m_map;

        public RestoreProfile(ProfileMap map)
        {
            m_map = map;
        }

        public void Restore()
        {
            RestoreStats();
            RestoreLists();
            RestoreRecords();
            RestoreAchievements();
            RestoreFeatures();
        }

        #region Private Methods

        private void RestoreStats()
        {
            Data.SetInt(m_map.ProfileVersion, User.ProfileVerKey);
            Data.SetString(m_map.UserName ?? String.Empty, User.UserNameKey);
            Data.SetInt(m_map.CurrLvl, User.LevelKey);
            Data.SetString(m_map.XP.EncodeFrom(), User.ExpKey);
            Data.SetString(m_map.Gold.EncodeFrom(), User.GoldKey);
            Data.SetString(m_map.Gems.EncodeFrom(), User.GemsKey);
            Data.SetInt(m_map.SlotsCount, User.SlotsKey);
        }

        private void RestoreLists()
        {
            Data.SetObject(m_map.Games, User.GamesKey);
            Data.SetObject(m_map.ActiveTasks, User.TasksKey);
            Data.SetObject(m_map.TimerTasks, User.TimerTasksKey);
        }

        /// <summary>
        /// Sets the saved value directly, so restoring does not raise the new-record flag.
        /// </summary>
        private void RestoreRecords()
        {
            foreach (var record in m_map.RecordsValues)
            {
                Data.SetInt(record["value"], record["gameID"] + "GameRecord");
            }
        }

        private void RestoreAchievements()
        {
            foreach (var values in m_map.AchievementsValues)
            {
                int gameID = (int)values["gameID"];
                int achID = (int)values["achID"];
                var achievement = Balance.Instance.AchievementsDictionary[((GameName)gameID).ToString()]
                    .FirstOrDefault(x => x.id == achID);
                if (achievement == null)
                {
                    continue;
                }

                achievement.SetProgress((int)values["progress"]);
                achievement.SetAwardedLvl((int)values["awardedLvl"]);
            }
        }

        /// <summary>
        /// Writes each feature's level and rebuilds the purchased list from the balance's features.
        /// </summary>
        private void RestoreFeatures()
        {
            var purchased = new List<Feature>();
            foreach (var values in m_map.FeaturesValues)
            {
                var feature = Balance.Instance.GetFeature(values["gameID"], values["featureID"]);
                if (feature == null)
                {
                    continue;
                }

                feature.SetLevel(values["lvl"]);
                purchased.Add(feature);
            }

            Data.SetObject(purchased, User.FeaturesKey);
        }

        #endregion
    }
}
