/*
 * Each physics step samples the navmesh area under the agent and, on building or road areas,
 * divides the stats speed by that area's cost, with DEFAULT_MIN_SPEED as a floor.
 */
using UnityEngine;

[RequireComponent(typeof(NavMeshAgent))]
public class UnitPathAdaptator : MonoBehaviour {

	UnitStats stats;
	NavMeshAgent navMeshAgent;

	public bool walkingInsideBuilding;
	public bool walkingOnTheRoad;

	void Awake() {
		stats = GetComponent<UnitStats>();
		navMeshAgent = GetComponent<NavMeshAgent>();
	}

	void FixedUpdate() {
		NavMeshHit hit;
		navMeshAgent.SamplePathPosition(-1, 0f, out hit);
		
		walkingInsideBuilding = (hit.mask & Consts.NAV_MESH_BUILDING_LAYER_MASK) > 0;
		walkingOnTheRoad = (hit.mask & Consts.NAV_MESH_ROAD_LAYER_MASK) > 0;
		
		// Building wins when both masks match; e.g. speed 10 and cost 4 give 2.5 unless the
		// minimum is higher.
		if (walkingInsideBuilding) {
			navMeshAgent.speed = Mathf.Max(stats.getSpeed() / navMeshAgent.GetLayerCost(Consts.NAV_MESH_BUILDING_LAYER_ID), Consts.DEFAULT_MIN_SPEED);
		} else if (walkingOnTheRoad) {
			navMeshAgent.speed = Mathf.Max(stats.getSpeed() / navMeshAgent.GetLayerCost(Consts.NAV_MESH_ROAD_LAYER_ID), Consts.DEFAULT_MIN_SPEED);
		} else {
			navMeshAgent.speed = stats.getSpeed();
		}
	}
}
