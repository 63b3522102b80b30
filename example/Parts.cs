using System.Reflection;
using PathologicalGames;
using UnityEngine;

using Action = System.Action<UnitStats>;
using Mode = AllySelectionDisplayManager.Mode;

/// <summary>
/// Small builders for the example's scenes: objects by path, widgets, colliders, blank art, pools,
/// unit prefabs and buildings. Everything is made the way a scene file would hold it.
/// </summary>
public static class Parts
{
	/// <summary>The sound groups that an own unit's move and attack orders play (Scenes.Level fills them).</summary>
	public const string ORDER_MOVE_SOUND = "OrderMove", ORDER_ATTACK_SOUND = "OrderAttack", DEATH_SOUND = "Death";

	/// <summary>A root object of the scene.</summary>
	public static GameObject Root(string name, Vector3 position = default(Vector3))
	{
		var go = new GameObject(name);
		go.transform.position = position;
		return go;
	}

	/// <summary>The object at the "A/B" path below parent, made where missing; a new one takes its parent's layer.</summary>
	public static GameObject Child(Transform parent, string path)
	{
		foreach (string name in path.Split('/'))
		{
			Transform t = parent.FindChild(name);
			if (t == null)
			{
				var go = new GameObject(name);
				go.layer = parent.gameObject.layer;
				go.transform.SetParent(parent, false);
				t = go.transform;
			}
			parent = t;
		}
		return parent.gameObject;
	}

