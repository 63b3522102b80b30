// Stand-in for the Unity engine (not the real engine): LayerMask, a bit mask of layers.
using System;

namespace UnityEngine {
	[Serializable]
	public struct LayerMask {
		public int value;

		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}
}
