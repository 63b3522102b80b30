using System;
using UnityEngine;

/// <summary>
/// A unit's weapon: its reach, reload time, splash and damage against each armour type.
/// </summary>
[Serializable]
public class GunStats
{
	public float distance = 30f;
	public float additionalDistance;
	public float time = 1f;

	public bool splash;
	public float splashRadius;

	public SpecialStateStats specialStateStats;

	public float damageArmorNone = 10f;
	public float damageArmorMedium = 10f;
	public float damageArmorHeavy = 10f;

	public float GetDamage(UnitStats.ArmorType armorType, float damageDelta, float damageBoost)
	{
		float damage;
		switch (armorType)
		{
			case UnitStats.ArmorType.MEDIUM:
				damage = damageArmorMedium;
				break;
			case UnitStats.ArmorType.HEAVY:
				damage = damageArmorHeavy;
				break;
			default:
				damage = damageArmorNone;
				break;
		}
		return damage * (1 + damageDelta) * damageBoost;
	}

	/// <summary>
	/// Damage left after armour, never below DEFAULT_MIN_DAMAGE of the blow, raised for each unit of
	/// height the attacker has over the target.
	/// </summary>
	public static float calculateDamage(float armor, float value, float heightDelta)
	{
		float damage = Mathf.Max(value - armor, value * Consts.DEFAULT_MIN_DAMAGE);
		return damage * (1 + Mathf.Max(0f, heightDelta) * Consts.DEFAULT_HEIGHT_DAMAGE_MULT);
	}

	/// <summary>
	/// One shot's damage as it leaves the attacker: its weapon, where it was, its rank and modifiers.
	/// </summary>
	public class DamageHolder
	{
		public GunStats attackerStats;
		public Transform attackerPosition;
		public int rank;
		public float damageDelta;
		public float damageBoost;

		public DamageHolder(GunStats weapon, Transform attacker, int rank, float damageDelta, float damageBoost)
		{
			this.attackerStats = weapon;
			this.attackerPosition = attacker;
			this.rank = rank;
			this.damageDelta = damageDelta;
			this.damageBoost = damageBoost;
		}
	}
}
