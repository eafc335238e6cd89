// Stand-in for UnityEngine.GameObject: components, tag, activity and the scene look-ups.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool active = true, template, kept;
		Transform tr;
		/// <summary>
		/// Any string is accepted here, unlike Unity, where setting a tag not defined in the Tag
		/// Manager throws.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool template) {
			this.name = name;
			this.template = template;
			tr = new Transform();
			tr.go = this;
			components.Add(tr);
			if (!template) PlayerLoop.objects.Add(this);
		}

		public Transform transform { get { return tr; } }
		public bool activeSelf { get { return active; } }
		internal bool activeInHierarchy { get { return active && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); } }
		/// <summary>
		/// Deactivating calls nothing on the components here, unlike Unity, which calls OnDisable
		/// on the object's enabled behaviours.
		/// </summary>
		public void SetActive(bool value) {
			bool was = active;
			active = value;
			if (value && !was) PlayerLoop.Awaken(this);
		}

		public T GetComponent<T>() {
			foreach (Component c in components) if (c is T) return (T)(object)c;
			return default(T);
		}
		public T[] GetComponents<T>() {
			List<T> list = new List<T>();
			foreach (Component c in components) if (c is T) list.Add((T)(object)c);
			return list.ToArray();
		}
		// Children look-ups see active objects only, self first, depth first.
		public T GetComponentInChildren<T>() {
			foreach (GameObject g in Tree(true)) {
				T t = g.GetComponent<T>();
				if (t != null) return t;
			}
			return default(T);
		}
		public T[] GetComponentsInChildren<T>() {
			List<T> list = new List<T>();
			foreach (GameObject g in Tree(true)) list.AddRange(g.GetComponents<T>());
			return list.ToArray();
		}
		public T GetComponentInParent<T>() {
			for (Transform t = tr; t != null; t = t.parent) {
				T c = t.gameObject.activeInHierarchy ? t.gameObject.GetComponent<T>() : default(T);
				if (c != null) return c;
			}
			return default(T);
		}
		public T AddComponent<T>() where T : Component {
			T c = (T)Activator.CreateInstance(typeof(T), true);
			c.go = this;
			components.Add(c);
			PlayerLoop.Awaken(this);
			return c;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public void SendMessage(string methodName) { Message(methodName, null); }
		public void SendMessage(string methodName, object value) { Message(methodName, value); }
		// Calls the method on every component that has it (public or private, 0 or 1 parameter).
		internal void Message(string method, object arg) {
			foreach (Component c in components.ToArray()) if (!c.destroyed) PlayerLoop.Call(c, method, arg);
		}

		// Active scene objects only, including ones made this frame.
		public static GameObject Find(string name) {
			foreach (GameObject g in PlayerLoop.objects) if (g.name == name && g.activeInHierarchy) return g;
			return null;
		}
		/// <summary>
		/// A tag that is not defined gives null here, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) {
			foreach (GameObject g in PlayerLoop.objects) if (g.tag == tag && g.activeInHierarchy) return g;
			return null;
		}

		// This object and all below it, depth first; activeOnly skips inactive ones and what they hold.
		internal List<GameObject> Tree(bool activeOnly = false) {
			List<GameObject> list = new List<GameObject>();
			if (!activeOnly || activeInHierarchy) Walk(list, activeOnly);
			return list;
		}
		void Walk(List<GameObject> list, bool activeOnly) {
			list.Add(this);
			foreach (Transform t in tr.children)
				if (!activeOnly || t.gameObject.active) t.gameObject.Walk(list, activeOnly);
		}

		// Removes the object, its children and their components.
		internal override void Kill() {
			if (tr.parent != null) tr.parent.children.Remove(tr);
			foreach (GameObject g in Tree()) {
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
				PlayerLoop.objects.Remove(g);
			}
		}

		// Resets what a copy made by Instantiate must not inherit.
		internal void Fresh() {
			destroyed = template = kept = false;
			PlayerLoop.objects.Add(this);
		}
	}
}
