/*
 * Snapshots the current player's state into one flat object for saving: app version, OS, level,
 * experience, currency, purchased slots, games, tasks, timers and events. The constructor reads
 * mostly static members of User, plus a few instance members of the passed user. Records,
 * achievements and features are flattened into lists of string-keyed dictionaries, so each entry
 * holds only numbers under fixed key names.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProfileMap
{
	public string AppVersion;
	public string OS;
	public int ProfileVersion;

	public string UserName;
	public int CurrLvl;
	public int XP;

	public int Gold;
	public int Gems;
	public int SlotsCount;

	public List<Game> Games = new List<Game>();

	public List<Task> ActiveTasks = new List<Task>();

	public List<Dictionary<string, int>> RecordsValues = new List<Dictionary<string, int>>();

	public List<Dictionary<string, double>> AchievementsValues = new List<Dictionary<string, double>>();

	public List<Dictionary<string, int>> FeaturesValues = new List<Dictionary<string, int>>();

	public List<string> TimerTasks = new List<string>();

	public List<Dictionary<string, int>> tutorials = new List<Dictionary<string, int>>();

	public List<ProfileEvent> Events = new List<ProfileEvent>();

	/// <summary>
	/// The three Add helpers append to lists that start empty, so each new snapshot holds exactly
	/// one entry per source item.
	/// </summary>
	public ProfileMap(User user)
	{
		AppVersion = Application.version;
		OS = SystemInfo.operatingSystem;
		ProfileVersion = user.ProfileVersion;

		UserName = User.UserName;
		CurrLvl = user.CurrentLevel.levelValue;
		XP = User.Experience;

		Gold = User.Gold;
		Gems = User.Gems;
		SlotsCount = user.PurchasedSlotsCount;

		Games = User.ActiveGames;

		ActiveTasks = user.ActiveTasks;

		AddRecords(user.UserRecords);

		// Achievements are looked up per game by the game's name, not by gameID, so every active
		// game's name must be a key in the balance dictionary.
		AddAchievements(User.ActiveGames);

		AddFeatures(user.PurchasedFeratures);

		TimerTasks = user.TimersTasks;

		Events = ProfileEventsMonitor.Events;
	}

	/// <summary>
	/// Every value is stored as double, so integer ids like gameID 4 become 4.0 beside fractional
	/// progress.
	/// </summary>
	private void AddAchievements(List<Game> addedGames)
	{
		foreach (var game in addedGames)
			foreach (var achievmnet in Balance.Instance.AchievementsDictionary[game.name])
				AchievementsValues.Add(new Dictionary<string, double>() {
					{ "gameID",      achievmnet.gameID },
					{ "achID",       achievmnet.id },
					{ "progress",    achievmnet.GetProgress() },
					{ "awardedLvl",  achievmnet.GetAwardedLvl() }
					});
	}

	/// <summary>
	/// Produces one dictionary per purchased feature, keyed "gameID", "featureID" and "lvl".
	/// </summary>
	private void AddFeatures(List<Feature> _features)
	{
		foreach (var feature in _features)
			FeaturesValues.Add(new Dictionary<string, int>() {
					{ "gameID",      feature.gameID },
					{ "featureID",   feature.id },
					{ "lvl",         feature.CurrentLevel }
					});
	}

	/// <summary>
	/// Produces one dictionary per record, keyed "gameID" and "value".
	/// </summary>
	private void AddRecords(List<Record> _records)
	{
		foreach (var record in _records)
			RecordsValues.Add(new Dictionary<string, int>() {
					{ "gameID",      record.GameID },
					{ "value",       record.RecordValue }
					});
	}
}
