// Stand-in for the engine's 3D physics: Physics queries (Raycast, OverlapSphere, CheckSphere), box,
// sphere and capsule colliders placed in world space by their transforms, Rigidbody moving by velocity
// and gravity, trigger enter/exit (between any overlapping pair with a trigger, no rigidbody needed) and
// collision enter (a rigidbody involved) messages. It does not resolve contacts: a body moves axis by
// axis and stops at the touching point of a new solid contact. No friction, bounce, sleeping, joints,
// layer collision matrix, continuous detection, Stay or collision Exit messages; shapes under sheared
// (non-uniformly scaled and rotated parent) transforms are approximate.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Impulse = 1
	}

	public struct RaycastHit
	{
		internal Collider _collider;
		public Vector3 point;
		public Vector3 normal;
		public float distance;

		public Collider collider { get { return _collider; } }
	}

	public class Collision
	{
		internal Collider _collider;

		public Collider collider { get { return _collider; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public const int AllLayers = ~0;
		const float Contact = 1e-4f;
		const float Touch = 1e-2f;

		public static Vector3 gravity { get { return new Vector3(0f, -9.81f, 0f); } }

		// Pairs touching after the last step, both ways round; the value tells a trigger pair.
		static Dictionary<(Collider, Collider), bool> _contacts = new Dictionary<(Collider, Collider), bool>();

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			if (ray.direction == Vector3.zero) return false;
			foreach (Collider c in Colliders(layerMask))
			{
				RaycastHit h;
				if (c.Raycast(ray, out h, maxDistance) && (!found || h.distance < hitInfo.distance))
				{
					hitInfo = h;
					found = true;
				}
			}
			return found;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			List<Collider> result = new List<Collider>();
			foreach (Collider c in Colliders(layerMask))
			{
				if (Touches(c.GetShape(), position, radius)) result.Add(c);
			}
			return result.ToArray();
		}

		public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers)
		{
			foreach (Collider c in Colliders(layerMask))
			{
				if (Touches(c.GetShape(), position, radius)) return true;
			}
			return false;
		}

		static IEnumerable<Collider> Colliders(int layerMask)
		{
			foreach (Collider c in EngineHost.Live<Collider>())
			{
				if (c.enabled && (layerMask & 1 << c.gameObject.layer) != 0) yield return c;
			}
		}

		static bool Touches(Shape s, Vector3 p, float radius)
		{
			return (s.Closest(p) - p).magnitude <= radius + s.r;
		}

		// One frame: non-kinematic bodies move, then new trigger and collision contacts are found and
		// reported after all of them are known, so handlers that move or destroy objects do not disturb
		// the pass.
		internal static void Step(float deltaTime)
		{
			List<Shape> shapes = new List<Shape>();
			foreach (Collider c in EngineHost.Live<Collider>())
			{
				if (c.enabled) shapes.Add(c.GetShape());
			}
			foreach (Rigidbody body in EngineHost.Live<Rigidbody>())
			{
				if (!body.isKinematic) Move(body, shapes, deltaTime);
			}

			Dictionary<(Collider, Collider), bool> contacts = new Dictionary<(Collider, Collider), bool>();
			List<Action> messages = new List<Action>();
			foreach (Shape a in shapes)
			{
				if (!a.collider.isTrigger && a.body == null) continue;
				foreach (Shape b in shapes)
				{
					if (a == b || (a.body != null && a.body == b.body) || contacts.ContainsKey((a.collider, b.collider))) continue;
					// Solid bodies rest at the touching point, so their contact counts from a near touch.
					bool trigger = a.collider.isTrigger || b.collider.isTrigger;
					if (!Overlap(a, b, trigger ? -Contact : Touch)) continue;
					contacts[(a.collider, b.collider)] = trigger;
					contacts[(b.collider, a.collider)] = trigger;
					if (_contacts.ContainsKey((a.collider, b.collider))) continue;
					if (trigger)
					{
						messages.Add(() => Send(a, "OnTriggerEnter", b.collider));
						messages.Add(() => Send(b, "OnTriggerEnter", a.collider));
					}
					else
					{
						messages.Add(() => Send(a, "OnCollisionEnter", new Collision { _collider = b.collider }));
						messages.Add(() => Send(b, "OnCollisionEnter", new Collision { _collider = a.collider }));
					}
				}
			}
			HashSet<(Collider, Collider)> exited = new HashSet<(Collider, Collider)>();
			foreach (KeyValuePair<(Collider, Collider), bool> pair in _contacts)
			{
				// Triggers that stop touching report an exit, once per pair, while both are still there:
				// a collider destroyed, disabled or deactivated reports none, as in the engine.
				(Collider a, Collider b) = pair.Key;
				if (!pair.Value || contacts.ContainsKey(pair.Key) || !Present(a) || !Present(b) || exited.Contains((b, a))) continue;
				exited.Add(pair.Key);
				messages.Add(() => Send(a.GetShape(), "OnTriggerExit", b));
				messages.Add(() => Send(b.GetShape(), "OnTriggerExit", a));
			}
			_contacts = contacts;
			foreach (Action m in messages) m();
		}

		static bool Present(Collider c)
		{
			return c != null && c.enabled && c.gameObject.activeInHierarchy;
		}

		// The message goes to the collider's object and, when the collider belongs to a rigidbody on
		// another object, to that object too.
		static void Send(Shape s, string message, object arg)
		{
			EngineHost.SendMessage(s.collider.gameObject, message, arg);
			if (s.body != null && s.body.gameObject != s.collider.gameObject) EngineHost.SendMessage(s.body.gameObject, message, arg);
		}

		// Rotation first, then each world axis in turn, so a body slides along what it lands on; a move
		// that would make a new solid overlap is cut back to the touching point and that part of the
		// velocity dropped.
		static void Move(Rigidbody body, List<Shape> shapes, float dt)
		{
			Transform t = body.transform;
			List<int> own = new List<int>();
			for (int i = 0; i < shapes.Count; i++)
			{
				if (shapes[i].body == body && !shapes[i].collider.isTrigger) own.Add(i);
			}
			HashSet<(int, int)> before = SolidOverlaps(own, shapes);

			if (body.useGravity) body.velocity += gravity * dt;
			float angle = body.angularVelocity.magnitude * dt * Mathf.Rad2Deg;
			if (angle > 0f)
			{
				Quaternion rotation = t.rotation;
				t.rotation = Quaternion.AngleAxis(angle, body.angularVelocity.normalized) * rotation;
				if (Blocked(own, shapes, before))
				{
					t.rotation = rotation;
					body.angularVelocity = Vector3.zero;
					Blocked(own, shapes, before);
				}
			}
			Vector3 v = body.velocity;
			for (int axis = 0; axis < 3; axis++)
			{
				Vector3 start = t.position, step = Vector3.zero;
				step[axis] = v[axis] * dt;
				if (step[axis] == 0f) continue;
				t.position = start + step;
				if (!Blocked(own, shapes, before)) continue;
				float lo = 0f, hi = 1f;
				for (int i = 0; i < 12; i++)
				{
					float mid = (lo + hi) * 0.5f;
					t.position = start + step * mid;
					if (Blocked(own, shapes, before)) hi = mid;
					else lo = mid;
				}
				t.position = start + step * lo;
				Blocked(own, shapes, before);
				v[axis] = 0f;
			}
			body.velocity = v;
			for (int i = 0; i < shapes.Count; i++)
			{
				if (shapes[i].body == body) shapes[i] = shapes[i].collider.GetShape();
			}
		}

		// Refreshes the body's shapes where it is now and tells whether they overlap something new.
		static bool Blocked(List<int> own, List<Shape> shapes, HashSet<(int, int)> before)
		{
			foreach (int i in own) shapes[i] = shapes[i].collider.GetShape();
			foreach ((int, int) pair in SolidOverlaps(own, shapes))
			{
				if (!before.Contains(pair)) return true;
			}
			return false;
		}

		static HashSet<(int, int)> SolidOverlaps(List<int> own, List<Shape> shapes)
		{
			HashSet<(int, int)> result = new HashSet<(int, int)>();
			foreach (int i in own)
			{
				for (int j = 0; j < shapes.Count; j++)
				{
					Shape other = shapes[j];
					if (other.body != shapes[i].body && !other.collider.isTrigger && Overlap(shapes[i], other, -Contact)) result.Add((i, j));
				}
			}
			return result;
		}

		// Whether two shapes come closer than margin: a negative margin asks for that much penetration,
		// a positive one also counts shapes that touch or nearly do.
		static bool Overlap(Shape a, Shape b, float margin)
		{
			if (a.min.x > b.max.x + margin || b.min.x > a.max.x + margin || a.min.y > b.max.y + margin || b.min.y > a.max.y + margin || a.min.z > b.max.z + margin || b.min.z > a.max.z + margin) return false;
			if (a.box && b.box) return BoxesOverlap(a, b, margin);
			if (a.box)
			{
				Shape s = a;
				a = b;
				b = s;
			}
			// The distance from a point moving along a's core segment to b's convex core is convex in
			// the segment parameter, so a ternary search finds the closest approach.
			float lo = 0f, hi = 1f;
			for (int i = 0; i < 40 && a.a != a.b; i++)
			{
				float m1 = lo + (hi - lo) / 3f, m2 = hi - (hi - lo) / 3f;
				if (Gap(a, b, m1) < Gap(a, b, m2)) hi = m2;
				else lo = m1;
			}
			return Gap(a, b, (lo + hi) * 0.5f) < a.r + b.r + margin;
		}

		static float Gap(Shape a, Shape b, float s)
		{
			Vector3 p = Vector3.LerpUnclamped(a.a, a.b, s);
			return (b.Closest(p) - p).magnitude;
		}

		static bool BoxesOverlap(Shape a, Shape b, float margin)
		{
			List<Vector3> axes = new List<Vector3>();
			for (int i = 0; i < 3; i++)
			{
				axes.Add(a.axis[i]);
				axes.Add(b.axis[i]);
				for (int j = 0; j < 3; j++) axes.Add(Vector3.Cross(a.axis[i], b.axis[j]));
			}
			Vector3 d = b.a - a.a;
			foreach (Vector3 axis in axes)
			{
				if (axis.sqrMagnitude < 1e-8f) continue;
				Vector3 l = axis.normalized;
				if (Mathf.Abs(Vector3.Dot(d, l)) >= a.Extent(l) + b.Extent(l) + margin) return false;
			}
			return true;
		}
	}

	// A collider in world space: a box (centre a, unit axes, half sizes) or a sphere/capsule as a core
	// segment a-b (a point for a sphere) widened by radius r; min/max is its bounding box.
	internal sealed class Shape
	{
		public Collider collider;
		public Rigidbody body;
		public bool box;
		public Vector3 a, b;
		public float r;
		public Vector3[] axis = new Vector3[3];
		public float[] half = new float[3];
		public Vector3 min, max;

		public float Extent(Vector3 l)
		{
			return Mathf.Abs(Vector3.Dot(axis[0], l)) * half[0] + Mathf.Abs(Vector3.Dot(axis[1], l)) * half[1] + Mathf.Abs(Vector3.Dot(axis[2], l)) * half[2];
		}

		public Vector3 Closest(Vector3 p)
		{
			if (box)
			{
				Vector3 d = p - a, q = a;
				for (int i = 0; i < 3; i++) q += axis[i] * Mathf.Clamp(Vector3.Dot(d, axis[i]), -half[i], half[i]);
				return q;
			}
			Vector3 ab = b - a;
			float len = ab.sqrMagnitude;
			return len > 0f ? a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / len) : a;
		}

		// Distance along a unit ray to where it enters the shape; no hit when the origin is inside.
		public bool Cast(Vector3 o, Vector3 d, out float distance, out Vector3 normal)
		{
			distance = float.PositiveInfinity;
			normal = Vector3.zero;
			if (!box && (Closest(o) - o).magnitude < r) return false;
			if (box)
			{
				float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
				for (int i = 0; i < 3; i++)
				{
					float e = Vector3.Dot(a - o, axis[i]), f = Vector3.Dot(d, axis[i]);
					if (Mathf.Abs(f) < 1e-9f)
					{
						if (Mathf.Abs(e) > half[i]) return false;
						continue;
					}
					float t1 = (e - half[i]) / f, t2 = (e + half[i]) / f;
					Vector3 n = axis[i] * (f > 0 ? -1f : 1f);
					if (t1 > t2)
					{
						float s = t1;
						t1 = t2;
						t2 = s;
					}
					if (t1 > enter)
					{
						enter = t1;
						normal = n;
					}
					exit = Mathf.Min(exit, t2);
				}
				if (enter > exit || enter < 0f) return false;
				distance = enter;
				return true;
			}
			HitSphere(o, d, a, ref distance, ref normal);
			HitSphere(o, d, b, ref distance, ref normal);
			Vector3 ab = b - a;
			float len = ab.magnitude;
			if (len > 0f)
			{
				Vector3 u = ab / len, dp = d - u * Vector3.Dot(d, u), m = o - a, mp = m - u * Vector3.Dot(m, u);
				float qa = dp.sqrMagnitude, qb = 2f * Vector3.Dot(mp, dp), qc = mp.sqrMagnitude - r * r, disc = qb * qb - 4f * qa * qc;
				if (qa > 1e-12f && disc >= 0f)
				{
					float t = (-qb - Mathf.Sqrt(disc)) / (2f * qa), along = Vector3.Dot(m + d * t, u);
					if (t >= 0f && t < distance && along >= 0f && along <= len)
					{
						distance = t;
						normal = (mp + dp * t).normalized;
					}
				}
			}
			return distance < float.PositiveInfinity;
		}

		void HitSphere(Vector3 o, Vector3 d, Vector3 c, ref float distance, ref Vector3 normal)
		{
			Vector3 m = o - c;
			float qb = Vector3.Dot(m, d), qc = m.sqrMagnitude - r * r, disc = qb * qb - qc;
			if (disc < 0f) return;
			float t = -qb - Mathf.Sqrt(disc);
			if (t >= 0f && t < distance)
			{
				distance = t;
				normal = (m + d * t).normalized;
			}
		}
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}

		public Bounds bounds
		{
			get
			{
				Shape s = GetShape();
				return new Bounds((s.min + s.max) * 0.5f, s.max - s.min);
			}
		}

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			return bounds.ClosestPoint(position);
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float distance;
			Vector3 normal;
			if (!GetShape().Cast(ray.origin, ray.direction, out distance, out normal) || distance > maxDistance) return false;
			hitInfo._collider = this;
			hitInfo.point = ray.origin + ray.direction * distance;
			hitInfo.normal = normal;
			hitInfo.distance = distance;
			return true;
		}

		internal Shape GetShape()
		{
			Matrix4x4 m = transform.localToWorldMatrix;
			Shape s = new Shape();
			s.collider = this;
			s.body = attachedRigidbody;
			s.a = s.b = m.MultiplyPoint3x4(center);
			Fill(s, m);
			if (s.box)
			{
				Vector3 e = Vector3.zero;
				for (int i = 0; i < 3; i++) e += Abs(s.axis[i] * s.half[i]);
				s.min = s.a - e;
				s.max = s.a + e;
			}
			else
			{
				Vector3 e = new Vector3(s.r, s.r, s.r);
				s.min = Vector3.Min(s.a, s.b) - e;
				s.max = Vector3.Max(s.a, s.b) + e;
			}
			return s;
		}

		internal abstract void Fill(Shape s, Matrix4x4 m);

		internal static Vector3 Abs(Vector3 v)
		{
			return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z));
		}

		// World length of a local axis, i.e. the scale along it.
		internal static Vector3 Column(Matrix4x4 m, int i)
		{
			return new Vector3(m[0, i], m[1, i], m[2, i]);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		internal override void Fill(Shape s, Matrix4x4 m)
		{
			s.box = true;
			for (int i = 0; i < 3; i++)
			{
				Vector3 c = Column(m, i);
				s.axis[i] = c.normalized;
				s.half[i] = Mathf.Abs(size[i]) * 0.5f * c.magnitude;
			}
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal override void Fill(Shape s, Matrix4x4 m)
		{
			s.r = radius * Mathf.Max(Column(m, 0).magnitude, Mathf.Max(Column(m, 1).magnitude, Column(m, 2).magnitude));
		}
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f;
		public float height = 2f;
		// The axis the capsule runs along: 0 = X, 1 = Y, 2 = Z.
		public int direction = 1;

		internal override void Fill(Shape s, Matrix4x4 m)
		{
			Vector3 axis = Column(m, direction);
			s.r = radius * Mathf.Max(Column(m, (direction + 1) % 3).magnitude, Column(m, (direction + 2) % 3).magnitude);
			float half = Mathf.Max(0f, height * 0.5f * axis.magnitude - s.r);
			Vector3 c = s.a;
			s.a = c - axis.normalized * half;
			s.b = c + axis.normalized * half;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public bool useGravity = true;
		public bool isKinematic;

		public void AddForce(Vector3 force, ForceMode mode)
		{
			// A force acts over one frame; an impulse changes the velocity at once.
			velocity += force / mass * (mode == ForceMode.Impulse ? 1f : Time.deltaTime);
		}

		public void WakeUp()
		{
		}
	}
}
