/*
 * Drives the menu scene as a player would and checks what each screen shows and what ends up in
 * PlayerPrefs. Each test seeds PlayerPrefs through Save, then loads the menu. It clicks through UI
 * paths under /MenuRoot/UI and steps one frame after each click. It then reads either the widgets
 * or a fresh load of the stored settings. The AppState object that Menu returns is shared across
 * screen changes and scene loads, so tests also read and change its settings in memory. Restart
 * keeps PlayerPrefs and starts a new game, which shows what persists.
 */
using System.Linq;
using UnityEngine;
using Xunit;

using State = UnitSelectionInfoPopulator.State;

/// <summary>
/// The main menu as the player goes through it: level list, difficulty and start, squad, unlocks, boosters,
/// language and the small helpers, on the menu scene with the settings in PlayerPrefs.
/// </summary>
public class MenuTests : GameTest
{
	/// <summary>
	/// The second level. Its lock shows a threshold of three bio points, while Scenes.LEVEL, listed
	/// as "Canyon", is open from the start.
	/// </summary>
	const string OUTSKIRTS = "level_01_outskirts";

	/// <summary>Loads the menu and runs its first frames; the first-start language dialog counts as seen unless firstStart.</summary>
	static AppState Menu(bool firstStart = false)
	{
		if (!firstStart)
		{
			// Set before the scene loads, so the menu starts with the dialog counted as seen. With
			// firstStart the key is left as it is, so a key already stored by an earlier step of
			// the same test still keeps the dialog closed.
			PlayerPrefs.SetInt(FirstLanguageSelection.DIALOG_SHOWN_KEY, 1);
		}
		Application.LoadLevel(MenuScenes.MENU);
		// The tests read the UI and AppState.Instance only after these two frames have run.
		Host.Step(2);
		return AppState.Instance;
	}

	/// <summary>The menu up to the setup screen, the Canyon chosen.</summary>
	static AppState ToSetup()
	{
		var app = Menu();
		Click("Main/Play");
		// The Canyon needs no stars, so this click works on an empty save; Click fails the test if
		// the entry takes no click.
		Click(Entry(Scenes.LEVEL).gameObject);
		return app;
	}

	/// <summary>A new run of the game on the same PlayerPrefs.</summary>
	static void Restart()
	{
		// Host.Reset starts the new run. The level and menu scenes are then registered again
		// before any test loads them by name.
		Host.Reset();
		Scenes.Register();
		MenuScenes.Register();
	}

	static GameObject Ui(string path)
	{
		// transform.Find also reaches inactive children, unlike GameObject.Find, so tests can get
		// hidden screens such as Setup or Shop and assert that activeSelf is false. A wrong path
		// gives null, and .gameObject then throws.
		return GameObject.Find("/MenuRoot/UI").transform.Find(path).gameObject;
	}

	static T Ui<T>(string path) where T : Component
	{
		return Ui(path).GetComponent<T>();
	}

	static void Click(string path)
	{
		Click(Ui(path));
	}

	static void Click(GameObject target)
	{
		// A false return means the object took no click, and the test fails with its name. The
		// following frame lets the click's effects show up in the UI.
		Assert.True(UICamera.Click(target), target.name + " takes no click");
		Host.Step();
	}

	/// <summary>The phone's back key, then a frame.</summary>
	static void Back()
	{
		Host.PressKey(KeyCode.Escape);
		Host.Step();
	}

	static void Save(System.Action<PlayerGameData> set)
	{
		// Fields the setter leaves alone keep the values a new PlayerGameData has; the tests rely
		// on 4000 starting points.
		var data = new PlayerGameData();
		set(data);
		data.DoSave();
	}

	static PlayerGameData Saved()
	{
		// Reads back what is stored, not the in-memory app.settings, so a test can tell whether a
		// click already saved its change.
		var data = new PlayerGameData();
		data.DoLoad();
		return data;
	}

	static LevelStatistics Stars(string scene, int stars)
	{
		return new LevelStatistics { sceneName = scene, starsEarned = stars };
	}

	static LevelInfoPopulator Entry(string scene)
	{
		// Single fails if the scene has no entry or more than one, so every lookup also checks
		// that a level is listed once.
		return Ui("Levels/List/Grid").GetComponentsInChildren<LevelInfoPopulator>().Single(x => x.levelMeta.sceneName == scene);
	}

	/// <summary>Stars one to three, then the lock.</summary>
	static bool[] Shown(LevelInfoPopulator entry)
	{
		// The order matches the expected arrays: { true, true, false, false } means two stars
		// earned and no lock.
		return new[] { entry.starOne, entry.starTwo, entry.starThree, entry.starUnlock }.Select(x => x.activeSelf).ToArray();
	}

