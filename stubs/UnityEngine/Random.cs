// Stand-in for the Unity engine (not the real engine): Random, one generator that the seed restarts.
namespace UnityEngine {
	public static class Random {
		static int s_seed = System.Environment.TickCount;
		static System.Random rng = new System.Random(s_seed);

		/// <summary>Restarts the generator (the Unity 4 property).</summary>
		public static int seed { get { return s_seed; } set { InitState(value); } }
		public static void InitState(int value) { s_seed = value; rng = new System.Random(value); }

		/// <summary>A float in [0, 1].</summary>
		public static float value { get { return (float)(rng.Next(0, 16777217) / 16777216.0); } }
		/// <summary>A float in [min, max].</summary>
		public static float Range(float min, float max) { return min + (max - min) * value; }
		/// <summary>An int in [min, max) (max exclusive); min when they are equal.</summary>
		public static int Range(int min, int max) {
			if (max > min) return rng.Next(min, max);
			if (max < min) return rng.Next(max + 1, min + 1);
			return min;
		}
		public static Vector3 insideUnitSphere {
			get {
				while (true) {
					var v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f) return v;
				}
			}
		}
		public static Vector2 insideUnitCircle {
			get {
				while (true) {
					var v = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f) return v;
				}
			}
		}
	}
}
