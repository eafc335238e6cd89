// What the scene files would hold: small makers for the objects the builders put in each scene.
using UnityEngine;

public static class Build {
	// A scene object at a local position; under a template (PlayerLoop.MakeTemplate) it is part of it.
	public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) {
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	// The camera that the managers sit on (Camera.main).
	public static Camera MainCamera(float x = 0, float y = 0, float z = -10) {
		GameObject go = Obj("Main Camera", null, x, y, z);
		go.tag = "MainCamera";
		return go.AddComponent<Camera>();
	}

	// NGUI's root: a RootTranslation over the labels, so "@key" texts are translated.
	public static GameObject UIRoot() {
		GameObject go = Obj("UI Root");
		go.AddComponent<RootTranslation>();
		return go;
	}

	public static UILabel Label(string name, GameObject parent, string text, float x = 0, float y = 0) {
		UILabel label = Obj(name, parent, x, y).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	public static UIPanel Panel(string name, GameObject parent, float alpha) {
		UIPanel panel = Obj(name, parent).AddComponent<UIPanel>();
		panel.alpha = alpha;
		return panel;
	}

	public static UISlicedSprite Sprite(string name, GameObject parent) {
		return Obj(name, parent).AddComponent<UISlicedSprite>();
	}

	// What NGUI taps: a sprite with a collider, its caption (a label NAMEText, unless text is null)
	// and the component that takes the OnClick.
	public static T Tap<T>(string name, GameObject parent, string text, float x = 0, float y = 0) where T : Component {
		GameObject go = Obj(name, parent, x, y);
		go.AddComponent<UISlicedSprite>();
		go.AddComponent<BoxCollider>();
		if (text != null) Label(name + "Text", go, text);
		return go.AddComponent<T>();
	}

	// A button: its MenuElement hands the tap to the manager on the main camera.
	public static MenuElement Button(string name, GameObject parent, string element, string text, float x = 0, float y = 0, int index = 0) {
		MenuElement button = Tap<MenuElement>(name, parent, text, x, y);
		button.element = element;
		button.index = index;
		return button;
	}

	// An object with a renderer whose material has the given shader (progress bars, jerseys, gauges).
	public static MeshRenderer Shaded(string name, GameObject parent, string shader) {
		MeshRenderer r = Obj(name, parent).AddComponent<MeshRenderer>();
		r.material = new Material(Shader.Find(shader));
		return r;
	}
}
