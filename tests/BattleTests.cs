/*
 * Plays the example level through simulated frames and checks its fights, the exploring of
 * buildings and the waves. Each test starts with LoadLevel, finds units through the pools by name
 * and activity, and advances time with Host.Step, RunFor and RunUntil. Results are read from
 * components such as UnitStats, the level statistics and the resources manager. Several tests
 * change stats, flags or timeScale part way through, so each assertion holds only for the state
 * built up by the steps before it. The helpers below spawn zombies, deliver a unit's damage
 * directly, click UI objects by path and count error lines in the log.
 */
using System.Linq;
using PathologicalGames;
using UnityEngine;
using Xunit;

/// <summary>
/// The level's fights (sight, targets, projectiles, damage, death), the exploring of buildings, and the waves with
/// the hive that leads them, played on the example's level.
/// </summary>
public class BattleTests : GameTest
{
	/// <summary>
	/// Returns the skip-th (zero-based) active child of the named pool whose name starts with name,
	/// in child order; ElementAt throws when fewer match, so a unit that is not there fails the
	/// test at once.
	/// </summary>
	static Transform Pooled(string pool, string name, int skip = 0)
	{
		return PoolManager.Pools[pool].transform.Cast<Transform>().Where(t => t.name.StartsWith(name) && t.gameObject.activeSelf).ElementAt(skip);
	}

	/// <summary>A zombie from the enemies pool; held in place unless it is to take orders from the hive.</summary>
	static Transform Zombie(Vector3 at, bool held = true)
	{
		var z = PoolManager.Pools[Consts.POOL_ENEMIES].Spawn("Zombie", at, Quaternion.identity);
		if (held)
		{
			// HOLDS_TERRITORY keeps this zombie where it was placed; an unheld one is left for the
			// hive to give a behaviour, which the hive test waits for.
			z.GetComponent<HiveUnit>().behaviour = HiveUnit.HiveBehaviour.HOLDS_TERRITORY;
		}
		return z;
	}

	static T Of<T>(Transform t) where T : Component
	{
		return t.GetComponent<T>();
	}

	/// <summary>What a projectile of the attacker does on its hit; the target's health lost.</summary>
	static float Hit(Transform target, Transform attacker)
	{
		// No projectile flies here: the attacker's damage holder goes straight into the target's
		// damage message, so the result depends only on the damage rules, read as the health
		// before minus the health after.
		float before = Of<UnitStats>(target).getHealth();
		target.SendMessage(Consts.BROADCAST_DO_DAMAGE, Of<UnitStats>(attacker).generateDamageHolder());
		return before - Of<UnitStats>(target).getHealth();
	}

	static void Click(string path)
	{
		// The path is taken below the UIHolder object of the UI holder, as in "NextDay" or
		// "TutorialText/Continue".
		UICamera.Click(GameObject.Find(Consts.NAME_UI_HOLDER + "/UIHolder/" + path));
	}

	static int Errors()
	{
		// Counts log lines that start with "Error"; tests expect zero, so an error the game only
		// logs still fails them.
		return Host.log.Count(x => x.StartsWith("Error"));
	}

