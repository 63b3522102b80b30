/*
 * Reports a unit's entering and leaving buildings to the building's BuildingState, as an allied
 * unit or an enemy unit depending on its tag. Trigger events only set which building is closest;
 * the actual enter and leave calls follow UnitPathAdaptator's walkingInsideBuilding flag in
 * Update. Each enter is paired with a leave when the unit switches buildings, exits the trigger or
 * dies.
 */
using UnityEngine;

public class UnitBuildingInteractor : MonoBehaviour {

	private bool insideBuilding;
	private bool alliedUnit;

	private GameObject closestBuilding;
	private UnitPathAdaptator unitPathAdaptator;
	
	void Awake () {
		// The tag is read once in Awake, so changing it later doesn't change which callbacks are
		// used.
		this.alliedUnit = gameObject.tag == Consts.TAG_UNIT;
		this.unitPathAdaptator = GetComponent<UnitPathAdaptator>();
	}
	
	void Update ()
	{
		if (!this.insideBuilding && this.closestBuilding != null && this.unitPathAdaptator.walkingInsideBuilding)
		{
			this.EnterClosestBuilding();
		}
		else if (this.insideBuilding && this.closestBuilding != null && !this.unitPathAdaptator.walkingInsideBuilding)
		{
			this.LeaveClosestBuilding();
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == Consts.TAG_STATIC_BUILDING)
		{
			// Leaving the old building first keeps its counts right before the reference moves to
			// the new building.
			if (this.closestBuilding != null && this.insideBuilding && this.closestBuilding != other.gameObject)
			{
				this.LeaveClosestBuilding();
			}
			this.closestBuilding = other.gameObject;
		}
	}

	private void EnterClosestBuilding()
	{
		if (this.alliedUnit)
		{
			this.closestBuilding.GetComponent<BuildingState>().OnUnitEnter(this.gameObject);
		}
		else
		{
			this.closestBuilding.GetComponent<BuildingState>().OnEnemyUnitEnter(this.gameObject);
		}
		this.insideBuilding = true;
	}

	void OnTriggerExit(Collider other)
	{
		// Only the tracked building's exit counts; overlapping triggers of other buildings are
		// ignored, and a unit that never walked inside reports no leave.
		if (other.gameObject.tag == Consts.TAG_STATIC_BUILDING && this.closestBuilding == other.gameObject)
		{
			if (this.insideBuilding)
				this.LeaveClosestBuilding();
			this.closestBuilding = null;
		}
	}

	private void LeaveClosestBuilding()
	{
		if (this.alliedUnit)
		{
			this.closestBuilding.GetComponent<BuildingState>().OnUnitExit(this.gameObject);
		}
		else
		{
			this.closestBuilding.GetComponent<BuildingState>().OnEnemyUnitExit(this.gameObject);
		}
		this.insideBuilding = false;
	}

	private void OnDeath()
	{
		// A dead unit is taken out of the building's counts.
		if (this.insideBuilding && this.closestBuilding != null)
		{
			this.LeaveClosestBuilding();
            this.closestBuilding = null;
        }
	}
}
