/*
 * Drives one game level through the test host, which stands in for the engine loop: each test
 * loads the first level with LoadLevel, advances frames with Host.Step, RunFor or RunUntil, and
 * acts through the same UI clicks and screen taps a player would use. The static helpers look
 * objects up by scene path each time they are called, so they resolve to the live scene even after
 * a reload or host reset. Tests often set fields directly, such as wave counters, capture
 * multipliers or resource amounts, to reach a state quickly. Several checks need a frame to pass
 * between a change and the UI reflecting it, which is why Host.Step often sits between an action
 * and its assertion.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

using Type = BuildingSpecialType.Type;

/// <summary>The level's jobs: income and recruiting, its end, save and restore, speed and pause, the HUD.</summary>
public class LevelTests : GameTest
{
	static GameObject Ui(string path)
	{
		// Transform.Find also reaches inactive children, unlike GameObject.Find, so tests can read
		// activeSelf on hidden panels.
		return GameObject.Find(Consts.NAME_UI_HOLDER).transform.Find("UIHolder/" + path).gameObject;
	}

	static bool Click(string path)
	{
		// The tests treat false as a click that had no effect, for example on a greyed button.
		return UICamera.Click(Ui(path));
	}

	static void Tap(Vector3 world)
	{
		// Projects the world point through the main camera, so a selection goes through the same
		// screen-space path as a touch.
		Gesture.RaiseTap(Camera.main.WorldToScreenPoint(world));
	}

	/// <summary>
	/// Each property searches on every read, so it returns the current scene's component after a
	/// reload.
	/// </summary>
	static ResourcesManager Res { get { return Find<ResourcesManager>(Consts.NAME_GAME); } }
	static EnemyWavesGenerator Waves { get { return Find<EnemyWavesGenerator>(Consts.NAME_SPWANER); } }
	static UnitSelector Selector { get { return Find<UnitSelector>(Consts.NAME_UI_HOLDER); } }
	static WinLostScript WinLost { get { return Find<WinLostScript>(Consts.NAME_GAME); } }

	/// <summary>A widget following the building: its icon (DistanceUiScaler) or its floating texts (HUDText).</summary>
	static T Follower<T>(string building) where T : Component
	{
		// The building is matched by transform, and the first follower carrying T wins; null means
		// the building has no such widget, which is how a removed icon is detected.
		var target = GameObject.Find("/Level/" + building).transform;
		return Object.FindObjectsOfType<UIFollowTarget>().Where(f => f.target == target)
			.Select(f => f.GetComponent<T>()).FirstOrDefault(x => x != null);
	}

	static string[] Toasts(string building)
	{
		var hud = Follower<HUDText>(building);
		// With no HUDText follower this yields an empty array, so Assert.Empty works for buildings
		// that never showed a toast.
		return hud == null ? new string[0] : hud.entries.Select(x => x.text).ToArray();
	}

	static BuildingState HeldBase()
	{
		var mainBase = Find<BuildingState>("/Level/MainBase");
		// Two units inside is the starting garrison that the tests tap or kill; the assert fails
		// if that state is not reached within the limit.
		Assert.True(Host.RunUntil(() => mainBase.unitsInsideBuilding.Count == 2, 2f));
		return mainBase;
	}

	static BuildingState ExploredBarracks()
	{
		var barracks = Find<BuildingState>("/Level/Barracks");
		Assert.True(Host.RunUntil(() => barracks.explored, 10f));
		return barracks;
	}

	/// <summary>Kills units as a blow beyond their health would.</summary>
	static void Kill(IEnumerable<GameObject> units)
	{
		// The list is copied first because dying units may leave the collection being enumerated,
		// such as unitsInsideBuilding.
		foreach (var unit in units.ToList())
		{
			unit.SendMessage("DoShildlessDamage", 1000f);
		}
	}

	static string[] Units()
	{
		// Name plus position, sorted, gives an order-independent fingerprint of every unit,
		// compared before a save and after its restore.
		return Object.FindObjectsOfType<UnitStats>().Select(x => x.name + x.transform.position).OrderBy(x => x).ToArray();
	}

	static bool ResultsShow()
	{
		return Application.loadedLevelName == Scenes.RESULTS;
	}

	/// <summary>Runs until the results show, 4 real seconds after the level ended; returns the people and materials
	/// the level had last.</summary>
	static int[] RunToResults()
	{
		// Unscaled time ignores timeScale, so the four-second wait is measured in real time even
		// when the level runs at speed 3.
		float ended = Time.unscaledTime;
		var last = new int[2];
		Assert.True(Host.RunUntil(() => {
			// The last values are only sampled while the level scene is still loaded, which keeps
			// the final level amounts rather than anything read after the switch.
			if (!ResultsShow())
			{
				last = new[] { Mathf.FloorToInt(Res.people), Mathf.FloorToInt(Res.materials) };
			}
			return ResultsShow();
		}, 5f));
		Assert.InRange(Time.unscaledTime - ended, 3.95f, 4.1f);
		// One more frame lets the results scene run before its labels are read.
		Host.Step();
		return last;
	}

	static bool[] Active(GameObject[] objects)
	{
		// activeSelf is the object's own flag, independent of whether its parent is shown.
		return objects.Select(x => x.activeSelf).ToArray();
	}

	[Fact]
	public void SelectingTheHeldBaseOpensItsProductionListAndAClickRecruits()
	{
		LoadLevel();
		HeldBase();
		// A point on the main base, which sits near the origin where the camera starts.
		Tap(new Vector3(12f, 0f, -12f));
		var list = Ui("ProductionInfantry").GetComponent<ProductionListInfoPopulator>();
		Assert.True(list.gameObject.activeSelf);
		Assert.Equal(new[] { true, false, false }, Active(list.slots));
		var info = list.slots[0].GetComponent<UnitBuyInfoPopulator>();
		Assert.Equal(new[] { "1", "50" }, new[] { info.unitPeopleResources.text, info.unitMaterialResources.text });
		// Materials are read after this frame, and the click runs without another frame, so no
		// income can change them before the 50 is deducted.
		Host.Step();
		float materials = Res.materials;

		Assert.True(UICamera.Click(list.slots[0].transform.Find("Background").gameObject));
		var recruit = Selector.selectedObject.GetComponent<UnitStats>();
		Assert.Equal("Civilian", recruit.name);
		Assert.InRange(Vector3.Distance(recruit.transform.position, Vector3.zero), 0f, 25f);
		Assert.Equal(materials - 50f, Res.materials);
		Assert.Contains(recruit, Res.consumers);
		Assert.True(Ui("Deselect").activeSelf);
		Assert.False(list.gameObject.activeSelf);
	}

	[Fact]
	public void ProductionEntriesNeedFreePeopleAndMaterialsAndFollowTheBuildingsType()
	{
		LoadLevel();
		var list = Ui("ProductionInfantry").GetComponent<ProductionListInfoPopulator>();
		Host.Step(30);
		Tap(new Vector3(112f, 0f, 12f));
		// After 30 frames the barracks is not yet explored, so tapping it opens no list.
		Assert.False(list.gameObject.activeSelf);
		Click("Deselect");
		var barracks = ExploredBarracks();
		Tap(new Vector3(112f, 0f, 12f));
		Assert.Equal(new[] { true, true, false }, Active(list.slots));
		var buttons = list.slots.Take(2).Select(x => x.transform.Find("Background").GetComponent<UIButton>()).ToArray();
		Assert.Equal(new[] { "LightMilitia", "RegularInfantry" }, list.slots.Take(2).Select(x => x.GetComponent<UnitBuyInfoPopulator>().stats.name));
		var res = Res;
		res.materials = 100f;
		// With 100 materials and exactly two free people, only the first entry is affordable;
		// removing one free person disables it as well.
		res.people = res.peopleConsumed + 2f;
		// Button states are re-evaluated on a frame, so the step must come before isEnabled is
		// checked.
		Host.Step();
		Assert.Equal(new[] { true, false }, buttons.Select(x => x.isEnabled));
		Assert.False(UICamera.Click(buttons[1].gameObject));
		res.people -= 1f;
		Host.Step();
		Assert.False(buttons[0].isEnabled);

		Assert.True(Click("Deselect"));
		Assert.False(list.gameObject.activeSelf);
		// The same building as a depot
		barracks.GetComponent<BuildingSpecialType>().type = Type.ALLY_DEPO;
		Tap(new Vector3(112f, 0f, 12f));
		var depot = Ui("ProductionVehicle").GetComponent<ProductionListInfoPopulator>();
		Assert.Equal("CreateVehicle", depot.action);
		res.materials = 400f;
		res.people += 3f;
		Host.Step();
		Assert.True(UICamera.Click(depot.slots[0].transform.Find("Background").gameObject));
		Assert.Equal("Van", Selector.selectedObject.GetComponent<UnitStats>().name);
		// The van costs all 400 materials, leaving 0.
		Assert.Equal(0f, res.materials);
	}

	[Fact]
	public void HeldFactoryEarnsDoubleWithAVanInsideUntilItIsDepleted()
	{
		LoadLevel();
		// Speed sets timeScale to 3.
		Click("Speed");
		var factory = Find<BuildingSpecialType>("/Level/Factory");
		// Depleted after three ticks of the van's doubled 40 per minute
		factory.resourceLimit = 9f;
		Assert.True(Host.RunUntil(() => factory.resourcesGained > 0f, 15f));
		Assert.Contains("Production started", Toasts("Factory"));
		// The first gain is 80 per minute (the doubled rate) scaled by the gain-speed constant
		// over 60.
		Assert.Equal(80f * Consts.DEFAULT_SPECIAL_BUILDING_GAIN_SPEED / 60f, factory.resourcesGained, 4);
		Host.Step();
		// +140 is the base +60 plus the factory's 80.
		Assert.Equal("+140", Res.materialsIncomeLabel.text);

		Assert.True(Host.RunUntil(() => factory.type == Type.NONE, 5f));
		Assert.Contains("Depleted", Toasts("Factory"));
		// Two frames let the icon of the now typeless building be removed.
		Host.Step(2);
		Assert.Null(Follower<DistanceUiScaler>("Factory"));
		Assert.Equal(0f, factory.materialsGainPm);
		Assert.Equal("+60", Res.materialsIncomeLabel.text);
	}

	[Fact]
	public void AHeldHouseRecruitsPeopleInWholeLumps()
	{
		LoadLevel();
		var house = Find<BuildingState>("/Level/House");
		// An empty house, explored in 5 s; a soldier of the base walks in
		house.enemyCount = 0;
		house.captureMultiplier = 20f;
		// Selects a soldier inside the base, then orders it into the house.
		Tap(HeldBase().unitsInsideBuilding.First().transform.position);
		Tap(house.transform.position);
		Click("Speed");
		Assert.True(Host.RunUntil(() => house.explored, 15f));
		Assert.Contains("Recruiting started", Toasts("House"));
		float people = Res.people, explored = Time.time;
		Host.Step();
		Assert.Equal("+10", Res.peopleIncomeLabel.text);
		Assert.True(Host.RunUntil(() => Res.people > people, 3f));
		// People arrive in lumps: the first one is three gains of 10 per minute at once, not a
		// steady trickle.
		Assert.Equal(people + 10f * 3 * Consts.DEFAULT_SPECIAL_BUILDING_GAIN_SPEED / 60f, Res.people, 4);
		Assert.InRange(Time.time - explored, 5f, 5.2f);
	}

	[Fact]
	public void ProductionStopsAtTheDayLimitUntilTheNextDay()
	{
		LoadLevel();
		var waves = Waves;
		// No day passes; the allies are gone (their fights would only slow the run)
		waves.enabled = false;
		Kill(Res.consumers.Select(x => x.gameObject));
		Time.timeScale = 8f;
		var res = Res;
		Assert.True(Host.RunUntil(() => Toasts("MainBase").Contains("Day limit reached"), 25f));
		// Materials stop at 1000 + 48 × 2.5 = 1120, and the label drops to +0 while the limit
		// holds.
		Assert.Equal(1000f + 48 * 2.5f, res.materials, 2);
		Host.RunFor(1f);
		Assert.Equal(1120f, res.materials, 2);
		Assert.Equal("+0", res.materialsIncomeLabel.text);

		// Advancing the wave counter stands for the next day; income resumes and the label returns
		// to +60.
		waves.currentWave = 2;
		Host.RunFor(0.5f);
		Assert.True(res.materials > 1120.1f);
		Assert.Equal("+60", res.materialsIncomeLabel.text);
	}

	[Fact]
	public void EnemiesAloneInTheBaseCaptureItAndTheLevelIsLost()
	{
		LoadLevel();
		var mainBase = HeldBase();
		Kill(mainBase.unitsInsideBuilding);
		// Captured in 5 s rather than 150 s
		mainBase.captureMultiplier = 30f;
		// Three roaming enemies are placed on the base, which now has no defenders.
		Waves.SpawnRoamers(mainBase.transform.position, 3);
		Assert.True(Host.RunUntil(() => mainBase.stateCapturing, 1f));
		Assert.True(Ui("BaseUnderAttackLabel").activeSelf);

		Assert.True(Host.RunUntil(() => WinLost.lostLabel.activeSelf, 8f));
		Assert.False(WinLost.uiHolder.activeSelf);
		Assert.False(WinLost.winLabel.activeSelf);
		var last = RunToResults();
		Assert.Equal("Defeat", Object.FindObjectOfType<ResultScreenPopulator>().levelStatus.text);
		var stats = AppState.Instance.levelStatistics;
		// A loss saves no people, while materials found equal what the level last held.
		Assert.Equal(new[] { 0, last[1] }, new[] { stats.peopleSaved, stats.materialsFound });
	}

	[Fact]
	public void ClearingEveryWaveWinsAndTheResultsFollowFourSecondsLater()
	{
		LoadLevel();
		var winLost = WinLost;
		Waves.currentWave = Waves.maxWaves;
		Assert.True(Host.RunUntil(() => winLost.winLabel.activeSelf, 6f));
		Assert.False(winLost.uiHolder.activeSelf);
		// A loss called after the win has no effect.
		winLost.DoLost();
		Assert.False(winLost.lostLabel.activeSelf);
		var last = RunToResults();
		var stats = AppState.Instance.levelStatistics;
		Assert.True(stats.matchWon);
		Assert.Equal(last, new[] { stats.peopleSaved, stats.materialsFound });
		// This win is worth two stars.
		Assert.Equal(2, stats.starsEarned);
	}

	[Fact]
	public void NoWinWhileTheLastWaveLivesOrTheLevelIsEndless()
	{
		// INFINITE is checked with no enemies left and NORMAL with one alive; neither may show an
		// end label.
		foreach (var difficulty in new[] { LevelDifficulty.INFINITE, LevelDifficulty.NORMAL })
		{
			LoadLevel(difficulty);
			Click("Speed");
			Waves.currentWave = Waves.maxWaves;
			Waves.currentWaveUnits = difficulty == LevelDifficulty.NORMAL ? 1 : 0;
			Host.RunFor(2.2f);
			Assert.False(WinLost.labelsHolder.activeSelf);
		}
		// The loop leaves the NORMAL level loaded, so clearing its last unit wins.
		Waves.currentWaveUnits = 0;
		Assert.True(Host.RunUntil(() => WinLost.winLabel.activeSelf, 2f));
		// the win is taken once, however often the check passes in the results wait
		Host.RunFor(3f);
		// Only one real-time waiter exists, so the results switch is scheduled once.
		Assert.Single(WinLost.GetComponentsInChildren<RealTimeWaiterComponent>());
	}

	[Fact]
	public void SurrenderAsksForConfirmationThenTheLevelIsLost()
	{
		LoadLevel();
		var labels = new[] { Ui("Menu/Surrender/Ask"), Ui("Menu/Surrender/Confirm") };
		Assert.True(Click("MenuButton"));
		Assert.Equal(new[] { true, false }, Active(labels));
		Assert.True(Click("Menu/Surrender"));
		Assert.Equal(new[] { false, true }, Active(labels));
		// Closing and reopening the menu resets the surrender button to its Ask state.
		Click("MenuButton");
		Click("MenuButton");
		Assert.Equal(new[] { true, false }, Active(labels));
		Assert.False(WinLost.lostLabel.activeSelf);

		Click("Speed");
		Click("Menu/Surrender");
		Click("Menu/Surrender");
		Assert.True(WinLost.lostLabel.activeSelf);
		// the last wave cleared in the results wait does not overturn the loss
		Waves.currentWave = Waves.maxWaves;
		RunToResults();
		Assert.Equal("Defeat", Object.FindObjectOfType<ResultScreenPopulator>().levelStatus.text);
	}

	[Fact]
	public void ASaveFromTheMenuIsRestoredInPlaceOfThePredefinedAllies()
	{
		var app = LoadLevel();
		ExploredBarracks();
		Click("NextDay");
		// Two frames let the new day's spawns appear, so zombies are part of the saved units.
		Host.Step(2);
		var res = Res;
		float materials = res.materials, people = res.people;
		int score = app.levelStatistics.earnedScore;
		float progress = Find<BuildingState>("/Level/Factory").progressNow;
		var units = Units();
		Assert.Contains(units, x => x.StartsWith("Zombie"));
		Click("MenuButton");
		Assert.True(Click("Menu/Save"));

		// The app restarts: AppState reads the save back from PlayerPrefs
		Host.Reset();
		// Only the level scenes are registered again here, not the menu scenes.
		Scenes.Register();
		app = LoadLevel();
		Assert.Null(GameObject.Find("/PreDefinedAllies"));
		Assert.Equal(units, Units());
		Assert.Equal(new[] { materials, people }, new[] { Res.materials, Res.people });
		Assert.Equal(score, app.levelStatistics.earnedScore);
		// The wave counter restarts at 0 even though a day had passed before the save.
		Assert.Equal(0, Waves.currentWave);
		Assert.True(Find<BuildingState>("/Level/Barracks").explored);
		Assert.Equal(progress, Find<BuildingState>("/Level/Factory").progressNow);
		Assert.All(Object.FindObjectsOfType<HiveUnit>(), x => Assert.Equal(HiveUnit.HiveBehaviour.ROAMING_TERRITORY, x.behaviour));
	}

	[Fact]
	public void TheLevelStartsCentredAndRunningAndTheSpeedButtonGreysWhileItsSpeedHolds()
	{
		// timeScale 0 before loading shows that starting the level resets it to 1.
		Time.timeScale = 0f;
		LoadLevel();
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(new Vector3(0f, 150f, 0f), Camera.main.transform.position);
		// The initializer removes itself once the level has started.
		Assert.Null(Find<LevelStartInitalizer>(Consts.NAME_GAME));

		var speed = Ui("Speed").GetComponent<UIButton>();
		Assert.True(speed.isEnabled);
		Assert.True(Click("Speed"));
		Assert.Equal(3f, Time.timeScale);
		Host.Step();
		// The button greys on the next frame while timeScale stays at 3, and further clicks are
		// refused.
		Assert.False(speed.isEnabled);
		Assert.False(Click("Speed"));
		Time.timeScale = 1f;
		Host.Step();
		Assert.True(speed.isEnabled);
	}

	[Fact]
	public void TheTutorialPausesTheGameOnItsDay()
	{
		var app = LoadLevel();
		Click("Speed");
		var screens = new[] { Ui("TutorialScreen"), Ui("TutorialText") };
		Host.Step(10);
		Assert.Equal(new[] { false, false }, Active(screens));
		Assert.True(Click("NextDay"));
		Host.Step();
		Assert.Equal(new[] { true, true }, Active(screens));
		Assert.Equal(0f, Time.timeScale);
		float played = app.levelStatistics.timePlayed, real = app.levelStatistics.realTimePlayed;
		Host.Step(30);
		Assert.Equal(played, app.levelStatistics.timePlayed);
		// Thirty paused frames add one real second but no game time.
		Assert.Equal(real + 1f, app.levelStatistics.realTimePlayed, 3);

		Assert.True(Click("TutorialText/Continue"));
		Assert.Equal(1f, Time.timeScale);
		Host.Step();
		Assert.Equal(new[] { false, false }, Active(screens));
		Assert.True(Click("Tutorial"));
		Assert.Equal(new[] { true, true }, Active(screens));
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void HudLabelsFollowTheGame()
	{
		var app = LoadLevel();
		Host.Step();
		var res = Res;
		var score = Ui("Score").GetComponent<UILabel>();
		// The people label shows count over capacity.
		Assert.Equal(new[] { "14 / 20", "+0", "1002", "+60", "0" },
			new[] { res.peopleLabel, res.peopleIncomeLabel, res.materialsLabel, res.materialsIncomeLabel, score }.Select(x => x.text));
		Click("Speed");
		ExploredBarracks();
		Host.Step();
		// Exploring the barracks raises capacity from 20 to 26.
		Assert.Equal("14 / 26", res.peopleLabel.text);
		Assert.Equal("" + Mathf.FloorToInt(res.materials), res.materialsLabel.text);
		Assert.Equal("" + app.levelStatistics.earnedScore, score.text);
		Assert.True(app.levelStatistics.earnedScore >= 2300);
		float played = app.levelStatistics.timePlayed, real = app.levelStatistics.realTimePlayed;
		Host.RunFor(1f);
		// One real second at speed 3 adds three seconds of game time.
		Assert.Equal(played + 3f, app.levelStatistics.timePlayed, 3);
		Assert.Equal(real + 1f, app.levelStatistics.realTimePlayed, 3);
	}

	[Fact]
	public void BuildingsShowTheirTypeIconAndToasts()
	{
		LoadLevel();
		var popups = Find<PopupUiHolder>(Consts.NAME_MATERIAL_HOLDER);
		var expected = new[] {
			new { name = "MainBase", sprite = popups.buildingMainBase, title = "Main base" },
			new { name = "Barracks", sprite = popups.buildingBarracks, title = "Barracks" },
			new { name = "Factory", sprite = popups.buildingFactory, title = "Factory" },
			new { name = "House", sprite = popups.buildingLiving, title = "Living house" },
			new { name = "Warehouse", sprite = popups.buildingWarehouse, title = "Warehouse" } };
		foreach (var b in expected)
		{
			var icon = Follower<DistanceUiScaler>(b.name).transform;
			Assert.Equal(b.sprite, icon.Find("Container/BuildingType").GetComponent<UI2DSprite>().sprite2D);
			Assert.Equal(b.title, icon.Find("Container/Name").GetComponent<UILabel>().text);
		}
		Assert.Equal(new[] { "Recruiting available" }, Toasts("MainBase"));
		Assert.Empty(Toasts("Barracks"));
		Click("Speed");
		ExploredBarracks();
		Assert.Equal(new[] { "Recruiting available" }, Toasts("Barracks"));
	}

	[Fact]
	public void AFastSelectionSlotJumpsToItsHeldBuildingAndSelectsIt()
	{
		LoadLevel();
		var popups = Find<PopupUiHolder>(Consts.NAME_MATERIAL_HOLDER);
		var slots = Ui("BuildingFastSelection").GetComponent<FastSelectionListPopulator>().slots;
		// At the start only the main base is held, so only its slot is shown.
		Assert.Equal(new[] { true, false, false }, Active(slots.Select(x => x.gameObject).ToArray()));
		Assert.Equal(popups.buildingMainBase, slots[0].buildingIcon.sprite2D);
		Assert.Equal("Main base", slots[0].buildingName.text);
		Click("Speed");
		var barracks = ExploredBarracks();
		Assert.True(slots[1].gameObject.activeSelf);
		Assert.Equal(popups.buildingBarracks, slots[1].buildingIcon.sprite2D);
		Assert.Equal("Barracks", slots[1].buildingName.text);
		Host.Step();
		var baseIcon = Follower<DistanceUiScaler>("MainBase").transform;
		var barracksIcon = Follower<DistanceUiScaler>("Barracks").transform;
		// The barracks is 100 units across from the base and the camera is 150 above it, so the
		// distance is √(150² + 100²) ≈ 180.3; (180.3 − 150) / 150 ≈ 0.202, which lerps to ≈ 0.899
		// and raised to the 1.4th power gives ≈ 0.862.
		float far = Mathf.Pow(Mathf.Lerp(1f, 0.5f, (Mathf.Sqrt(150f * 150f + 100f * 100f) - 150f) / 150f), 1.4f);
		Assert.Equal(new[] { 1f, far }, new[] { baseIcon.localScale.x, barracksIcon.localScale.x });

		Assert.True(Click("BuildingFastSelection/Slot1"));
		// The camera moves over the barracks at the same height, so the two icons swap scales.
		Assert.Equal(new Vector3(100f, 150f, 0f), Camera.main.transform.position);
		Assert.Same(barracks.gameObject, Selector.selectedObject);
		Assert.True(Ui("ProductionInfantry").activeSelf);
		Host.Step();
		Assert.Equal(new[] { far, 1f }, new[] { baseIcon.localScale.x, barracksIcon.localScale.x });

		Kill(barracks.unitsInsideBuilding);
		// Losing the garrison loses the building: its slot hides at once, and it shows a toast.
		Assert.False(slots[1].gameObject.activeSelf);
		Assert.Contains("Recruiting stopped", Toasts("Barracks"));
	}
}
