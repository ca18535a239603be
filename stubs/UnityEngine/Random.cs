// Stand-in for UnityEngine's Random (Unity engine is not available here): seedable through seed or InitState.
namespace UnityEngine {
	public static class Random {
		static System.Random rng = new System.Random();
		static int s;

		public static int seed { get { return s; } set { InitState(value); } }
		public static void InitState(int seed) { s = seed; rng = new System.Random(seed); }

		public static float value { get { return (float)(rng.Next() / (double)(int.MaxValue - 1)); } }
		public static float Range(float min, float max) { return min + value * (max - min); }
		public static int Range(int min, int max) { return min < max ? rng.Next(min, max) : min; }
	}
}
