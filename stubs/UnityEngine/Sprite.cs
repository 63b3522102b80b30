// Stand-in for the Unity engine (not the real engine): Sprite, a named rectangle of an image (no pixels).
namespace UnityEngine {
	public class Sprite : Object {
		public Rect rect { get; private set; }

		/// <summary>Host call: a sprite with a name and its rectangle.</summary>
		public static Sprite Create(string name, Rect rect) {
			return new Sprite { name = name, rect = rect };
		}
	}
}
