/*
 * Fires projectiles from this unit at a target, either one at a time or as a burst spread over
 * part of stats.getTime(). Each projectile is taken from the effects pool at a random spot within
 * creationRadius. It is given the attacker stats, target, damage and reachable tags, then launched
 * with WeaponMover.Go.
 */
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using System;

// Компонент визуализации атаки/оружия
public class WeaponVizualizer : MonoBehaviour
{
	public GameObject display;
	public float creationRadius;

	public bool burst;
	public int burstItems;
	public float burstPercentOfReload = 0.3f;
	public float burstDelayVariation = 0.2f;
	public bool burstSoundsAll;

	private UnitStats stats;

	public void Awake()
	{
		stats = GetComponent<UnitStats>();
	}

	// Атака/Таргет/Урон
	public void Fire(GameObject target, GunStats.DamageHolder damageHolder, bool touchUnits, bool touchEnemies)
	{
		
		if (!burst)
		{
			FireBullet(true, true, target, damageHolder, touchUnits, touchEnemies);
		}
		else
		{
			StartCoroutine(FireBurst(target, damageHolder, touchUnits, touchEnemies));
		}
	}

	// Создание атаки очередью
	private IEnumerator FireBurst(GameObject target, GunStats.DamageHolder damageHolder, bool touchUnits, bool touchEnemies)
	{
		// Example: getTime 3, burstPercentOfReload 0.3 and 5 items give 0.18 s between shots.
		float timePerShot = stats.getTime() * burstPercentOfReload / burstItems;
		for (int currentItem = 0; currentItem < burstItems; currentItem++)
		{
			// Only the middle shot (index burstItems/2, e.g. 2 of 5) deals damage, so a burst hits
			// once. Only the first shot plays sound unless burstSoundsAll is set.
			FireBullet(currentItem == burstItems / 2, currentItem == 0 || burstSoundsAll, target, damageHolder, touchUnits, touchEnemies);
			// Each wait varies by up to burstDelayVariation of the base; with 0.2, a base of 0.18
			// s becomes 0.144 to 0.216 s.
			yield return new WaitForSeconds(timePerShot + timePerShot * UnityEngine.Random.Range(-burstDelayVariation, burstDelayVariation));
		}
	}

	// Появление пули
	private void FireBullet(bool doDamage, bool playSounds, GameObject target, GunStats.DamageHolder damageHolder, bool touchUnits, bool touchEnemies)
	{
		// Создать пулю
		Vector3 position = transform.position.RandomPositionAround2D(creationRadius);

		Transform bullet = PoolManager.Pools[Consts.POOL_EFFECTS].Spawn(display.transform, position, transform.localRotation);
		WeaponMover weaponMover = bullet.GetComponent<WeaponMover>();
		// Урон/атака
		weaponMover.attacker = stats;
		// Таргет/цель
		weaponMover.target = target.transform;
		// Держатель для урона/попадания
		weaponMover.damageHolder = damageHolder;
		// The pooled mover may keep tags from an earlier shot, so they are cleared before the
		// flags add new ones.
		weaponMover.touchTags.Clear();

		// Прописка тегов
		if (touchUnits)
			weaponMover.touchTags.Add(Consts.TAG_UNIT);
		if (touchEnemies)
			weaponMover.touchTags.Add(Consts.TAG_ENEMY_UNIT);

		weaponMover.Go(doDamage, playSounds);
	}
}
