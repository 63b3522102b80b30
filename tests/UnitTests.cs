/*
 * Play-mode tests that drive the level scene frame by frame through Host.Step and Host.RunUntil,
 * and check what the selection UI and the units do. A tap is simulated by moving the main camera
 * over a world point and raising a tap gesture at its screen position, while UI buttons are
 * pressed through UICamera.Click. Helpers find objects by their scene path, and enemies are
 * spawned from the enemy pool wherever a test needs them. Each test starts by loading the level,
 * either directly or through Select.
 */
using System.Linq;
using System.Reflection;
using PathologicalGames;
using UnityEngine;
using Vectrosity;
using Xunit;

/// <summary>Selecting units and buildings by tap, orders, the rank, heal and info buttons, and scouting, on the level scene.</summary>
public class UnitTests : GameTest
{
	/// <summary>
	/// Scene paths of the UI holder, the unit info panel and the unexplored-building panel; the
	/// widget paths in the tests are built on top of these.
	/// </summary>
	const string UI = "/Game/GameUiRoot/UIHolder/", INFO = UI + "SelectedUnitInfo/", UNEXPLORED = UI + "SelectedUnexploredBuildingInfo/";

	static UnitSelector Selector() { return Find<UnitSelector>("/Game/GameUiRoot"); }

	static ResourcesManager Resources() { return Find<ResourcesManager>("/Game"); }

	/// <summary>
	/// First throws if no active unit carries the name, so a test fails at once when the scene
	/// lacks it.
	/// </summary>
	static UnitStats Unit(string name) { return Object.FindObjectsOfType<UnitStats>().First(x => x.name == name && x.gameObject.activeInHierarchy); }

	/// <summary>
	/// GameObject.Find returns only active objects, so a hidden widget counts as not shown just as
	/// a missing one does.
	/// </summary>
	static bool Shown(string path) { return GameObject.Find(path) != null; }

	static string Text(string path) { return Find<UILabel>(path).text; }

	/// <summary>
	/// The tests read a false result as the button not acting, for example an upgrade the player
	/// cannot afford.
	/// </summary>
	static bool Click(string path) { return UICamera.Click(GameObject.Find(path)); }

	/// <summary>The player scrolls the map over the point and taps it.</summary>
	static void Tap(Vector3 world)
	{
		// The camera keeps its height and only slides over the point, so the point is on screen
		// before it is projected.
		var cam = Camera.main.transform;
		cam.position = new Vector3(world.x, cam.position.y, world.z);
		// WorldToScreenPoint uses the camera's current transform, so this must come after the
		// move; the following Step lets the tap be handled in a frame.
		Gesture.RaiseTap(Camera.main.WorldToScreenPoint(world));
		Host.Step();
	}

	/// <summary>Loads the level and selects the first living unit of that name.</summary>
	static UnitStats Select(string name)
	{
		LoadLevel();
		var unit = Unit(name);
		Tap(unit.transform.position);
		return unit;
	}

	static UnitStats Zombie(Vector3 at)
	{
		var pool = PoolManager.Pools[Consts.POOL_ENEMIES];
		// Spawns with no rotation at the given point, which the tests put at height 2.
		return pool.Spawn(pool.prefabs["Zombie"], at, Quaternion.identity).GetComponent<UnitStats>();
	}

	static VectorLine Circle(UnitStats unit)
	{
		// Reads the private circleAttack field by reflection; if that field is renamed, GetField
		// returns null and the GetValue call throws.
		return (VectorLine)typeof(AllySelectionDisplayManager).GetField("circleAttack", BindingFlags.NonPublic | BindingFlags.Instance)
			.GetValue(unit.GetComponent<AllySelectionDisplayManager>());
	}

	static void AssertNothingSelected()
	{
		Assert.Null(Selector().selectedObject);
		// Checks both the selector state and the panel, since the health bar and the Deselect
		// button are hidden when nothing is selected.
		Assert.False(Shown(INFO + "Health") || Shown(UI + "Deselect"));
	}

