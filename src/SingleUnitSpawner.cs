/*
 * Spawns one unit near this object from the pool chosen by this object's tag and sets the unit's
 * rank. When the unit has a HiveUnit and roamingDistance is above 0, it is also made to roam
 * around the spawn point. The spawner then destroys itself, so all of this happens in its first
 * Update only.
 */
using UnityEngine;
using PathologicalGames;

public class SingleUnitSpawner : MonoBehaviour {

	public static readonly float DEFAULT_SPAWN_RADIUS = 5f;
	
	public Transform prefab;
	public int rank = 0;
	public float roamingDistance = 50.0f;

	void Update ()
	{
		Vector3 position = this.transform.position;
		position = position.FindPositionAround(10f);

		string poolName = this.tag == Consts.TAG_UNIT ? Consts.POOL_UNITS : Consts.POOL_ENEMIES;
		var spawned = PoolManager.Pools[poolName].Spawn(this.prefab, position + Vector3.up * 2, this.transform.localRotation);

		var stats = spawned.gameObject.GetComponent<UnitStats>();
		stats.rank = rank;

		var hiveUnit = spawned.gameObject.GetComponent<HiveUnit>();
		if (hiveUnit != null && roamingDistance > 0.0f)
		{
			hiveUnit.behaviour = HiveUnit.HiveBehaviour.ROAMING_TERRITORY;
			hiveUnit.destination = position;
			hiveUnit.roamRadius = roamingDistance;
		}

		Destroy (this.gameObject);
	}
}