	[Fact]
	public void TheVanSeesTheFactoryZombieShootsItDeadAndItGoesBackToItsPool()
	{
		var stats = LoadLevel().levelStatistics;
		var van = Pooled(Consts.POOL_UNITS, "Van");
		// The factory's zombie must appear in the enemies pool before it can be picked; the wait's
		// result is asserted, as with every RunUntil below.
		Assert.True(Host.RunUntil(() => PoolManager.Pools[Consts.POOL_ENEMIES].transform.childCount > 0, 1f));
		var zombie = Pooled(Consts.POOL_ENEMIES, "Zombie");
		// Sight is checked both ways: the van sees the zombie, and the zombie lists the van among
		// the units spotting it.
		Assert.True(Host.RunUntil(() => Of<UnitEnemyDetector>(van).seeingEnemies.Contains(zombie.gameObject), 2f));
		Assert.Contains(van.gameObject, Of<UnitEnemyDetector>(zombie).unitSpottingEnemies);

		// The test deals no damage itself: the van's own attacks must kill the zombie, after which
		// the pool no longer counts it as spawned.
		Assert.True(Host.RunUntil(() => !zombie.gameObject.activeSelf, 10f));
		Assert.False(PoolManager.Pools[Consts.POOL_ENEMIES].IsSpawned(zombie));
		Assert.Equal(1, stats.killedEnemies);
		// A single kill is worth 10 score here.
		Assert.Equal(10, stats.earnedScore);
		var effects = PoolManager.Pools[Consts.POOL_EFFECTS].transform.Cast<Transform>().ToList();
		Assert.Contains(effects, x => x.name.StartsWith("Bullet"));
		Assert.Contains(effects, x => x.name.StartsWith("DieAnimation") && x.gameObject.activeSelf && x.position == zombie.position);
		// The death animation is already active at the zombie's spot; the death sound and its
		// PlaySource effect are only looked for after one more frame.
		Host.Step();
		Assert.Contains(SoundManager.played, x => x.name == Parts.DEATH_SOUND);
		Assert.Contains(effects, x => x.name.StartsWith("PlaySource") && x.position == zombie.position);
		// Once its target is dead, the van must drop it from sight and stop fighting.
		Assert.Empty(Of<UnitEnemyDetector>(van).seeingEnemies);
		Assert.False(Of<UnitEnemyAttacker>(van).fightingWithTarget);
		Assert.Equal(0, Errors());
	}

	[Fact]
	public void AHitWeighsArmourTypeArmourHeightRankBoostersAndSpecialStates()
	{
		var app = LoadLevel();
		var soldier = Pooled(Consts.POOL_UNITS, "RegularInfantry");
		var civilian = Pooled(Consts.POOL_UNITS, "Civilian");
		var van = Pooled(Consts.POOL_UNITS, "Van");
		var zombie = Zombie(new Vector3(-150f, 0f, -150f));

		// No armour, the soldier 2 above it: 18 x 1.2; medium armour 5 at the same height: 12 - 5; at least 5 percent
		Assert.Equal(21.6f, Hit(zombie, soldier), 3);
		Assert.Equal(7f, Hit(van, soldier), 3);
		Assert.Equal(0.15f, Hit(van, civilian), 3);
		// Lower attackers lose nothing; a creep's rank adds a fifth of its damage a rank
		Of<UnitStats>(zombie).rank = 2;
		// The zombie's 7 damage grows by 1 + 2 × 0.2 = 1.4 to 9.8, and the van's 5 armour leaves
		// 4.8.
		Assert.Equal(7f * 1.4f - 5f, Hit(van, zombie), 3);
		// A unit's rank doubles its damage, the attack booster adds a fifth for units it affects
		Of<UnitStats>(soldier).rank = 1;
		// Rank 1 turns the soldier's 12 into 24; less the armour of 5 that gives 19.
		Assert.Equal(24f - 5f, Hit(van, soldier), 3);
		Of<UnitStats>(soldier).affectedByBoosts = true;
		app.appliedBoosters.Add(Consts.POWER_UP_ATTACK);
		// The booster counts only because affectedByBoosts was set first: 24 × 1.2 = 28.8, less 5
		// gives 23.8.
		Assert.Equal(28.8f - 5f, Hit(van, soldier), 3);
		// A special state halves the armour for this hit and wears off after its duration
		Of<UnitStats>(soldier).rank = 0;
		Of<UnitStats>(soldier).weapon.specialStateStats = new SpecialStateStats { name = "Acid", armorModifier = -0.5f, duration = 1f };
		// Back at rank 0 but still boosted, 12 × 1.2 = 14.4; the modifier of −0.5 takes the van's
		// armour from 5 to 2.5 before this same hit lands, so 11.9 is lost.
		Assert.Equal(14.4f - 2.5f, Hit(van, soldier), 3);
		Assert.Equal(2.5f, Of<UnitStats>(van).getArmor(), 3);
		// 1.2 passes the duration of 1, so the armour is back to 5.
		Host.RunFor(1.2f);
		Assert.Equal(5f, Of<UnitStats>(van).getArmor(), 3);
	}