	static UnitSelectionInfoPopulator[] Cards()
	{
		return Ui("Setup/Units/Grid").GetComponentsInChildren<UnitSelectionInfoPopulator>();
	}

	static UnitSelectionInfoPopulator Card(string unit)
	{
		// Searches only the cards currently in the grid, which hold infantry or vehicles depending
		// on the squad button that opened it.
		return Cards().Single(x => x.stats.name == unit);
	}

	[Fact]
	public void LevelListShowsBestStarsOrTheLockAndAClickOpensTheSetup()
	{
		// Two results on one level. Only the best, two stars, is shown and counted, so BioPoints
		// reads 2, not 1 + 2 = 3.
		Save(d => d.allStats.AddRange(new[] { Stars(Scenes.LEVEL, 1), Stars(Scenes.LEVEL, 2) }));
		var app = Menu();
		Click("Main/Play");

		Assert.Equal("2", Ui<UILabel>("Levels/BioPoints").text);
		var canyon = Entry(Scenes.LEVEL);
		Assert.Equal("Canyon", canyon.name.text);
		Assert.Equal(new[] { true, true, false, false }, Shown(canyon));
		Assert.False(canyon.blockedBackground.activeSelf);
		var outskirts = Entry(OUTSKIRTS);
		Assert.Equal(new[] { false, false, false, true }, Shown(outskirts));
		Assert.True(outskirts.blockedBackground.activeSelf);
		// Bio points against the Outskirts threshold: 2 of the 3 needed.
		Assert.Equal("2 / 3", outskirts.labelUnlock.text);

		Click(canyon.gameObject);
		Assert.Equal(Scenes.LEVEL, app.currentLevel.sceneName);
		Assert.False(Ui("Levels").activeSelf);
		Assert.True(Ui("Setup").activeSelf);
	}

	[Fact]
	public void LockedLevelTakesNoClickUntilTheBioPointsReachItsThreshold()
	{
		var app = Menu();
		Click("Main/Play");
		var outskirts = Entry(OUTSKIRTS);
		Assert.Equal("0 / 3", outskirts.labelUnlock.text);
		// UICamera takes the click (Click asserts that), but with 0 of 3 bio points no level is
		// chosen and the list stays open.
		Click(outskirts.gameObject);
		Assert.Null(app.currentLevel);
		Assert.True(Ui("Levels").activeSelf);

		// A level counts with its best result only; three stars reach the threshold exactly, checked again on click
		app.settings.allStats.AddRange(new[] { Stars(Scenes.LEVEL, 3), Stars(Scenes.LEVEL, 1) });
		// The statistics change in memory only, not in PlayerPrefs; after one frame the label
		// shows the new total of 3.
		Host.Step();
		Assert.Equal("3", Ui<UILabel>("Levels/BioPoints").text);
		Click(outskirts.gameObject);
		Assert.Equal(OUTSKIRTS, app.currentLevel.sceneName);

		// Shown again, the list is made anew
		Click("Setup/Back");
		Assert.Equal(2, Ui("Levels/List/Grid").transform.childCount);
		// Outskirts now shows neither stars nor the lock: it is unlocked but unplayed. The Canyon
		// shows its best result, three stars.
		Assert.Equal(new[] { false, false, false, false }, Shown(Entry(OUTSKIRTS)));
		Assert.False(Entry(OUTSKIRTS).blockedBackground.activeSelf);
		Assert.Equal(new[] { true, true, true, false }, Shown(Entry(Scenes.LEVEL)));
	}

	[Fact]
	public void ChosenLevelAndDifficultyStartTheLevelAndTheResultsLeadBackToTheMenu()
	{
		// Three Canyon stars reach the Outskirts threshold, which the last part of the test uses.
		Save(d => d.allStats.Add(Stars(Scenes.LEVEL, 3)));
		var app = ToSetup();
		Click("Setup/Difficulty/HARDCORE");
		Assert.Equal(LevelDifficulty.HARDCORE, app.currentLevelDifficulty);
		Click("Setup/Play");
		// The click on Play and one more frame are needed before the level scene counts as loaded.
		Host.Step();
		Assert.Equal(Scenes.LEVEL, Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("/Level/MainBase"));
		// The same AppState outlives the scene change, which is how the chosen level and
		// difficulty reach the level.
		Assert.Same(app, AppState.Instance);

		// The level ends on the results screen, whose button goes back to the menu
		Application.LoadLevel(Scenes.RESULTS);
		Host.Step(2);
		// The results scene has no /MenuRoot/UI, so Ui and Click cannot reach it. The raw
		// UICamera.Click is used, and two frames let the menu load.
		Assert.True(UICamera.Click(GameObject.Find("/ResultScreen/Menu")));
		Host.Step(2);
		Assert.Equal(MenuScenes.MENU, Application.loadedLevelName);
		Assert.True(Ui("Main").activeSelf);
		Assert.Same(app, AppState.Instance);

		// The second level, unlocked, starts the same way
		Click("Main/Play");
		Click(Entry(OUTSKIRTS).gameObject);
		Click("Setup/Play");
		Host.Step();
		Assert.Equal(OUTSKIRTS, Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("/Level/MainBase"));
	}

