// Stand-in for UnityEngine.Time: scaled time, advanced by the player loop.
namespace UnityEngine {
	public static class Time {
		internal static float frameDelta;
		internal static bool inFixed;
		public static float time { get; internal set; }
		// fixedDeltaTime inside FixedUpdate, as in Unity.
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : frameDelta; } }
		public static float timeScale { get; set; } = 1;
		public static float fixedDeltaTime { get; set; } = 0.02f;
	}
}
