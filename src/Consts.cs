/*
 * Holds game-wide tuning numbers, layer numbers and masks, tag strings, object paths, message-name
 * strings and pool names as static readonly fields. Because they are readonly statics rather than
 * const, they are assigned when the type is first initialized, in declaration order, so any field
 * computed from another must stay below it. They also cannot be used as switch case labels or
 * attribute arguments. SaveManager and InGameTutorialButton look up NAME_SPWANER with
 * GameObject.Find, and SaveManager spawns through the POOL_UNITS and POOL_ENEMIES pools.
 */
using UnityEngine;

public class Consts
{
	public static readonly bool DEBUG_DRAW_ALL_DESTINATIONS = false;
	public static readonly bool DEBUG_DRAW_ALL_TARGETS = false;

	/// <summary>
	/// 5 is Unity's built-in UI layer index.
	/// </summary>
	public static readonly int LAYER_UI = 5;

	public static readonly int MAX_ENEMIES_PER_UNIT = 3;

	public static readonly float DEFAULT_BULLET_EFFECT_POSITION_DELTA = 3.0f;

	public static readonly float DEFAULT_TEXT_DELAY = 0.0f;
	public static readonly float DEFAULT_DAY_NOTIFICATION_DELAY = 2.0f;
	
	public static readonly float DEFAULT_LINE_WIDTH = 1.5f;
	public static readonly float DEFAULT_CIRCLE_RADIUS = 6.5f;
	public static readonly int DEFAULT_CIRCLE_SEGMENTS = 10;
	public static readonly int DEFAULT_CIRCLE_ATTACK_SEGMENTS = 30;
	public static readonly float DEFAULT_SPAWN_RADIUS = 20.5f;
	
	public static readonly float DEFAULT_MIN_SPEED = 2.0f;
	public static readonly float DEFAULT_HEIGHT_DELTA_MULT = 0.02f;
	public static readonly float DEFAULT_UNIT_HEIGHT_OFFSET = 5.0f;
	public static readonly float DEFAULT_BUILDING_ICON_HEIGHT_OFFSET = 35.0f;
	
	public static readonly float DEFAULT_MIN_DAMAGE = 0.05f;
	public static readonly float DEFAULT_HEIGHT_DAMAGE_MULT = 0.1f;
	
	public static readonly float DISCRETE_STEP_LENGTH = 0.2f;
	public static readonly float DESTINATION_UPDATE_PERIOD = 15.0f;
	
	public static readonly float DEFAULT_SPECIAL_BUILDING_GAIN_SPEED = 2.5f;
	
	public static readonly int DEFAULT_RESOURCE_PEOPLE_TINY = 3;
	public static readonly int DEFAULT_RESOURCE_PEOPLE_SOME = 10;
	public static readonly int DEFAULT_RESOURCE_PEOPLE_LOTS = 25;

	public static readonly int DEFAULT_RESOURCE_MATERIAL_TINY = 400;
	public static readonly int DEFAULT_RESOURCE_MATERIAL_SOME = 1000;
	public static readonly int DEFAULT_RESOURCE_MATERIAL_LOTS = 2000;
	
	public static readonly int DEFAULT_RESOURCE_ENEMY_TINY = 201;
	public static readonly int DEFAULT_RESOURCE_ENEMY_SOME = 501;
	public static readonly int DEFAULT_RESOURCE_ENEMY_LOTS = 1001;
	
	public static readonly Vector3 GROUND_ORIGIN = Vector3.zero;
	public static readonly Vector3 GROUND_NORMAL = Vector3.up;
	/// <summary>
	/// Must stay below GROUND_NORMAL and GROUND_ORIGIN. Static initializers run in order, so if
	/// moved above them the plane would be built from zero vectors.
	/// </summary>
	public static readonly Plane GROUND_PLANE = new Plane(GROUND_NORMAL, GROUND_ORIGIN);

	public static readonly int ENV_SELECTION_ZONE = 8;
	/// <summary>
	/// Each layer mask is 1 shifted left by its layer number, so it follows the layer if the layer
	/// number changes. For example, layer 8 gives 1&lt;&lt;8 = 256, building layer 9 gives 512, and
	/// the enemy zone layer 12 gives 4096.
	/// </summary>
	public static readonly int ENV_SELECTION_LAYER_MASK = 1<<ENV_SELECTION_ZONE;

	public static readonly int ENV_SELECTION_BUILDING_ZONE = 14;
	public static readonly int ENV_SELECTION_BUILDING_LAYER_MASK = 1<<ENV_SELECTION_BUILDING_ZONE;

	public static readonly int ENV_BUILDINGS_LAYER = 9;
	public static readonly int ENV_BUILDINGS_LAYER_MASK = 1<<ENV_BUILDINGS_LAYER;

	public static readonly int ENV_ROADS_LAYER = 10;
	public static readonly int ENV_ROADS_LAYER_MASK = 1<<ENV_ROADS_LAYER;

