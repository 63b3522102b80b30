/*
 * Drives one hive unit through a cycle of asking HiveMind for orders, walking to the destination
 * it gets, and roaming around that destination. Update requests orders when the unit has no
 * behaviour, or when it has come within the spawn radius of a MOVES_TO_PLACE destination. It also
 * starts RerequestOrders, which keeps asking until HiveMind puts the unit in ROAMING_TERRITORY,
 * and Update then starts DoRoam. All of this is skipped while the attacker component is fighting
 * or holds a forced target. OnDespawned resets the flags and coroutines so that a pooled unit
 * starts clean.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class HiveUnit : MonoBehaviour
{
	public enum HiveBehaviour
	{
		NONE,
		HOLDS_TERRITORY,
		ROAMING_TERRITORY,
		MOVES_TO_PLACE
	}

	private HiveMind hiveMind;
	private EnemyWavesGenerator enemyWavesGenerator;
	private UnitMover unitMover;
	private UnitEnemyAttacker attacker;

	/// <summary>
	/// Set while DoRoam runs, so that Update starts only one instance of it.
	/// </summary>
	private bool roaming;

	public HiveBehaviour behaviour = HiveBehaviour.NONE;
	public Vector3 destination;
	public float roamRadius = 0f;

	[HideInInspector]
	public bool rerequestingOrders;
	/// <summary>
	/// Marks that this unit added itself to the wave count, so that despawning subtracts it exactly
	/// once.
	/// </summary>
	private bool waveRegistered;

	private void Awake()
	{
		hiveMind = GameObject.Find(Consts.NAME_GAME).GetComponent<HiveMind>();
		enemyWavesGenerator = GameObject.Find(Consts.NAME_SPWANER).GetComponent<EnemyWavesGenerator>();
		unitMover = this.GetComponent<UnitMover>();
		attacker = this.GetComponent<UnitEnemyAttacker>();
		destination = this.gameObject.transform.position;
	}

	// Update is called once per frame
	void Update ()
	{
		if (!this.attacker.fightingWithTarget && !this.attacker.forced)
		{
			if (this.behaviour == HiveBehaviour.NONE || 
			    (this.behaviour == HiveBehaviour.MOVES_TO_PLACE && Vector3.Distance(this.transform.position, this.destination) < Consts.DEFAULT_SPAWN_RADIUS))
			// unit reached place
			{
				// ask for new deed
				this.StopCoroutine("DoRoam");
				this.hiveMind.RequestOrders(this.gameObject);
				// Only one RerequestOrders loop runs per unit; the loop clears this flag itself
				// when it ends.
				if (!this.rerequestingOrders)
				{
					this.StartCoroutine("RerequestOrders");
					this.rerequestingOrders = true;
				}
				// Skips the roaming check in the frame in which orders were requested.
				return;
			}
		}

		if (behaviour == HiveBehaviour.ROAMING_TERRITORY && !this.roaming)
		{
			this.StartCoroutine("DoRoam");
		}
	}	

	public void ContinueDeeds()
	{
		if (!this.attacker.fightingWithTarget && !this.attacker.forced)
		{
			switch (behaviour)
			{
				case HiveBehaviour.HOLDS_TERRITORY:
					this.unitMover.Move(destination);
					break;
				case HiveBehaviour.ROAMING_TERRITORY:
					// No move is issued here, because DoRoam issues the roaming moves.
					break;
				case HiveBehaviour.MOVES_TO_PLACE:
					this.unitMover.Move(destination);
					break;
			}
		}
	}

	IEnumerator DoRoam()
	{
		roaming = true;
		while (this.behaviour == HiveBehaviour.ROAMING_TERRITORY)
		{
			// A new roam point is only picked while the mover isn't already moving or following.
			if (!this.attacker.fightingWithTarget && !this.attacker.forced && this.unitMover.state != UnitMover.State.FOLLOWING && this.unitMover.state != UnitMover.State.MOVING)
			{
				// Picks a random point in a sphere of radius roamRadius and flattens it onto the
				// ground plane, as an offset from destination.
				var nextDestinationSphere = zeroCoordinateY(Random.insideUnitSphere * roamRadius);
				nextDestinationSphere.y = 0;
				yield return new WaitForSeconds(Consts.ROAM_WAIT_TIME);
				this.unitMover.Move(destination + nextDestinationSphere);
			}
			yield return new WaitForSeconds(Consts.ROAM_SWITCH_TIME);
		}
		roaming = false;
	}

	IEnumerator RerequestOrders()
	{
		while (this.behaviour != HiveBehaviour.ROAMING_TERRITORY)
		{
			// Waits between one and two REREQUEST_SWITCH_TIME, so that units don't all ask in the
			// same frame.
			yield return new WaitForSeconds(Consts.REREQUEST_SWITCH_TIME + Random.Range(0f, Consts.REREQUEST_SWITCH_TIME));
			if (this.behaviour != HiveBehaviour.ROAMING_TERRITORY)
			{
				this.hiveMind.RequestOrders(this.gameObject);
			}
		}
		this.rerequestingOrders = false;
	}

	private void OnSpawned()
	{
		this.ContinueDeeds();
	}

	public void RegisterInWaveTargets()
	{
		this.waveRegistered = true;
		this.enemyWavesGenerator.currentWaveUnits++;
	}

	public void OnDespawned()
	{
		roaming = false;
		this.rerequestingOrders = false;
		if (this.waveRegistered)
		{
			this.enemyWavesGenerator.currentWaveUnits--;
			this.waveRegistered = false;
		}
		this.StopCoroutine("DoRoam");
		this.StopCoroutine("RerequestOrders");
	}

	public Vector3 zeroCoordinateY(Vector3 vector)
	{
		return new Vector3(vector.x, 0f, vector.z);
	}
}
