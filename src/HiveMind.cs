/*
 * Assigns destinations to hive units that ask for orders, choosing between the player base and the
 * reported points of interest. Units call RequestOrders, which queues them and starts the
 * passOrders coroutine if it isn't already running. That coroutine drains the queue in batches,
 * one batch per frame, and calls passOrder for each unit still spawned in the enemy pool.
 * passOrder scores every point through its WeightHolder and hands the result to HiveUnit, whose
 * ContinueDeeds starts the move. reportPointToHive and unreportPointToHive keep pointsOfInterest
 * and pointsWeights in step, and once Start has run the player base is in both.
 */
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

public class HiveMind : MonoBehaviour
{
	public GameObject playerBase;
	/// <summary>
	/// Chance, from 0 to 1, that a unit outside the base area is sent straight to the player base;
	/// 0.2 sends about one unit in five.
	/// </summary>
	public float percentToSendToMainBase = 0.2f;
	/// <summary>
	/// FIFO queue read by passOrders; RequestOrders adds each unit to it at most once.
	/// </summary>
	public List<GameObject> slavesNeedCommand = new List<GameObject>();
	public List<GameObject> pointsOfInterest = new List<GameObject>();
	/// <summary>
	/// Every entry of pointsOfInterest needs a key here, because passOrder indexes this dictionary
	/// directly.
	/// </summary>
	public Dictionary<GameObject, WeightHolder> pointsWeights = new Dictionary<GameObject, WeightHolder>();

	/// <summary>
	/// True while passOrders runs, so that a second coroutine is never started.
	/// </summary>
	private bool sendingCommands;
	
	private void Start()
	{
		this.pointsOfInterest.Add(this.playerBase);
		this.pointsWeights.Add(this.playerBase, new WeightHolder(this.playerBase));
	}

	public void RequestOrders(GameObject slave)
	{
		if (!slavesNeedCommand.Contains(slave))
		{
			this.slavesNeedCommand.Add(slave);
			if (!this.sendingCommands)
			{
				StartCoroutine("passOrders");	
			}	
		}
	}

	private IEnumerator passOrders()
	{
		sendingCommands = true;
		int count = 0;
		// Units queued during a yield are handled by this same loop.
		while (this.slavesNeedCommand.Count > 0)
		{
			count++;
			var slave = this.slavesNeedCommand[0];
			// Units that were despawned or destroyed while waiting in the queue are dropped
			// without orders.
			if (slave != null && PoolManager.Pools[Consts.POOL_ENEMIES].IsSpawned(slave.transform))
			{
				passOrder(slave);	
			}
			this.slavesNeedCommand.RemoveAt(0);

			// After HIVE_UNIS_AT_ONCE units the coroutine waits one frame, which spreads the cost
			// of a large queue over several frames.
			if (count == Consts.HIVE_UNIS_AT_ONCE)
			{
				count = 0;
				yield return null;
			}
		}
		sendingCommands = false;
	}

	private void passOrder(GameObject slave)
	{
		if (!slave.activeSelf)
		{
			return;
		}
		var hiveUnit = slave.GetComponent<HiveUnit>();
		float dice = Random.Range(0f, 1f);
		// Units within 1.2 times the spawn radius of the base roam around it instead of walking to
		// it.
		if (Vector3.Distance(playerBase.transform.position, slave.transform.position) < (Consts.DEFAULT_SPAWN_RADIUS * 1.2f))
		{
			// if close to main base then go there
			hiveUnit.destination = playerBase.transform.position;
			hiveUnit.roamRadius = Consts.DEFAULT_SPAWN_RADIUS;
			hiveUnit.behaviour = HiveUnit.HiveBehaviour.ROAMING_TERRITORY;
		}
		else if (dice < this.percentToSendToMainBase || pointsOfInterest.Count == 0)
		{
			hiveUnit.destination = playerBase.transform.position;
			hiveUnit.behaviour = HiveUnit.HiveBehaviour.MOVES_TO_PLACE;
		}
		else
		{
			var distances = new List<KeyValuePair<GameObject, float>>();
			float maxDistance = 0;
			foreach (var poi in this.pointsOfInterest)
			{
				var weight = this.pointsWeights[poi];
				float distance = weight.GetDistance(slave);
				maxDistance = Mathf.Max(distance, maxDistance);
				distances.Add(new KeyValuePair<GameObject, float>(poi, distance));
			}
			// sort by distance
			distances.Sort((item1, item2) => item1.Value.CompareTo(item2.Value));
			// calculate weight for nearest point
			// for next points
			// select better weight
			// send unit
			float maxWeight = 0f;
			// maxWeight starts at 0, so if no point scores above 0 the nearest point is kept.
			var bestPoint = distances[0].Key;
			foreach (var distance in distances)
			{
				var weight = this.pointsWeights[distance.Key];
				// Example: a point at distance 30, with the farthest point at 60, gets a distance
				// term of 0.5; the farthest point gets 0.
				float weightResult = weight.CalculateWeightForUnit(slave, maxDistance, distance.Value);
				if (weightResult > maxWeight)
				{
					bestPoint = distance.Key;
					maxWeight = weightResult;
				}
			}
			hiveUnit.behaviour = HiveUnit.HiveBehaviour.MOVES_TO_PLACE;
			hiveUnit.destination = bestPoint.transform.position;
		}
		
		// The unit only acts on its new destination from this call onward.
		hiveUnit.ContinueDeeds();
	}

