// Stand-in for the Unity engine (not the real engine): MonoBehaviour (life cycle, coroutines, Invoke) and message calls by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class MonoBehaviour : Behaviour {
		internal bool awoken, started, isOn, startQueued;
		internal Messages.TypeInfo info;

		public MonoBehaviour() {
			info = Messages.Info(GetType());
			Host.behaviours.Add(this);
		}

		/// <summary>Brings the life cycle in line with the object's live state and `enabled`: Awake, OnEnable, OnDisable.</summary>
		internal void Refresh() {
			if (destroyed || owner is null) return;
			bool live = owner.live;
			if (live && !awoken) {
				awoken = true;
				Messages.Call(this, info.awake, null);
				if (destroyed || !owner.live) return;
			}
			bool on = live && enabledValue;
			if (on == isOn) return;
			isOn = on;
			if (on) {
				if (!started && !startQueued) { startQueued = true; Host.startQueue.Add(this); }
				Messages.Call(this, info.onEnable, null);
			} else Messages.Call(this, info.onDisable, null);
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value) {
			MethodInfo m = Messages.Find(info, methodName, value);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) {
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Host.StartCoroutine(this, (IEnumerator)Messages.Call(this, m, value), methodName);
		}
		public void StopCoroutine(string methodName) { Host.StopCoroutines(this, methodName); }
		public void StopCoroutine(IEnumerator routine) { Host.StopCoroutines(this, routine); }

		/// <summary>Calls the method of that name after `time` seconds of game time.</summary>
		public void Invoke(string methodName, float time) { Host.AddInvoke(this, methodName, time, -1f); }
	}

	/// <summary>Finds and calls message methods by name (public or private, also in base classes); one that returns IEnumerator runs as a coroutine.</summary>
	static class Messages {
		internal sealed class TypeInfo {
			internal Type type;
			internal MethodInfo awake, start, update, lateUpdate, fixedUpdate, onEnable, onDisable, onDestroy;
			internal readonly Dictionary<string, MethodInfo[]> byName = new Dictionary<string, MethodInfo[]>();
		}

		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, TypeInfo> infos = new Dictionary<Type, TypeInfo>();

		internal static TypeInfo Info(Type type) {
			TypeInfo ti;
			lock (infos) {
				if (infos.TryGetValue(type, out ti)) return ti;
				ti = new TypeInfo { type = type };
				ti.awake = Plain(ti, "Awake"); ti.start = Plain(ti, "Start"); ti.update = Plain(ti, "Update");
				ti.lateUpdate = Plain(ti, "LateUpdate"); ti.fixedUpdate = Plain(ti, "FixedUpdate");
				ti.onEnable = Plain(ti, "OnEnable"); ti.onDisable = Plain(ti, "OnDisable"); ti.onDestroy = Plain(ti, "OnDestroy");
				infos[type] = ti;
			}
			return ti;
		}

		static MethodInfo Plain(TypeInfo ti, string name) {
			foreach (MethodInfo m in Candidates(ti, name)) if (m.GetParameters().Length == 0) return m;
			return null;
		}

		/// <summary>Methods of that name with at most one parameter, the most derived first.</summary>
		internal static MethodInfo[] Candidates(TypeInfo ti, string name) {
			MethodInfo[] r;
			lock (ti.byName) {
				if (ti.byName.TryGetValue(name, out r)) return r;
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = ti.type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(All))
						if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
				ti.byName[name] = r = list.ToArray();
			}
			return r;
		}

		/// <summary>With a value: a one-parameter method that takes it, else a parameterless one. Without: parameterless, else one parameter (gets the default).</summary>
		internal static MethodInfo Find(TypeInfo ti, string name, object value) {
			MethodInfo[] c = Candidates(ti, name);
			if (value != null)
				foreach (MethodInfo m in c) if (m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(value)) return m;
			foreach (MethodInfo m in c) if (m.GetParameters().Length == 0) return m;
			if (value == null && c.Length > 0) return c[0];
			return null;
		}

		/// <summary>Calls the method; an exception from it is logged as an error, as the engine does.</summary>
		internal static object Call(MonoBehaviour target, MethodInfo m, object value) {
			if (m == null) return null;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1) {
				Type pt = ps[0].ParameterType;
				args = new[] { value ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
			}
			try {
				return m.Invoke(target, args);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException ?? e);
			}
			return null;
		}

		internal static void Send(GameObject[] objects, string name, object value, SendMessageOptions options) {
			bool received = false;
			foreach (GameObject go in objects) {
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray()) {
					if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
					MethodInfo m = Find(mb.info, name, value);
					if (m == null) continue;
					received = true;
					if (Call(mb, m, value) is IEnumerator e && !mb.destroyed && go.live) Host.StartCoroutine(mb, e, name);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}
	}
}
