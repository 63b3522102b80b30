// Stand-in for the Unity engine (not the real engine): keyboard input raised by Host.PressKey.
using System.Collections.Generic;

namespace UnityEngine {
	public enum KeyCode {
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Mouse0 = 323
	}

	public static class Input {
		internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

		/// <summary>True during the frame after Host.PressKey(key).</summary>
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

		/// <summary>Called at the start of a frame: the keys pressed since the last frame go down for this frame.</summary>
		internal static void BeginFrame() {
			down.Clear();
			down.UnionWith(pressed);
			pressed.Clear();
		}

		internal static void Reset() { pressed.Clear(); down.Clear(); }
	}
}
