// Stand-in for the Unity engine (not the real engine): Transform, the position, rotation, scale and place in the hierarchy.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		Vector3 localPos, localScl = Vector3.one;
		Quaternion localRot = Quaternion.identity;
		Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }

		public Vector3 position {
			get { return parentValue == null ? localPos : parentValue.TransformPoint(localPos); }
			set { localPos = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return parentValue == null ? localRot : parentValue.rotation * localRot; }
			set { localRot = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
		}
		/// <summary>World scale as the product of the local scales (rotation skew ignored).</summary>
		public Vector3 lossyScale { get { return parentValue == null ? localScl : Vector3.Scale(parentValue.lossyScale, localScl); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Matrix4x4 localToWorldMatrix {
			get {
				Matrix4x4 local = Matrix4x4.TRS(localPos, localRot, localScl);
				return parentValue == null ? local : parentValue.localToWorldMatrix * local;
			}
		}

		public Vector3 TransformPoint(Vector3 p) {
			Vector3 q = localPos + localRot * Vector3.Scale(localScl, p);
			return parentValue == null ? q : parentValue.TransformPoint(q);
		}
		public Vector3 InverseTransformPoint(Vector3 p) {
			if (parentValue != null) p = parentValue.InverseTransformPoint(p);
			return Vector3.Scale(Inverse(localScl), Quaternion.Inverse(localRot) * (p - localPos));
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		static Vector3 Inverse(Vector3 s) {
			return new Vector3(s.x == 0f ? 0f : 1f / s.x, s.y == 0f ? 0f : 1f / s.y, s.z == 0f ? 0f : 1f / s.z);
		}

		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp) {
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d, worldUp);
		}

		/// <summary>Setting keeps the world position, rotation and scale (like SetParent(p, true)).</summary>
		public Transform parent { get { return parentValue; } set { SetParent(value, true); } }
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays) {
			if (p == parentValue) return;
			for (Transform t = p; t != null; t = t.parentValue)
				if (t == this) { Debug.LogError("Can't make a transform the child of itself or of its children."); return; }
			Vector3 pos = position, scl = lossyScale;
			Quaternion rot = rotation;
			AttachTo(p);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
				localScl = p == null ? scl : Vector3.Scale(scl, Inverse(p.lossyScale));
			}
			GameObject.Refresh(gameObject);
		}
		/// <summary>Changes the parent, nothing else.</summary>
		internal void AttachTo(Transform p) {
			if (!(parentValue is null)) parentValue.children.Remove(this);
			parentValue = p;
			if (!(p is null)) p.children.Add(this);
		}

		public Transform root { get { Transform t = this; while (!(t.parentValue is null)) t = t.parentValue; return t; } }
		public int childCount { get { return children.Count; } }
		/// <summary>
		/// An index out of range throws the list's ArgumentOutOfRangeException here, where Unity
		/// throws its own "Transform child out of bounds" exception.
		/// </summary>
		public Transform GetChild(int index) { return children[index]; }

		/// <summary>A child by name, or by a path "a/b" below this one; inactive children too.</summary>
		public Transform Find(string name) {
			Transform t = this;
			foreach (string part in name.Split('/')) {
				if (part.Length == 0) continue;
				Transform found = null;
				foreach (Transform c in t.children) if (c.name == part) { found = c; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		/// <summary>Enumerates the direct children (a copy, so the loop may destroy or reparent them).</summary>
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		/// <summary>This object and everything below, parents before children.</summary>
		internal void Collect(List<GameObject> list) {
			list.Add(gameObject);
			foreach (Transform c in children) c.Collect(list);
		}
		internal T[] Gather<T>(bool recursive, bool includeInactive) {
			List<T> r = new List<T>();
			Gather(r, recursive, includeInactive);
			return r.ToArray();
		}
		void Gather<T>(List<T> r, bool recursive, bool includeInactive) {
			if (recursive && !includeInactive && !gameObject.activeInHierarchy) return;
			foreach (Component c in gameObject.components) if (c is T t) r.Add(t);
			if (recursive) foreach (Transform ch in children) ch.Gather(r, true, includeInactive);
		}
	}
}