	public void reportPointToHive(GameObject reportedGameObject)
	{
		// The player base is added in Start and cannot be replaced or removed here.
		if (reportedGameObject == playerBase)
		{
			return;
		}
		if (!pointsOfInterest.Contains(reportedGameObject))
		{
			pointsOfInterest.Add(reportedGameObject);
		}

		var weightHolder = new WeightHolder(reportedGameObject);
		// Removing before adding refreshes the precomputed weights of a point that is already
		// known, without a duplicate-key exception.
		this.pointsWeights.Remove(reportedGameObject);
		this.pointsWeights.Add(reportedGameObject, weightHolder);
	}
	
	public void unreportPointToHive(GameObject reportedGameObject)
	{
		if (reportedGameObject == playerBase)
		{
			return;
		}
		pointsOfInterest.Remove(reportedGameObject);
		
		this.pointsWeights.Remove(reportedGameObject);
	}
	
	/// <summary>
	/// Weights are computed once, when the holder is built, so they stay unchanged until
	/// reportPointToHive replaces the holder.
	/// </summary>
	public class WeightHolder
	{
		private GameObject building;
		public float unitPresence;
		public float specialBuildingMult;

		public WeightHolder(GameObject building)
		{
			this.building = building;
			this.PreCalculateWeight();
		}

		public void PreCalculateWeight()
		{
			var buildingState = this.building.GetComponent<BuildingState>();
			var buildingSpecialState = this.building.GetComponent<BuildingSpecialType>();
			
			// Example: three allied units and one enemy inside give 2; more enemies than allies
			// give a negative value.
			this.unitPresence = buildingState.unitsInsideBuilding.Count - buildingState.enemyUnitsInsideBuilding.Count;

			// Building types not listed here keep the previous multiplier, which is 0 for a new
			// holder.
			switch (buildingSpecialState.type)
			{
				case BuildingSpecialType.Type.NONE:
					this.specialBuildingMult = 0.6f;
					break;
				case BuildingSpecialType.Type.CIV_WAREHOUSE:
					this.specialBuildingMult = 1.0f;
					break;
				case BuildingSpecialType.Type.CIV_LIVING:
					this.specialBuildingMult = 0.8f;
					break;
				case BuildingSpecialType.Type.CIV_FACTORY:
					this.specialBuildingMult = 0.8f;
					break;
				case BuildingSpecialType.Type.ALLY_MAIN:
					this.specialBuildingMult = 1.1f;
					break;
				case BuildingSpecialType.Type.ALLY_BARRACKS:
					this.specialBuildingMult = 1.0f;
					break;
				case BuildingSpecialType.Type.ALLY_DEPO:
					this.specialBuildingMult = 1.0f;
					break;
			}
		}

		public float GetDistance(GameObject decider)
		{
			return Vector3.Distance(this.building.transform.position, decider.transform.position);
		}
		public float CalculateWeightForUnit(GameObject decider, float maxDistance, float distance)
		{
			// This is 0 for the farthest point and close to 1 for a point next to the unit.
			float distanceWeight = 1f - (distance / maxDistance);
			return this.unitPresence * Consts.HIVE_UNITS_WEIGHT +
					 this.specialBuildingMult * Consts.HIVE_TYPE_WEIGHT +
					 distanceWeight * Consts.HIVE_DISTANCE_WEIGHT;
		}
	}
}
