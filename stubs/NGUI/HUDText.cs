// Stand-in for the NGUI HUDText add-on (not the real one): floating texts.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Shows each added text for its stay time (unscaled); the host reads the live ones from entries.</summary>
public class HUDText : MonoBehaviour {
	public class Entry {
		public string text;
		public Color color;
		public float stay;
		/// <summary>RealTime.time when it was added.</summary>
		public float time;
	}

	readonly List<Entry> list = new List<Entry>();

	/// <summary>The texts still showing, oldest first.</summary>
	public IList<Entry> entries { get { Prune(); return list.AsReadOnly(); } }

	public void Add(object obj, Color c, float stayDuration) {
		list.Add(new Entry { text = obj == null ? "" : obj.ToString(), color = c, stay = stayDuration, time = RealTime.time });
	}

	void Update() { Prune(); }

	void Prune() { list.RemoveAll(e => RealTime.time - e.time > e.stay); }
}
