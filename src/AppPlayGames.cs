/*
 * Connects to Google Play Games, remembers in PlayerPrefs whether sign-in failed, and publishes
 * the locally stored match statistics as leaderboard scores and achievements. Init registers the
 * connection listeners, starts the connection and schedules OnConnect one second later. OnConnect
 * loads the player if already connected, and asks to connect unless a failed sign-in was recorded.
 * Each "player_connected" event runs Sync. Sync reads AppState.Instance.settings.allStats, submits
 * the scores first and then reports every achievement whose condition holds.
 */
using UnityEngine;
using System;
using System.Linq;
using BelvaTo;

public class AppPlayGames : Singleton<AppPlayGames>
{
	/// <summary>
	/// PlayerPrefs key set to 1 after a failed sign-in and to 0 after a successful one; a missing
	/// key reads as 0, so a fresh install tries to connect.
	/// </summary>
	public const string REQUESTED_CONNECT_REFUSED = "PREFS_REQUESTED_CONNECT_REFUSED";
	
	
	/// <summary>
	/// Hides the base singleton accessor and returns the shared stored instance cast to this type.
	/// </summary>
	new static public AppPlayGames Instance
    {
        get { return (AppPlayGames)mInstance; }
        set { mInstance = value; }
    }
	
	public void Init()
	{
		Singletone<GooglePlayConnection>.instance.addEventListener("player_connected", OnPlayerConnection);	
		Singletone<GooglePlayConnection>.instance.addEventListener("player_disconnected", OnPlayerConnectionFailed);	
		Singletone<GooglePlayConnection>.instance.addEventListener("player_sign_in_succeeded", OnPlayerSignIn);
		Singletone<GooglePlayConnection>.instance.start(1);

		// OnConnect is called by name through Invoke, so renaming that method must be matched in
		// this string.
		Invoke("OnConnect", 1f);
	}

	private void OnConnect()
	{
		// Read before any connect attempt; while it is 1 the player is not asked to sign in
		// automatically.
		bool requestedConnectRefused = PlayerPrefs.GetInt(REQUESTED_CONNECT_REFUSED) == 1;
		
		// This branch and the connect branch below are independent; when connected and the flag is
		// 0, both run.
		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
			OnPlayerConnected();
		}

