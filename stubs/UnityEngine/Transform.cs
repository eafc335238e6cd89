// Stand-in for UnityEngine.Transform: local position, rotation and scale under a parent.
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component {
		internal Transform parent_;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		internal Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		// World position = parent's position + parent's rotation * (parent's world scale ∘ local position).
		public Vector3 position {
			get { return parent_ == null ? localPosition : parent_.position + parent_.rotation * Vector3.Scale(parent_.lossyScale, localPosition); }
			set { localPosition = parent_ == null ? value : Vector3.Scale(Inv(parent_.lossyScale), Quaternion.Inverse(parent_.rotation) * (value - parent_.position)); }
		}
		public Quaternion rotation {
			get { return parent_ == null ? localRotation : parent_.rotation * localRotation; }
			set { localRotation = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * value; }
		}
		// World scale (rotation ignored).
		internal Vector3 lossyScale { get { return parent_ == null ? localScale : Vector3.Scale(parent_.lossyScale, localScale); } }
		static Vector3 Inv(Vector3 s) { return new Vector3(s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z); }

		// Setting the parent keeps the world position, rotation and scale.
		public Transform parent {
			get { return parent_; }
			set {
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				SetParent(value);
				position = p;
				rotation = r;
				localScale = parent_ == null ? s : Vector3.Scale(s, Inv(parent_.lossyScale));
			}
		}
		// Re-links without moving; a child of a template becomes part of the template.
		internal void SetParent(Transform p) {
			if (parent_ != null) parent_.children.Remove(this);
			parent_ = p;
			if (p != null) p.children.Add(this);
			PlayerLoop.Moved(go);
		}
		internal Transform root { get { return parent_ == null ? this : parent_.root; } }

		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(Vector3 translation, Space relativeTo) {
			position += rotation * translation;
		}
		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }

		// Direct child by name.
		public Transform Find(string name) {
			foreach (Transform t in children) if (t.name == name) return t;
			return null;
		}
		public Transform FindChild(string name) { return Find(name); }
	}
}
