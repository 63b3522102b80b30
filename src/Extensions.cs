using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Small helpers the scripts call on sequences, vectors, numbers and clips.
/// </summary>
public static class Extensions
{
	public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
	{
		foreach (var item in items)
		{
			action(item);
		}
	}

	public static void Each<T>(this IEnumerable<T> items, Action<T, int> action)
	{
		int i = 0;
		foreach (var item in items)
		{
			action(item, i++);
		}
	}

	public static Vector3 ZeroCoordinateY(this Vector3 vector)
	{
		return new Vector3(vector.x, 0f, vector.z);
	}

	/// <summary>
	/// A random point on the ground plane within radius of the vector, at its height.
	/// </summary>
	public static Vector3 RandomPositionAround2D(this Vector3 vector, float radius)
	{
		Vector2 offset = UnityEngine.Random.insideUnitCircle * radius;
		return vector + new Vector3(offset.x, 0f, offset.y);
	}

	/// <summary>
	/// A walkable point within radius of the vector, or the vector itself when there is none.
	/// </summary>
	public static Vector3 FindPositionAround(this Vector3 vector, float radius)
	{
		NavMeshHit hit;
		if (NavMesh.SamplePosition(vector + (UnityEngine.Random.insideUnitSphere * radius).ZeroCoordinateY(), out hit, radius, -1))
		{
			return hit.position;
		}
		return vector;
	}

	/// <summary>
	/// Seconds as minutes and seconds, e.g. 75 gives "1:15".
	/// </summary>
	public static string ToTimeString(this float seconds)
	{
		int total = Mathf.CeilToInt(Mathf.Max(0f, seconds));
		return string.Format("{0}:{1:00}", total / 60, total % 60);
	}

	/// <summary>
	/// Seconds as hours, minutes and seconds, e.g. 3725 gives "1:02:05".
	/// </summary>
	public static string ToHourdTimeString(this float seconds)
	{
		int total = Mathf.FloorToInt(Mathf.Max(0f, seconds));
		return string.Format("{0}:{1:00}:{2:00}", total / 3600, total / 60 % 60, total % 60);
	}

	/// <summary>
	/// A fraction as a whole percentage, e.g. -0.25 gives "-25%".
	/// </summary>
	public static string ToPercentString(this float value)
	{
		return Mathf.RoundToInt(value * 100f) + "%";
	}

	public static void PlayLocalSound(this AudioClip clip, Vector3 position)
	{
		if (clip != null)
		{
			SoundManager.PlaySFX(clip);
		}
	}
}