		if (requestedConnectRefused == false)
		{
			Debug.Log("GP - Init started");
		
			Singletone<GooglePlayConnection>.instance.connect();
			// The failure listener is registered only on this path, so only a sign-in started here
			// can set the refusal flag.
			Singletone<GooglePlayConnection>.instance.addEventListener("player_sign_in_failed", OnPlayerSignFailed);
		}		
	}

	private void OnPlayerConnected()
	{
		Debug.Log("GP - OnPlayerConnected");
		Singletone<GooglePlayManager>.instance.loadPlayer();
	}
	
	private void OnPlayerSignIn()
	{	
		Debug.Log("GP - OnPlayerSignIn");

		PlayerPrefs.SetInt(REQUESTED_CONNECT_REFUSED, 0);
	}

	private void OnPlayerSignFailed()
	{	
		Debug.Log("GP - OnPlayerSignFailed");

		PlayerPrefs.SetInt(REQUESTED_CONNECT_REFUSED, 1);
	}
	
	
	private void OnPlayerConnection()
	{
		Debug.Log("GP - OnPlayerConnection");

		// Sync runs on every connection event, so scores and achievements are resent each time the
		// player connects.
		Sync();
	}
	
	private void OnPlayerConnectionFailed()
	{	
		Debug.Log("GP - OnPlayerConnectionFailed");
    }

    public void Sync()
    {
		Debug.Log("GP - Sync");

        if(GooglePlayConnection.state != GPConnectionState.STATE_CONNECTED) {
			Debug.Log("GP - Sync - Failed");

            return;        
        }

        // Returning on an empty list also keeps SyncHighScores from calling Max on an empty
        // sequence, which throws in LINQ.
        if (AppState.Instance.settings.allStats.Count == 0)
        {
            return;
        }

		Debug.Log("GP - Sync - Resumes");
		
        SyncHighScores();
        SyncAchievements();
    }

    private void SyncAchievements()
    {
		Debug.Log("GP - SyncAchievements");

        // Achievements are reported on every Sync whose condition holds; nothing here records that
        // one was already sent.
        if (AppState.Instance.settings.allStats.Where(x => x.matchWon).Any())
        {
			Singletone<GooglePlayManager>.instance.reportAchievement("achievement_newcomer");		
        }
        
		// Count() > 2 means at least three won matches; the > 4 check below means at least five.
		if (AppState.Instance.settings.allStats.Where(x => x.matchWon).Count() > 2)
        {
			Singletone<GooglePlayManager>.instance.reportAchievement("achievement_the_last_hope");		        
        }

        if (AppState.Instance.settings.allStats.Where(x => x.matchWon).Count() > 4)
        {
			Singletone<GooglePlayManager>.instance.reportAchievement("achievement_master_tactic");
        }

        if (AppState.Instance.settings.unlockedUnitsNames.Where(x => x == "Devastator").Any())
        {
			Singletone<GooglePlayManager>.instance.reportAchievement("achievement_the_ultimate_weapon");	    
        }

        // Needs one single run lasting 60 or more days; the yearly achievement at the end sums
        // days across all runs instead.
        if (AppState.Instance.settings.allStats.Where(x => x.daysPassed > 59).Any())
        {
			Singletone<GooglePlayManager>.instance.reportAchievement("achievement_2_bad_months");	    
        }

        // Any hardcore run on a level other than that scene qualifies, whether or not it was won.
        if (AppState.Instance.settings.allStats.Where(x => (x.sceneName != "level_00_canyon") && (x.difficulty == LevelDifficulty.HARDCORE)).Any())
        {
			Singletone<GooglePlayManager>.instance.reportAchievement("achievement_hardcore");	        
        }

        // Kills are summed over all stored runs; a total of 10000 reports both this achievement
        // and the next.
        if (AppState.Instance.settings.allStats.Sum(x => x.killedEnemies) >= 5000)        
        {
			Singletone<GooglePlayManager>.instance.reportAchievement("achievement_purity");		
        }

        if (AppState.Instance.settings.allStats.Sum(x => x.killedEnemies) >= 10000)
        {
			Singletone<GooglePlayManager>.instance.reportAchievement("achievement_the_horde");
        }

        if (AppState.Instance.settings.allStats.Sum(x => x.buildingsExplored) >= 300)
        {
			Singletone<GooglePlayManager>.instance.reportAchievement("achievement_explorer");	    
        }

        // GetBioPoints adds the best star count of each distinct level, so five levels each won
        // once on hardcore (3 stars) reach 15.
        if (AppState.Instance.settings.GetBioPoints() >= 15)
        {
			Singletone<GooglePlayManager>.instance.reportAchievement("achievement_biohazard");
        }

        if (AppState.Instance.settings.allStats.Sum(x => x.daysPassed) >= 365)
        {
			Singletone<GooglePlayManager>.instance.reportAchievement("achievement_the_year_of_the_zombie");	    
		}               
    }


    private void SyncHighScores()
    {
		Debug.Log("GP - SyncHighScores");

		// Totals are sums over all runs; the second board takes Max, the best earnedScore of any
		// single run.
		Singletone<GooglePlayManager>.instance.submitScore("leaderboard_total_score", AppState.Instance.settings.allStats.Sum(x => x.earnedScore));
		Singletone<GooglePlayManager>.instance.submitScore("leaderboard_max_score_in_one_level", AppState.Instance.settings.allStats.Max(x => x.earnedScore));
		Singletone<GooglePlayManager>.instance.submitScore("leaderboard_zombies_killed", AppState.Instance.settings.allStats.Sum(x => x.killedEnemies));
		Singletone<GooglePlayManager>.instance.submitScore("leaderboard_people_saved", AppState.Instance.settings.allStats.Sum(x => x.peopleSaved));
		// Submits the number of won runs, not a score.
		Singletone<GooglePlayManager>.instance.submitScore("leaderboard_games_won", AppState.Instance.settings.allStats.Where(x => x.matchWon).Count());
		Singletone<GooglePlayManager>.instance.submitScore("leaderboard_research_points_earned", AppState.Instance.settings.allStats.Sum(x => x.earnedResearchPoints));
    }
	
}
