/*
 * Holds the modifiers of a special state and scales each one by STAT_RANK_MULT raised to the
 * unit's rank, so rank 0 returns the raw value.
 */
using System;
using UnityEngine;

[Serializable]
public class SpecialStateStats {

	public string name;
	public float speedModifier;
	public float armorModifier;
	public float weaponPowerModifier;
	public float weaponDistanceModifier;
	public float duration;

	public float GetSpeedModifier(int rank)
	{
		// Results are floored at -0.9; for example, a scaled value of -1.2 returns -0.9.
		return Mathf.Max(this.speedModifier * Mathf.Pow(Consts.STAT_RANK_MULT, rank), -0.9f);
	}

	public float GetArmorModifier(int rank)
	{
		return Mathf.Max(this.armorModifier * Mathf.Pow(Consts.STAT_RANK_MULT, rank), -0.9f);
	}

	public float GetPowerModifier(int rank)
	{
		return Mathf.Max(this.weaponPowerModifier * Mathf.Pow(Consts.STAT_RANK_MULT, rank), -0.9f);
	}
	public float GetDistanceModifier(int rank)
	{
		return Mathf.Max(this.weaponDistanceModifier * Mathf.Pow(Consts.STAT_RANK_MULT, rank), -0.9f);
	}
	
}
