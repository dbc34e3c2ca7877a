// Stand-in for the Play Games plugin: records scores and achievements and writes its screens to the engine log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform instance;

		PlayGamesLocalUser user = new PlayGamesLocalUser();
		Dictionary<string, List<long>> scores = new Dictionary<string, List<long>>();
		Dictionary<string, double> achievements = new Dictionary<string, double>();

		public static PlayGamesPlatform Instance {
			get {
				if (instance == null)
					instance = new PlayGamesPlatform();
				return instance;
			}
		}

		public ILocalUser localUser {
			get { return user; }
		}

		// A fresh platform after the engine's Reset cleared Social.Active.
		public static PlayGamesPlatform Activate()
		{
			if (instance == null || Social.Active != instance)
				instance = new PlayGamesPlatform();
			Social.Active = instance;
			return instance;
		}

		/// <summary>
		/// Kept in memory and answered true at once; the real plugin submits the score to Play
		/// Games.
		/// </summary>
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (!scores.ContainsKey(board))
				scores[board] = new List<long>();
			scores[board].Add(score);
			if (callback != null)
				callback(true);
		}

		public void ReportProgress(string id, double progress, Action<bool> callback)
		{
			achievements[id] = progress;
			if (callback != null)
				callback(true);
		}

		/// <summary>
		/// Logs the board's scores, highest first, instead of opening the leaderboard screen.
		/// </summary>
		public void ShowLeaderboardUI(string id)
		{
			List<long> list;
			scores.TryGetValue(id, out list);
			string shown = list == null ? "" : string.Join(", ", list.OrderByDescending(s => s));
			Engine.Log(("leaderboard " + id + ": " + shown).TrimEnd());
		}

		public void ShowAchievementsUI()
		{
			string shown = string.Join(", ", achievements.Select(a => a.Key + " " + a.Value.ToString(CultureInfo.InvariantCulture) + "%"));
			Engine.Log(("achievements: " + shown).TrimEnd());
		}
	}
}
