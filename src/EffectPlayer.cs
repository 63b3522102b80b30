using UnityEngine;
using PathologicalGames;

/// <summary>
/// Pooled sound source: plays its clip where it stands, then goes back to the effects pool.
/// </summary>
public class EffectPlayer : MonoBehaviour
{
	public AudioClip clip;

	void Update()
	{
		if (clip == null)
		{
			return;
		}
		clip.PlayLocalSound(transform.position);
		PoolManager.Pools[Consts.POOL_EFFECTS].Despawn(transform, clip.length);
		clip = null;
	}
}
