using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using static Parts;
using Mode = AllySelectionDisplayManager.Mode;
using Type = BuildingSpecialType.Type;

/// <summary>
/// What the game's scenes hold, built in code: the app object that lives across scenes, the level and the
/// results screen. Application.LoadLevel runs the builders registered by Register, so that every object
/// exists before any wakes, as when the engine loads a scene file.
/// </summary>
public static class Scenes
{
	public const string LEVEL = "level_00_canyon";
	public const string RESULTS = "mainResults";

	public static void Register()
	{
		foreach (var level in Levels())
		{
			Host.RegisterScene(level.sceneName, Level);
		}
		Host.RegisterScene(RESULTS, Results);
	}

	/// <summary>The levels the menu offers (AllLevelsHolder's list).</summary>
	public static List<AllLevelsHolder.LevelMeta> Levels()
	{
		return new List<AllLevelsHolder.LevelMeta> {
			new AllLevelsHolder.LevelMeta { sceneName = LEVEL, name = "Canyon", description = "Hold the base for two days",
				image = Art("Canyon", 512), unlockedByDefault = true },
			new AllLevelsHolder.LevelMeta { sceneName = "level_01_outskirts", name = "Outskirts", description = "Clear the outskirts",
				image = Art("Outskirts", 512), bioPointsToUnlock = 3 }
		};
	}

	/// <summary>
	/// The app object (AppState, AppPurchaseManager, AppPlayGames), made from its prefab when there is none yet, as
	/// the menu's CreateFromPrefabIfNoPresent does; AppState keeps it on load.
	/// </summary>
	public static AppState AppObject()
	{
		if (AppState.Instance != null)
		{
			return AppState.Instance;
		}
		return ((GameObject)Object.Instantiate(AppPrefab())).GetComponent<AppState>();
	}

	/// <summary>The app object's prefab: AppState, AppPurchaseManager, AppPlayGames.</summary>
	public static GameObject AppPrefab()
	{
		var prefab = Prefab("AppState");
		prefab.AddComponent<AppState>();
		prefab.AddComponent<AppPurchaseManager>();
		prefab.AddComponent<AppPlayGames>();
		return prefab;
	}

