/*
 * Moves a pooled projectile to a target, either straight or along a temporary Catmull-Rom spline
 * that arcs upward, then plays hit effects and sends damage by message. Go must run after target,
 * attacker and damageHolder are assigned; it stores the flags and a lead-aimed point. Update then
 * advances the projectile by speed each frame until it reaches the destination, where OnHit
 * damages either the target or tagged bodies within splash radius. OnHit also returns the
 * projectile to the effects pool and destroys the spline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using UnityEngine;

// Подвижный компонент оружия
public class WeaponMover : MonoBehaviour
{
	// Цель
	public Transform target;
	/// <summary>
	/// Tags of bodies that splash damage reaches; the spawner clears and refills this list before
	/// each launch because pooled instances are reused.
	/// </summary>
	public List<string> touchTags = new List<string>();
	// Атака/урон/пулей
	public UnitStats attacker;
	public GunStats.DamageHolder damageHolder;
	// Создание анимации выстрела/попадания
	public GameObject shotAnimation;
	public GameObject hitAnimation;
	// Звук выстрела/попадания
	public AudioClip fireSound;
	public AudioClip hitSound;

	// Тип траектории полёта
	public enum TrajectoryFlyType { FORWARD, PARABOLA }
	public TrajectoryFlyType type;
	// Скорость/вариативн. скорости/радиус попадания
	public float speed;
	public float speedVariationPercent;
	public float randomHitRadius;

	/// <summary>
	/// This aim point is fixed at launch and serves as the destination only for splash weapons;
	/// other weapons follow the live target position.
	/// </summary>
	private Vector3 targetPositionOnStart;
	private CurvySpline curve;
	private float currentParabolicDistance;
	private bool doDamage;
	private bool playSound;

	public void Go(bool doDamage, bool playSound)
	{
		// Проверка нанесения урона + воспроизведения звука
		this.doDamage = doDamage;
		this.playSound = playSound;

		// Анимация выстрела
		if (shotAnimation != null) {
			Transform animation = PoolManager.Pools[Consts.POOL_EFFECTS].Spawn(shotAnimation.transform, transform.position, transform.localRotation);
			PoolManager.Pools[Consts.POOL_EFFECTS].Despawn(animation, animation.particleSystem.duration);
		}

		// Воспроизведение звука выстрела
		if (playSound)
			PlayFireSound(transform.position);

		Vector3 targetPosition = target.position.RandomPositionAround2D(randomHitRadius);
		float distance = Vector3.Distance(transform.position, targetPosition);
		// The aim leads by the target agent's velocity times an estimated flight time of
		// distance/speed, doubled for arcs. Example: distance 20, speed 10 and velocity (2,0,0)
		// give a lead of (4,0,0), or (8,0,0) for a parabola.
		targetPositionOnStart = targetPosition + target.GetComponent<NavMeshAgent>().velocity * (distance / speed * (type == TrajectoryFlyType.PARABOLA ? 2f : 1f));

		transform.LookAt(GetTargetPosition());
		if (type == TrajectoryFlyType.PARABOLA) {
			CalculateParabolicTrajectory();
			currentParabolicDistance = 0;
		}
	}

	// Расчёт параболической траектории по сплайну
	private void CalculateParabolicTrajectory()
	{
		
		curve = CurvySpline.Create();
		curve.Interpolation = CurvyInterpolation.CatmulRom;
		curve.Granularity = 3;

		Vector3 myPosition = transform.position;
		float distance = Vector3.Distance(myPosition, GetTargetPosition());
		// The arc rises more for closer targets. Example: getDistance 10 and distance 9 give
		// heightDiff 6, so both middle control points sit 3 units up. Beyond distance 15,
		// heightDiff turns negative and those points dip below the straight line.
		float heightDiff = attacker.getDistance() * 1.5f - distance;

		// The control points are the start, points one third and two thirds along the line each
		// raised by heightDiff/2, and the destination.
		curve.Add(new[] {
			// Исходный вектор траектории
			myPosition, 
			Vector3.MoveTowards(myPosition, GetTargetPosition(), distance / 3f) + new Vector3(0, heightDiff / 2, 0),
			Vector3.MoveTowards(myPosition, GetTargetPosition(), distance - distance / 3f) + new Vector3(0, heightDiff / 2, 0),
			// Точка вектора траектории
			GetTargetPosition()
		});
		curve.RefreshImmediately();
	}

	private Vector3 GetTargetPosition() {
		return attacker.weapon.splash ? targetPositionOnStart : target.transform.position;
	}

	// Обновление полёта снаряда
	private void Update()
	{
		float distance = Vector3.Distance(GetTargetPosition(), transform.position);
		float travelDistance = speed * Time.deltaTime;
		// If this frame's step would pass the target, or an arc has reached its end, the projectile
		// snaps onto the target and hits.
		if (travelDistance > distance || curve != null && curve.DistanceToTF(currentParabolicDistance) >= 1f) {
			transform.position = GetTargetPosition();
			OnHit();
		}
		// Тип компонента направления
		switch (type) {
		case TrajectoryFlyType.FORWARD:
			UpdateForward(travelDistance);
			break;
		case TrajectoryFlyType.PARABOLA:
			UpdateParabolic(travelDistance);
			break;
		default:
			throw new ArgumentOutOfRangeException();
		}
	}

	// Обновить последователность
	private void UpdateForward(float travelDistance)
	{
		transform.position = Vector3.MoveTowards(transform.position, GetTargetPosition(), travelDistance);
	}

	// Обновить параметры
	private void UpdateParabolic(float travelDistance)
	{
		if (curve != null) {
			// currentParabolicDistance accumulates distance along the curve, and DistanceToTF
			// turns it into the spline parameter that the arc-end check in Update also compares
			// against 1.
			currentParabolicDistance += travelDistance;
			float tf =curve.DistanceToTF(currentParabolicDistance);
			transform.position = curve.InterpolateFast(tf);
			transform.localRotation = curve.GetOrientationFast(tf);
		}
	}

	// Компонент успешной атаки
	private void OnHit()
	{
		if (type == TrajectoryFlyType.PARABOLA) {
			curve.gameObject.SetActive(false);
		}
		// Анимация попадания + воспроизведение звука
		if (hitAnimation != null) {
			Transform animation = PoolManager.Pools[Consts.POOL_EFFECTS].Spawn(hitAnimation.transform, transform.position, transform.localRotation);
			PoolManager.Pools[Consts.POOL_EFFECTS].Despawn(animation, animation.particleSystem.duration);
		}
		if (playSound)
			PlayHitSound(transform.position);
		// Проверка на нанесение урона
		if (doDamage) {
			// Splash weapons message every collider within splashRadius whose rigidbody object's
			// tag is in touchTags; all other weapons message only the target.
			if (attacker.weapon.splash)
				PassSplashDamage();
			else
				PassSimpleDamage();
		}
		// Иземение в пуле
		PoolManager.Pools[Consts.POOL_EFFECTS].Despawn(transform);
		// Nulling curve keeps Update's arc-end test from reaching a destroyed spline before the
		// next Go builds a new one.
		if (curve != null) {
			Destroy(curve.gameObject);
			curve = null;
		}
	}

	// Базовый урон
	private void PassSimpleDamage()
	{
		// Отправить сообщение
		target.SendMessage(Consts.BROADCAST_DO_DAMAGE, damageHolder, SendMessageOptions.DontRequireReceiver);
	}

	// Урон при разбрызгивании жидкости/вещества
	private void PassSplashDamage()
	{
		Collider[] hittedTargets = Physics.OverlapSphere(transform.position, attacker.weapon.splashRadius, Consts.ENV_DATA_COLLIDER_MASK);
		foreach (Collider hitCollider in hittedTargets)
		{
			GameObject hittedObject = hitCollider.rigidbody.gameObject;
			// Прописка тегов
			if (touchTags.Contains(hittedObject.tag))
			{
				hittedObject.SendMessage(Consts.BROADCAST_DO_DAMAGE, damageHolder, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	private void PlayFireSound(Vector3 cooridnates)
	{
		fireSound.PlayLocalSound(cooridnates);
	}

	private void PlayHitSound(Vector3 cooridnates)
	{
		hitSound.PlayLocalSound(cooridnates);
	}
}
