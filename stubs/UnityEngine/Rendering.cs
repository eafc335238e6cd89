// Stand-in for Unity's rendering: textures, shaders and materials that keep their values, renderers,
// a perspective camera for screen/world conversions, and an immediate GUI that records what it drew.
using System;
using System.Collections.Generic;

namespace UnityEngine {

public class Texture : Object {
	public int width { get; internal set; }
	public int height { get; internal set; }
}

public class Texture2D : Texture {
	public Texture2D(int width, int height) { this.width = width; this.height = height; }
	public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
	// No pixels are kept, so reading the screen and uploading do nothing.
	public void ReadPixels(Rect source, int destX, int destY) { }
	public void Apply() { }
}

public class Shader : Object {
	public static Shader Find(string name) => new Shader { name = name };
}

// Named properties (floats, colours, textures) kept as set; an unset float reads 0.
public class Material : Object {
	public Shader shader;
	internal Renderer owner;
	Dictionary<string, object> props = new Dictionary<string, object>();
	public Material(Shader shader) { this.shader = shader; }
	public Material(Material source) { shader = source.shader; name = source.name; props = new Dictionary<string, object>(source.props); }
	public void SetFloat(string name, float value) { props[name] = value; }
	public float GetFloat(string name) => props.TryGetValue(name, out object v) ? (float)v : 0;
	public void SetColor(string name, Color value) { props[name] = value; }
	public Color GetColor(string name) => props.TryGetValue(name, out object v) ? (Color)v : default;
	public void SetTexture(string name, Texture value) { props[name] = value; }
	public Texture mainTexture { get => props.TryGetValue("_MainTex", out object v) ? (Texture)v : null; set => SetTexture("_MainTex", value); }
	public Color color { get => props.TryGetValue("_Color", out object v) ? (Color)v : Color.white; set => SetColor("_Color", value); }
}

public class Renderer : Component {
	public bool enabled = true;
	Material mat;
	// A renderer always has a material, its own: a copy (such as Instantiate's) gets a copy of it when read.
	public Material material {
		get {
			if (mat == null || mat.owner != this) mat = new Material(mat ?? new Material((Shader)null)) { owner = this };
			return mat;
		}
		set { mat = value; if (value != null) value.owner = this; }
	}
}

public class MeshRenderer : Renderer { }

public class TextMesh : Component {
	public string text;
}

// Perspective camera with a 60° vertical field of view over the whole screen; screen origin at the
// bottom left, screen z = depth along the camera's forward.
public class Camera : Behaviour {
	public Color backgroundColor;
	public Rect rect = new Rect(0, 0, 1, 1);
	public float orthographicSize = 5;
	static readonly float tan = MathF.Tan(30 * Mathf.Deg2Rad);

	public static Camera main { get {
		foreach (Camera c in PlayerLoop.Active<Camera>())
			if (c.enabled && c.gameObject.tag == "MainCamera")
				return c;
		return null;
	} }

	// World direction through a screen point, of depth 1.
	Vector3 Through(Vector3 p) {
		float aspect = (float)Screen.width / Screen.height;
		return transform.forward + transform.right * ((2 * p.x / Screen.width - 1) * tan * aspect) + transform.up * ((2 * p.y / Screen.height - 1) * tan);
	}
	public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + Through(p) * p.z;
	public Ray ScreenPointToRay(Vector3 p) => new Ray(transform.position, Through(p));
	public Vector3 WorldToScreenPoint(Vector3 p) {
		Vector3 d = p - transform.position;
		float z = Vector3.Dot(d, transform.forward), aspect = (float)Screen.width / Screen.height;
		return new Vector3((Vector3.Dot(d, transform.right) / (z * tan * aspect) + 1) * 0.5f * Screen.width,
			(Vector3.Dot(d, transform.up) / (z * tan) + 1) * 0.5f * Screen.height, z);
	}
}

// Immediate GUI: each OnGUI pass lists what it drew in `drawn` for the host to read.
public static class GUI {
	public static List<string> drawn = new List<string>();
	public static Color color = Color.white, contentColor = Color.white;
	public static Matrix4x4 matrix = Matrix4x4.identity;

	internal static void BeginPass() {
		drawn.Clear();
		color = contentColor = Color.white;
		matrix = Matrix4x4.identity;
	}
	// The rect as placed on screen by the matrix (its corners moved).
	public static void DrawTexture(Rect position, Texture image) {
		Vector3 a = matrix.MultiplyPoint3x4(new Vector3(position.x, position.y, 0));
		Vector3 b = matrix.MultiplyPoint3x4(new Vector3(position.x + position.width, position.y + position.height, 0));
		drawn.Add(FormattableString.Invariant($"DrawTexture {(image == null ? "null" : image.name + " " + image.width + "x" + image.height)} at {a.x},{a.y},{b.x - a.x},{b.y - a.y}"));
	}
	public static void Label(Rect position, string text, GUIStyle style) { drawn.Add("Label " + text); }
}

public static class GUIUtility {
	public static void ScaleAroundPivot(Vector2 scale, Vector2 pivot) { About(pivot, Quaternion.identity, new Vector3(scale.x, scale.y, 1)); }
	public static void RotateAroundPivot(float angle, Vector2 pivot) { About(pivot, Quaternion.Euler(0, 0, angle), Vector3.one); }
	static void About(Vector2 pivot, Quaternion q, Vector3 s) {
		GUI.matrix = Matrix4x4.TRS(pivot, q, s) * Matrix4x4.TRS(new Vector3(-pivot.x, -pivot.y, 0), Quaternion.identity, Vector3.one) * GUI.matrix;
	}
}

public class GUIStyle {
	public int fontSize;
}

public sealed class ExecuteInEditMode : Attribute { }

public sealed class RequireComponent : Attribute {
	public RequireComponent(Type type) { }
}

public sealed class AddComponentMenu : Attribute {
	public AddComponentMenu(string menuName) { }
}

}
