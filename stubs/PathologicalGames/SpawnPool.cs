// Stand-in for the PoolManager library by Path-o-logical Games (not the real one): SpawnPool.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames {
	/// <summary>
	/// Reuses instances of its prefabs. An instance is made once with Instantiate (named like the
	/// prefab plus a number) and kept under the pool's object; a despawn sends "OnDespawned" and
	/// deactivates it, a spawn places and activates it and sends "OnSpawned".
	/// </summary>
	public class SpawnPool : MonoBehaviour {
		/// <summary>The name in PoolManager.Pools; the GameObject's name when left empty.</summary>
		public string poolName = "";

		readonly Dictionary<string, Transform> prefabsByName = new Dictionary<string, Transform>();
		readonly Dictionary<Transform, List<Transform>> made = new Dictionary<Transform, List<Transform>>(ReferenceEqualityComparer.Instance);
		// spawned instance -> number of its spawn, so a delayed despawn only ends the spawn it was asked for
		readonly Dictionary<Transform, int> spawned = new Dictionary<Transform, int>(ReferenceEqualityComparer.Instance);
		int spawnCount;

		/// <summary>The prefabs this pool knows, by name (added by AddPrefab or by spawning them).</summary>
		public Dictionary<string, Transform> prefabs { get { return prefabsByName; } }

		void Awake() {
			if (string.IsNullOrEmpty(poolName)) poolName = gameObject.name;
			PoolManager.Pools[poolName] = this;
		}

		void OnDestroy() {
			SpawnPool p;
			if (PoolManager.Pools.TryGetValue(poolName, out p) && ReferenceEquals(p, this)) PoolManager.Pools.Remove(poolName);
		}

		/// <summary>Host call: makes a prefab known to the pool under its name.</summary>
		public void AddPrefab(Transform prefab) {
			prefabsByName[prefab.name] = prefab;
			if (!made.ContainsKey(prefab)) made[prefab] = new List<Transform>();
		}

		public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot) { return Spawn(prefabsByName[prefabName], pos, rot); }

		public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot) {
			AddPrefab(prefab);
			List<Transform> list = made[prefab];
			list.RemoveAll(t => t == null);
			Transform inst = list.Find(t => !spawned.ContainsKey(t));
			if (inst == null) {
				inst = ((GameObject)Instantiate(prefab.gameObject, pos, rot)).transform;
				inst.name = prefab.name + (list.Count + 1).ToString("000");
				inst.parent = transform;
				list.Add(inst);
			} else {
				inst.position = pos;
				inst.rotation = rot;
			}
			spawned[inst] = ++spawnCount;
			inst.gameObject.SetActive(true);
			inst.gameObject.BroadcastMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
			return inst;
		}

		public bool IsSpawned(Transform inst) { return inst != null && spawned.ContainsKey(inst); }

		public void Despawn(Transform inst) {
			if (!IsSpawned(inst)) { Debug.LogError("SpawnPool " + poolName + ": " + (inst == null ? "null" : inst.name) + " is not spawned by this pool"); return; }
			spawned.Remove(inst);
			inst.gameObject.BroadcastMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
			inst.gameObject.SetActive(false);
			if (inst.parent != transform) inst.parent = transform;
		}

		/// <summary>Despawns after seconds of scaled time, unless it was despawned meanwhile.</summary>
		public void Despawn(Transform inst, float seconds) {
			int n;
			if (inst == null || !spawned.TryGetValue(inst, out n)) { Despawn(inst); return; }
			StartCoroutine(DespawnLater(inst, seconds, n));
		}

		IEnumerator DespawnLater(Transform inst, float seconds, int n) {
			yield return new WaitForSeconds(seconds);
			int now;
			if (inst != null && spawned.TryGetValue(inst, out now) && now == n) Despawn(inst);
		}
	}
}
