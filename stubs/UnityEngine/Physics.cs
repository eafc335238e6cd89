// Stand-in for Unity's physics: box-shaped colliders, rigidbodies moved each fixed step, overlap
// events (trigger and collision enter), raycasts and the mouse-down pick.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

public abstract class Collider : Component {
	public bool enabled = true, isTrigger;
	public Vector3 center;
	// Half size of the local box.
	internal abstract Vector3 half { get; }
	// World box of the local box turned and scaled by the transform.
	public virtual Bounds bounds { get {
		Vector3 s = transform.lossyScale, h = half;
		Quaternion q = transform.rotation;
		Vector3 a = q * new Vector3(h.x * s.x, 0, 0), b = q * new Vector3(0, h.y * s.y, 0), c = q * new Vector3(0, 0, h.z * s.z);
		Vector3 e = new Vector3(Mathf.Abs(a.x) + Mathf.Abs(b.x) + Mathf.Abs(c.x), Mathf.Abs(a.y) + Mathf.Abs(b.y) + Mathf.Abs(c.y), Mathf.Abs(a.z) + Mathf.Abs(b.z) + Mathf.Abs(c.z));
		return new Bounds(transform.position + q * Vector3.Scale(center, s), e * 2);
	} }
	public bool Raycast(Ray ray, out RaycastHit hit, float distance) {
		hit = new RaycastHit();
		if (!bounds.IntersectRay(ray, out float d) || d < 0 || d > distance)
			return false;
		hit = new RaycastHit { collider = this, point = ray.GetPoint(d), distance = d };
		return true;
	}
}

public class BoxCollider : Collider {
	public Vector3 size = Vector3.one;
	internal override Vector3 half => size * 0.5f;
}

public class SphereCollider : Collider {
	public float radius = 0.5f;
	internal override Vector3 half => Vector3.one * radius;
	public override Bounds bounds { get {
		Vector3 s = transform.lossyScale;
		float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
		return new Bounds(transform.position + transform.rotation * Vector3.Scale(center, s), Vector3.one * (r * 2));
	} }
}

// Upright (y axis) capsule: its box.
public class CapsuleCollider : Collider {
	public float radius = 0.5f, height = 2;
	internal override Vector3 half => new Vector3(radius, Mathf.Max(height * 0.5f, radius), radius);
}

// Every body weighs 1 and falls unless it rests on a solid contact.
public class Rigidbody : Component {
	public Vector3 velocity;
	public bool isKinematic;
	public void AddForce(Vector3 force, ForceMode mode) {
		velocity += mode == ForceMode.Impulse ? force : force * Time.fixedDeltaTime;
	}
	public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(transform.TransformDirection(force), mode); }
}

public class Collision {
	public Collider collider;
	public Collision(Collider other) { collider = other; }
}

public static class Physics {
	// Pairs that overlapped at the last step.
	static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

	internal static void Step(float dt) {
		List<Rigidbody> bodies = PlayerLoop.Active<Rigidbody>();
		foreach (Rigidbody r in bodies)
			if (!r.isKinematic) {
				// A body kept in a solid contact since the last step rests on it: no fall.
				if (!touching.Any(p => (p.Item1.gameObject == r.gameObject || p.Item2.gameObject == r.gameObject) && !p.Item1.isTrigger && !p.Item2.isTrigger))
					r.velocity.y -= 9.81f * dt;
				r.transform.position += r.velocity * dt;
			}
		List<Collider> all = PlayerLoop.Active<Collider>().FindAll(c => c.enabled);
		HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
		List<(Collider, Collider)> fresh = new List<(Collider, Collider)>();
		foreach (Rigidbody r in bodies)
			foreach (Collider a in all) {
				if (a.gameObject != r.gameObject)
					continue;
				Bounds ab = a.bounds;
				foreach (Collider b in all) {
					if (b.gameObject == a.gameObject || now.Contains((b, a)) || !ab.Intersects(b.bounds))
						continue;
					now.Add((a, b));
					if (!touching.Contains((a, b)) && !touching.Contains((b, a)))
						fresh.Add((a, b));
				}
			}
		touching = now;
		foreach ((Collider a, Collider b) in fresh) {
			if (a == null || b == null)
				continue;
			if (a.isTrigger || b.isTrigger) {
				a.gameObject.Message("OnTriggerEnter", b);
				b.gameObject.Message("OnTriggerEnter", a);
				continue;
			}
			Rigidbody ra = a.GetComponent<Rigidbody>(), rb = b.GetComponent<Rigidbody>();
			bool ma = ra != null && !ra.isKinematic, mb = rb != null && !rb.isKinematic;
			// A solid contact needs a body that physics moves.
			if (!ma && !mb)
				continue;
			if (ma)
				ra.velocity = Vector3.zero;
			if (mb)
				rb.velocity = Vector3.zero;
			a.gameObject.Message("OnCollisionEnter", new Collision(b));
			b.gameObject.Message("OnCollisionEnter", new Collision(a));
		}
	}

	// The nearest enabled collider of the layers in layerMask along the ray, within distance.
	public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask) {
		hit = new RaycastHit();
		bool found = false;
		foreach (Collider c in PlayerLoop.Active<Collider>())
			if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, out RaycastHit h, distance) && (!found || h.distance < hit.distance)) {
				hit = h;
				found = true;
			}
		return found;
	}

	internal static void MouseDown(Vector3 mousePosition) {
		Camera cam = Camera.main;
		if (cam != null && Raycast(cam.ScreenPointToRay(mousePosition), out RaycastHit hit, float.PositiveInfinity, -1))
			hit.collider.gameObject.Message("OnMouseDown", null);
	}
}

}