	/// <summary>
	/// Distance on the ground plane only, so the height of 2 given to spawned zombies does not
	/// count against a target placed at height 0.
	/// </summary>
	static float Flat(Vector3 a, Vector3 b) { return Vector2.Distance(new Vector2(a.x, a.z), new Vector2(b.x, b.z)); }

	[Fact]
	public void TappingAnOwnUnitSelectsItAndShowsItsPanel()
	{
		var unit = Select("RegularInfantry");

		Assert.Same(unit.gameObject, Selector().selectedObject);
		Assert.True(Shown(UI + "Deselect"));
		Assert.Same(unit.bigMainIcon, Find<UI2DSprite>(INFO + "BigIcon").sprite2D);
		Assert.False(Shown(INFO + "BigIconVehicle") || Shown(INFO + "BigIconEnemy"));
		Assert.Equal(1f, Find<UIProgressBar>(INFO + "Health").value);
		Assert.True(Shown(INFO + "UpgradeButton") && Shown(INFO + "HealButton") && Shown(INFO + "InfoButton") && Shown(INFO + "Scout"));
		Assert.Same(Find<RankElementResourceBlocker>(INFO + "UpgradeButton").rank1, Find<UI2DSprite>(INFO + "RankIcon").sprite2D);
		// One more frame passes before the attack circle is checked.
		Host.Step();
		var circle = Circle(unit);
		Assert.True(circle.active);
		Assert.Equal(unit.transform.position, circle.vectorObject.transform.position);
		// the range with the main base's bonus
		Assert.Equal(42f, circle.points3[0].magnitude, 3);

		// With a maximum health of 120, as the info popup shows, 30 health makes the bar read 30 /
		// 120 = 0.25.
		unit.health = 30f;
		Host.Step();
		Assert.Equal(0.25f, Find<UIProgressBar>(INFO + "Health").value);
	}

	[Fact]
	public void EnemiesVehiclesAndBuildingsShowTheirOwnPanelsAndDeselectClearsThem()
	{
		LoadLevel();
		// The enemy panel has its own icon and shows only the info button, with no rank, upgrade,
		// heal or scout controls.
		var zombie = Zombie(new Vector3(0f, 2f, 50f));
		Tap(zombie.transform.position);
		Assert.Same(zombie.gameObject, Selector().selectedObject);
		Assert.Same(zombie.bigMainIcon, Find<UI2DSprite>(INFO + "BigIconEnemy").sprite2D);
		Assert.False(Shown(INFO + "BigIcon") || Shown(INFO + "RankIcon") || Shown(INFO + "UpgradeButton") || Shown(INFO + "HealButton") || Shown(INFO + "Scout"));
		Assert.True(Shown(INFO + "InfoButton"));

		// an own unit replaces the enemy; a vehicle has no scout button
		var van = Unit("Van");
		Tap(van.transform.position);
		Assert.Same(van.gameObject, Selector().selectedObject);
		Assert.True(Shown(INFO + "BigIconVehicle") && Shown(INFO + "UpgradeButton"));
		Assert.False(Shown(INFO + "BigIcon") || Shown(INFO + "Scout") || Circle(zombie).active);

		Assert.True(Click(UI + "Deselect"));
		AssertNothingSelected();
		// Deselecting hides the vehicle's attack circle along with the panel.
		Assert.False(Circle(van).active);

		// unexplored buildings show banded counts, and no danger row without enemies
		Tap(new Vector3(-100f, 0f, 0f));
		// Each tapped point hits a building; resource counts are shown as a band word followed by
		// the exact number.
		Assert.Equal("Living house", Text(UNEXPLORED + "ObjectName"));
		Assert.Equal("A lot (12)", Text(UNEXPLORED + "ResourcesInfo/HumanResourcesLabel"));
		Assert.Equal("None", Text(UNEXPLORED + "ResourcesInfo/MaterialResourcesLabel"));
		Assert.Equal("Few (3)", Text(UNEXPLORED + "ResourcesInfo/DangerlResourcesLabel"));
		Tap(new Vector3(100f, 0f, 10f));
		Assert.Equal("Barracks", Text(UNEXPLORED + "ObjectName"));
		Assert.Equal("Some (6)", Text(UNEXPLORED + "ResourcesInfo/HumanResourcesLabel"));
		Assert.Equal("Few (300)", Text(UNEXPLORED + "ResourcesInfo/MaterialResourcesLabel"));
		Assert.False(Shown(UNEXPLORED + "ResourcesInfo/DangerIcon") || Shown(UNEXPLORED + "ResourcesInfo/DangerlResourcesLabel"));
		Tap(new Vector3(0f, 0f, 100f));
		Assert.Equal("A lot (1500)", Text(UNEXPLORED + "ResourcesInfo/MaterialResourcesLabel"));

		// an explored building shows its defence and live income instead
		Tap(new Vector3(10f, 0f, -10f));
		// Tapping an explored building hides the unexplored panel and shows the explored one
		// instead.
		Assert.False(Shown(UNEXPLORED + "ObjectName"));
		Assert.Equal("Main base", Text(UI + "SelectedExploredBuildingInfo/ObjectName"));
		Assert.Equal("Good defence (10)", Text(UI + "SelectedExploredBuildingInfo/DefenceLabel"));
		Assert.Equal("+60", Text(UI + "SelectedExploredBuildingInfo/ResourceLabelIncome"));
		Assert.True(Click(UI + "Deselect"));
		Assert.False(Shown(UI + "SelectedExploredBuildingInfo/ObjectName"));

		// a building's title selects it when nothing is selected, and leaves a selected unit selected
		Assert.True(Click("/Level/House/Title"));
		Assert.Same(GameObject.Find("/Level/House"), Selector().selectedObject);
		Assert.Equal("Living house", Text(UNEXPLORED + "ObjectName"));
		Assert.True(Click(UI + "Deselect"));
		Tap(van.transform.position);
		Assert.True(Click("/Level/Barracks/Title"));
		Assert.Same(van.gameObject, Selector().selectedObject);
		Assert.False(Shown(UNEXPLORED + "ObjectName"));
	}