	[Fact]
	public void AnArcingBurstDealsOneShotAndSplashHitsTheTouchedSideAroundItsPoint()
	{
		var stats = LoadLevel().levelStatistics;
		// The level's first kill must be counted before the test places zombies of its own.
		Assert.True(Host.RunUntil(() => stats.killedEnemies == 1, 10f));
		var effects = PoolManager.Pools[Consts.POOL_EFFECTS];
		// The pooled movers, inactive ones included, and the Bullet prefab are all switched, so
		// bullets already in the pool and any the pool makes later fly the parabola.
		foreach (var mover in effects.GetComponentsInChildren<WeaponMover>(true).Concat(new[] { effects.prefabs["Bullet"].GetComponent<WeaponMover>() }))
		{
			mover.type = WeaponMover.TrajectoryFlyType.PARABOLA;
		}
		var soldier = Pooled(Consts.POOL_UNITS, "RegularInfantry");
		var gun = Of<WeaponVizualizer>(soldier);
		// Five burst items should give the five distinct arcs counted below.
		gun.burst = true;
		gun.burstItems = 5;
		// Out of both soldiers' sight, at 55 where the arc still rises (under 1.5 times the reach)
		var away = (soldier.position - Pooled(Consts.POOL_UNITS, "RegularInfantry", 1).position).normalized;
		// The zombies stand beyond the first soldier along away, 2 below it, at 55, 58 and 65: a
		// splash radius of 5 around the one at 58 reaches 55 (3 away) but not 65 (7 away).
		var zombies = new[] { 55f, 58f, 65f }.Select(x => Zombie(soldier.position + away * x - 2f * Vector3.up)).ToArray();
		var health = zombies.Select(x => Of<UnitStats>(x)).ToArray();

		gun.Fire(zombies[0].gameObject, Of<UnitStats>(soldier).generateDamageHolder(), false, true);
		// Each arcing shot flies along a spline of its own (a landed bullet may be reused for a later shot)
		var arcs = new System.Collections.Generic.HashSet<CurvySpline>();
		float top = 0f;
		// Splines are gathered over every frame, because a bullet that has landed may fly again on
		// a new spline; the wait ends only once five different splines have been seen and no mover
		// is left, and top keeps the highest bullet height.
		Assert.True(Host.RunUntil(() => {
			arcs.UnionWith(Object.FindObjectsOfType<CurvySpline>());
			foreach (var mover in Object.FindObjectsOfType<WeaponMover>())
			{
				top = Mathf.Max(top, mover.transform.position.y);
			}
			return arcs.Count == 5 && Object.FindObjectsOfType<WeaponMover>().Length == 0;
		}, 5f));
		Assert.True(top > 4f);
		// After landing, no spline is left, and the whole burst took a single hit of 18 × 1.2 =
		// 21.6 from the zombie's 40.
		Assert.Empty(Object.FindObjectsOfType<CurvySpline>());
		Assert.Equal(40f - 21.6f, health[0].health, 3);

		gun.burst = false;
		Of<UnitStats>(soldier).weapon.splash = true;
		Of<UnitStats>(soldier).weapon.splashRadius = 5f;
		gun.Fire(zombies[1].gameObject, Of<UnitStats>(soldier).generateDamageHolder(), true, false);
		Host.RunFor(3f);
		// With the two flags the other way round the shot deals nothing, as the full 40 shows; the
		// Fire after it, with false then true, does hit.
		Assert.Equal(40f, health[1].health, 3);
		gun.Fire(zombies[1].gameObject, Of<UnitStats>(soldier).generateDamageHolder(), false, true);
		Host.RunFor(3f);
		// The splash around zombies[1] finishes zombies[0], which had 18.4 left after the burst,
		// and misses zombies[2].
		Assert.False(zombies[0].gameObject.activeSelf);
		Assert.Equal(40f - 21.6f, health[1].health, 3);
		Assert.Equal(40f, health[2].health, 3);

		// an arcing shot at a zombie that steps aside still lands on it
		Of<UnitStats>(soldier).weapon.splash = false;
		gun.Fire(zombies[2].gameObject, Of<UnitStats>(soldier).generateDamageHolder(), false, true);
		// The target moves 10 to the side right after the shot is fired; the arc must still
		// deliver its 21.6.
		zombies[2].position += 10f * Vector3.right;
		Assert.True(Host.RunUntil(() => Object.FindObjectsOfType<WeaponMover>().Length == 0, 5f));
		Assert.Equal(40f - 21.6f, health[2].health, 3);
	}

