using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;

/// <summary>
/// Brings the level's waves, one a day. The wave points placed under this object are patterns: for
/// each wave a copy of the points with that wave number runs, with its rank raised by the
/// difficulty, and the placed ones stay.
/// </summary>
public class EnemyWavesGenerator : MonoBehaviour
{
	public int currentWave;
	public int maxWaves;
	public bool infinite;
	public bool waitingWaveTimeout;
	public int currentWaveUnits;

	public float roamersRadius = 50f;

	private float waited;
	private List<WavePointManager> wavePoints;

	void Awake()
	{
		wavePoints = GetComponentsInChildren<WavePointManager>(true).ToList();
		wavePoints.ForEach(x => x.gameObject.SetActive(false));
		maxWaves = wavePoints.Select(x => x.wave).DefaultIfEmpty(0).Max();
	}

	void Start()
	{
		infinite = AppState.Instance.currentLevelDifficulty == LevelDifficulty.INFINITE;
	}

	/// <summary>
	/// The wait flag is set before a launch in the same frame, so it still holds while the new wave
	/// points have not started and the win check cannot see an empty last wave.
	/// </summary>
	void Update()
	{
		waitingWaveTimeout = WaveRemains();
		if (!waitingWaveTimeout)
		{
			return;
		}
		waited += Time.deltaTime;
		if (waited >= BuildingSpecialType.DAY_LIMIT_TIME)
		{
			LaunchWave();
		}
	}

	public void LaunchWaveImmediatly()
	{
		if (!WaveRemains())
		{
			return;
		}
		AppState.Instance.levelStatistics.earnedScore +=
			Mathf.FloorToInt(BuildingSpecialType.DAY_LIMIT_TIME - waited) * Consts.WAVE_PER_SECOND_SCORE;
		LaunchWave();
	}

	/// <summary>Whether another wave is still to come: always in the infinite mode.</summary>
	private bool WaveRemains()
	{
		return infinite || currentWave < maxWaves;
	}

	private void LaunchWave()
	{
		waited = 0;
		currentWave++;
		AppState.Instance.levelStatistics.daysPassed = currentWave;
		int patternWave = infinite && maxWaves > 0 ? (currentWave - 1) % maxWaves + 1 : currentWave;
		foreach (var pattern in wavePoints.Where(x => x.wave == patternWave))
		{
			var point = ((GameObject)Instantiate(pattern.gameObject, pattern.transform.position, pattern.transform.rotation)).GetComponent<WavePointManager>();
			point.transform.parent = transform;
			point.wavesGenerator = this;
			point.rank = pattern.rank + GetWaveRank();
			point.gameObject.SetActive(true);
		}
	}

	private int GetWaveRank()
	{
		float wavesPerRank;
		switch (AppState.Instance.currentLevelDifficulty)
		{
			case LevelDifficulty.CASUAL:
				wavesPerRank = Consts.SPAWNER_RANK_PER_WAVE_CASUAL;
				break;
			case LevelDifficulty.NORMAL:
				wavesPerRank = Consts.SPAWNER_RANK_PER_WAVE_MASTER;
				break;
			case LevelDifficulty.HARDCORE:
				wavesPerRank = Consts.SPAWNER_RANK_PER_WAVE_HARD;
				break;
			default:
				wavesPerRank = Consts.SPAWNER_RANK_PER_WAVE_INFINITE;
				break;
		}
		return Mathf.FloorToInt((currentWave - 1) / wavesPerRank);
	}

	/// <summary>
	/// Releases enemies that roam around the point, as a building's hidden dwellers.
	/// </summary>
	public void SpawnRoamers(Vector3 point, int count)
	{
		var enemies = GameObject.Find("/BaseElementsUnitsHolder").GetComponent<AllUnitsHolder>().enemies;
		for (int i = 0; i < count; i++)
		{
			var prefab = enemies[Random.Range(0, enemies.Length)];
			var position = point.FindPositionAround(Consts.DEFAULT_SPAWN_RADIUS);
			var spawned = PoolManager.Pools[Consts.POOL_ENEMIES].Spawn(prefab.transform, position, Quaternion.identity);
			var hiveUnit = spawned.GetComponent<HiveUnit>();
			hiveUnit.behaviour = HiveUnit.HiveBehaviour.ROAMING_TERRITORY;
			hiveUnit.destination = position;
			hiveUnit.roamRadius = roamersRadius;
		}
	}
}