	[Fact]
	public void SquadPickerSelectsRemovesBySlotAndSavesTheChoice()
	{
		var app = ToSetup();
		Assert.Equal("RegularInfantry", Ui<UI2DSprite>("Setup/Squad/Infantry/Slot1").sprite2D.name);
		Click("Setup/Squad/Infantry");
		Assert.Equal(new[] { "LightMilitia", "RegularInfantry", "Sniper" }, Cards().Select(x => x.stats.name));
		// A new save selects LightMilitia and RegularInfantry; the Sniper is locked.
		Assert.Equal(new[] { State.SELECTED, State.SELECTED, State.UNAVAILABLE }, Cards().Select(x => x.state));

		// Slot0 held LightMilitia, so it is dropped and RegularInfantry moves down to slot 0. The
		// emptied Slot1 is hidden both in the picker and on the squad strip, and the change is
		// already saved.
		Click("Setup/Units/Slot0");
		var militia = Card("LightMilitia");
		Assert.Equal(State.AVAILABLE, militia.state);
		Assert.Same(militia.availableSprite, militia.background.sprite2D);
		Assert.False(Ui("Setup/Units/Slot1").activeSelf);
		Assert.Equal(new[] { "RegularInfantry" }, Saved().selectedUnitsNames);
		Assert.Equal("RegularInfantry", Ui<UI2DSprite>("Setup/Squad/Infantry/Slot0").sprite2D.name);
		Assert.False(Ui("Setup/Squad/Infantry/Slot1").activeSelf);

		// Selecting again appends the unit at the end, so the list follows the order of selection,
		// not the order of the cards.
		Click(militia.gameObject);
		Assert.Equal(State.SELECTED, militia.state);
		Assert.Same(militia.selectedSprite, militia.background.sprite2D);
		Assert.Equal(new[] { "RegularInfantry", "LightMilitia" }, Saved().selectedUnitsNames);
		Assert.Equal("LightMilitia", Ui<UI2DSprite>("Setup/Units/Slot1/Icon").sprite2D.name);
		Assert.Equal("LightMilitia", Ui<UI2DSprite>("Setup/Squad/Infantry/Slot1").sprite2D.name);
	}

	[Fact]
	public void SquadLimitHoldsAndTheVehicleButtonShowsVehiclesOnly()
	{
		Save(d => d.unlockedUnitsNames.Add("Sniper"));
		var app = ToSetup();
		Click("Setup/Squad/Infantry");
		// With two units already selected, the unlocked Sniper stays AVAILABLE and the list is
		// unchanged: the infantry squad holds two.
		Click(Card("Sniper").gameObject);
		Assert.Equal(State.AVAILABLE, Card("Sniper").state);
		Assert.Equal(new[] { "LightMilitia", "RegularInfantry" }, app.settings.selectedUnitsNames);
		Click(Card("LightMilitia").gameObject);
		Click(Card("Sniper").gameObject);
		Assert.Equal(State.SELECTED, Card("Sniper").state);
		Assert.Equal(new[] { "RegularInfantry", "Sniper" }, app.settings.selectedUnitsNames);

		Click("Setup/Units/Close");
		Click("Setup/Squad/Vehicles");
		// Only vehicles are listed. Van is selected by default, and Devastator's lock shows its
		// 3000 price and icon, while the selected Van's price label is hidden.
		Assert.Equal(new[] { "Van", "Devastator" }, Cards().Select(x => x.stats.name));
		Assert.Equal(new[] { State.SELECTED, State.UNAVAILABLE }, Cards().Select(x => x.state));
		Assert.Equal("3000", Card("Devastator").unlockPrice.text);
		Assert.True(Card("Devastator").unlockPriceIcon.activeSelf);
		Assert.False(Card("Van").unlockPrice.gameObject.activeSelf);
		var saved = Saved();
		// Infantry and vehicles are stored in separate lists.
		Assert.Equal(new[] { "RegularInfantry", "Sniper" }, saved.selectedUnitsNames);
		Assert.Equal(new[] { "Van" }, saved.selectedVehicleUnitsNames);
	}

