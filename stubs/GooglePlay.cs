// Stand-in for the Google Play games plugin (GooglePlayGames, SA.Common.Pattern.Singleton,
// GooglePlayConnection, GooglePlayManager), a board and achievement service that can't be had
// here: it signs the player in, keeps each board's best and the unlocked achievements, and prints
// what it is sent and what it shows. It forgets all at a new launch.
using System;
using System.Collections.Generic;
using System.Linq;
using SA.Common.Pattern;

namespace GooglePlayGames { }

namespace SA.Common.Pattern
{
	public static class Singleton<T> where T : class, new()
	{
		static T instance;
		static Singleton() { UnityEngine.Engine.Resetting += () => instance = null; }
		public static T Instance { get { return instance ?? (instance = new T()); } }
	}
}

public class GooglePlayConnection
{
	public event Action ActionPlayerConnected;

	public void Connect()
	{
		Console.WriteLine("Google Play: player signed in");
		if (ActionPlayerConnected != null) ActionPlayerConnected();
	}
}

public class GooglePlayManager
{
	public Dictionary<string, long> boards = new Dictionary<string, long>();
	public List<string> achievements = new List<string>();

	public static GooglePlayManager instance { get { return Singleton<GooglePlayManager>.Instance; } }

	public void SubmitScoreById(string leaderboardId, long score)
	{
		long best;
		if (!boards.TryGetValue(leaderboardId, out best) || score > best) boards[leaderboardId] = score;
		Console.WriteLine("Google Play: " + score + " sent to " + leaderboardId + ", best " + boards[leaderboardId]);
	}

	public void UnlockAchievementById(string achievementId)
	{
		if (!achievements.Contains(achievementId)) achievements.Add(achievementId);
		Console.WriteLine("Google Play: " + achievementId + " unlocked");
	}

	public void ShowLeaderBoardsUI() { Console.WriteLine("Google Play boards: " + string.Join(", ", boards.Select(b => b.Key + " " + b.Value))); }
	public void ShowAchievementsUI() { Console.WriteLine("Google Play achievements: " + string.Join(", ", achievements)); }
}
