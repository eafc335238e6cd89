// Stand-in for UnityEngine.Screen: an 800x480 screen of unknown dpi.
namespace UnityEngine {
	public static class Screen {
		public static int width { get { return 800; } }
		public static int height { get { return 480; } }
		public static float dpi { get { return 0; } }
	}
}
