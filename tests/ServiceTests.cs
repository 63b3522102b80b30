/*
 * Checks the menu's outside services and the end of a level. The tests cover store purchases,
 * sign-in with its leaderboards and achievements, volume settings, the fast-save resume,
 * statistics, the results screen and the rate dialog. Each test seeds PlayerPrefs or the app
 * object, loads the menu, and then either waits with Host.RunUntil on a time limit or steps frames
 * before reading labels, the stubbed service singletons or stored data. Restart keeps PlayerPrefs,
 * so what a test expects after it must have been saved.
 */
using System.Linq;
using UnityEngine;
using Xunit;

using Store = AndroidInAppPurchaseManager;

public class ServiceTests : GameTest
{
	/// <summary>
	/// SMALL is the pack the tests mark as paid; UI is the prefix of every menu path.
	/// </summary>
	const string SMALL = AppPurchaseManager.ANDROID_SMALL_PACK, UI = "/MenuRoot/UI/";

	/// <summary>The main menu (not on a first start: the language was chosen), with its first frames run.</summary>
	static AppState Menu()
	{
		// Set on every load, so none of these tests meets the language dialog.
		PlayerPrefs.SetInt(FirstLanguageSelection.DIALOG_SHOWN_KEY, 1);
		Application.LoadLevel(MenuScenes.MENU);
		Host.Step(2);
		return AppState.Instance;
	}

	/// <summary>The app quits and starts again: PlayerPrefs stay, everything else is new.</summary>
	static void Restart()
	{
		Host.Reset(false);
		Scenes.Register();
		MenuScenes.Register();
	}

	static void Click(string path)
	{
		// GameObject.Find returns only active objects, so the path must lead to something shown.
		// No frame follows the click, so tests step themselves where the effect takes a frame.
		Assert.True(UICamera.Click(GameObject.Find(path)), path);
	}

	static string Text(string path)
	{
		return Find<UILabel>(path).text;
	}

	/// <summary>Saved settings holding these statistics of the level.</summary>
	static PlayerGameData Saved(params LevelStatistics[] stats)
	{
		var data = new PlayerGameData();
		foreach (var s in stats)
		{
			// Statistics without a scene name count for the Canyon, so several of them stand for
			// repeated plays of one level.
			s.sceneName = s.sceneName ?? Scenes.LEVEL;
		}
		data.allStats.AddRange(stats);
		data.DoSave();
		return data;
	}

	static PlayerGameData Load()
	{
		var data = new PlayerGameData();
		data.DoLoad();
		return data;
	}

	[Fact]
	public void BuyingAPaidPackAddsItsPointsAndShowsStorePrices()
	{
		Menu();
		var store = Store.instance;
		// Waits up to one second for eight products and a finished init. The small pack's price is
		// then replaced, to show that the shop takes its label from the store inventory.
		Assert.True(Host.RunUntil(() => store.inventory.products.Count == 8 && AppPurchaseManager.isInited, 1f));
		store.inventory.products.Find(p => p.SKU == SMALL).price = "$0.99";
		Click(UI + "ShopButton");
		Host.Step();
		string pack = UI + "Shop/" + SMALL;
		Assert.Equal("$0.99", Text(pack + "/Price"));
		Assert.Equal("4000", Text(UI + "Shop/Points"));

		// Not marked as paid, so the purchase brings no points.
		Click(pack);
		Host.Step(4);
		Assert.Equal("4000", Text(UI + "Shop/Points"));
		// Each paid purchase adds 2000: 4000, then 6000, then 8000, both on the label and in the
		// save. The emptied purchases list lets the same pack be bought again.
		for (int i = 1; i <= 2; i++)
		{
			Store.MarkPaid(SMALL);
			Click(pack);
			Host.Step(4);
			Assert.Equal("" + (4000 + i * 2000), Text(UI + "Shop/Points"));
			Assert.Equal(4000 + i * 2000, Load().points);
			Assert.Empty(store.inventory.purchases);
		}
	}