	[Fact]
	public void ASelectedUnitsDeathClearsTheSelection()
	{
		var unit = Select("LightMilitia");
		// At zero health the unit is deactivated within one frame, and the selection is cleared
		// with it.
		unit.health = 0f;
		Host.Step();
		Assert.False(unit.gameObject.activeSelf);
		AssertNothingSelected();
	}

	[Fact]
	public void TappingARoadSendsTheSelectedUnitThere()
	{
		var unit = Select("RegularInfantry");
		var mover = unit.GetComponent<UnitMover>();
		var target = new Vector3(50f, 0f, 0f);
		Tap(target);

		AssertNothingSelected();
		// Exactly one sound is played: the move order sound.
		Assert.Equal(new[] { Parts.ORDER_MOVE_SOUND }, SoundManager.played.Select(x => x.name));
		Assert.Equal(UnitMover.State.MOVING, mover.state);
		// RunUntil reports whether the condition became true within the given limit, here 20.
		Assert.True(Host.RunUntil(() => mover.state == UnitMover.State.IDLE, 20f));
		// The unit ends within the default circle radius of the tapped point.
		Assert.True(Flat(unit.transform.position, target) < Consts.DEFAULT_CIRCLE_RADIUS);
	}

	[Fact]
	public void TappingAnEnemySendsTheSelectedUnitToAttackIt()
	{
		var unit = Select("LightMilitia");
		var mover = unit.GetComponent<UnitMover>();
		// The zombie is spawned 170 along x, far enough away that the unit has to walk before it
		// can fight.
		var zombie = Zombie(new Vector3(170f, 2f, 0f));
		var start = unit.transform.position;
		Tap(zombie.transform.position);

		AssertNothingSelected();
		Assert.Equal(new[] { Parts.ORDER_ATTACK_SOUND }, SoundManager.played.Select(x => x.name));
		Assert.Equal(UnitMover.State.FOLLOWING, mover.state);
		Assert.Same(zombie.gameObject, mover.followedTarget);
		Assert.True(Host.RunUntil(() => !zombie.gameObject.activeSelf, 30f));
		// Both checks together show the unit walked over and stopped within its own attack
		// distance.
		Assert.True(Flat(unit.transform.position, start) > 10f);
		Assert.True(Flat(unit.transform.position, zombie.transform.position) < unit.getDistance());

		// sent onto another zombie that something else kills first, it stops following it
		Tap(unit.transform.position);
		var other = Zombie(new Vector3(170f, 2f, 100f));
		Tap(other.transform.position);
		Assert.Same(other.gameObject, mover.followedTarget);
		// Sending DoShildlessDamage with 1000 kills the zombie from outside, not through the
		// unit's own attack.
		other.SendMessage("DoShildlessDamage", 1000f);
		Host.Step();
		Assert.Equal(UnitMover.State.IDLE, mover.state);

		// one it fights that goes back to its pool leaves it out of combat
		var attacker = unit.GetComponent<UnitEnemyAttacker>();
		// Spawned 8 away along x, so it is close enough to start a fight within 5.
		var near = Zombie(unit.transform.position + new Vector3(8f, 2f, 0f));
		Assert.True(Host.RunUntil(() => attacker.fightingWithTarget, 5f));
		// Despawn returns the zombie to its pool instead of killing it, and this path must also
		// end the fight.
		PoolManager.Pools[Consts.POOL_ENEMIES].Despawn(near.transform);
		Host.Step();
		Assert.False(attacker.fightingWithTarget);
	}