	/// <summary>A widget (or any component) at path; with a label text it gets a "Label" child that shows it.</summary>
	public static T Widget<T>(Transform parent, string path, string label = null) where T : Component
	{
		var go = Child(parent, path);
		if (label != null)
		{
			Child(go.transform, "Label").AddComponent<UILabel>().text = label;
		}
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	/// <summary>Gives each unset widget field of c a child named after the field (labels, sprites, bars, objects) and
	/// each unset sprite field a blank sprite.</summary>
	public static T Fill<T>(T c) where T : Component
	{
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
		{
			if (f.GetValue(c) as Object != null)
			{
				continue;
			}
			if (f.FieldType == typeof(GameObject))
			{
				f.SetValue(c, Child(c.transform, f.Name));
			}
			else if (f.FieldType == typeof(Sprite))
			{
				f.SetValue(c, Art(f.Name));
			}
			else if (typeof(UIWidget).IsAssignableFrom(f.FieldType) || typeof(UIProgressBar).IsAssignableFrom(f.FieldType))
			{
				f.SetValue(c, Child(c.transform, f.Name).AddComponent(f.FieldType));
			}
		}
		return c;
	}

	/// <summary>Blank art: a sprite with a name and a size.</summary>
	public static Sprite Art(string name, int size = 64)
	{
		return Sprite.Create(name, new Rect(0, 0, size, size));
	}

	/// <summary>An object kept out of the scene, to be copied by Instantiate or a pool.</summary>
	public static GameObject Prefab(string name)
	{
		var go = new GameObject(name);
		Host.MarkPrefab(go);
		return go;
	}

	public static SphereCollider Sphere(GameObject go, float radius, bool trigger)
	{
		var c = go.AddComponent<SphereCollider>();
		c.radius = radius;
		c.isTrigger = trigger;
		return c;
	}

	public static BoxCollider Box(GameObject go, Vector3 size, bool trigger)
	{
		var c = go.AddComponent<BoxCollider>();
		c.size = size;
		c.isTrigger = trigger;
		return c;
	}

	/// <summary>A pool at parent/name (a root without parent) that knows the prefabs by name.</summary>
	public static SpawnPool Pool(Transform parent, string name, params GameObject[] prefabs)
	{
		var pool = (parent == null ? Root(name) : Child(parent, name)).AddComponent<SpawnPool>();
		pool.poolName = name;
		foreach (var prefab in prefabs)
		{
			pool.AddPrefab(prefab.transform);
		}
		return pool;
	}

	/// <summary>A particle effect prefab that lasts duration seconds.</summary>
	public static GameObject Effect(string name, float duration)
	{
		var go = Prefab(name);
		var particles = go.AddComponent<ParticleSystem>();
		particles.duration = duration;
		particles.loop = false;
		return go;
	}

	/// <summary>A projectile prefab flying straight at speed.</summary>
	public static GameObject Projectile(string name, float speed)
	{
		var go = Prefab(name);
		var mover = go.AddComponent<WeaponMover>();
		mover.speed = speed;
		mover.type = WeaponMover.TrajectoryFlyType.FORWARD;
		return go;
	}

	/// <summary>A weapon: reach, reload time and damage against no, medium and heavy armour.</summary>
	public static GunStats Gun(float distance, float time, float none, float medium, float heavy)
	{
		return new GunStats { distance = distance, time = time, damageArmorNone = none, damageArmorMedium = medium, damageArmorHeavy = heavy };
	}

	/// <summary>
	/// A unit prefab: its stats (set sets health, speed, costs...), movement, sight and weapon, selection display and
	/// building interaction, a hive member for enemies; children are the selection zone (own or enemy layer), the
	/// friend-or-foe collider that the enemies' triggers see, the data collider for area queries and, for infantry,
	/// the fortified marker.
	/// </summary>
	public static GameObject Unit(string name, Mode mode, GunStats weapon, GameObject projectile, Action set)
	{
		bool enemy = mode == Mode.ENEMY;
		var go = Prefab(name);
		go.tag = enemy ? Consts.TAG_ENEMY_UNIT : Consts.TAG_UNIT;
		Sphere(Layered(go, "SelectionZone", enemy ? Consts.ENV_SELECTION_ENEMY_ZONE_LAYER : Consts.ENV_SELECTION_ZONE), 3f, false);
		Sphere(Layered(go, "FriendFoe", Consts.ENV_FRIEND_FOE_COLLIDER), 1f, false);
		Sphere(Layered(go, "Data", Consts.ENV_DATA_COLLIDER_LAYER), 1f, false);
		if (mode == Mode.INFANTRY)
		{
			Child(go.transform, "Direction/Fortified").SetActive(false);
		}

		var stats = go.AddComponent<UnitStats>();
		stats.name = name;
		stats.weapon = weapon;
		stats.mapIcon = stats.bigMainIcon = stats.photoImage = Art(name, mode == Mode.VEHICLE ? Consts.ICON_VEHICLE_SIZE : Consts.ICON_INFANTRY_SIZE);
		set(stats);
		stats.health = stats.maxHealth;

		go.AddComponent<Rigidbody>();
		var agent = go.AddComponent<NavMeshAgent>();
		agent.speed = stats.speed;
		agent.SetLayerCost(Consts.NAV_MESH_ROAD_LAYER_ID, 0.5f);
		agent.SetLayerCost(Consts.NAV_MESH_BUILDING_LAYER_ID, 2f);
		go.AddComponent<UnitMover>().enemyTrigger = Sphere(go, weapon.distance, true);
		go.AddComponent<UnitEnemyDetector>();
		var attacker = go.AddComponent<UnitEnemyAttacker>();
		attacker.raging = enemy;
		attacker.touchUnits = enemy;
		attacker.touchEnemies = !enemy;
		go.AddComponent<WeaponVizualizer>().display = projectile;
		go.AddComponent<AllySelectionDisplayManager>().mode = mode;
		go.AddComponent<UnitPathAdaptator>();
		go.AddComponent<UnitBuildingInteractor>();
		var sounds = go.AddComponent<UnitSoundPlayer>();
		if (enemy)
		{
			go.AddComponent<HiveUnit>();
			sounds.deathGroup = DEATH_SOUND;
		}
		else
		{
			sounds.moveGroup = ORDER_MOVE_SOUND;
			sounds.attackGroup = ORDER_ATTACK_SOUND;
		}
		return go;
	}

	static GameObject Layered(GameObject parent, string name, int layer)
	{
		var go = Child(parent.transform, name);
		go.layer = layer;
		return go;
	}

	/// <summary>
	/// A square building under /Level: its trigger that units walk into (tagged as a building), the selection
	/// collider, the renderer that shows its state, its Building navigation area, its state, special type and
	/// info, and its title button (a label with its name) that selects it; set gives the values a level designer would.
	/// </summary>
	public static GameObject Building(Transform level, string name, Vector3 position, float width, BuildingSpecialType.Type type,
		System.Action<BuildingState, BuildingSpecialType> set)
	{
		var go = Child(level, name);
		go.transform.position = position;
		go.tag = Consts.TAG_STATIC_BUILDING;
		go.layer = Consts.ENV_BUILDINGS_LAYER;
		var size = new Vector3(width, 10f, width);
		Box(go, size, true);
		Box(Layered(go, "SelectionZone", Consts.ENV_SELECTION_BUILDING_ZONE), size, false);
		go.AddComponent<MeshRenderer>();
		var state = go.AddComponent<BuildingState>();
		var special = go.AddComponent<BuildingSpecialType>();
		special.type = type;
		go.AddComponent<BuildingInfoDisplayer>();
		Widget<UIButton>(go.transform, "Title", name).gameObject.AddComponent<BuildingTitleSelector>().target = go;
		set(state, special);
		NavMesh.AddArea(position, size, Consts.NAV_MESH_BUILDING_LAYER_ID);
		return go;
	}
}