	[Fact]
	public void ADeathReachesEveryFoeThatAttacksItEvenOutOfSightAndCountsInTheStatistics()
	{
		var app = LoadLevel();
		var resources = Find<ResourcesManager>(Consts.NAME_GAME);
		var civilian = Pooled(Consts.POOL_UNITS, "Civilian");
		// The civilian gets 1000 health, so the zombies' attacks cannot kill it before the 2000
		// damage given below.
		Of<UnitStats>(civilian).health = Of<UnitStats>(civilian).maxHealth = 1000f;
		// Each zombie starts 11 away from the civilian and 2 below it, on a different side, and is
		// ordered to attack it directly.
		var zombies = new[] { Zombie(civilian.position + new Vector3(0f, -2f, -11f)), Zombie(civilian.position + new Vector3(11f, -2f, 0f)) };
		var attackers = zombies.Select(x => Of<UnitEnemyAttacker>(x)).ToArray();
		foreach (var z in zombies)
		{
			z.SendMessage(Consts.BROADCAST_COMMAND_ATTACK, civilian.gameObject);
		}
		Assert.True(Host.RunUntil(() => attackers.All(x => x.fightingWithTarget), 5f));
		// The civilian outruns them: they lose sight of it but keep chasing and fighting it
		civilian.SendMessage(Consts.BROADCAST_COMMAND_MOVE, civilian.position + new Vector3(-40f, 0f, 40f));
		Assert.True(Host.RunUntil(() => Of<UnitEnemyDetector>(civilian).unitSpottingEnemies.Count == 0, 5f));
		// Out of their sight, both zombies still count among the enemies attacking it.
		Assert.Equal(2, Of<UnitEnemyDetector>(civilian).unitAttackingEnemies.Count);

		float people = resources.people;
		// 2000 is more than the 1000 health, so the civilian dies within this call: it is inactive
		// at once, and both attackers must have let go without logging an error.
		Of<UnitMover>(civilian).DoShildlessDamage(2000f);
		Assert.False(civilian.gameObject.activeSelf);
		Assert.All(attackers, x => Assert.False(x.fightingWithTarget || x.forced));
		Assert.Equal(0, Errors());
		Assert.Equal(1, app.levelStatistics.peopleDied);
		// The death costs one person from the resources and removes the civilian from the
		// consumers.
		Assert.Equal(people - 1f, resources.people);
		Assert.DoesNotContain(Of<UnitStats>(civilian), resources.consumers);

		// A creep's kill score grows 5 percent a rank, up to 20 times
		int score = app.levelStatistics.earnedScore, killed = app.levelStatistics.killedEnemies;
		Of<UnitStats>(zombies[0]).rank = 3;
		Of<UnitStats>(zombies[1]).rank = 80;
		Of<UnitMover>(zombies[0]).DoShildlessDamage(1e6f);
		// 10 × 1.05³ ≈ 11.6 is counted as 12.
		Assert.Equal(score + 12, app.levelStatistics.earnedScore);
		Of<UnitMover>(zombies[1]).DoShildlessDamage(1e6f);
		// 1.05 to the power 80 is about 49.6, above the cap of 20, so this kill gives 10 × 20 =
		// 200.
		Assert.Equal(score + 12 + 200, app.levelStatistics.earnedScore);
		Assert.Equal(killed + 2, app.levelStatistics.killedEnemies);
	}