	[Fact]
	public void TapsOffTheRoadsOrWithAnEnemySelectedGiveNoOrder()
	{
		var unit = Select("RegularInfantry");
		// This point is off the roads: the unit stays selected and no order sound is played.
		Tap(new Vector3(50f, 0f, 50f));
		Assert.Same(unit.gameObject, Selector().selectedObject);
		Assert.Empty(SoundManager.played);

		// another own unit takes over the selection
		var other = Unit("LightMilitia");
		Tap(other.transform.position);
		Assert.Same(other.gameObject, Selector().selectedObject);
		Assert.False(Circle(unit).active);

		// with an enemy selected a road is no command, and a building replaces the selection
		Assert.True(Click(UI + "Deselect"));
		var zombie = Zombie(new Vector3(50f, 2f, 50f));
		Tap(zombie.transform.position);
		// With an enemy selected, a road tap gives no order and the enemy stays selected.
		Tap(new Vector3(50f, 0f, 0f));
		Assert.Same(zombie.gameObject, Selector().selectedObject);
		Tap(new Vector3(-100f, 0f, 0f));
		Assert.Equal("Living house", Text(UNEXPLORED + "ObjectName"));
		Assert.Empty(SoundManager.played);
		// Tapping the enemy left the infantry unit idle.
		Assert.Equal(UnitMover.State.IDLE, unit.GetComponent<UnitMover>().state);
	}