	[Fact]
	public void LockedCardOpensTheUnlockScreenAndBuyingUnlocksAndSaves()
	{
		ToSetup();
		Click("Setup/Squad/Infantry");
		Click(Card("Sniper").gameObject);
		var screen = Ui<ResearchBuyScreen>("Setup/Research");
		// A locked card's click swaps the grid for the research screen.
		Assert.True(screen.gameObject.activeSelf);
		Assert.False(Ui("Setup/Units").activeSelf);
		Assert.Equal("Sniper", screen.objectName.text);
		Assert.Equal("1000", screen.price.text);
		Assert.True(screen.infantryIcon.gameObject.activeSelf);
		Assert.False(screen.vehicleIcon.gameObject.activeSelf);

		Click("Setup/Research/Buy");
		Assert.False(screen.gameObject.activeSelf);
		Assert.True(Ui("Setup/Units").activeSelf);
		Assert.Equal(State.AVAILABLE, Card("Sniper").state);
		var saved = Saved();
		// 4000 starting points minus the Sniper's 1000 price gives 3000, saved right after the
		// purchase.
		Assert.Equal(3000, saved.points);
		Assert.Contains("Sniper", saved.unlockedUnitsNames);
	}

	[Fact]
	public void UnlockWithoutEnoughPointsClicksTheShopAndCancelReturns()
	{
		// One point short of the Devastator's 3000 price.
		Save(d => d.points = 2999);
		var app = ToSetup();
		Click("Setup/Squad/Vehicles");
		Click(Card("Devastator").gameObject);
		var screen = Ui<ResearchBuyScreen>("Setup/Research");
		Assert.True(screen.vehicleIcon.gameObject.activeSelf);
		Assert.False(screen.infantryIcon.gameObject.activeSelf);
		Assert.Equal("Devastator", screen.vehicleIcon.sprite2D.name);

		Click("Setup/Research/Buy");
		// With too few points, Buy opens the shop and leaves the research screen open, with points
		// and unlocks unchanged.
		Assert.True(Ui("Shop").activeSelf);
		Assert.True(screen.gameObject.activeSelf);
		Assert.Equal(2999, app.settings.points);
		Assert.DoesNotContain("Devastator", app.settings.unlockedUnitsNames);

		Click("Setup/Research/Cancel");
		Assert.False(screen.gameObject.activeSelf);
		Assert.True(Ui("Setup/Units").activeSelf);
		Assert.Equal(State.UNAVAILABLE, Card("Devastator").state);
	}

	[Fact]
	public void BoostersReserveWhatThePlayerHasAndPlayChargesThem()
	{
		Save(d => d.points = 1000);
		var app = ToSetup();
		var points = Ui<UILabel>("Setup/Boosters/Points");
		Assert.Equal("1000", points.text);
		Click("Setup/Boosters/GoodStart");
		Click("Setup/Boosters/Armor");
		// From 1000, GoodStart and Armor reserve 800 together, leaving 200. Releasing Armor later
		// brings it to 500, so Armor costs 300 and GoodStart 500.
		Assert.Equal("200", points.text);
		Assert.True(Ui("Setup/Boosters/Armor/Selected").activeSelf);

		Click("Setup/Boosters/Rank");
		// Rank costs more than the 200 left, so it is not selected and the shop opens instead;
		// nothing more is reserved.
		Assert.False(Ui("Setup/Boosters/Rank/Selected").activeSelf);
		Assert.True(Ui("Shop").activeSelf);
		Assert.Equal("200", points.text);

		Click("Setup/Boosters/Armor");
		Assert.False(Ui("Setup/Boosters/Armor/Selected").activeSelf);
		Assert.Equal("500", points.text);

		// Play turns the reservation into a charge: the saved points drop from 1000 by GoodStart's
		// 500, and reservedPoints returns to 0.
		Click("Setup/Play");
		Assert.Equal(new[] { Consts.POWER_UP_GOOD_START }, app.appliedBoosters);
		Assert.Equal(0, app.reservedPoints);
		Assert.Equal(500, Saved().points);
		Assert.Equal(Scenes.LEVEL, Application.loadedLevelName);
	}