	[Fact]
	public void TheMilitiaWalksIntoTheBarracksAndExploresIt()
	{
		var stats = LoadLevel().levelStatistics;
		var resources = Find<ResourcesManager>(Consts.NAME_GAME);
		var barracks = Find<BuildingState>("/Level/Barracks");
		var militia = Of<UnitStats>(Pooled(Consts.POOL_UNITS, "LightMilitia"));
		// The militia is given no order: it must walk into the barracks on its own within the
		// wait.
		Assert.True(Host.RunUntil(() => barracks.stateExploring, 2f));
		Assert.Contains(militia.gameObject, barracks.unitsInsideBuilding);
		// The progress popup is the ActionProgress UIFollowTarget whose target is the barracks.
		var popup = Object.FindObjectsOfType<UIFollowTarget>().Single(x => x.target == barracks.transform && x.name.StartsWith("ActionProgress"));
		// selected while it is explored, its panel turns from the unexplored to the explored one
		var selector = Find<UnitSelector>(Consts.NAME_UI_HOLDER);
		var ui = GameObject.Find(Consts.NAME_UI_HOLDER + "/UIHolder").transform;
		GameObject unexploredPanel = ui.Find(Consts.NAME_BUILDING_UNEXPLORED_SELECTION_UI_HOLDER).gameObject, exploredPanel = ui.Find(Consts.NAME_BUILDING_EXPLORED_SELECTION_UI_HOLDER).gameObject;
		selector.SelectGameObject(barracks.gameObject);
		// While exploring is still running, selecting the barracks shows the unexplored panel.
		Assert.True(unexploredPanel.activeSelf);
		float people = resources.people, materials = resources.materials;
		Host.RunFor(1f);
		// After 1 of exploring, the popup's slider must read between 5 and 50 percent.
		Assert.InRange(popup.GetComponentInChildren<UISlider>().value, 0.05f, 0.5f);

		Assert.True(Host.RunUntil(() => barracks.explored, 10f));
		Assert.False(unexploredPanel.activeSelf);
		Assert.True(exploredPanel.activeSelf);
		Assert.Equal("Barracks", exploredPanel.transform.Find("ObjectName").GetComponent<UILabel>().text);
		selector.OnDeselectCurrent();
		Assert.False(unexploredPanel.activeSelf || exploredPanel.activeSelf);
		Host.Step();
		// Compared with ==, so a popup whose object was destroyed during the step counts as null.
		Assert.True(popup == null);
		Assert.Same(Find<BuildingMaterialHolder>(Consts.NAME_MATERIAL_HOLDER).exploredAllied, barracks.renderer.sharedMaterial);
		// Exploring adds 6 people and 300 to 320 materials, and gives 300 + 2000 score on top of
		// 10 for each kill so far.
		Assert.Equal(people + 6f, resources.people);
		Assert.InRange(resources.materials - materials, 300f, 320f);
		Assert.Equal(300 + 2000 + 10 * stats.killedEnemies, stats.earnedScore);
		Assert.Equal(1, stats.buildingsExplored);
		Assert.Equal(6f, militia.additionalArmor);
		// The militia keeps the barracks' bonus: 6 armour and an enemy trigger radius 1 larger
		// than 25.
		Assert.Equal(25f + 1f, Of<UnitMover>(militia.transform).enemyTrigger.radius);
		Assert.Contains(barracks.gameObject, Find<FastSelectionListPopulator>(Consts.NAME_UI_BUILDING_FAST_SELECTION).buildingsHolded);
	}

