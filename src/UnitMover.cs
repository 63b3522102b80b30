/*
 * Drives one unit's NavMeshAgent through three states: idle, moving to a point, and following a
 * target with a coroutine that picks a new nearby point on a fixed period. Each physics step
 * copies speed and weapon range from UnitStats into the agent and the enemy trigger, and turns a
 * close-enough move into idle. Damage goes through DoBaseDamage into UnitStats, then CheckDeath
 * plays a pooled death effect, broadcasts death and returns the object to its pool. Spawn and
 * despawn hooks register the unit with the ResourcesManager and settle casualty statistics.
 */
using UnityEngine;
using System.Collections;
using System;
using PathologicalGames;

// Управляет перемещением
[RequireComponent(typeof(NavMeshAgent))]
public class UnitMover : MonoBehaviour {
	
	// CACHED
	private ResourcesManager resourcesManager;
	private NavMeshAgent navMeshAgent;
	private UnitStats stats;
	private UnitEnemyDetector unitEnemyDetector;
	private VectorSourceDestinationDrawer destinationDrawer;

	public bool drawDestination;
	
	// Состояния
	public State state = State.IDLE;
	public enum State {
		IDLE,
		MOVING,
		FOLLOWING
	}

	public GameObject followedTarget;

	public SphereCollider enemyTrigger;

	// ----------------------- // ----------------------- // ----------------------- // ----------------------- //

	void Awake() {
		stats = GetComponent<UnitStats>();
		navMeshAgent = GetComponent<NavMeshAgent>();
		resourcesManager = GameObject.Find(Consts.NAME_GAME).GetComponent<ResourcesManager>();
	}

	void Update() {

		if (drawDestination || Consts.DEBUG_DRAW_ALL_DESTINATIONS) {
			if (state == State.MOVING) {
				destinationDrawer.updateAndDraw(transform.position, navMeshAgent.destination);
			} else {
				destinationDrawer.hide();
			}
		}
		
		CheckDeath();
	}

	void FixedUpdate() {
		// Resizing the trigger every step keeps the detection range equal to the current modified
		// weapon distance.
		enemyTrigger.radius = stats.getDistance();
		navMeshAgent.speed = stats.getSpeed();

		// Проверка перемещения при наличии цели по ее достижению
		float distanceToDestainition = (transform.position - navMeshAgent.destination).magnitude;
		// Only MOVING ends here, so a following unit never reports arrival.
		if (distanceToDestainition < Consts.DEFAULT_CIRCLE_RADIUS && state == State.MOVING) {
			state = State.IDLE;
			SendMessage(Consts.BROADCAST_DESTINATION_REACHED, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void Stop() {
		state = State.IDLE;
		navMeshAgent.Stop();
	}

	public void Move(Vector3 coordinates) {
		state = State.MOVING;
		navMeshAgent.SetDestination(coordinates);
	}
	
	public void OnEnemyKilled(GameObject killed) {
		if (killed == followedTarget && state == State.FOLLOWING) {
			clearState();
		}
	}

	public void Follow(GameObject followee) {
		// A repeat call for the current target while already following changes nothing.
		if (followee != followedTarget || state != State.FOLLOWING) {
			state = State.FOLLOWING;
			followedTarget = followee;
		
			StartCoroutine("UpdateFollow");
		}
	}
	
	IEnumerator UpdateFollow() {
		// Any state change ends the loop at its next wake-up, so Stop, Move and clearState end
		// following without stopping the coroutine themselves.
		while(state == State.FOLLOWING) {
			if (followedTarget != null) {
				navMeshAgent.SetDestination(FindPositionAround(followedTarget.transform.position, 20f));
			}
			yield return new WaitForSeconds(Consts.DESTINATION_UPDATE_PERIOD);
		}
	}

	Vector3 FindPositionAround(Vector3 position, float radius) {
		NavMeshHit hit;
		// Picks a random flat offset up to radius away, e.g. up to 20 units for UpdateFollow, then
		// snaps it to the nearest walkable navmesh point within that same radius; if none is
		// found, the target's own position is used.
		if (NavMesh.SamplePosition(position + (UnityEngine.Random.insideUnitSphere * radius).ZeroCoordinateY(), out hit, radius, navMeshAgent.walkableMask)) {
			return hit.position;
		} else {
			return position;
		}
	}
	
	public void DoBaseDamage(float value, bool useArmor, float distanceDelta) {
		if (!stats.isAlive() || !gameObject.activeSelf) {
			return;
		}
		// Negated because changeHealth adds its argument; armor counts as zero when useArmor is
		// false.
		float damage = -GunStats.calculateDamage(useArmor ? stats.getArmor() : 0f, value, distanceDelta);
		stats.changeHealth(damage);
		CheckDeath();
	}
	
	public void CheckDeath() {
		// The activeSelf check keeps an inactive dead unit from being handled again; on any
		// exception the object is deactivated, so the next Update does not retry.
		if (!stats.isAlive() && gameObject.activeSelf) {
			try {
				var dieAnimation = PoolManager.Pools[Consts.POOL_EFFECTS].Spawn(
					PoolManager.Pools[Consts.POOL_EFFECTS].prefabs["DieAnimation"].transform, 
					transform.position, 
					transform.localRotation);
				
				PoolManager.Pools[Consts.POOL_EFFECTS].Despawn(dieAnimation, dieAnimation.particleSystem.duration);
				
				SendMessage(Consts.BROADCAST_DEATH, SendMessageOptions.DontRequireReceiver);
				
				// Objects tagged TAG_UNIT return to the units pool, every other tag to the enemies
				// pool.
				string poolName = tag == Consts.TAG_UNIT ? Consts.POOL_UNITS : Consts.POOL_ENEMIES;
				PoolManager.Pools[poolName].Despawn(gameObject.transform);
			
			} catch (Exception e) {
				Debug.LogWarning("Shit gone wrong " + e);
				gameObject.SetActive(false);
			}
		}
	}
	
	public void DoDamage(GunStats.DamageHolder holder) {
		if (holder.attackerStats.specialStateStats != null && !string.IsNullOrEmpty(holder.attackerStats.specialStateStats.name)) {
			stats.ApplyStatsModifier(holder.attackerPosition, holder.attackerStats.specialStateStats, holder.rank);
		}
		// The height difference is attacker minus target, so it is positive when the attacker
		// stands higher.
		DoBaseDamage(
			holder.attackerStats.GetDamage(stats.armorType, holder.damageDelta, holder.damageBoost), 
			true, 
			holder.attackerPosition.position.y - transform.position.y);
	}
	
	public void DoShildlessDamage(float value) {
		DoBaseDamage(value, false, 0f);
	}
	
	void clearState() {
		state = State.IDLE;
		followedTarget = null;
		navMeshAgent.Stop();
	}
	
	void OnSpawned() {
		resourcesManager.consumers.Add(stats);
		if (drawDestination || Consts.DEBUG_DRAW_ALL_DESTINATIONS) {
			destinationDrawer = new VectorSourceDestinationDrawer(Color.blue);
		}
	}
	
	void OnDespawned() {
		resourcesManager.consumers.Remove(stats);
		resourcesManager.people -= stats.peopleConsumed;
		AppState.Instance.levelStatistics.peopleDied += stats.peopleConsumed;
		if (CompareTag(Consts.TAG_ENEMY_UNIT)) {
			++AppState.Instance.levelStatistics.killedEnemies;
		}
		if (drawDestination || Consts.DEBUG_DRAW_ALL_DESTINATIONS) {
			destinationDrawer.clear();
			destinationDrawer = null;
		}
		clearState();
	}
}