	public static readonly int ENV_SELECTION_ENEMY_ZONE_LAYER = 12;
	public static readonly int ENV_ENEMY_LAYER_MASK = 1<<ENV_SELECTION_ENEMY_ZONE_LAYER;

	public static readonly int ENV_FRIEND_FOE_COLLIDER = 13;
	public static readonly int ENV_FRIEND_FOE_COLLIDER_MASK = 1<<ENV_FRIEND_FOE_COLLIDER;

	public static readonly int ENV_DATA_COLLIDER_LAYER = 11;
	public static readonly int ENV_DATA_COLLIDER_MASK = 1<<ENV_DATA_COLLIDER_LAYER;

	public static readonly int ENV_TUTORIAL_SELECTION_LAYER = 19;
	public static readonly int ENV_TUTORIAL_SELECTION_MASK = 1<<ENV_TUTORIAL_SELECTION_LAYER;

	/// <summary>
	/// Tag strings must match the tags defined in the Unity project exactly, including case.
	/// </summary>
	public static readonly string TAG_PLAYER_BASE = "Player_Base";
	public static readonly string TAG_UNIT = "Unit";
	public static readonly string TAG_ENEMY_UNIT = "EnemyUnit";
	public static readonly string TAG_STATIC_BUILDING = "Static_Building";
	public static readonly string TAG_SPAWN_SOURCE = "SpawnSource";

	public static readonly string NAV_LAYER_GROUND_NAME = "Building";
	/// <summary>
	/// The nav-mesh masks agree with their IDs as 1&lt;&lt;ID: ground 1&lt;&lt;0 = 1, road
	/// 1&lt;&lt;3 = 8, building 1&lt;&lt;4 = 16. They are written as literals rather than computed,
	/// so changing an ID means changing its mask by hand to keep them in step.
	/// </summary>
	public static readonly int NAV_MESH_GROUND_LAYER_MASK = 1;
	public static readonly int NAV_MESH_GROUND_LAYER_ID = 0;

	public static readonly string NAV_LAYER_BUILDING_NAME = "Building";
	public static readonly int NAV_MESH_BUILDING_LAYER_MASK = 16;
	public static readonly int NAV_MESH_BUILDING_LAYER_ID = 4;

	public static readonly string NAV_LAYER_ROAD_NAME = "Road";
	public static readonly int NAV_MESH_ROAD_LAYER_MASK = 8;
	public static readonly int NAV_MESH_ROAD_LAYER_ID = 3;

	/// <summary>
	/// A leading slash makes GameObject.Find look only among root objects and then down the given
	/// path, as SaveManager does with NAME_SPWANER.
	/// </summary>
	public static readonly string NAME_GAME = "/Game";
	public static readonly string NAME_SPWANER = "/SpawnSources";

	public static readonly string NAME_MATERIAL_HOLDER = "/Game/Holder";
	public static readonly string NAME_UI_HOLDER = "/Game/GameUiRoot";
	public static readonly string NAME_UI_BUILDING_FAST_SELECTION = "/Game/GameUiRoot/UIHolder/BuildingFastSelection";
	/// <summary>
	/// Unlike the paths above, these names carry no leading slash, so as a GameObject.Find argument
	/// they would not be anchored at the scene root.
	/// </summary>
	public static readonly string NAME_SELECTION_UI_HOLDER = "SelectedUnitInfo";
	public static readonly string NAME_BUILDING_UNEXPLORED_SELECTION_UI_HOLDER = "SelectedUnexploredBuildingInfo";
	public static readonly string NAME_BUILDING_EXPLORED_SELECTION_UI_HOLDER = "SelectedExploredBuildingInfo";
	public static readonly string SELECTION_CHILD_LABEL_NAME = "BigIcon";
	public static readonly string SELECTION_CHILD_HEALTH_NAME = "Health";
	public static readonly string SELECTION_CHILD_UPGRADE_BUTTON = "UpgradeButton";
	public static readonly string SELECTION_CHILD_HEAL_BUTTON = "HealButton";
	public static readonly string SELECTION_CHILD_INFO_BUTTON = "InfoButton";

	public static readonly string BROADCAST_BEING_SPOTTED_BY_ENEMY = "OnBeingSpottedByEnemy";
	public static readonly string BROADCAST_STOPPED_BEING_SPOTTED_BY_ENEMY = "OnStoppedBeingSpottedByEnemy";

	public static readonly string BROADCAST_BEING_ATTACKED_BY_ENEMY = "OnBeingAttackedByEnemy";
	public static readonly string BROADCAST_SPOTTED_BEING_ATTACKED_BY_ENEMY = "OnStoppedBeingAttackedByEnemy";
	public static readonly string BROADCAST_ENEMY_SPOTTED = "OnSpottedAnEnemy";
	public static readonly string BROADCAST_ENEMY_LOST = "OnEnemyLost";

	public static readonly string BROADCAST_ENEMY_KILLED = "OnEnemyKilled";
	public static readonly string BROADCAST_DO_DAMAGE = "DoDamage";
	public static readonly string BROADCAST_DEATH = "OnDeath";

