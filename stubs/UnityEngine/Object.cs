// Stand-in for UnityEngine.Object: names, "destroyed means null", Instantiate, Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		string _name = "";
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }
		public override string ToString() { return name; }
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		// A destroyed object compares equal to null and converts to false, as in Unity.
		static bool Dead(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b) {
			if (Dead(a) || Dead(b)) return Dead(a) && Dead(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }

		// Copies a GameObject (or a Component's GameObject) with its children; see CopyTree.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject go = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<object, object> map = CopyTree(go);
			GameObject root = (GameObject)map[go];
			root.name = go.name + "(Clone)";
			root.active = true;
			root.transform.localPosition = position;
			root.transform.localRotation = rotation;
			PlayerLoop.Awaken(root);
			return (Object)map[original];
		}

		// Removes obj at the end of the frame (after t seconds of scaled time).
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) {
			if (!Dead(obj)) PlayerLoop.doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) {
			if (!Dead(obj)) obj.Kill();
		}
		// Really removes the object; GameObject and Component override.
		internal virtual void Kill() { destroyed = true; }

		public static void DontDestroyOnLoad(Object obj) {
			GameObject go = obj is Component ? ((Component)obj).gameObject : obj as GameObject;
			if (go != null) go.transform.root.gameObject.kept = true;
		}

		public static T FindObjectOfType<T>() where T : Object {
			List<T> all = PlayerLoop.Active<T>();
			return all.Count > 0 ? all[0] : null;
		}

		// Copies go's hierarchy: new GameObjects and components with every field copied, fields that
		// point inside the hierarchy (also in arrays and lists) remapped. Returns original -> copy.
		static Dictionary<object, object> CopyTree(GameObject go) {
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Object> copies = new List<Object>();
			foreach (GameObject g in go.Tree()) {
				map[g] = g.MemberwiseClone();
				copies.Add((Object)map[g]);
				foreach (Component c in g.components) {
					map[c] = c.MemberwiseClone();
					copies.Add((Object)map[c]);
				}
			}
			foreach (Object o in copies) Remap(o, map);
			Transform top = ((GameObject)map[go]).transform;
			top.parent_ = null;
			foreach (Object o in copies) {
				GameObject g = o as GameObject;
				if (g != null) g.Fresh();
				MonoBehaviour m = o as MonoBehaviour;
				if (m != null) m.started = m.awoken = false;
			}
			return map;
		}

		static Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();
		static List<FieldInfo> Fields(Type type) {
			List<FieldInfo> list;
			if (fieldCache.TryGetValue(type, out list)) return list;
			list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.FieldType.IsValueType && f.FieldType != typeof(string)) list.Add(f);
			fieldCache[type] = list;
			return list;
		}

		// Points the copy's fields at the copies; arrays and lists are new ones.
		static void Remap(object copy, Dictionary<object, object> map) {
			foreach (FieldInfo f in Fields(copy.GetType())) {
				object v = f.GetValue(copy), n;
				if (v == null) continue;
				if (map.TryGetValue(v, out n)) f.SetValue(copy, n);
				else if (v is Array) {
					Array a = (Array)((Array)v).Clone();
					if (a.Rank == 1)
						for (int i = 0; i < a.Length; i++) {
							object e = a.GetValue(i);
							if (e != null && map.TryGetValue(e, out n)) a.SetValue(n, i);
						}
					f.SetValue(copy, a);
				}
				else if (v is IList && v.GetType().GetConstructor(Type.EmptyTypes) != null) {
					IList l = (IList)Activator.CreateInstance(v.GetType());
					foreach (object e in (IList)v) l.Add(e != null && map.TryGetValue(e, out n) ? n : e);
					f.SetValue(copy, l);
				}
			}
		}
	}
}