	[Fact]
	public void NoInAppPurchasesDefineLeavesTheStoreUnset()
	{
		// The define goes on the app object before the menu loads. With it no store object exists,
		// skus stay empty, and even a pack marked as paid adds nothing.
		Scenes.AppObject().defines.Add(AppState.RuntimeDefines.NO_IN_APP_PURCHASES);
		Menu();
		Host.Step(5);
		Assert.Null(Object.FindObjectOfType<Store>());
		Store.MarkPaid(SMALL);
		Click(UI + "ShopButton");
		Click(UI + "Shop/" + SMALL);
		Host.Step(4);
		Assert.Empty(Store.instance.skus);
		Assert.Equal("4000", Text(UI + "Shop/Points"));
	}

	[Fact]
	public void SigningInSyncsLeaderboardsAndAchievementsAndOpensTheirScreens()
	{
		// These give the values checked below: total score 1000 + 3000 + 500 = 4500, best 3000,
		// kills 40 + 100 + 20 = 160, saved 10 + 5 = 15, two won, research 9 + 26 + 2 = 37.
		Saved(new LevelStatistics { difficulty = LevelDifficulty.NORMAL, matchWon = true, earnedScore = 1000, killedEnemies = 40, peopleSaved = 10, earnedResearchPoints = 9, daysPassed = 2, starsEarned = 2 },
			new LevelStatistics { difficulty = LevelDifficulty.HARDCORE, matchWon = true, earnedScore = 3000, killedEnemies = 100, peopleSaved = 5, earnedResearchPoints = 26, daysPassed = 60, starsEarned = 3 },
			new LevelStatistics { difficulty = LevelDifficulty.CASUAL, earnedScore = 500, killedEnemies = 20, earnedResearchPoints = 2, daysPassed = 1 });
		Menu();
		var games = GooglePlayManager.instance;
		// Sign-in needs no click. The test waits up to three seconds for all six leaderboards to
		// be reported.
		Assert.True(Host.RunUntil(() => games.scores.Count == 6, 3f));
		Assert.Equal(GPConnectionState.STATE_CONNECTED, GooglePlayConnection.state);
		Assert.Equal(new long[] { 4500, 3000, 160, 15, 2, 37 }, new[] { "total_score", "max_score_in_one_level", "zombies_killed",
			"people_saved", "games_won", "research_points_earned" }.Select(x => games.scores["leaderboard_" + x]));
		Assert.Equal(new[] { "achievement_2_bad_months", "achievement_newcomer" }, games.achievements.OrderBy(x => x));
		// 0 rather than the default -1 shows that the refusal key was written and is not set.
		Assert.Equal(0, PlayerPrefs.GetInt(AppPlayGames.REQUESTED_CONNECT_REFUSED, -1));

		Click(UI + "Main/Achievements");
		Assert.Equal("achievements", games.openScreen);
		Assert.Equal(2, games.screenLines.Count);
		Click(UI + "Main/Leaderboards");
		Assert.Equal("leaderboards", games.openScreen);
		Assert.Contains("leaderboard_total_score: 4500", games.screenLines);
	}

	[Fact]
	public void AchievementsAreReportedWhenTheirThresholdsAreReached()
	{
		// Five levels, each won on HARDCORE with three stars, plus the unlocked Devastator,
		// together reach eleven achievements.
		var data = Saved(Enumerable.Range(1, 5).Select(i => new LevelStatistics { sceneName = "level_0" + i, difficulty = LevelDifficulty.HARDCORE,
			matchWon = true, killedEnemies = 2000, buildingsExplored = 60, daysPassed = 73, starsEarned = 3 }).ToArray());
		data.unlockedUnitsNames.Add("Devastator");
		data.DoSave();
		Menu();
		Assert.True(Host.RunUntil(() => GooglePlayManager.instance.achievements.Count == 11, 3f));
	}

