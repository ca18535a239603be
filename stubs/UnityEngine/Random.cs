// Stand-in for UnityEngine's Random (Unity engine is not available here): seedable through InitState.
namespace UnityEngine {
	public static class Random {
		static System.Random rng = new System.Random();

		public static void InitState(int seed) { rng = new System.Random(seed); }

		public static float value { get { return (float)(rng.Next() / (double)(int.MaxValue - 1)); } }
		public static float Range(float min, float max) { return min + value * (max - min); }
		public static int Range(int min, int max) { return min < max ? rng.Next(min, max) : min; }
	}
}
