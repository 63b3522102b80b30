/*
 * Tracks three sets of hostile units for one unit: those inside its trigger range, those that have
 * it in range, and those attacking it. A trigger hit counts only when the collider is on the
 * friend/foe layer and its parent carries a different tag. Both sides are then told by
 * SendMessage, so one unit's enter fills the other unit's spotting list. On death every tracked
 * unit is notified, and on despawn all lists are emptied for pooled reuse.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitEnemyDetector : MonoBehaviour {
	public List<GameObject> seeingEnemies = new List<GameObject>();
	public List<GameObject> unitSpottingEnemies = new List<GameObject>();
	public List<GameObject> unitAttackingEnemies = new List<GameObject>();

	void OnTriggerEnter(Collider other) {
		if (other.gameObject.layer == Consts.ENV_FRIEND_FOE_COLLIDER && other.gameObject.transform.parent.gameObject.tag != tag) {
			GameObject enemy = other.gameObject.transform.parent.gameObject;
			// Lists allow duplicates and Remove drops only the first match, so each enter needs
			// its own exit to clear the entry.
			seeingEnemies.Add(enemy);
			
			SendMessage(Consts.BROADCAST_ENEMY_SPOTTED, enemy, SendMessageOptions.DontRequireReceiver);
			enemy.SendMessage(Consts.BROADCAST_BEING_SPOTTED_BY_ENEMY, gameObject);
		}
	}
	
	void OnTriggerExit(Collider other) {
		if (other.gameObject.layer == Consts.ENV_FRIEND_FOE_COLLIDER && other.gameObject.transform.parent.gameObject.tag != tag) {
			GameObject enemy = other.gameObject.transform.parent.gameObject;
			seeingEnemies.Remove(enemy);
			
			SendMessage(Consts.BROADCAST_ENEMY_LOST, enemy, SendMessageOptions.DontRequireReceiver);
			enemy.SendMessage(Consts.BROADCAST_STOPPED_BEING_SPOTTED_BY_ENEMY, gameObject);
		}
	}
	
	/// <summary>
	/// The parameter hides the component's own gameObject property; here it is the other unit, not
	/// this one.
	/// </summary>
	void OnBeingSpottedByEnemy(GameObject gameObject) {
		unitSpottingEnemies.Add(gameObject);
	}
	
	void OnStoppedBeingSpottedByEnemy(GameObject gameObject) {
		unitSpottingEnemies.Remove(gameObject);
	}
	
	void OnBeingAttackedByEnemy(GameObject gameObject) {
		unitAttackingEnemies.Add(gameObject);
	}
	
	void OnStoppedBeingAttackedByEnemy(GameObject gameObject) {
		unitAttackingEnemies.Remove(gameObject);
	}
	
	void OnEnemyKilled(GameObject gameObject) {
		seeingEnemies.Remove(gameObject);
		unitSpottingEnemies.Remove(gameObject);
		unitAttackingEnemies.Remove(gameObject);
	}
	
	void OnDeath() {
		// Send info about death
		seeingEnemies.ForEach(x => x.SendMessage(Consts.BROADCAST_STOPPED_BEING_SPOTTED_BY_ENEMY, gameObject));
		unitSpottingEnemies.ForEach(x => x.SendMessage(Consts.BROADCAST_ENEMY_KILLED, gameObject));
		// Over a copy: each attacker that drops this unit answers by leaving this list.
		new List<GameObject>(unitAttackingEnemies).ForEach(x => x.SendMessage(Consts.BROADCAST_ENEMY_KILLED, gameObject));
	}
	
	void OnDespawned() {
		seeingEnemies.Clear();
		unitSpottingEnemies.Clear();
		unitAttackingEnemies.Clear();
	}
}
