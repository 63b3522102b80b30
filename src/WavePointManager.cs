/*
 * On Start, a coroutine spawns each listed creep type in order at random points within radius of
 * this object, snapped to nearby road or ground navmesh. It waits spawnDelay after each spawn and
 * holds back while too many enemy units crowd the point. While it runs,
 * wavesGenerator.currentWaveUnits is raised by one and spawnDisplay is shown; both are undone at
 * the end, and the GameObject then destroys itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using UnityEngine;

// Макс кол-во противников, крипов при спавне
public class WavePointManager : MonoBehaviour
{
	/// <summary>
	/// Spawning pauses while more than this many enemy-tagged bodies are inside radius, so a sixth
	/// nearby enemy stalls the wave.
	/// </summary>
	public const int MAX_ENEMIES_ON_SPAWN = 5;

	[Serializable]
	public class WaveObjectDescription
	{
		public GameObject monsterPrefab;
		public int monsterCount;
	};

	// Список крипов
	public List<WaveObjectDescription> creeps;
	// Звание противника
	public int rank;
	// Радиус появления
	public float radius = 20;
	// Время задержки между спавнами
	public float spawnDelay = 2.5f;

	// Номер волны, / Генератор, / Отображение места/точки
	public int wave;
	public EnemyWavesGenerator wavesGenerator;
	public GameObject spawnDisplay;

	void Start()
	{
		// Генерация волны юнитов
		StartCoroutine("GenerateWave");
	}

	private IEnumerator GenerateWave()
	{
		wavesGenerator.currentWaveUnits++;
		spawnDisplay.SetActive(true);
		// Цикл запуска волны
		foreach (WaveObjectDescription creep in creeps)
		{
			int count = creep.monsterCount;
			for (int i = 0; i < count; i++)
			{
				// The unit-circle sample scaled by radius gives an offset of at most radius, and
				// its y is used as world z so spawns spread on the ground plane.
				Vector2 randomCircle = UnityEngine.Random.insideUnitCircle * radius;
				Vector3 spawnPosition = transform.position + new Vector3(randomCircle.x, 0, randomCircle.y);
				// If no navmesh point lies within radius, the unsnapped random position is used.
				NavMeshHit hit;
				// Определение кол-ва/зоны
				if (NavMesh.SamplePosition(spawnPosition, out hit, radius, Consts.NAV_MESH_ROAD_LAYER_MASK | Consts.NAV_MESH_GROUND_LAYER_MASK))
					spawnPosition = hit.position;

				SpawnEnemy(spawnPosition, creep.monsterPrefab, rank);

				yield return new WaitForSeconds(spawnDelay);

				// The check repeats every spawnDelay seconds, and the next creep spawns only once
				// at most MAX_ENEMIES_ON_SPAWN enemies remain near the point.
				bool hasTooMuchEnemiesOnSpawn = true;

				while (hasTooMuchEnemiesOnSpawn)
				{
					Collider[] hits = Physics.OverlapSphere(transform.position, radius, Consts.ENV_DATA_COLLIDER_MASK);
					if (hits.Count(x => x.rigidbody.gameObject.tag.CompareTo(Consts.TAG_ENEMY_UNIT) == 0) > MAX_ENEMIES_ON_SPAWN)
						yield return new WaitForSeconds(spawnDelay);
					else
						hasTooMuchEnemiesOnSpawn = false;
				}
			}
		}
		spawnDisplay.SetActive(false);
		wavesGenerator.currentWaveUnits--;
		// Each spawn point is single-use and is removed after its last creep.
		Destroy(gameObject);
	}

	// Метод спавна/параметры врага
	public void SpawnEnemy(Vector3 position, GameObject enemy, int rank)
	{
		Transform spawned = PoolManager.Pools[Consts.POOL_ENEMIES].Spawn(enemy.transform, position, Quaternion.identity);
		HiveUnit hive = spawned.GetComponent<HiveUnit>();
		hive.behaviour = HiveUnit.HiveBehaviour.NONE;
		hive.destination = position;

		UnitStats attrs = spawned.GetComponent<UnitStats>();
		attrs.rank = rank;
		attrs.speed *= UnityEngine.Random.Range(0.9f, 1.1f);

		// Регистрация волновых целей
		hive.RegisterInWaveTargets();
		// Понижение возможности приоритета
		NavMeshAgent agent = spawned.GetComponent<NavMeshAgent>();
		agent.avoidancePriority = UnityEngine.Random.Range(51, 100);
	}
}
