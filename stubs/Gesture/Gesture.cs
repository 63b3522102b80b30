// Stand-in for the touch gesture library (not the real one): Gesture events and Tap.
using UnityEngine;

/// <summary>A tap on the screen.</summary>
public class Tap {
	/// <summary>Screen position in pixels.</summary>
	public Vector2 pos;

	public Tap(Vector2 pos) { this.pos = pos; }
}

public static class Gesture {
	static Gesture() { Host.onReset += () => onMultiTapE = null; }

	public delegate void MultiTapHandler(Tap tap);
	/// <summary>Raised for every tap.</summary>
	public static event MultiTapHandler onMultiTapE;

	/// <summary>Host call: a tap at a screen position.</summary>
	public static void RaiseTap(Vector2 screenPosition) {
		var handler = onMultiTapE;
		if (handler != null) handler(new Tap(screenPosition));
	}
}
