// Stand-in for the Android Native plug-in's Google Play games services (not the real service): achievements, leaderboards and their screens kept locally.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GooglePlayManager : Singletone<GooglePlayManager> {
	public bool playerLoaded;
	public HashSet<string> achievements = new HashSet<string>();
	/// <summary>The best score submitted per leaderboard.</summary>
	public Dictionary<string, long> scores = new Dictionary<string, long>();
	/// <summary>The screen shown ("achievements" or "leaderboards"; null when none) and its lines.</summary>
	public string openScreen;
	public List<string> screenLines = new List<string>();

	static bool Connected(string what) {
		if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) return true;
		Debug.LogWarning("Google Play: not connected, " + what + " ignored");
		return false;
	}

	public void loadPlayer() { if (Connected("loadPlayer")) playerLoaded = true; }

	public void reportAchievement(string id) { if (Connected("reportAchievement")) achievements.Add(id); }

	public void submitScore(string leaderboardId, long score) {
		long best;
		if (Connected("submitScore") && (!scores.TryGetValue(leaderboardId, out best) || score > best)) scores[leaderboardId] = score;
	}

	public void showAchivmentsUI() { if (Connected("showAchivmentsUI")) Show("achievements", achievements.OrderBy(a => a)); }

	public void showLeaderBoardsUI() { if (Connected("showLeaderBoardsUI")) Show("leaderboards", scores.OrderBy(s => s.Key).Select(s => s.Key + ": " + s.Value)); }

	void Show(string screen, IEnumerable<string> lines) { openScreen = screen; screenLines = lines.ToList(); }
}
