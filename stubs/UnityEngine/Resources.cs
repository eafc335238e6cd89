// Stand-in for UnityEngine.Resources and TextAsset: files under dataPath/Resources.
using System.IO;

namespace UnityEngine {
	public class TextAsset : Object {
		public string text { get; internal set; }
	}

	public static class Resources {
		// <name>.xml or .txt gives a TextAsset, <name>.png a Texture2D of the PNG's size; else null.
		public static Object Load(string path) {
			string dir = Path.GetDirectoryName(Path.Combine(Application.dataPath, "Resources", path));
			string name = Path.GetFileName(path);
			if (!Directory.Exists(dir)) return null;
			foreach (string f in Directory.GetFiles(dir)) {
				if (Path.GetFileNameWithoutExtension(f) != name) continue;
				string ext = Path.GetExtension(f).ToLowerInvariant();
				if (ext == ".xml" || ext == ".txt") return new TextAsset { name = name, text = File.ReadAllText(f) };
				int w, h;
				if (ext == ".png" && PngSize(File.ReadAllBytes(f), out w, out h)) return new Texture2D(w, h) { name = name };
			}
			return null;
		}

		// Width and height from a PNG's IHDR chunk.
		internal static bool PngSize(byte[] b, out int w, out int h) {
			w = h = 0;
			if (b.Length < 24 || b[0] != 0x89 || b[1] != 'P' || b[2] != 'N' || b[3] != 'G') return false;
			w = b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19];
			h = b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23];
			return true;
		}
	}
}
