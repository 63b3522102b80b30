/*
 * Plays a clip from a named SoundManager group when the unit moves, is ordered to attack, is
 * selected or dies; an empty group name keeps that event silent.
 */
using UnityEngine;
using PathologicalGames;

// Attach on unit to play sound
public class UnitSoundPlayer : MonoBehaviour {
	public string selectionGroup;
	public string deathGroup;
	public string moveGroup;
	public string attackGroup;

	void OnMove() {
		if (!string.IsNullOrEmpty(moveGroup)) {
			SoundManager.PlaySFX(SoundManager.LoadFromGroup(moveGroup));
		}
	}

	void OnAttack() {
		if (!string.IsNullOrEmpty(attackGroup)) {
			SoundManager.PlaySFX(SoundManager.LoadFromGroup(attackGroup));
		}
	}

	void OnSelect() {
		if (!string.IsNullOrEmpty(selectionGroup)) {
			SoundManager.PlaySFX(SoundManager.LoadFromGroup(selectionGroup));
		}
	}

	void OnDeath() {
		if (!string.IsNullOrEmpty(deathGroup)) {
			var clip = SoundManager.LoadFromGroup(deathGroup);
			// A pooled PlaySource object plays the death clip, so the sound does not depend on
			// this unit staying active.
			var effect = PoolManager.Pools[Consts.POOL_EFFECTS].Spawn("PlaySource", transform.position, this.transform.localRotation);
			effect.GetComponent<EffectPlayer>().clip = clip;
		}
	}
}