	[Fact]
	public void RevertingBoostersReleasesEveryButtonAndKeepsThePoints()
	{
		var app = ToSetup();
		Click("Setup/Boosters/GoodStart");
		Click("Setup/Boosters/Attack");
		// 4000 minus GoodStart's 500 and Attack's 300 leaves 3200.
		Assert.Equal("3200", Ui<UILabel>("Setup/Boosters/Points").text);

		// Leaving setup drops the boosters and the reservation without charging, so 4000 stays.
		// Reopening the level shows no booster selected.
		Click("Setup/Back");
		Assert.True(Ui("Levels").activeSelf);
		Assert.Empty(app.appliedBoosters);
		Assert.Equal(0, app.reservedPoints);
		Assert.Equal(4000, app.settings.points);
		Click(Entry(Scenes.LEVEL).gameObject);
		Assert.False(Ui("Setup/Boosters/GoodStart/Selected").activeSelf);
		Assert.False(Ui("Setup/Boosters/Attack/Selected").activeSelf);
		Assert.Equal("4000", Ui<UILabel>("Setup/Boosters/Points").text);
	}

	[Fact]
	public void FirstStartAsksTheLanguageOnceAndLabelsReadInTheChosenOne()
	{
		Menu(true);
		Assert.True(Ui("LanguageDialog").activeSelf);
		Assert.False(Ui("Main").activeSelf);
		Assert.False(Ui("LanguageDialog/Back").activeSelf);
		// On a first start the back key neither closes the dialog nor quits, and the dialog's own
		// Back button is hidden.
		Back();
		Assert.True(Ui("LanguageDialog").activeSelf);
		Assert.False(Host.quitRequested);

		Click("LanguageDialog/Russian");
		Assert.Equal("Russian", Localization.language);
		Assert.False(Ui("LanguageDialog").activeSelf);
		Assert.True(Ui("Main").activeSelf);
		// Once a language is chosen, the dialog's Back button shows for later openings.
		Assert.True(Ui("LanguageDialog/Back").activeSelf);
		Click("Main/Play");
		Assert.Equal("Каньон", Entry(Scenes.LEVEL).name.text);

		// The language and the seen flag survive the restart in PlayerPrefs, so Menu(true), which
		// sets no key, still skips the dialog.
		Restart();
		Menu(true);
		Assert.False(Ui("LanguageDialog").activeSelf);
		Assert.True(Ui("Main").activeSelf);
		Click("Main/Play");
		Assert.Equal("Каньон", Entry(Scenes.LEVEL).name.text);
	}

	[Fact]
	public void LanguageDialogOpensFromTheMenuAndStaysClosedOnAFirstStartWithASave()
	{
		Menu();
		Click("Main/Language");
		Assert.True(Ui("LanguageDialog").activeSelf);
		Assert.False(Ui("Main").activeSelf);
		Back();
		// Opened from the menu, the dialog closes on the back key and the language stays English.
		Assert.False(Ui("LanguageDialog").activeSelf);
		Assert.True(Ui("Main").activeSelf);
		Assert.Equal("English", Localization.language);

		// The seen flag is cleared, but a resumable save is stored, so this first start does not
		// ask for the language.
		PlayerPrefs.DeleteKey(FirstLanguageSelection.DIALOG_SHOWN_KEY);
		new SavedState { currentLevel = Scenes.LEVEL }.DoSave();
		Restart();
		Menu(true);
		Assert.False(Ui("LanguageDialog").activeSelf);
	}

	[Fact]
	public void MenuHelpersDestroyHideFlipAndTheBackKeyClicksOrQuits()
	{
		Menu();
		Click("Main/News");
		Assert.Null(GameObject.Find("/MenuRoot/UI/Main/News"));
		Click("Main/Play");
		Assert.False(Ui("Main").activeSelf);
		Click(Entry(Scenes.LEVEL).gameObject);
		Click("Setup/Squad/Hint");
		Assert.False(Ui("Setup/Squad/Hint").activeSelf);

		// The back key goes back one screen at a time: setup to levels, levels to main. Only on
		// the main screen does it request quitting.
		Back();
		Assert.True(Ui("Levels").activeSelf);
		Assert.False(Ui("Setup").activeSelf);
		Back();
		Assert.True(Ui("Main").activeSelf);
		Assert.False(Host.quitRequested);
		Back();
		Assert.True(Host.quitRequested);
	}

	[Fact]
	public void AppObjectIsMadeOnceAcrossMenuLoads()
	{
		Save(d => d.points = 1234);
		var app = Menu();
		Assert.Equal(1234, app.settings.points);
		// Changed in memory only. If the second load read the settings again it would get 1234, so
		// 77 shows that the one AppState kept its own settings.
		app.settings.points = 77;
		Menu();
		Assert.Same(app, AppState.Instance);
		Assert.Single(Object.FindObjectsOfType<AppState>());
		Assert.Equal(77, AppState.Instance.settings.points);
	}
}
