// Stand-in for the Android Native plug-in's event objects (not the real plug-in): CEvent and the listener API.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>An event sent by an EventDispatcher: its name, the object that sent it and its data.</summary>
public class CEvent {
	public string name;
	public object data;
	public EventDispatcher dispatcher;
	public CEvent(string name, object data, EventDispatcher dispatcher) { this.name = name; this.data = data; this.dispatcher = dispatcher; }
}

/// <summary>A component holding listeners by event name; answers queued with Later arrive on a later frame.</summary>
public class EventDispatcher : MonoBehaviour {
	readonly Dictionary<string, List<Delegate>> listeners = new Dictionary<string, List<Delegate>>();
	readonly List<KeyValuePair<int, Action>> pending = new List<KeyValuePair<int, Action>>();

	public void addEventListener(string eventName, Action handler) { Add(eventName, handler); }
	public void addEventListener(string eventName, Action<CEvent> handler) { Add(eventName, handler); }
	public void removeEventListener(string eventName, Action<CEvent> handler) { Remove(eventName, handler); }

	void Add(string eventName, Delegate handler) {
		List<Delegate> list;
		if (!listeners.TryGetValue(eventName, out list)) listeners[eventName] = list = new List<Delegate>();
		list.Add(handler);
	}

	void Remove(string eventName, Delegate handler) {
		List<Delegate> list;
		if (listeners.TryGetValue(eventName, out list)) list.Remove(handler);
	}

	/// <summary>Calls every listener of that name (a copy of the list, so handlers may remove themselves).</summary>
	public void dispatch(string eventName, object data = null) {
		List<Delegate> list;
		if (!listeners.TryGetValue(eventName, out list)) return;
		var e = new CEvent(eventName, data, this);
		foreach (var d in list.ToArray()) {
			var withEvent = d as Action<CEvent>;
			if (withEvent != null) withEvent(e); else ((Action)d)();
		}
	}

	/// <summary>Runs the action in the Update of a later frame than the current one.</summary>
	protected void Later(Action action) { pending.Add(new KeyValuePair<int, Action>(Time.frameCount, action)); }

	protected void Update() {
		var due = pending.FindAll(p => p.Key < Time.frameCount);
		pending.RemoveAll(p => p.Key < Time.frameCount);
		foreach (var p in due) p.Value();
	}
}
