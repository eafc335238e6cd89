// Stand-in for UnityEngine.WWW, for the file:// URLs the game reads its cached images with.
using System.IO;

namespace UnityEngine {
	public class WWW {
		public WWW(string url) {
			string path = url.StartsWith("file://") ? url.Substring(7) : null;
			bytes = path != null && File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
		}
		// The file is read at once.
		public bool isDone { get { return true; } }
		// Empty when the file is missing.
		public byte[] bytes { get; }
		// Gives the texture the PNG's width and height.
		public void LoadImageIntoTexture(Texture2D tex) {
			int w, h;
			if (Resources.PngSize(bytes, out w, out h)) {
				tex.width = w;
				tex.height = h;
			}
		}
	}
}
