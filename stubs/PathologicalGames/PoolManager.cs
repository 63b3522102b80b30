// Stand-in for the PoolManager library by Path-o-logical Games (not the real one): PoolManager.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames {
	public static class PoolManager {
		/// <summary>The awake pools by poolName; a pool adds itself in Awake and leaves in OnDestroy.</summary>
		public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();

		static PoolManager() { Host.onReset += Pools.Clear; }
	}
}