	[Fact]
	public void AFirstEntryReleasesRoamersThatStallExploringAndBonusesAreSharedAndLeaveWithTheUnit()
	{
		LoadLevel();
		var factory = Find<BuildingState>("/Level/Factory");
		Assert.True(Host.RunUntil(() => factory.enemyUnitsInsideBuilding.Count == 1, 2f));
		var zombie = factory.enemyUnitsInsideBuilding.Single().transform;
		var hive = Of<HiveUnit>(zombie);
		Assert.Equal(0, factory.enemyCount);
		// Released by the first entry, the zombie is listed as inside the factory but not in
		// enemyCount, and roams within 50 of a point inside the spawn radius around the factory.
		Assert.Equal(HiveUnit.HiveBehaviour.ROAMING_TERRITORY, hive.behaviour);
		Assert.Equal(50f, hive.roamRadius);
		Assert.InRange(Vector3.Distance(hive.destination, factory.transform.position), 0f, Consts.DEFAULT_SPAWN_RADIUS);
		Host.Step();
		Assert.Same(Find<BuildingMaterialHolder>(Consts.NAME_MATERIAL_HOLDER).exploredEnemy, factory.renderer.sharedMaterial);
		float progress = factory.progressNow;
		Host.RunFor(1f);
		Assert.True(zombie.gameObject.activeSelf);
		// While the released zombie is alive, 1 of running leaves the progress exactly where it
		// was; the progress moves again only once the zombie is gone and no active enemy is left
		// in the pool.
		Assert.Equal(progress, factory.progressNow);
		Assert.True(Host.RunUntil(() => factory.progressNow > progress, 5f));
		Assert.False(zombie.gameObject.activeSelf);
		Assert.Empty(PoolManager.Pools[Consts.POOL_ENEMIES].transform.Cast<Transform>().Where(x => x.gameObject.activeSelf));

		// Two soldiers share the main base's defence 10 and, with the reach bonus, get 3 + 3 x 3; leaving drops it, walking in shares it again
		var mainBase = Find<BuildingState>("/Level/MainBase");
		var soldiers = new[] { 0, 1 }.Select(x => Of<UnitStats>(Pooled(Consts.POOL_UNITS, "RegularInfantry", x))).ToArray();
		// With both soldiers inside, each gets 10 / 1.2 ≈ 8.33 armour; left alone inside, the
		// other gets the full 10.
		Assert.All(soldiers, x => Assert.Equal(10f / 1.2f, x.additionalArmor, 3));
		Assert.All(soldiers, x => Assert.Equal(12f, x.weapon.additionalDistance));
		soldiers[1].SendMessage(Consts.BROADCAST_COMMAND_MOVE, new Vector3(0f, 0f, -50f));
		Assert.True(Host.RunUntil(() => !mainBase.unitsInsideBuilding.Contains(soldiers[1].gameObject), 8f));
		// Leaving the base drops both the armour and the reach bonus to 0.
		Assert.Equal(0f, soldiers[1].additionalArmor);
		Assert.Equal(0f, soldiers[1].weapon.additionalDistance);
		Assert.Equal(10f, soldiers[0].additionalArmor);
		soldiers[1].SendMessage(Consts.BROADCAST_COMMAND_MOVE, Vector3.zero);
		Assert.True(Host.RunUntil(() => mainBase.unitsInsideBuilding.Contains(soldiers[1].gameObject), 8f));
		Assert.All(soldiers, x => Assert.Equal(10f / 1.2f, x.additionalArmor, 3));
	}

