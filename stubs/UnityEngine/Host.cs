// Stand-in for the Unity engine (not the real engine): Host, the calls a host program or test uses to drive the engine's frame loop.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>Steps frames, loads levels, keeps the log; Reset() puts every static back for the next test.</summary>
	public static partial class Host {
		/// <summary>Real seconds a frame lasts (Time.unscaledDeltaTime); game time advances by it times Time.timeScale.</summary>
		public static float frameTime = 1f / 30f;
		public static readonly List<string> log = new List<string>();
		public static bool printLog;
		public static bool quitRequested;
		public static string playerPrefsPath = "PlayerPrefs.txt";

		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
		internal static bool loading;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static int lastId;

		internal static int NewId() { return --lastId; }

		/// <summary>Destroys every object (OnDisable/OnDestroy run), forgets scenes, timers and the log, puts Time back to 0; PlayerPrefs stay on disk unless clearPrefs.</summary>
		public static void Reset() { Reset(false); }
		public static void Reset(bool clearPrefs) {
			for (int pass = 0; pass < 3 && GameObject.all.Count > 0; pass++)
				foreach (GameObject go in GameObject.all.ToArray()) if (go.transform.parent is null) DestroyNow(go);
			foreach (GameObject go in GameObject.all) {
				foreach (Component c in go.components) c.destroyed = true;
				go.destroyed = true;
			}
			foreach (MonoBehaviour mb in behaviours) mb.destroyed = true;
			GameObject.all.Clear();
			behaviours.Clear();
			startQueue.Clear();
			coroutines.Clear();
			invocations.Clear();
			destroyQueue.Clear();
			scenes.Clear();
			log.Clear();
			loading = false;
			quitRequested = false;
			frameTime = 1f / 30f;
			fixedSteps = endsOfFrame = 0;
			Application.pendingLevel = null;
			Application.levelName = "";
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Reset(clearPrefs);
			if (onReset != null) onReset();
		}
		/// <summary>Other stand-ins with static state subscribe to be cleared by Reset.</summary>
		public static event Action onReset;

		/// <summary>What Application.LoadLevel(name) builds: the scene's objects, made in code.</summary>
		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Keeps the object and everything under it out of the scene: no life cycle, not found, not simulated.</summary>
		public static void MarkPrefab(GameObject go) {
			go.isPrefab = true;
			GameObject.Refresh(go);
		}

		/// <summary>Input.GetKeyDown(key) is true during the next frame.</summary>
		public static void PressKey(KeyCode key) { Input.pressed.Add(key); }

		public static void Step() { Step(1); }
		public static void Step(int frames) { for (int i = 0; i < frames; i++) Frame(); }
		public static void RunFor(float realSeconds) {
			for (float t = 0f; t < realSeconds - frameTime * 0.001f; t += frameTime) Frame();
		}
		/// <summary>Steps frames until done() or maxRealSeconds of frames have run; returns done().</summary>
		public static bool RunUntil(Func<bool> done, float maxRealSeconds) {
			for (float t = 0f; !done() && t < maxRealSeconds; t += frameTime) Frame();
			return done();
		}

		static void Frame() {
			Time.frames++;
			Time.unscaledDelta = frameTime;
			Time.unscaled += frameTime;
			Time.frameDelta = frameTime * Time.timeScale;
			Time.now += Time.frameDelta;
			Input.BeginFrame();
			behaviours.RemoveAll(b => b.destroyed);

			RunStarts();
			while (Time.fixedDeltaTime > 0f && Time.fixedTimeNow + Time.fixedDeltaTime <= Time.now + 1e-6) {
				Time.fixedTimeNow += Time.fixedDeltaTime;
				Time.inFixedStep = true;
				try {
					CallAll(m => m.fixedUpdate);
					Physics.Simulate();
					fixedSteps++;
					RunCoroutines(Coroutine.Wait.Fixed);
				} finally { Time.inFixedStep = false; }
			}
			RunStarts();
			CallAll(m => m.update);
			NavMesh.Tick(Time.deltaTime);
			RunInvokes();
			RunCoroutines(Coroutine.Wait.Frame);
			RunCoroutines(Coroutine.Wait.Seconds);
			CallAll(m => m.lateUpdate);

			endsOfFrame++;
			RunCoroutines(Coroutine.Wait.EndOfFrame);
			RunDestroys();
			if (Application.pendingLevel != null) {
				string level = Application.pendingLevel;
				Application.pendingLevel = null;
				LoadLevel(level);
			}
		}

		/// <summary>Start for every behaviour switched on that has not started (also those a Start adds).</summary>
		static void RunStarts() {
			for (int i = 0; i < startQueue.Count; i++) {
				MonoBehaviour mb = startQueue[i];
				mb.startQueued = false;
				if (mb.destroyed || !mb.isOn || mb.started) continue;
				mb.started = true;
				object r = Messages.Call(mb, mb.info.start, null);
				if (r is System.Collections.IEnumerator e && !mb.destroyed) StartCoroutine(mb, e, "Start");
			}
			startQueue.Clear();
		}

		/// <summary>Calls that message on the started, switched-on behaviours present when the pass began.</summary>
		static void CallAll(Func<Messages.TypeInfo, System.Reflection.MethodInfo> which) {
			int n = behaviours.Count;
			for (int i = 0; i < n; i++) {
				MonoBehaviour mb = behaviours[i];
				System.Reflection.MethodInfo m = which(mb.info);
				if (m != null && mb.isOn && mb.started && !mb.destroyed) Messages.Call(mb, m, null);
			}
		}

		internal static void ScheduleDestroy(Object obj, float when) {
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, when));
		}

		static void RunDestroys() {
			float now = Time.time;
			List<KeyValuePair<Object, float>> due = destroyQueue.FindAll(p => p.Value <= now);
			destroyQueue.RemoveAll(p => p.Value <= now);
			foreach (KeyValuePair<Object, float> p in due) DestroyNow(p.Key);
		}

		/// <summary>Destroys at once: a game object with everything under it (OnDisable, then OnDestroy), or one component.</summary>
		internal static void DestroyNow(Object obj) {
			if (obj is null || obj.destroyed || (obj is GameObject d && d.dying)) return;
			if (obj is Transform) { Debug.LogError("Destroying the transform component is not permitted; destroy the GameObject instead."); return; }
			if (obj is Component comp) {
				if (comp is MonoBehaviour mb) {
					if (mb.isOn) { mb.isOn = false; Messages.Call(mb, mb.info.onDisable, null); }
					if (mb.awoken) Messages.Call(mb, mb.info.onDestroy, null);
					StopCoroutines(mb, null);
				}
				comp.destroyed = true;
				comp.gameObject.components.Remove(comp);
				return;
			}
			if (obj is GameObject go) {
				List<GameObject> list = new List<GameObject>();
				go.transform.Collect(list);
				foreach (GameObject g in list) { g.dying = true; g.live = false; }
				foreach (GameObject g in list)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour mb && mb.isOn) { mb.isOn = false; Messages.Call(mb, mb.info.onDisable, null); }
				foreach (GameObject g in list)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour mb && mb.awoken) Messages.Call(mb, mb.info.onDestroy, null);
				go.transform.AttachTo(null);
				foreach (GameObject g in list) {
					g.destroyed = true;
					foreach (Component c in g.components) c.destroyed = true;
				}
				GameObject.all.RemoveAll(g => g.destroyed);
				return;
			}
			obj.destroyed = true;
		}

		/// <summary>Replaces the scene with what the builder registered for that name makes.</summary>
		static void LoadLevel(string name) {
			Action build;
			if (!scenes.TryGetValue(name, out build)) {
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered (Host.RegisterScene).");
				return;
			}
			foreach (GameObject go in GameObject.all.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.isPrefab && !go.keepOnLoad) DestroyNow(go);
			destroyQueue.RemoveAll(p => p.Key.destroyed);
			Application.levelName = name;
			Time.levelLoadTime = Time.now;
			loading = true;
			try { build(); } finally { loading = false; }
			foreach (GameObject go in GameObject.all.ToArray()) go.asleep = false;
			foreach (GameObject go in GameObject.all.ToArray())
				if (!go.destroyed && go.transform.parent == null) GameObject.Refresh(go);
		}

		internal static void AddLog(string prefix, object message) {
			string line = prefix + (message == null ? "Null" : message.ToString());
			log.Add(line);
			if (printLog) Console.WriteLine(line);
		}
	}
}