	[Fact]
	public void RefusedSignInIsRememberedAndNotAskedAgain()
	{
		Saved(new LevelStatistics { matchWon = true, earnedScore = 100 });
		GooglePlayConnection.refuseSignIn = true;
		Menu();
		Host.RunFor(2f);
		// The refused sign-in is stored as 1, and no score is sent.
		Assert.Equal(1, PlayerPrefs.GetInt(AppPlayGames.REQUESTED_CONNECT_REFUSED));
		Assert.Empty(GooglePlayManager.instance.scores);

		// After the restart the stored refusal keeps the connection closed, and the achievements
		// button opens no screen.
		Restart();
		Menu();
		Host.RunFor(2f);
		Assert.Equal(GPConnectionState.STATE_DISCONNECTED, GooglePlayConnection.state);
		Click(UI + "Main/Achievements");
		Assert.Null(GooglePlayManager.instance.openScreen);
	}

	[Fact]
	public void SettingsSlidersStartAtSavedVolumesAndMuteGreysThem()
	{
		new PlayerGameData { volume = 0.3f, volumeSfx = 0.6f }.DoSave();
		var app = Menu();
		Click(UI + "Main/Settings");
		Host.Step();
		var music = Find<UISlider>(UI + "Settings/Music");
		var sfx = Find<UISlider>(UI + "Settings/Sfx");
		Assert.Equal(new[] { 0.3f, 0.6f, 0.3f, 0.6f }, new[] { music.value, sfx.value, SoundManager.volumeMusic, SoundManager.volumeSFX });

		// Moving the sliders changes the settings and SoundManager one frame later, before Apply.
		music.value = 0.8f;
		sfx.value = 0.1f;
		Host.Step();
		Assert.Equal(new[] { 0.8f, 0.1f, 0.8f, 0.1f }, new[] { app.settings.volume, app.settings.volumeSfx, SoundManager.volumeMusic, SoundManager.volumeSFX });

		Click(UI + "Settings/Mute");
		Host.Step();
		Assert.True(SoundManager.IsMuted());
		Assert.NotNull(GameObject.Find(UI + "Settings/Mute/MutedIcon"));
		// Muting greys both sliders: their buttons are disabled and they take no click.
		Assert.False(music.GetComponent<UIButton>().isEnabled || sfx.GetComponent<UIButton>().isEnabled);
		Assert.False(UICamera.Click(music.gameObject));
		Click(UI + "Settings/Apply");
		var saved = Load();
		Assert.Equal(new[] { 0.8f, 0.1f }, new[] { saved.volume, saved.volumeSfx });
		Assert.True(saved.mute);

		Click(UI + "Settings/Mute");
		Host.Step();
		// Unmuted in memory but not applied. The restart below therefore brings back the saved
		// mute, because only Apply writes to PlayerPrefs.
		Assert.False(SoundManager.IsMuted() || app.settings.mute);
		Assert.Null(GameObject.Find(UI + "Settings/Mute/MutedIcon"));
		Assert.True(music.GetComponent<UIButton>().isEnabled);

		// the applied volumes and mute hold after a restart, before any screen opens, and the settings keep the mute
		Restart();
		app = Menu();
		Assert.Equal(new[] { 0.8f, 0.1f }, new[] { SoundManager.volumeMusic, SoundManager.volumeSFX });
		Assert.True(SoundManager.IsMuted());
		Click(UI + "Main/Settings");
		Host.Step();
		Assert.True(app.settings.mute);
	}

	[Fact]
	public void ResumingTheFastSaveLoadsItsLevelWithItsDifficultyAndBoosters()
	{
		// The booster is put on the app object before the level loads. Materials at or above the
		// GOOD_START minerals show that it was applied.
		Scenes.AppObject().appliedBoosters.Add(Consts.POWER_UP_GOOD_START);
		var app = LoadLevel(LevelDifficulty.HARDCORE);
		var materials = Find<ResourcesManager>("/Game").materials;
		Assert.True(materials >= Consts.POWER_UP_GOOD_START_MINERALS);
		// With a fast save stored, the restarted menu shows the resume dialog in place of Main.
		Find<SaveManager>("/Game").DoSave();
		Restart();
		app = Menu();
		Assert.NotNull(GameObject.Find(UI + "SaveResume/Dialog"));
		Assert.Null(GameObject.Find(UI + "Main"));

		Click(UI + "SaveResume/Dialog/Resume");
		Assert.Null(GameObject.Find(UI + "SaveResume/Dialog"));
		Assert.NotNull(GameObject.Find(UI + "Loading"));
		// Resume restores level, difficulty and boosters while the loading screen shows. After two
		// more frames the level holds the saved materials.
		Assert.Equal(Scenes.LEVEL, app.currentLevel.sceneName);
		Assert.Equal(LevelDifficulty.HARDCORE, app.currentLevelDifficulty);
		Assert.Equal(new[] { Consts.POWER_UP_GOOD_START }, app.appliedBoosters);
		Host.Step(2);
		Assert.Equal(Scenes.LEVEL, Application.loadedLevelName);
		Assert.Equal(materials, Find<ResourcesManager>("/Game").materials);
	}