	/// <summary>
	/// The level: a main base held from the start with two infantry in it, a barracks and a factory that a
	/// militiaman and a van explore (the factory hides a zombie), a living house and a warehouse left alone, roads
	/// across the map, a civilian caught in the open by the north-east wave point, and two days of zombies coming
	/// from the north-east and the north-west. Zombies reach 12: a follower aims within 20 of its target and a hive
	/// unit stops within 20.5 of its place, so a shorter reach would seldom bite.
	/// </summary>
	public static void Level()
	{
		NavMesh.ClearAreas();

		// Units and levels, and the clips of the orders' and deaths' sound groups
		GameObject bullet, claw;
		var units = UnitsHolder(out bullet, out claw);
		foreach (var group in new[] { ORDER_MOVE_SOUND, ORDER_ATTACK_SOUND, DEATH_SOUND })
		{
			SoundManager.AddToGroup(group, new AudioClip(group, 0.5f));
		}

		// Map: roads across it, then the buildings (their areas lie over the roads)
		var roads = Root("Roads");
		foreach (var size in new[] { new Vector3(400f, 1f, 10f), new Vector3(10f, 1f, 400f) })
		{
			var road = Child(roads.transform, "Road" + roads.transform.childCount);
			road.layer = Consts.ENV_ROADS_LAYER;
			road.transform.position = new Vector3(0f, -0.5f, 0f);
			Box(road, size, false);
			NavMesh.AddArea(Vector3.zero, size, Consts.NAV_MESH_ROAD_LAYER_ID);
		}
		var level = Root("Level").transform;
		var mainBase = Building(level, "MainBase", Vector3.zero, 30f, Type.ALLY_MAIN, (b, t) => {
			b.size = 3; b.defence = 10; b.explored = true; b.alwaysCaptured = true; t.materialsGainPm = 60f; });
		Building(level, "Barracks", new Vector3(100f, 0f, 0f), 30f, Type.ALLY_BARRACKS, (b, t) => {
			b.size = 1; b.defence = 6; b.recruits = 6; b.resources = 300; b.captureMultiplier = 3f; });
		Building(level, "Factory", new Vector3(0f, 0f, -100f), 30f, Type.CIV_FACTORY, (b, t) => {
			b.size = 1; b.defence = 4; b.resources = 500; b.enemyCount = 1; b.captureMultiplier = 3f;
			t.materialsGainPm = 40f; t.resourceLimit = 60f; });
		Building(level, "House", new Vector3(-100f, 0f, 0f), 30f, Type.CIV_LIVING, (b, t) => {
			b.size = 2; b.recruits = 12; b.enemyCount = 3; t.peopleGainPm = 10f; t.resourceLimit = 20f; });
		Building(level, "Warehouse", new Vector3(0f, 0f, 100f), 30f, Type.CIV_WAREHOUSE, (b, t) => {
			b.size = 1; b.resources = 1500; b.enemyCount = 2; });

		// Cameras
		var camera = Root("MapCamera", new Vector3(0f, 150f, -60f));
		camera.tag = "MainCamera";
		camera.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
		camera.AddComponent<Camera>();
		var mapMover = camera.AddComponent<CameraMapMover>();

		// The game's managers
		var game = Root("Game");
		var resources = game.AddComponent<ResourcesManager>();
		resources.people = 20f;
		resources.materials = 1000f;
		game.AddComponent<HiveMind>().playerBase = mainBase;
		var winLost = game.AddComponent<WinLostScript>();
		game.AddComponent<SaveManager>();
		game.AddComponent<LevelStartInitalizer>().gameCamera = mapMover;
		game.AddComponent<LevelTimeStatisticsUpdater>();

		// The UI
		var uiRoot = Child(game.transform, "GameUiRoot");
		uiRoot.layer = Consts.LAYER_UI;
		var uiCamera = Widget<Camera>(uiRoot.transform, "Camera");
		uiCamera.orthographic = true;
		uiCamera.orthographicSize = 1f;
		var selector = uiRoot.AddComponent<UnitSelector>();
		selector.uiCam = uiCamera;
		selector.uiMask = 1 << Consts.LAYER_UI;
		var ui = Child(uiRoot.transform, "UIHolder").transform;
		resources.peopleLabel = Widget<UILabel>(ui, "People");
		resources.peopleIncomeLabel = Widget<UILabel>(ui, "PeopleIncome");
		resources.materialsLabel = Widget<UILabel>(ui, "Materials");
		resources.materialsIncomeLabel = Widget<UILabel>(ui, "MaterialsIncome");
		Widget<UILabel>(ui, "Score").gameObject.AddComponent<ScoreShower>();
		Widget<UIButton>(ui, "Speed").gameObject.AddComponent<TimeFastener>();
		var deselect = Widget<UIButton>(ui, "Deselect").gameObject;
		deselect.AddComponent<DeselectObjectOnClick>().selector = selector;
		selector.uiDeselectButton = deselect;
		var underAttack = Widget<UILabel>(ui, "BaseUnderAttackLabel").gameObject;

		var unitInfo = Child(ui, Consts.NAME_SELECTION_UI_HOLDER).transform;
		var rank = Widget<UIButton>(unitInfo, Consts.SELECTION_CHILD_UPGRADE_BUTTON, "").gameObject.AddComponent<RankElementResourceBlocker>();
		rank.sprite = Widget<UI2DSprite>(unitInfo, "RankIcon");
		Fill(rank);
		Widget<UIButton>(unitInfo, Consts.SELECTION_CHILD_HEAL_BUTTON, "").gameObject.AddComponent<HealElementResourceBlocker>();
		Widget<UIButton>(unitInfo, Consts.SELECTION_CHILD_INFO_BUTTON).gameObject.AddComponent<InfoElementShower>();
		var scout = Widget<UIButton>(unitInfo, "Scout").gameObject.AddComponent<ScoutCommand>();
		scout.button = scout.GetComponent<UIButton>();
		scout.sprite = scout.gameObject.AddComponent<UI2DSprite>();
		scout.enableColor = Color.green;
		scout.disableColor = Color.grey;
		foreach (var name in new[] { "", "Vehicle", "Enemy" })
		{
			Widget<UI2DSprite>(unitInfo, Consts.SELECTION_CHILD_LABEL_NAME + name);
		}
		Widget<UIProgressBar>(unitInfo, Consts.SELECTION_CHILD_HEALTH_NAME);

		var unexplored = Child(ui, Consts.NAME_BUILDING_UNEXPLORED_SELECTION_UI_HOLDER).transform;
		foreach (var name in new[] { "ObjectName", "ResourcesInfo/HumanResourcesLabel", "ResourcesInfo/MaterialResourcesLabel", "ResourcesInfo/DangerlResourcesLabel" })
		{
			Widget<UILabel>(unexplored, name);
		}
		Widget<UI2DSprite>(unexplored, "ResourcesInfo/DangerIcon");
		var explored = Child(ui, Consts.NAME_BUILDING_EXPLORED_SELECTION_UI_HOLDER).transform;
		foreach (var name in new[] { "ObjectName", "DefenceLabel", "ResourceLabelIncome", "ResourceLabelLeft" })
		{
			Widget<UILabel>(explored, name);
		}
		Widget<UI2DSprite>(explored, "ResourceIconMaterial");
		Widget<UI2DSprite>(explored, "ResourceIconPeople");

		var fast = Widget<FastSelectionListPopulator>(ui, "BuildingFastSelection");
		fast.slots = new List<BuildingFastSelection>();
		for (int i = 0; i < 3; i++)
		{
			var slot = Widget<UIButton>(fast.transform, "Slot" + i).gameObject.AddComponent<BuildingFastSelection>();
			slot.camera = mapMover;
			slot.selector = selector;
			slot.buildingIcon = Widget<UI2DSprite>(slot.transform, "Icon");
			slot.buildingName = Widget<UILabel>(slot.transform, "Name");
			fast.slots.Add(slot);
		}

		var labels = Child(uiRoot.transform, "ResultLabels");
		winLost.labelsHolder = labels;
		winLost.winLabel = Widget<UILabel>(labels.transform, "Win", Localization.Get("RESULTS_WIN")).gameObject;
		winLost.lostLabel = Widget<UILabel>(labels.transform, "Lost", Localization.Get("RESULTS_LOST")).gameObject;
		winLost.uiHolder = ui.gameObject;

		// The level's menu (save; surrender after a confirmation), the next-day button and the tutorial that pauses day 1
		var menu = Child(ui, "Menu");
		Widget<UIButton>(ui, "MenuButton").gameObject.AddComponent<HideShowButton>().reverse = new[] { menu };
		var save = Widget<UIButton>(menu.transform, "Save", "Save").gameObject.AddComponent<ClickMover>();
		save.target = game;
		save.eventName = "DoSave";
		var surrender = Widget<UIButton>(menu.transform, "Surrender").gameObject.AddComponent<SurrenderButton>();
		surrender.winLost = winLost;
		surrender.hider = menu;
		var ask = Widget<UILabel>(surrender.transform, "Ask");
		ask.text = "Surrender";
		var confirm = Widget<UILabel>(surrender.transform, "Confirm");
		confirm.text = "Sure?";
		surrender.lables = new[] { ask.gameObject, confirm.gameObject };
		Widget<UIButton>(ui, "NextDay").gameObject.AddComponent<WaveSkipper>();
		var tutorial = Widget<UIButton>(ui, "Tutorial").gameObject.AddComponent<InGameTutorialButton>();
		tutorial.visibleStartingFromWave = 1;
		tutorial.tutorialScreen = Child(ui, "TutorialScreen");
		tutorial.tutorialScreenSub = Widget<UILabel>(ui, "TutorialText").gameObject;
		tutorial.tutorialScreenSub.GetComponent<UILabel>().text = "Zombies come every day: hold the main base";
		var resume = Widget<UIButton>(tutorial.tutorialScreenSub.transform, "Continue", "Continue").gameObject;
		resume.AddComponent<HideShowButton>().reverse = new[] { tutorial.tutorialScreen, tutorial.tutorialScreenSub };
		var normalSpeed = resume.AddComponent<TimeFastener>();
		normalSpeed.fastenValue = 1f;
		normalSpeed.disableOnMatch = false;

		// Materials and popup prefabs
		var holderObject = Child(game.transform, "Holder");
		var materials = holderObject.AddComponent<BuildingMaterialHolder>();
		materials.selected = new Material("Selected") { color = Color.yellow };
		materials.exploredAllied = new Material("ExploredAllied") { color = Color.green };
		materials.unexplored = new Material("Unexplored") { color = Color.grey };
		materials.exploredEmpty = new Material("ExploredEmpty") { color = Color.white };
		materials.exploredEnemy = new Material("ExploredEnemy") { color = Color.red };
		var popups = holderObject.AddComponent<PopupUiHolder>();
		popups.actionProgressPrefab = ProgressPopup("ActionProgress");
		popups.actionCaptureProgressPrefab = ProgressPopup("CaptureProgress");
		popups.hudTextPrefab = Prefab("HudText");
		popups.hudTextPrefab.AddComponent<HUDText>();
		popups.hudTextPrefab.AddComponent<UIFollowTarget>();
		popups.buildingSpecialInfoPrefab = Prefab("BuildingSpecialInfo");
		popups.buildingSpecialInfoPrefab.AddComponent<UIFollowTarget>();
		var scaler = popups.buildingSpecialInfoPrefab.AddComponent<DistanceUiScaler>();
		scaler.minDistance = 150f;
		scaler.minDistanceScale = 1f;
		scaler.maxDistance = 300f;
		scaler.maxDistanceScale = 0.5f;
		Widget<UI2DSprite>(popups.buildingSpecialInfoPrefab.transform, "Container/BuildingType");
		Widget<UILabel>(popups.buildingSpecialInfoPrefab.transform, "Container/Name");
		popups.unitInfoHolder = Fill(Prefab("UnitInfo").AddComponent<UnitStatShower>()).gameObject;
		popups.productionInfantryUi = ProductionList(ui, "ProductionInfantry");
		popups.productionVehicleUi = ProductionList(ui, "ProductionVehicle");
		Fill(popups);
		// the base is held from the start, so its fast-selection slot is filled before its icon is made
		mainBase.GetComponent<BuildingSpecialType>().currentIcon = popups.buildingMainBase;

		// Pools: units and enemies under /Game/Pool, effects and particles at the root
		var pool = Child(game.transform, "Pool").transform;
		Pool(pool, Consts.POOL_UNITS, units.infantry.Concat(units.vehicle).ToArray());
		Pool(pool, Consts.POOL_ENEMIES, units.enemies);
		var sound = Prefab("PlaySource");
		sound.AddComponent<EffectPlayer>();
		Pool(null, Consts.POOL_EFFECTS, Effect("DieAnimation", 1f), sound, bullet, claw);
		Pool(null, "Particles", Effect("ResourceVulcanMaterial", 2f), Effect("ResourceVulcanPeople", 2f));

		// Waves: a wave point for each day
		var waves = Root("SpawnSources").AddComponent<EnemyWavesGenerator>();
		WavePoint(waves.transform, "WavePointNorthEast", new Vector3(150f, 0f, 150f), 1, units.enemies[0], 4);
		WavePoint(waves.transform, "WavePointNorthWest", new Vector3(-150f, 0f, 150f), 2, units.enemies[0], 4);

		// The allies placed by the level
		var allies = Root("PreDefinedAllies").transform;
		Ally(allies, units.infantry[2], mainBase.transform.position);
		Ally(allies, units.infantry[2], mainBase.transform.position);
		Ally(allies, units.infantry[1], new Vector3(100f, 0f, 0f));
		Ally(allies, units.vehicle[0], new Vector3(0f, 0f, -100f));
		Ally(allies, units.infantry[0], new Vector3(140f, 0f, 140f));

		// Panels that show on selection or events start hidden
		foreach (var hidden in new[] { deselect, underAttack, unitInfo.gameObject, unexplored.gameObject, explored.gameObject,
			labels, winLost.winLabel, winLost.lostLabel, menu, tutorial.tutorialScreen, tutorial.tutorialScreenSub })
		{
			hidden.SetActive(false);
		}
		fast.slots.ForEach(x => x.gameObject.SetActive(false));
	}

