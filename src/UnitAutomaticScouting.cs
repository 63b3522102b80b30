/*
 * Sends a unit to explore nearby buildings on its own. Every SEARCH_RETRY_SECONDS it checks its
 * target, and if there is none or the target is now explored, it moves toward the nearest
 * unexplored building within SEARCH_RADIUS. The component removes itself when no such building is
 * left, or when an OnMove, OnAttack or OnDespawned message reaches it.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class UnitAutomaticScouting : MonoBehaviour
{
	public static readonly float SEARCH_RADIUS = 100;
	public static readonly float SEARCH_RETRY_SECONDS = 10f;

	private UnitMover mover;

	public BuildingState targetedBuilding;
	private void OnMove()
	{
		Destroy(this);
	}

	private void OnAttack()
	{
		Destroy(this);
	}

	private void Start()
	{
		this.mover = this.GetComponent<UnitMover>();
		StartCoroutine(this.Manage());
	}

	IEnumerator Manage()
	{
		while (true)
		{
			this.Check();
			yield return new WaitForSeconds(SEARCH_RETRY_SECONDS);
		}
	}
	
	private void Check()
	{
		if (targetedBuilding == null)
		{
			this.TryRetargetOrDie();
		}
		else if (targetedBuilding.explored == true)
		{
			targetedBuilding = null;
			this.TryRetargetOrDie();
		}
	}

	private void TryRetargetOrDie()
	{
		this.FindClosestBuilding();
		if (this.targetedBuilding == null)
		{
			Destroy(this);
		}
		else
		{
			this.mover.Move(this.targetedBuilding.gameObject.transform.position);
		}
	}

	private void FindClosestBuilding()
	{
		var colliders = Physics.OverlapSphere(this.transform.position, SEARCH_RADIUS, Consts.ENV_SELECTION_BUILDING_LAYER_MASK);
		if (colliders != null && colliders.Count() > 0)
		{
			var closestCollider = colliders
				.Where((x) => {
					// Building colliders sit on a child object, so the BuildingState is read from
					// the collider's parent.
					var buildingState = x.gameObject.transform.parent.gameObject.GetComponent<BuildingState>();
					// Skips buildings that are already explored, are being explored, or have
					// enemies counted in them. Once a building is chosen, only its explored flag
					// is checked again later.
					return !buildingState.explored && !buildingState.stateExploring && buildingState.enemyCount == 0;
				})
				.OrderBy((x) => Vector3.Distance(x.transform.position, this.transform.position))
				.FirstOrDefault();
			if (closestCollider != null)
			{
				this.targetedBuilding = closestCollider.gameObject.transform.parent.gameObject.GetComponent<BuildingState>();
			}
		}
	}

	private void OnDespawned()
	{
		StopCoroutine(this.Manage());
		Destroy(this);
	}
}