	[Fact]
	public void DecliningTheResumeRemovesTheSave()
	{
		new SavedState { currentLevel = Scenes.LEVEL }.DoSave();
		var app = Menu();
		Click(UI + "SaveResume/Dialog/Cancel");
		Assert.Null(GameObject.Find(UI + "SaveResume/Dialog"));
		Assert.NotNull(GameObject.Find(UI + "Main"));
		// Cancelling deletes the save from AppState and from PlayerPrefs, so the next start shows
		// Main directly.
		Assert.False(app.HasSaved() || PlayerPrefs.HasKey(SavedState.FILE_CONTAINER));

		Restart();
		Menu();
		Assert.Null(GameObject.Find(UI + "SaveResume/Dialog"));
		Assert.NotNull(GameObject.Find(UI + "Main"));
	}

	[Fact]
	public void StatisticsListShowsOneEntryPerPlayedLevel()
	{
		// All three entries fall on the Canyon, so one entry is listed. NORMAL keeps its best,
		// 1500, HARDCORE 3000, and the modes without results show 0. realTimePlayed adds up to
		// 3725.5 s, shown as 1:02:05; timePlayed is not what is shown. Days total 6, kills 105,
		// and 2 of 3 matches were won.
		Saved(new LevelStatistics { difficulty = LevelDifficulty.NORMAL, matchWon = true, earnedScore = 1000, realTimePlayed = 3600f, daysPassed = 2, killedEnemies = 40 },
			new LevelStatistics { difficulty = LevelDifficulty.HARDCORE, matchWon = true, earnedScore = 3000, realTimePlayed = 100f, timePlayed = 900f, daysPassed = 3, killedEnemies = 60 },
			new LevelStatistics { difficulty = LevelDifficulty.NORMAL, earnedScore = 1500, realTimePlayed = 25.5f, daysPassed = 1, killedEnemies = 5 });
		Menu();
		// Opened twice to show that reopening does not add a second entry.
		for (int open = 0; open < 2; open++)
		{
			Click(UI + "Main/Statistics");
			Host.Step();
			var grid = GameObject.Find(UI + "Statistics/Grid").transform;
			Assert.Equal(1, grid.childCount);
			var entry = grid.GetChild(0).GetComponent<LevelStatisticsPopulator>();
			Assert.Equal(new[] { "Canyon", "0", "1500", "3000", "0", "Time played:\n1:02:05", "Days:\n6", "Enemies killed:\n105", "Matches won: \n 2/3" },
				new[] { entry.title, entry.casualScore, entry.masterScore, entry.hardcoreScore, entry.infinityScore, entry.timePlayed,
					entry.daysPassed, entry.enemiesKilled, entry.matchesWonLabel }.Select(x => x.text));
			Assert.Null(GameObject.Find(UI + "Statistics/NoStatistics"));
			Click(UI + "Statistics/Back");
		}
	}

	[Fact]
	public void StatisticsWithoutPlayedLevelsShowTheLabel()
	{
		Menu();
		Click(UI + "Main/Statistics");
		Host.Step();
		Assert.NotNull(GameObject.Find(UI + "Statistics/NoStatistics"));
		Assert.Equal(0, GameObject.Find(UI + "Statistics/Grid").transform.childCount);
	}