	[Fact]
	public void TheUpgradeButtonChargesTheNextRanksCostUpToTheTopRank()
	{
		var unit = Select("RegularInfantry");
		var resources = Resources();
		Host.Step();
		// 200 materials a unit: the next rank costs 100 + 200 * 2^rank
		Assert.Equal("300", Text(INFO + "UpgradeButton/Label"));
		float before = resources.materials;
		// At rank 0 the cost is 100 + 200 * 1 = 300, so the click succeeds and takes exactly 300.
		Assert.True(Click(INFO + "UpgradeButton"));
		Assert.Equal(1, unit.rank);
		Assert.Equal(before - 300f, resources.materials);
		Host.Step();
		Assert.Equal("500", Text(INFO + "UpgradeButton/Label"));
		Assert.Same(Find<RankElementResourceBlocker>(INFO + "UpgradeButton").rank2, Find<UI2DSprite>(INFO + "RankIcon").sprite2D);

		// one short of the cost is not enough
		resources.materials = 499f;
		Host.Step();
		// 499 is one short of the 500 that rank 1 needs, so the click fails and the rank stays at
		// 1.
		Assert.False(Click(INFO + "UpgradeButton"));
		Assert.Equal(1, unit.rank);

		resources.materials = 10000f;
		Host.Step();
		// A frame passes after each click so that the price and the button refresh before the next
		// purchase.
		for (int i = 0; i < 3; i++)
		{
			Assert.True(Click(INFO + "UpgradeButton"));
			Host.Step();
		}
		Assert.Equal(4, unit.rank);
		// The three upgrades go from rank 1 to 2 for 500, rank 2 to 3 for 900 and rank 3 to 4 for
		// 1700, which leaves 6900.
		Assert.Equal(10000f - 500f - 900f - 1700f, resources.materials, 0);
		// Rank 4 is the top rank; the rank icons run one ahead of the rank number, so rank 0 shows
		// rank1 and rank 4 shows rank5.
		Assert.Equal("Top rank", Text(INFO + "UpgradeButton/Label"));
		Assert.False(Click(INFO + "UpgradeButton"));
		Assert.Same(Find<RankElementResourceBlocker>(INFO + "UpgradeButton").rank5, Find<UI2DSprite>(INFO + "RankIcon").sprite2D);
	}

	[Fact]
	public void TheHealButtonChargesForTheMissingHealthOfADamagedUnit()
	{
		var unit = Select("RegularInfantry");
		var resources = Resources();
		Host.Step();
		// At full health the heal button does not act.
		Assert.False(Click(INFO + "HealButton"));

		// (200 + 100) * 0.3 * the missing three quarters
		unit.health = 30f;
		Host.Step();
		// 300 * 0.3 * 0.75 = 67.5, which the label shows as 68; the click then takes exactly that
		// amount.
		Assert.Equal("68", Text(INFO + "HealButton/Label"));
		float before = resources.materials;
		Assert.True(Click(INFO + "HealButton"));
		Assert.Equal(unit.maxHealth, unit.health);
		Assert.Equal(before - 68f, resources.materials);

		// a small wound costs at least 40%, and the rank raises the price: (200 + 400) * 0.3 * 2 * 0.4
		unit.rank = 2;
		unit.health = 119f;
		Host.Step();
		// The missing 1 of 120 is below the 40% minimum, so 600 * 0.3 * 2 * 0.4 = 144.
		Assert.Equal("144", Text(INFO + "HealButton/Label"));
		resources.materials = 143f;
		Host.Step();
		// 143 is one short of 144, so the heal is refused.
		Assert.False(Click(INFO + "HealButton"));
	}

	[Fact]
	public void TheInfoButtonOpensAPopupWithTheUnitsFigures()
	{
		var unit = Select("RegularInfantry");
		Assert.True(Click(INFO + "InfoButton"));
		Host.Step();
		// The popup is a clone placed under the UI root.
		var popup = Find<UnitStatShower>("/Game/GameUiRoot/UnitInfo(Clone)");
		Assert.Same(unit, popup.stats);
		// in the main base: its defence 10 shared by two (/1.2) on top of 2, and 12 more reach
		Assert.Equal(new[] { "RegularInfantry", "120/120", "No armour", "10", "8 m/s", "42", "18", "12", "6" },
			new[] { popup.name, popup.health, popup.armorType, popup.armor, popup.speed, popup.distance,
				popup.powerArmorNone, popup.powerArmorMedium, popup.powerArmorHeavy }.Select(x => x.text));
		// A player unit's popup hides the splash, the enemy level title and the stat holder.
		Assert.False(popup.splash.activeSelf || popup.enemyLevelTitle.activeSelf || popup.statHolder.activeSelf);

		// the figures follow the rank
		unit.rank = 1;
		Host.Step();
		// At rank 1 the popup shows health 132 instead of 120, power against no armour 36 instead
		// of 18, and reach 44 instead of 42.
		Assert.Equal(new[] { "132/132", "36", "44" }, new[] { popup.health, popup.powerArmorNone, popup.distance }.Select(x => x.text));

		// an enemy's popup shows its level
		Assert.True(Click(UI + "Deselect"));
		var zombie = Zombie(new Vector3(0f, 2f, 60f));
		zombie.rank = 2;
		Tap(zombie.transform.position);
		Assert.True(Click(INFO + "InfoButton"));
		Host.Step();
		// The popup opened earlier may still exist, so Single picks the one bound to the zombie
		// and checks that only one is.
		var second = Object.FindObjectsOfType<UnitStatShower>().Single(x => x.stats == zombie);
		Assert.Equal("2", second.enemyLevel.text);
		Assert.Equal("96/96", second.health.text);
	}