	public static readonly string BROADCAST_COMMAND_MOVE = "Move";
	public static readonly string BROADCAST_COMMAND_ROAM = "Roam";
	public static readonly string BROADCAST_COMMAND_ATTACK = "Attack";
	public static readonly string BROADCAST_CONTINUE_DEEDS = "ContinueDeeds";
	
	public static readonly string BROADCAST_DESTINATION_REACHED = "DestinationReached";
	
	/// <summary>
	/// Keys into PathologicalGames PoolManager.Pools. SaveManager spawns restored enemies into
	/// POOL_ENEMIES and other restored units into POOL_UNITS, so a pool with each of those names
	/// must exist in the scene.
	/// </summary>
	public static readonly string POOL_UNITS = "Units";
	public static readonly string POOL_ENEMIES = "Enemies";
	public static readonly string POOL_EFFECTS = "Effects";
	
	public static readonly float HIVE_DISTANCE_WEIGHT = 12.0f;
	public static readonly float HIVE_TYPE_WEIGHT = 1.5f;
	public static readonly float HIVE_UNITS_WEIGHT = 0.1f;
	public static readonly int HIVE_UNIS_AT_ONCE = 1;

	public static readonly float ROAM_SWITCH_TIME = 20.0f;
	public static readonly float ROAM_WAIT_TIME = 30.0f;
	public static readonly float REREQUEST_SWITCH_TIME = 60.0f;

	public static readonly float MAX_RANK = 4.0f;
	public static readonly float RANK_PRICE_BASE_MULT = 0.5f;
	public static readonly float RANK_PRICE_MULT = 2.0f;

	public static readonly float HEALTH_RANK_MULT = 1.1f;
	public static readonly float ARMOR_RANK_MULT = 2.0f;
	public static readonly float SPEED_RANK_MULT = 1.1f;

	public static readonly float WEAPON_DISTANCE_RANK_MULT = 1.07f;
	public static readonly float WEAPON_DAMAGE_RANK_MULT = 2.0f;
	public static readonly float WEAPON_TIME_RANK_MULT = 0.97f;

	public static readonly float CREEP_SPAWN_RANK_POINTS_MULT = 0.07f;

	public static readonly float CREEP_HEALTH_RANK_MULT = 0.7f;
	public static readonly float CREEP_ARMOR_RANK_MULT = 0.1f;
	public static readonly float CREEP_SPEED_RANK_MULT = 0.005f;

	public static readonly float CREEP_WEAPON_DISTANCE_RANK_MULT = 0.005f;
	public static readonly float CREEP_WEAPON_DAMAGE_RANK_MULT = 0.2f;
	public static readonly float CREEP_WEAPON_TIME_RANK_MULT = 0.01f;

	public static readonly float CREEP_POINTS_MULT = 1.05f;
	public static readonly float STAT_RANK_MULT = 1.2f;

	public static readonly int ENEMY_AUTOMATIC_SEARCHING_EVERY_NTH_FRAME = 30;

	/// <summary>
	/// Waves per added rank for each difficulty; the infinite mode reuses the master rate.
	/// </summary>
	public static readonly float SPAWNER_RANK_PER_WAVE_CASUAL = 2f;
	public static readonly float SPAWNER_RANK_PER_WAVE_MASTER = 1.6f;
	public static readonly float SPAWNER_RANK_PER_WAVE_HARD = 1f;

	/// <summary>
	/// Must stay below SPAWNER_RANK_PER_WAVE_MASTER. If it were declared above it, it would read 0
	/// during type initialization instead of 1.6.
	/// </summary>
	public static readonly float SPAWNER_RANK_PER_WAVE_INFINITE = SPAWNER_RANK_PER_WAVE_MASTER;

	public static readonly float HEAL_PRICE_MULT = 0.3f;
	public static readonly float HEAL_PRICE_MIN = 0.4f;

	public static readonly int BUILDING_PER_SIZE_SCORE = 300;
	public static readonly int WAVE_PER_SECOND_SCORE = 300;
	public static readonly int BUILDING_SPECIAL_SCORE = 2000;

	public static readonly int ICON_INFANTRY_SIZE = 256;
	public static readonly int ICON_VEHICLE_SIZE = 768;

	public static readonly string POWER_UP_GOOD_START = "GoodStart";
	public static readonly string POWER_UP_ARMOR = "Armor";
	public static readonly string POWER_UP_ATTACK = "Attack";
	public static readonly string POWER_UP_RANK = "Rank";

	public static readonly int POWER_UP_GOOD_START_MINERALS = 15000;
	public static readonly float POWER_UP_ATTACK_MULT = 1.2f;
	public static readonly float POWER_UP_ARMOR_MULT = 1.2f;
	public static readonly int POWER_UP_RANK_BEGIN = 2;

	public static readonly float MAX_TIME_SPEED = 8f;
}