	/// <summary>Plays the level to its end (won or lost) with these statistics, up to the results screen; the world
	/// stands still (time scale 0) while the results wait their real-time seconds.</summary>
	static ResultScreenPopulator Finish(bool win, int score, int days)
	{
		var app = LoadLevel(LevelDifficulty.HARDCORE);
		app.levelStatistics.earnedScore = score;
		app.levelStatistics.killedEnemies = 12;
		app.levelStatistics.peopleDied = 3;
		app.levelStatistics.daysPassed = days;
		// Time scale 0 freezes the game while the results wait in real time, so nothing played
		// changes the statistics set above.
		Time.timeScale = 0f;
		var winLost = Find<WinLostScript>("/Game");
		if (win)
		{
			winLost.DoWin();
		}
		else
		{
			winLost.DoLost();
		}
		// Waits up to ten seconds of real time for the results scene; one more frame fills its
		// labels.
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == Scenes.RESULTS, 10f));
		Host.Step();
		return Object.FindObjectOfType<ResultScreenPopulator>();
	}

	[Fact]
	public void FinishingALevelShowsItsResults()
	{
		// A win with 10000 points in 2 days gains 86 research points, saved as 4000 + 86 = 4086.
		// Three stars give three bio points.
		var r = Finish(true, 10000, 2);
		var stats = AppState.Instance.levelStatistics;
		Assert.True(stats.peopleSaved > 0);
		Assert.Equal(new[] { "Victory", "Canyon", "Score: 10000", "Dead: 3 / Saved: " + stats.peopleSaved, "Enemies killed: 12", "Survived 2 days", "86" },
			new[] { r.levelStatus, r.levelName, r.levelScore, r.levelSaved, r.levelKilled, r.levelTime, r.leveResearchPointsGained }.Select(x => x.text));
		Assert.Equal(r.winBackground, r.background.sprite2D);
		Assert.Equal(3, stats.starsEarned);
		var saved = Load();
		Assert.Equal(4086, saved.points);
		Assert.Equal(Scenes.LEVEL, saved.allStats.Single().sceneName);
		Assert.Equal(3, saved.GetBioPoints());
	}

	[Fact]
	public void LostLevelShowsDefeatAndEarnsTheLowerRate()
	{
		// The same score lost in 1 day gains 26, so 4026. "day" is singular for one day.
		var r = Finish(false, 10000, 1);
		Assert.Equal(new[] { "Defeat", "Dead: 3 / Saved: 0", "Survived 1 day", "26" },
			new[] { r.levelStatus, r.levelSaved, r.levelTime, r.leveResearchPointsGained }.Select(x => x.text));
		Assert.Equal(r.lostBackground, r.background.sprite2D);
		Assert.Equal(4026, AppState.Instance.settings.points);
	}

	[Fact]
	public void RateDialogAsksOnceAfterEnoughPlayAndAgainOnlyWhenReminded()
	{
		Saved(new LevelStatistics { matchWon = true }, new LevelStatistics { matchWon = true }, new LevelStatistics());
		var app = Scenes.AppObject();
		app.currentLevel = Scenes.Levels()[0];
		// Loads the results scene and returns the rate popup shown there, or null.
		System.Func<AndroidRateUsPopUp> results = () => {
			Application.LoadLevel(Scenes.RESULTS);
			Host.Step(2);
			return AndroidRateUsPopUp.current;
		};
		// Three results, two of them won, bring no popup; adding a fourth makes it appear.
		Assert.Null(results());
		app.settings.allStats.Add(new LevelStatistics { sceneName = Scenes.LEVEL });
		var popup = results();
		Assert.Equal("Rate the game", popup.title);
		// REMIND leaves the key at 0, so the next results ask again. DECLINED sets 1, and no popup
		// follows.
		popup.Answer(AndroidDialogResult.REMIND);
		Assert.Equal(0, PlayerPrefs.GetInt(RateDialogShower.DIALOG_SHOWN_KEY));
		results().Answer(AndroidDialogResult.DECLINED);
		Assert.Equal(1, PlayerPrefs.GetInt(RateDialogShower.DIALOG_SHOWN_KEY));
		Assert.Null(results());
	}
}