	[Fact]
	public void TheScoutButtonSendsTheUnitToTheNearestUnexploredBuildingUntilNoneIsLeft()
	{
		var unit = Select("RegularInfantry");
		var warehouse = Find<BuildingState>("/Level/Warehouse");
		// Clearing the enemies of the warehouse and the house makes them scoutable; the asserts
		// show that the warehouse is the building picked.
		warehouse.enemyCount = 0;
		warehouse.captureMultiplier = 5f;
		Find<BuildingState>("/Level/House").enemyCount = 0;
		Assert.True(Click(INFO + "Scout"));
		Host.Step();

		var scouting = unit.GetComponent<UnitAutomaticScouting>();
		Assert.Same(warehouse, scouting.targetedBuilding);
		Assert.Equal(UnitMover.State.MOVING, unit.GetComponent<UnitMover>().state);
		// The scout button is grey while the unit is scouting and green when it is not.
		Assert.Equal(Color.grey, Find<UI2DSprite>(INFO + "Scout").color);
		Assert.True(Host.RunUntil(() => warehouse.explored, 20f));
		// The unit stays selected, so exploring the warehouse does not switch the panel to the
		// building.
		Assert.False(Shown(UI + "SelectedExploredBuildingInfo/ObjectName"));
		// from the warehouse no other building is in reach
		Assert.True(Host.RunUntil(() => unit.GetComponent<UnitAutomaticScouting>() == null, 10f));
		Host.Step();
		Assert.Equal(Color.green, Find<UI2DSprite>(INFO + "Scout").color);
	}

	[Fact]
	public void ScoutingSkipsGuardedBuildingsAndEndsOnASecondClickOrAnOrder()
	{
		// the barracks and the factory are being explored and the others hide enemies: nothing to scout
		LoadLevel();
		// The test waits until the factory starts being explored, so that it no longer counts as a
		// scouting target.
		Assert.True(Host.RunUntil(() => Find<BuildingState>("/Level/Factory").stateExploring, 10f));
		var unit = Unit("RegularInfantry");
		Tap(unit.transform.position);
		Assert.True(Click(INFO + "Scout"));
		// Two frames pass, and the scout click leaves no scouting component and no movement
		// because nothing can be scouted.
		Host.Step(2);
		Assert.Null(unit.GetComponent<UnitAutomaticScouting>());
		Assert.Equal(UnitMover.State.IDLE, unit.GetComponent<UnitMover>().state);

		Find<BuildingState>("/Level/Warehouse").enemyCount = 0;
		Assert.True(Click(INFO + "Scout"));
		Host.Step();
		Assert.NotNull(unit.GetComponent<UnitAutomaticScouting>());
		// A second click on the scout button stops scouting.
		Assert.True(Click(INFO + "Scout"));
		Host.Step();
		Assert.Null(unit.GetComponent<UnitAutomaticScouting>());

		Assert.True(Click(INFO + "Scout"));
		Host.Step();
		var target = new Vector3(-50f, 0f, 0f);
		// A move order given while scouting cancels the scouting, and the unit goes to the tapped
		// point instead.
		Tap(target);
		Assert.Null(unit.GetComponent<UnitAutomaticScouting>());
		Assert.True(Host.RunUntil(() => unit.GetComponent<UnitMover>().state == UnitMover.State.IDLE, 20f));
		Assert.True(Flat(unit.transform.position, target) < Consts.DEFAULT_CIRCLE_RADIUS);
	}
}
