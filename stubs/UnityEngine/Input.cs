// Stand-in for UnityEngine.Input: the mouse and keys that the host sets with PlayerLoop.SetInput.
using System;

namespace UnityEngine {
	public static class Input {
		internal static bool button, wasButton;
		internal static KeyCode[] keys = new KeyCode[0];
		public static Vector3 mousePosition { get; internal set; }
		public static bool GetMouseButton(int button) { return button == 0 && Input.button; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && Input.button && !wasButton; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !Input.button && wasButton; }
		public static bool GetKeyDown(KeyCode key) { return Array.IndexOf(keys, key) >= 0; }
	}
}
