/*
 * Holds a unit's base numbers and derives its live values. Health, armor, speed, weapon range,
 * damage boost and reload time are scaled by a rank multiplier, and armor, speed, range and damage
 * delta also by timed modifiers other units apply. Modifiers are kept per attacker Transform and
 * expire in Update once their time passes the state's duration. Health is stored at rank-0 scale,
 * so the percentage does not depend on rank.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class UnitStats : MonoBehaviour {

	public string name;
	public string description;

	public Sprite mapIcon;
	public Sprite bigMainIcon;
	public Sprite photoImage;

	public float maxHealth = 100f;
	public float health = 100f;

	public ArmorType armorType;

	public float armor = 0f;
	public float additionalArmor = 0f;

	public float speed = 10f;

	// Weapon
	public GunStats weapon;

	public int peopleConsumed = 4;
	public int mineralsConsumed = 0;
	public int rank = 0;
	public int killScore = 1;

	public int unlockPrice = 100;

	public bool affectedByBoosts = false;
	
	public bool creepLevelUp = false;
	
	public bool hiddenInSelection = false;

	public bool fastCapturer = false;
	
	public bool buildingBonusToDistance = false;
	public bool buildingBonusUnexplored = false;
	public bool buildingDoubleProductionSpeed = false;
	public bool buildingNoBonuses = false;

	/// <summary>
	/// Keyed by attacker, so each attacker adds at most one modifier.
	/// </summary>
	Dictionary<Transform, StatsModifierHolder> activeStatsModifiers = new Dictionary<Transform, StatsModifierHolder>();

	public GameObject uiHealth;

	void Awake() {
	}

	void OnSpawned() {
		health = maxHealth;
	}
	
	void OnDespawned() {
		health = maxHealth;
		rank = 0;
		activeStatsModifiers.Clear();
	}

	void OnDeath() {
		AppState.Instance.levelStatistics.OnEnemyKilled(this);
	}
	
	public float getMaxHealth() {
		return maxHealth * CalculateRankMult(creepLevelUp ? Consts.CREEP_HEALTH_RANK_MULT : Consts.HEALTH_RANK_MULT);
	}
	
	public float getHealth() {
		return health * CalculateRankMult(creepLevelUp ? Consts.CREEP_HEALTH_RANK_MULT : Consts.HEALTH_RANK_MULT);
	}
	
	public float getHealthPercent() {
		return health / maxHealth;
	}
	
	public bool isAlive() {
		return health > 0;
	}
	
	public void changeHealth(float value) {
		// Health stays in base units: with maxHealth 100, health 100 and a rank multiplier of 1.5,
		// the scaled health is 150; a change of -30 gives 100 × 120/150 = 80, shown as 120.
		health = maxHealth * ((getHealth() + value) / getMaxHealth());
	}
	
	public float getArmor() {
		// Считаем модификаторы
		var modifier = activeStatsModifiers.Count > 0 ? 
			Mathf.Max(-1, activeStatsModifiers.Min(x => x.Value.state.GetArmorModifier(x.Value.stateRank))) : 0f;
		
		var appropriateMult = 1f;
		// The boost applies only to units with affectedByBoosts while the armor booster is active.
		if (affectedByBoosts && AppState.Instance.appliedBoosters.Contains(Consts.POWER_UP_ARMOR)) {
			appropriateMult = Consts.POWER_UP_ARMOR_MULT;
		}

		return (armor * CalculateRankMult(creepLevelUp ? Consts.CREEP_ARMOR_RANK_MULT : Consts.ARMOR_RANK_MULT) + additionalArmor)
			* (1 + modifier) * appropriateMult;
	}

	public float getSpeed() {
		// Считаем модификаторы
		var modifier = activeStatsModifiers.Count > 0 ? 
			Mathf.Max(-1, activeStatsModifiers.Min(x => x.Value.state.GetSpeedModifier(x.Value.stateRank))) : 0f;

		return speed * CalculateRankMult(creepLevelUp ? Consts.CREEP_SPEED_RANK_MULT : Consts.SPEED_RANK_MULT) * (1 + modifier);
	}

	public float getDistance() {
		// Считаем модификаторы
		var modifier = activeStatsModifiers.Count > 0 ? 
			Mathf.Max(-1, activeStatsModifiers.Min(x => x.Value.state.GetDistanceModifier(x.Value.stateRank))) : 0f;

		var finalDist = weapon.distance + weapon.additionalDistance;
		return finalDist * CalculateRankMult(creepLevelUp ? Consts.CREEP_WEAPON_DISTANCE_RANK_MULT : Consts.WEAPON_DISTANCE_RANK_MULT) * (1 + modifier);
	}

	public float getDamageDelta() {
		// Считаем модификаторы
		var modifier = activeStatsModifiers.Count > 0 ? 
			Mathf.Max(-1f, activeStatsModifiers.Min(x => x.Value.state.GetPowerModifier(x.Value.stateRank))) : 0f;

		// Unlike the other getters, this returns only the clamped modifier, with no rank scaling.
		return modifier;
	}

	public GunStats.DamageHolder generateDamageHolder() {
		var appropriateMult = 1f;
		if (affectedByBoosts && AppState.Instance.appliedBoosters.Contains(Consts.POWER_UP_ATTACK)) {
			appropriateMult = Consts.POWER_UP_ATTACK_MULT;
		}
		// The attack boost and the rank multiplier are multiplied into one boost value for the
		// holder.
		appropriateMult *= CalculateRankMult(creepLevelUp ? Consts.CREEP_WEAPON_DAMAGE_RANK_MULT : Consts.WEAPON_DAMAGE_RANK_MULT);
		return new GunStats.DamageHolder(weapon, transform, rank, getDamageDelta(), appropriateMult);
	}

	public float getTime() {
		return weapon.time * CalculateRankMult(creepLevelUp ? Consts.CREEP_WEAPON_TIME_RANK_MULT : Consts.WEAPON_TIME_RANK_MULT);
	}

	public void ApplyStatsModifier(Transform attacker, SpecialStateStats state, int stateRank) {
		// Если это атака этого же юнита, просто обновляем время
		if (activeStatsModifiers.ContainsKey(attacker)) {
			activeStatsModifiers[attacker].timeActive = 0;
		} else {
			var holder = new StatsModifierHolder();
			holder.state = state;
			holder.stateRank = stateRank;
			activeStatsModifiers.Add(attacker, holder);
		}
	}

	void Update() {
		// Обновляем время
		activeStatsModifiers.Values.ForEach(x => {
			x.timeActive += Time.deltaTime;
		});
		
		// Обрабатываем истекшие модификаторы
		var expired = activeStatsModifiers.Where(x => x.Value.timeActive > x.Value.state.duration).Select(x => x.Key).ToList();
		foreach (var entry in expired) {
			activeStatsModifiers.Remove(entry);
		}
		
		if (uiHealth != null) {
			// The bar appears only below full health, and its x scale follows the percentage.
			if (getHealthPercent() < 1) {
				uiHealth.gameObject.SetActive(true);
				uiHealth.transform.localScale = new Vector3(getHealthPercent(), 1f, 1f);
			} else {
				uiHealth.gameObject.SetActive(false);
			}
		}
	}
	
	private float CalculateRankMult(float value) {
		// Creep units grow linearly and others geometrically: value 1.1 at rank 2 gives 1.2
		// against 1.21, and rank 0 gives 1 either way.
		return creepLevelUp ? 1 + value * rank : Mathf.Pow(value, rank);
	}
	
	public enum ArmorType {
		NONE,
		MEDIUM,
		HEAVY
	}
	
	public class StatsModifierHolder {
		public SpecialStateStats state;
		public int stateRank;
		public float timeActive;
	}
}