	[Fact]
	public void TheNextDayButtonBringsAWaveThatTheHiveLeadsAndTheNextWaveComesADayLater()
	{
		var stats = LoadLevel().levelStatistics;
		var waves = Find<EnemyWavesGenerator>(Consts.NAME_SPWANER);
		Host.RunFor(1f);
		Click("NextDay");
		// The click launches wave 1 and counts the day within the same call, with no frame run.
		Assert.Equal(1, waves.currentWave);
		Assert.Equal(1, stats.daysPassed);
		Assert.Equal(118 * 300 + 10 * stats.killedEnemies, stats.earnedScore);
		// The first day's tutorial pauses the game until it is closed
		Host.Step();
		// The tutorial comes one frame after the click and stops time; its Continue button sets
		// timeScale back to 1.
		Assert.Equal(0f, Time.timeScale);
		Click("TutorialText/Continue");
		Assert.Equal(1f, Time.timeScale);

		var point = waves.GetComponentsInChildren<WavePointManager>().Single();
		Assert.Equal("WavePointNorthEast(Clone)", point.name);
		// Exactly one wave point exists, the NorthEast clone, and its spawn display is shown.
		Assert.True(point.spawnDisplay.activeSelf);
		Host.RunFor(0.5f);
		// The active zombie nearest to the point is taken as one of this wave's units.
		var zombie = PoolManager.Pools[Consts.POOL_ENEMIES].transform.Cast<Transform>().Where(x => x.gameObject.activeSelf)
			.OrderBy(x => Vector3.Distance(x.position, point.transform.position)).First();
		var hive = Of<HiveUnit>(zombie);
		Assert.InRange(Vector3.Distance(zombie.position, point.transform.position), 0f, point.radius);
		Assert.Equal(0, Of<UnitStats>(zombie).rank);
		Assert.Equal(HiveUnit.HiveBehaviour.MOVES_TO_PLACE, hive.behaviour);
		// The hive sends it either to the building at (100, 0, 0) or to the main base at the
		// origin.
		Assert.Contains(hive.destination, new[] { new Vector3(100f, 0f, 0f), Vector3.zero });
		Assert.Equal(UnitMover.State.MOVING, Of<UnitMover>(zombie).state);
		Assert.Equal(2, waves.currentWaveUnits);

		Time.timeScale = Consts.MAX_TIME_SPEED;
		float launched = Time.time;
		Assert.True(Host.RunUntil(() => waves.currentWave == 2, 20f));
		// At the highest speed, the next wave must come 119 to 121 of scaled time after the
		// speed-up.
		Assert.InRange(Time.time - launched, 119f, 121f);
		Assert.Equal(2, stats.daysPassed);
		// On this difficulty the NorthWest point of wave 2 keeps rank 0, unlike on Hardcore below.
		Assert.Equal(0, waves.GetComponentsInChildren<WavePointManager>().Single(x => x.name.StartsWith("WavePointNorthWest")).rank);
	}

