// Stand-in for the Unity engine (not the real engine): Object, the base of everything the engine owns, with Destroy and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// Handles the base bookkeeping of engine objects: ids, names, equality that treats a destroyed
	/// object as null, delayed destruction, scene search, and Instantiate's copy, which uses a map
	/// so references inside the copy point to the copied objects.
	/// </summary>
	public class Object {
		static int nextId;
		internal int id = ++nextId;
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }
		public int GetInstanceID() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		/// <summary>A destroyed object equals null.</summary>
		public static bool operator ==(Object a, Object b) {
			if (ReferenceEquals(a, b)) return true;
			if (a is null) return b.destroyed;
			if (b is null) return a.destroyed;
			return false;
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
		public override int GetHashCode() { return id; }

		/// <summary>Destroys at the end of the frame, or once `t` more seconds of game time have passed.</summary>
		public static void Destroy(Object obj, float t) {
			if (obj is null || obj.destroyed) return;
			Host.ScheduleDestroy(obj, Time.time + Math.Max(t, 0f));
		}
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void DestroyImmediate(Object obj) { Host.DestroyNow(obj); }

		/// <summary>Keeps the object's root through Application.LoadLevel.</summary>
		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go is null) return;
			go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, position, rotation); }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type) {
			foreach (Object o in Find(type)) return o;
			return null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object {
			List<T> r = new List<T>();
			foreach (Object o in Find(typeof(T))) r.Add((T)o);
			return r.ToArray();
		}

		/// <summary>Game objects and their components in the scene that are active in the hierarchy.</summary>
		static IEnumerable<Object> Find(Type type) {
			foreach (GameObject go in GameObject.all.ToArray()) {
				if (go.destroyed || !go.activeInHierarchy || !go.isInScene) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (Component c in go.components.ToArray())
					if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}
	}

	/// <summary>Instantiate's copy: the hierarchy, every component, fields copied the way the engine serializes them.</summary>
	static class Cloner {
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		internal static Object Clone(Object original, Vector3? position, Quaternion rotation) {
			if (original is null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src is null) {
				// Assets such as materials and meshes: a field-by-field copy under a new id.
				Object copy = (Object)CloneShallow(original);
				copy.id = Host.NewId();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<GameObject> made = new List<GameObject>();
			GameObject root = CopyObject(src, null, map, made);
			root.name = src.name + "(Clone)";
			root.transform.localPosition = position ?? src.transform.position;
			root.transform.localRotation = position.HasValue ? rotation : src.transform.rotation;
			foreach (KeyValuePair<Object, Object> pair in map) {
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, c.GetType(), map, 0);
			}
			foreach (GameObject go in made) go.asleep = Host.loading;
			GameObject.Refresh(root);
			return map[original];
		}

		static GameObject CopyObject(GameObject src, Transform parent, Dictionary<Object, Object> map, List<GameObject> made) {
			GameObject go = new GameObject(src.name, true);
			made.Add(go);
			map[src] = go;
			map[src.transform] = go.transform;
			go.tag = src.tag;
			go.layer = src.layer;
			go.activeSelfValue = src.activeSelf;
			Transform t = go.transform, st = src.transform;
			if (parent != null) t.AttachTo(parent);
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			foreach (Component c in src.components) {
				if (c is Transform || c.destroyed) continue;
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour b) ((Behaviour)nc).enabledValue = b.enabledValue;
				go.Attach(nc);
				map[c] = nc;
			}
			foreach (Transform child in st.children) CopyObject(child.gameObject, t, map, made);
			return go;
		}

		/// <summary>Public and [SerializeField] fields of the class and its bases below the engine's own classes.</summary>
		static FieldInfo[] SerializedFields(Type type) {
			FieldInfo[] r;
			if (fieldCache.TryGetValue(type, out r)) return r;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
				&& t != typeof(Component) && t != typeof(Object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(Fields)) {
					if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
					if (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) list.Add(f);
				}
			}
			fieldCache[type] = r = list.ToArray();
			return r;
		}

		static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map, int depth) {
			foreach (FieldInfo f in SerializedFields(type)) {
				object v;
				if (CopyValue(f.GetValue(src), f.FieldType, map, depth, out v)) f.SetValue(dst, v);
			}
		}

		/// <summary>False when the engine would not serialize a value of that type (the fresh value stays).</summary>
		static bool CopyValue(object v, Type type, Dictionary<Object, Object> map, int depth, out object result) {
			result = v;
			if (typeof(Object).IsAssignableFrom(type)) {
				Object o;
				if (v is Object uo && map.TryGetValue(uo, out o)) result = o;
				return true;
			}
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)) return true;
			if (depth > 8 || typeof(Delegate).IsAssignableFrom(type)) return false;
			if (type.IsArray) {
				if (type.GetArrayRank() != 1) return false;
				// In this stub a null array (or a null List at the next such check) stays null in
				// the copy, whereas Unity's serializer turns a null serialized array or List into
				// an empty one.
				if (v == null) return true;
				Type et = type.GetElementType();
				Array a = (Array)v, na = Array.CreateInstance(et, a.Length);
				for (int i = 0; i < a.Length; i++) {
					object e;
					if (!CopyValue(a.GetValue(i), et, map, depth + 1, out e)) return false;
					na.SetValue(e, i);
				}
				result = na;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				if (v == null) return true;
				Type et = type.GetGenericArguments()[0];
				IList l = (IList)v, nl = (IList)Activator.CreateInstance(type);
				foreach (object item in l) {
					object e;
					if (!CopyValue(item, et, map, depth + 1, out e)) return false;
					nl.Add(e);
				}
				result = nl;
				return true;
			}
			if (type.IsValueType) {
				if (!type.IsDefined(typeof(SerializableAttribute), false) || v == null) return true;
				object boxed = v;
				CopyFields(v, boxed, type, map, depth + 1);
				result = boxed;
				return true;
			}
			if (type.IsClass && !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute), false)) {
				// In this stub a null field of a [Serializable] class stays null, and a subclass
				// instance is copied as its own runtime type; Unity instead fills a null field
				// with a new instance of the declared type and keeps only the declared type's
				// fields.
				if (v == null) return true;
				Type rt = v.GetType();
				object n = rt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(rt, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(rt);
				CopyFields(v, n, rt, map, depth + 1);
				result = n;
				return true;
			}
			return false;
		}

		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		static object CloneShallow(object o) { return memberwiseClone.Invoke(o, null); }
	}
}