	/// <summary>
	/// /BaseElementsUnitsHolder, the same in the level and the menu: the unit prefabs (AllUnitsHolder; the Sniper and
	/// the Devastator must be bought in the menu) with their projectiles, and the levels (AllLevelsHolder).
	/// </summary>
	public static AllUnitsHolder UnitsHolder(out GameObject bullet, out GameObject claw)
	{
		var holder = Root("BaseElementsUnitsHolder");
		var units = holder.AddComponent<AllUnitsHolder>();
		holder.AddComponent<AllLevelsHolder>().levels = Levels();
		bullet = Projectile("Bullet", 150f);
		claw = Projectile("Claw", 60f);
		units.infantry = new[] {
			Unit("Civilian", Mode.INFANTRY, Gun(15f, 1.5f, 5f, 3f, 1f), bullet, s => {
				s.maxHealth = 50f; s.speed = 8f; s.peopleConsumed = 1; s.mineralsConsumed = 50; s.hiddenInSelection = true; }),
			Unit("LightMilitia", Mode.INFANTRY, Gun(25f, 1f, 12f, 8f, 4f), bullet, s => {
				s.maxHealth = 80f; s.speed = 9f; s.peopleConsumed = 2; s.mineralsConsumed = 100; s.fastCapturer = true; }),
			Unit("RegularInfantry", Mode.INFANTRY, Gun(30f, 1.2f, 18f, 12f, 6f), bullet, s => {
				s.maxHealth = 120f; s.armor = 2f; s.speed = 8f; s.mineralsConsumed = 200; s.buildingBonusToDistance = true; }),
			Unit("Sniper", Mode.INFANTRY, Gun(45f, 2.5f, 40f, 20f, 8f), bullet, s => {
				s.maxHealth = 60f; s.speed = 7f; s.peopleConsumed = 1; s.mineralsConsumed = 300; s.unlockPrice = 1000; })
		};
		units.vehicle = new[] {
			Unit("Van", Mode.VEHICLE, Gun(28f, 0.5f, 8f, 8f, 4f), bullet, s => {
				s.maxHealth = 250f; s.armorType = UnitStats.ArmorType.MEDIUM; s.armor = 5f; s.speed = 14f; s.peopleConsumed = 3;
				s.mineralsConsumed = 400; s.buildingDoubleProductionSpeed = true; }),
			Unit("Devastator", Mode.VEHICLE, Gun(40f, 2f, 30f, 30f, 25f), bullet, s => {
				s.maxHealth = 600f; s.armorType = UnitStats.ArmorType.HEAVY; s.armor = 10f; s.speed = 10f; s.peopleConsumed = 4;
				s.mineralsConsumed = 1500; s.unlockPrice = 3000; })
		};
		units.enemies = new[] {
			Unit("Zombie", Mode.ENEMY, Gun(12f, 1f, 10f, 7f, 4f), claw, s => {
				s.maxHealth = 40f; s.speed = 6f; s.peopleConsumed = 0; s.killScore = 10; s.creepLevelUp = true; })
		};
		return units;
	}