	[Fact]
	public void TheHiveSendsAskersToTheBestHeldBuildingOrTheBaseAndSpawnedRoamersRoam()
	{
		LoadLevel();
		var hive = Find<HiveMind>(Consts.NAME_GAME);
		// Spawns an unheld zombie and waits until the hive has given it a behaviour other than
		// NONE.
		System.Func<Vector3, HiveUnit> ask = at => {
			var unit = Of<HiveUnit>(Zombie(at, false));
			Assert.True(Host.RunUntil(() => unit.behaviour != HiveUnit.HiveBehaviour.NONE, 1f));
			return unit;
		};
		// With percentToSendToMainBase at 0 a far zombie goes to the building at (100, 0, 0); at 1
		// the same ask goes to the base at the origin.
		hive.percentToSendToMainBase = 0f;
		var far = ask(new Vector3(150f, 0f, -150f));
		Assert.Equal(HiveUnit.HiveBehaviour.MOVES_TO_PLACE, far.behaviour);
		Assert.Equal(new Vector3(100f, 0f, 0f), far.destination);
		hive.percentToSendToMainBase = 1f;
		Assert.Equal(Vector3.zero, ask(new Vector3(150f, 0f, -150f)).destination);
		// A zombie already near the base, at (10, 0, 10), roams around the origin instead of being
		// sent.
		var near = ask(new Vector3(10f, 0f, 10f));
		Assert.Equal(HiveUnit.HiveBehaviour.ROAMING_TERRITORY, near.behaviour);
		Assert.Equal(Vector3.zero, near.destination);

		// An enemy spawner places its unit with its rank, roaming around it, and goes
		var spawner = new GameObject("Spawner").AddComponent<SingleUnitSpawner>();
		spawner.transform.position = new Vector3(-150f, 0f, -150f);
		spawner.prefab = PoolManager.Pools[Consts.POOL_ENEMIES].prefabs["Zombie"];
		spawner.rank = 2;
		Host.Step(2);
		// After two frames the spawner has placed its zombie and destroyed itself, so it compares
		// equal to null.
		Assert.True(spawner == null);
		// The roamer is the only active zombie with x below −100, near the spawner at −150.
		var roamer = Of<HiveUnit>(PoolManager.Pools[Consts.POOL_ENEMIES].transform.Cast<Transform>().Single(x => x.gameObject.activeSelf && x.position.x < -100f));
		Assert.Equal(2, Of<UnitStats>(roamer.transform).rank);
		Assert.Equal(HiveUnit.HiveBehaviour.ROAMING_TERRITORY, roamer.behaviour);
		Time.timeScale = Consts.MAX_TIME_SPEED;
		Assert.True(Host.RunUntil(() => Of<UnitMover>(roamer.transform).state == UnitMover.State.MOVING, 10f));
		// The agent's destination must lie within the spawner's roamingDistance of the roaming
		// centre.
		Assert.InRange(Vector3.Distance(roamer.GetComponent<NavMeshAgent>().destination, roamer.destination), 0f, spawner.roamingDistance);
	}

	[Fact]
	public void EndlessDaysRepeatTheWavesWithRisingRankAndTheLastDayCannotBeSkipped()
	{
		LoadLevel(LevelDifficulty.INFINITE);
		var waves = Find<EnemyWavesGenerator>(Consts.NAME_SPWANER);
		Click("NextDay");
		Host.Step();
		Click("TutorialText/Continue");
		Click("NextDay");
		Click("NextDay");
		Host.Step();
		// In endless mode the third click brings the NorthEast point again with rank 1: the wave
		// list repeats with a higher rank.
		Assert.Equal(new[] { "WavePointNorthEast(Clone)0", "WavePointNorthWest(Clone)0", "WavePointNorthEast(Clone)1" },
			waves.GetComponentsInChildren<WavePointManager>().Select(x => x.name + x.rank));

		// Hardcore ranks up every wave; a second click in the frame that launched the last wave brings none
		var stats = LoadLevel(LevelDifficulty.HARDCORE).levelStatistics;
		// LoadLevel builds the level anew, so the wave generator has to be found again.
		waves = Find<EnemyWavesGenerator>(Consts.NAME_SPWANER);
		Click("NextDay");
		Host.Step();
		Click("TutorialText/Continue");
		Click("NextDay");
		// The score is read right after the click that launched the last wave, so the next click
		// in the same frame must add neither score nor a third wave.
		int score = stats.earnedScore;
		Click("NextDay");
		Host.Step();
		Assert.Equal(2, waves.currentWave);
		Assert.Equal(score, stats.earnedScore);
		// On Hardcore the NorthWest point of wave 2 already has rank 1.
		Assert.Equal(new[] { "WavePointNorthEast(Clone)0", "WavePointNorthWest(Clone)1" },
			waves.GetComponentsInChildren<WavePointManager>().Select(x => x.name + x.rank));
	}
}
