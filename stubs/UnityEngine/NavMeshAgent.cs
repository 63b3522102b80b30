// Stand-in for the Unity engine (not the real engine): NavMeshAgent, walking straight to its destination on the flat NavMesh.
namespace UnityEngine {
	public class NavMeshAgent : Behaviour {
		public float speed = 3.5f, stoppingDistance;
		public int walkableMask = -1, avoidancePriority = 50;
		[SerializeField] float[] layerCosts = NewCosts();

		Vector3 target;
		bool targetSet, frozen;

		public Vector3 velocity { get; private set; }
		public bool hasPath { get; private set; }
		/// <summary>Enabled, active in the hierarchy and in the scene (the ground is everywhere).</summary>
		public bool isOnNavMesh { get { return this != null && enabled && gameObject.activeInHierarchy && gameObject.isInScene; } }

		public NavMeshAgent() { NavMesh.agents.Add(this); }

		/// <summary>The last destination set (snapped to the NavMesh height), or the agent's position before any.</summary>
		public Vector3 destination {
			get { return targetSet ? target : transform.position; }
			set { SetDestination(value); }
		}

		/// <summary>False (and nothing set) unless the agent is on the NavMesh, as in Unity.</summary>
		public bool SetDestination(Vector3 target) {
			if (!isOnNavMesh) return false;
			this.target = NavMesh.Sample(target, 0f, true).position;
			targetSet = hasPath = true;
			return true;
		}

		/// <summary>Unity 4: stops and drops the path (SetDestination starts again); with stopUpdates the agent also stays frozen.</summary>
		public void Stop(bool stopUpdates = false) {
			hasPath = false;
			velocity = Vector3.zero;
			frozen |= stopUpdates;
		}

		public void SetLayerCost(int layer, float cost) { layerCosts[layer] = cost; }
		public float GetLayerCost(int layer) { return layerCosts[layer]; }

		/// <summary>Follows the straight path from the agent up to maxDistance (or the path's end). Stops at the first point whose
		/// area is not in passableMask and returns true; otherwise false, at the end point. hit.mask is the area there.</summary>
		public bool SamplePathPosition(int passableMask, float maxDistance, out NavMeshHit hit) {
			Vector3 from = transform.position, path = hasPath ? Flat(target - from) : Vector3.zero;
			float length = Mathf.Clamp(maxDistance, 0f, path.magnitude);
			Vector3 dir = path.normalized;
			var ts = NavMesh.Crossings(from, dir, length);
			hit = NavMesh.Sample(from, 0f, true);
			if ((hit.mask & passableMask) == 0) return true;
			for (int i = 0; i + 1 < ts.Count; i++) {
				if (ts[i + 1] <= ts[i]) continue;
				hit = NavMesh.Sample(from + dir * ((ts[i] + ts[i + 1]) / 2f), ts[i], true);
				hit.position = new Vector3(from.x + dir.x * ts[i], hit.position.y, from.z + dir.z * ts[i]);
				if ((hit.mask & passableMask) == 0) return true;
			}
			hit.position = new Vector3(from.x + dir.x * length, hit.position.y, from.z + dir.z * length);
			hit.distance = length;
			hit.hit = false;
			return false;
		}

		/// <summary>One frame of walking, called by NavMesh.Tick for agents on the NavMesh.</summary>
		internal void Move(float dt) {
			if (frozen) return;
			Vector3 pos = transform.position, to = Flat(target - pos);
			float dist = to.magnitude;
			if (!hasPath || dist <= stoppingDistance) { velocity = Vector3.zero; return; }
			Vector3 dir = to / dist;
			float step = Mathf.Min(speed * dt, dist - stoppingDistance);
			transform.position = NavMesh.Sample(pos + dir * step, 0f, true).position;
			transform.rotation = Quaternion.LookRotation(dir);
			velocity = dist - step > stoppingDistance ? dir * speed : Vector3.zero;
		}

		static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0f, v.z); }

		static float[] NewCosts() {
			var c = new float[32];
			for (int i = 0; i < c.Length; i++) c[i] = 1f;
			return c;
		}
	}
}
