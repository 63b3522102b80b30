// Stand-in for the Unity engine (not the real engine): coroutines, what they can wait for, and Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		/// <summary>Waits that many seconds of scaled game time.</summary>
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	/// <summary>A running coroutine; yield it to wait until it has finished.</summary>
	public sealed class Coroutine : YieldInstruction {
		internal enum Wait { Frame, Seconds, EndOfFrame, Fixed, Other }
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal Wait wait;
		internal int mark;
		internal float until;
		internal Coroutine child, waiter;
		internal Coroutine() { }
	}

	public static partial class Host {
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static int fixedSteps, endsOfFrame;

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name) {
			if (routine == null) return null;
			if (owner.destroyed || !owner.gameObject.live) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = name };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		/// <summary>Runs the coroutine up to its next yield and notes what it waits for.</summary>
		static void Advance(Coroutine c) {
			while (true) {
				bool more;
				try {
					more = c.routine.MoveNext();
				} catch (Exception e) {
					Debug.LogException(e);
					more = false;
				}
				if (c.done) return;
				if (!more || c.owner.destroyed) { Finish(c); return; }
				object y = c.routine.Current;
				c.wait = Coroutine.Wait.Frame;
				c.mark = Time.frameCount;
				if (y is WaitForSeconds w) { c.wait = Coroutine.Wait.Seconds; c.until = Time.time + w.seconds; }
				else if (y is WaitForEndOfFrame) { c.wait = Coroutine.Wait.EndOfFrame; c.mark = endsOfFrame; }
				else if (y is WaitForFixedUpdate) { c.wait = Coroutine.Wait.Fixed; c.mark = fixedSteps; }
				else if (y is Coroutine || y is IEnumerator) {
					Coroutine child = y as Coroutine ?? StartCoroutine(c.owner, (IEnumerator)y, null);
					if (child == null || child.done) continue;
					c.wait = Coroutine.Wait.Other;
					c.child = child;
					child.waiter = c;
				}
				return;
			}
		}

		static void Finish(Coroutine c) {
			c.done = true;
			Coroutine w = c.waiter;
			if (w != null && !w.done && w.child == c) {
				w.child = null;
				Advance(w);
			}
		}

		/// <summary>Resumes the coroutines whose wait of that kind is over; stops those whose object is gone or inactive.</summary>
		static void RunCoroutines(Coroutine.Wait phase) {
			int n = coroutines.Count;
			for (int i = 0; i < n && i < coroutines.Count; i++) {
				Coroutine c = coroutines[i];
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.live) { c.done = true; continue; }
				if (c.wait != phase) continue;
				bool ready;
				switch (phase) {
					case Coroutine.Wait.Frame: ready = Time.frameCount > c.mark; break;
					case Coroutine.Wait.Seconds: ready = Time.frameCount > c.mark && Time.time >= c.until; break;
					case Coroutine.Wait.EndOfFrame: ready = endsOfFrame > c.mark; break;
					default: ready = fixedSteps > c.mark; break;
				}
				if (ready) Advance(c);
			}
			coroutines.RemoveAll(x => x.done);
		}

		/// <summary>Stops the owner's coroutines: all (key null), by method name, by enumerator or by Coroutine.</summary>
		internal static void StopCoroutines(MonoBehaviour owner, object key) {
			foreach (Coroutine c in coroutines) {
				if (c.done || c.owner != owner) continue;
				if (key == null || (key is string s && c.methodName == s) || ReferenceEquals(key, c.routine) || ReferenceEquals(key, c))
					c.done = true;
			}
		}

		sealed class Invocation {
			internal MonoBehaviour owner;
			internal string name;
			internal float due, rate;
			internal bool done;
		}
		static readonly List<Invocation> invocations = new List<Invocation>();

		internal static void AddInvoke(MonoBehaviour owner, string name, float delay, float rate) {
			invocations.Add(new Invocation { owner = owner, name = name, due = Time.time + delay, rate = rate });
		}

		static void RunInvokes() {
			int n = invocations.Count;
			for (int k = 0; k < n; k++) {
				Invocation i = invocations[k];
				if (i.done) continue;
				if (i.owner.destroyed) { i.done = true; continue; }
				if (Time.time < i.due) continue;
				if (i.rate > 0f) i.due += i.rate; else i.done = true;
				MethodInfo m = Messages.Find(i.owner.info, i.name, null);
				if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.name + " couldn't be called.");
				else Messages.Call(i.owner, m, null);
			}
			invocations.RemoveAll(x => x.done);
		}
	}
}