	/// <summary>The results screen: ResultScreenPopulator with its labels and backgrounds, the rating prompt and the
	/// button back to the menu.</summary>
	public static void Results()
	{
		NavMesh.ClearAreas();
		var screen = Fill(Root("ResultScreen").AddComponent<ResultScreenPopulator>()).transform;
		screen.gameObject.AddComponent<RateDialogShower>();
		Widget<UIButton>(screen, "Menu").gameObject.AddComponent<PlaySceneOnClick>().sceneName = MenuScenes.MENU;
	}

	/// <summary>A popup prefab following a building: a label and a progress slider.</summary>
	static GameObject ProgressPopup(string name)
	{
		var go = Prefab(name);
		go.AddComponent<UIFollowTarget>();
		Widget<UILabel>(go.transform, PopupUiHolder.CHILD_LABEL_NAME);
		Widget<UISlider>(go.transform, PopupUiHolder.CHILD_PROGRESS_NAME);
		return go;
	}

	/// <summary>A hidden production list with three slots, each with the unit's costs and a buy button.</summary>
	static GameObject ProductionList(Transform ui, string name)
	{
		var list = Widget<ProductionListInfoPopulator>(ui, name);
		list.slots = new GameObject[3];
		for (int i = 0; i < list.slots.Length; i++)
		{
			var slot = Child(list.transform, "Slot" + i);
			slot.AddComponent<ElementReourceBlocker>();
			Fill(slot.AddComponent<UnitBuyInfoPopulator>());
			Widget<UIButton>(slot.transform, "Background").gameObject.AddComponent<ClickMover>();
			list.slots[i] = slot;
		}
		list.gameObject.SetActive(false);
		return list.gameObject;
	}

	/// <summary>A wave point (a pattern EnemyWavesGenerator copies on its day) releasing count enemies.</summary>
	static void WavePoint(Transform parent, string name, Vector3 position, int wave, GameObject enemy, int count)
	{
		var go = Child(parent, name);
		go.transform.position = position;
		go.tag = Consts.TAG_SPAWN_SOURCE;
		var point = go.AddComponent<WavePointManager>();
		point.wave = wave;
		point.radius = 10f;
		point.creeps = new List<WavePointManager.WaveObjectDescription> {
			new WavePointManager.WaveObjectDescription { monsterPrefab = enemy, monsterCount = count }
		};
		point.spawnDisplay = Child(go.transform, "Display");
		point.spawnDisplay.SetActive(false);
		go.SetActive(false);
	}

	/// <summary>A SingleUnitSpawner placing an ally (own tag, so into the Units pool).</summary>
	static void Ally(Transform parent, GameObject prefab, Vector3 position)
	{
		var go = Child(parent, "Spawner" + parent.childCount);
		go.tag = Consts.TAG_UNIT;
		go.transform.position = position;
		go.AddComponent<SingleUnitSpawner>().prefab = prefab.transform;
	}
}
