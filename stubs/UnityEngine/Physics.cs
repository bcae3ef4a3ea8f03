// Stand-in for the engine's physics: colliders as axis-aligned boxes, rays, plain rigid bodies, wheels and joints.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints { FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64 }

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public Vector3 normal;
		public float distance;
	}

	public struct LayerMask
	{
		// The layers the game's files name; a layer's number is its index here.
		static readonly string[] names = { "Default", "Character" };

		public static int NameToLayer(string layerName)
		{
			return Array.IndexOf(names, layerName);
		}

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string n in layerNames)
			{
				int l = NameToLayer(n);
				if (l >= 0) mask |= 1 << l;
			}
			return mask;
		}
	}

	/// <summary>
	/// A collider's shape is its world bounds (an axis-aligned box).
	/// </summary>
	public abstract class Collider : Component
	{
		internal static List<Collider> all = new List<Collider>();

		public bool enabled = true;

		protected Collider()
		{
			all.Add(this);
		}

		public abstract Bounds bounds { get; }

		internal Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		public override Bounds bounds { get { return Physics.WorldBox(transform, center, size); } }
	}

	/// <summary>
	/// A vertical capsule that moves only through Move: it stands on the highest collider top under
	/// it that is no higher than stepOffset above its feet; other colliders do not stop it.
	/// </summary>
	public class CharacterController : Collider
	{
		public float height = 2f;
		public float radius = 0.5f;
		public float slopeLimit = 45f;
		public float stepOffset = 0.3f;
		public Vector3 center = Vector3.zero;
		public bool isGrounded { get; private set; }
		public Vector3 velocity { get; private set; }

		public override Bounds bounds
		{
			get
			{
				Vector3 c, s;
				Quaternion q;
				Physics.World(transform, center, out c, out q, out s);
				float r = radius * MathF.Max(MathF.Abs(s.x), MathF.Abs(s.z));
				float h = MathF.Max(height * MathF.Abs(s.y), 2f * r);
				return new Bounds(c, new Vector3(2f * r, h, 2f * r));
			}
		}

		public void Move(Vector3 motion)
		{
			Vector3 start = transform.position;
			Bounds b = bounds;
			float feet = b.min.y + motion.y;
			float ground = float.NegativeInfinity;
			Bounds moved = new Bounds(b.center + new Vector3(motion.x, 0f, motion.z), b.size);
			foreach (Collider c in Physics.Solid())
			{
				if (Physics.Under(c.transform, transform)) continue;
				Bounds cb = c.bounds;
				if (Physics.OverlapXZ(moved, cb) && cb.max.y <= b.min.y + stepOffset + 0.001f && cb.max.y > ground)
				{
					ground = cb.max.y;
				}
			}
			Vector3 end = start + motion;
			isGrounded = feet <= ground + 0.001f;
			if (isGrounded)
			{
				end.y += ground - feet;
			}
			transform.position = end;
			velocity = Time.deltaTime > 0f ? (end - start) / Time.deltaTime : Vector3.zero;
		}
	}

	public static class Physics
	{
		internal static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		/// <summary>
		/// The enabled colliders of live active objects.
		/// </summary>
		internal static List<Collider> Solid()
		{
			Collider.all.RemoveAll(c => c.destroyed);
			return Collider.all.FindAll(c => c.enabled && c.gameObject != null && c.gameObject.activeInHierarchy && !c.gameObject.isPrefab);
		}

		/// <summary>
		/// The world bounds of a box given in t's local space (turned and scaled with t).
		/// </summary>
		internal static Bounds WorldBox(Transform t, Vector3 localCenter, Vector3 localSize)
		{
			Vector3 c, s;
			Quaternion q;
			World(t, localCenter, out c, out q, out s);
			Vector3 e = new Vector3(MathF.Abs(localSize.x * s.x), MathF.Abs(localSize.y * s.y), MathF.Abs(localSize.z * s.z)) * 0.5f;
			Vector3 r = q * Vector3.right, u = q * Vector3.up, f = q * Vector3.forward;
			Vector3 ext = new Vector3(
				MathF.Abs(r.x) * e.x + MathF.Abs(u.x) * e.y + MathF.Abs(f.x) * e.z,
				MathF.Abs(r.y) * e.x + MathF.Abs(u.y) * e.y + MathF.Abs(f.y) * e.z,
				MathF.Abs(r.z) * e.x + MathF.Abs(u.z) * e.y + MathF.Abs(f.z) * e.z);
			return new Bounds(c, ext * 2f);
		}

		/// <summary>
		/// A local point of t in the world, with t's world rotation and scale, in one walk up.
		/// </summary>
		internal static void World(Transform t, Vector3 localPoint, out Vector3 point, out Quaternion rotation, out Vector3 scale)
		{
			point = localPoint;
			rotation = Quaternion.identity;
			scale = Vector3.one;
			for (; t != null; t = t.parent)
			{
				point = t.localRotation * Vector3.Scale(t.localScale, point) + t.localPosition;
				rotation = t.localRotation * rotation;
				scale = Vector3.Scale(t.localScale, scale);
			}
		}

		internal static bool Under(Transform t, Transform root)
		{
			for (; t != null; t = t.parent)
			{
				if (t == root) return true;
			}
			return false;
		}

		static float Axis(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

		internal static bool OverlapXZ(Bounds a, Bounds b)
		{
			return a.min.x < b.max.x && a.max.x > b.min.x && a.min.z < b.max.z && a.max.z > b.min.z;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		}

		/// <summary>
		/// The nearest enabled solid collider of the mask that the ray enters within maxDistance;
		/// colliders holding the origin are not hit.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Cast(ray, maxDistance, layerMask, null, out hitInfo);
		}

		internal static bool Cast(Ray ray, float maxDistance, int layerMask, Transform ignore, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			Vector3 o = ray.origin, d = ray.direction;
			foreach (Collider c in Solid())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0 || (ignore != null && Under(c.transform, ignore))) continue;
				Bounds b = c.bounds;
				float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
				int axis = -1;
				float sign = 0f;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					float oi = Axis(o, i), di = Axis(d, i), lo = Axis(b.min, i), hi = Axis(b.max, i);
					if (MathF.Abs(di) < 1e-8f)
					{
						miss = oi < lo || oi > hi;
						continue;
					}
					float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
					float near = MathF.Min(t1, t2), far = MathF.Max(t1, t2);
					if (near > tmin)
					{
						tmin = near;
						axis = i;
						sign = di > 0f ? -1f : 1f;
					}
					tmax = MathF.Min(tmax, far);
					miss = tmin > tmax;
				}
				if (miss || axis < 0 || tmin < 0f || tmin >= maxDistance || (found && tmin >= hitInfo.distance)) continue;
				found = true;
				hitInfo.collider = c;
				hitInfo.distance = tmin;
				hitInfo.point = o + d * tmin;
				hitInfo.normal = axis == 0 ? new Vector3(sign, 0f, 0f) : axis == 1 ? new Vector3(0f, sign, 0f) : new Vector3(0f, 0f, sign);
			}
			return found;
		}

		/// <summary>
		/// The boxes of the solid colliders not under ignore that box b meets on its way by move.
		/// </summary>
		internal static List<Bounds> Near(Bounds b, Vector3 move, Transform ignore)
		{
			Vector3 reach = new Vector3(MathF.Abs(move.x), MathF.Abs(move.y), MathF.Abs(move.z)) * 2f + Vector3.one * 0.02f;
			Bounds area = new Bounds(b.center, b.size + reach);
			List<Bounds> near = new List<Bounds>();
			foreach (Collider c in Solid())
			{
				if (Under(c.transform, ignore)) continue;
				Bounds cb = c.bounds;
				if (OverlapXZ(area, cb) && area.min.y < cb.max.y && area.max.y > cb.min.y) near.Add(cb);
			}
			return near;
		}

		/// <summary>
		/// How far box b may move by delta along one axis (0 x, 1 y, 2 z) before it enters one of
		/// the others.
		/// </summary>
		internal static float Sweep(Bounds b, int axis, float delta, List<Bounds> others, out bool hit)
		{
			hit = false;
			foreach (Bounds cb in others)
			{
				bool across = axis == 0 ? b.min.y < cb.max.y && b.max.y > cb.min.y && b.min.z < cb.max.z && b.max.z > cb.min.z
					: axis == 1 ? OverlapXZ(b, cb)
					: b.min.x < cb.max.x && b.max.x > cb.min.x && b.min.y < cb.max.y && b.max.y > cb.min.y;
				if (!across) continue;
				float lo = Axis(b.min, axis), hi = Axis(b.max, axis), clo = Axis(cb.min, axis), chi = Axis(cb.max, axis);
				if (delta > 0f && hi <= clo + 0.001f && hi + delta > clo)
				{
					delta = MathF.Max(0f, clo - hi);
					hit = true;
				}
				else if (delta < 0f && lo >= chi - 0.001f && lo + delta < chi)
				{
					delta = MathF.Min(0f, chi - lo);
					hit = true;
				}
			}
			return delta;
		}
	}

	/// <summary>
	/// In each fixed step: gravity, forces and drag change the velocity, then the body moves axis by
	/// axis and stops where its colliders meet others; on a collider below it rests and slides to a
	/// stop unless it has wheels, and sleeps once still there until a force or velocity wakes it.
	/// A body held by a joint moves with its parent.
	/// </summary>
	public class Rigidbody : Component
	{
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool isKinematic;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public Vector3 centerOfMass;
		public RigidbodyConstraints constraints;
		Vector3 force;
		bool sleeping;

		public void AddForce(Vector3 f)
		{
			force += f;
		}

		public void AddForceAtPosition(Vector3 f, Vector3 position)
		{
			AddForce(f);
		}

		internal Bounds Box()
		{
			bool any = false;
			Bounds box = new Bounds(transform.position, Vector3.zero);
			foreach (Collider c in GetComponentsInChildren<Collider>())
			{
				if (!c.enabled || c.attachedRigidbody != this) continue;
				Bounds cb = c.bounds;
				if (any)
				{
					Vector3 lo = new Vector3(MathF.Min(box.min.x, cb.min.x), MathF.Min(box.min.y, cb.min.y), MathF.Min(box.min.z, cb.min.z));
					Vector3 hi = new Vector3(MathF.Max(box.max.x, cb.max.x), MathF.Max(box.max.y, cb.max.y), MathF.Max(box.max.z, cb.max.z));
					cb = new Bounds((lo + hi) * 0.5f, hi - lo);
				}
				box = cb;
				any = true;
			}
			return box;
		}

		void FixedUpdate()
		{
			float dt = Time.fixedDeltaTime;
			HingeJoint joint = GetComponent<HingeJoint>();
			if (isKinematic || (joint != null && !joint.broken))
			{
				force = Vector3.zero;
				return;
			}
			if (sleeping && velocity.sqrMagnitude == 0f && force.sqrMagnitude == 0f) return;
			velocity += Physics.gravity * dt;
			velocity += force / mass * dt;
			force = Vector3.zero;
			velocity *= 1f / (1f + MathF.Max(0f, drag) * dt);

			Bounds b = Box();
			Vector3 move = velocity * dt;
			List<Bounds> near = Physics.Near(b, move, transform);
			bool hit;
			float y = Physics.Sweep(b, 1, move.y, near, out hit);
			bool resting = hit && move.y < 0f;
			if (hit) velocity.y = 0f;
			b.center += new Vector3(0f, y, 0f);
			float x = Physics.Sweep(b, 0, move.x, near, out hit);
			if (hit) velocity.x = 0f;
			b.center += new Vector3(x, 0f, 0f);
			float z = Physics.Sweep(b, 2, move.z, near, out hit);
			if (hit) velocity.z = 0f;
			transform.position += new Vector3(x, y, z);

			if (resting && GetComponentInChildren<WheelCollider>() == null)
			{
				// Sliding on the ground: friction takes the horizontal speed down at 0.6 g.
				Vector3 flat = new Vector3(velocity.x, 0f, velocity.z);
				float speed = flat.magnitude;
				flat = speed > 0f ? flat * (MathF.Max(0f, speed - 0.6f * Physics.gravity.magnitude * dt) / speed) : flat;
				velocity = new Vector3(flat.x, velocity.y, flat.z);
			}
			sleeping = resting && velocity.sqrMagnitude < 1e-6f;
		}
	}

	public struct JointSpring
	{
		public float spring;
		public float damper;
		public float targetPosition;
	}

	public struct WheelFrictionCurve
	{
		public float extremumSlip;
		public float extremumValue;
		public float asymptoteSlip;
		public float asymptoteValue;
		public float stiffness;
	}

	public struct WheelHit
	{
		public float forwardSlip;
		public float sidewaysSlip;
	}

	/// <summary>
	/// A wheel of the Rigidbody above it. On the ground it pushes the body by motorTorque / radius
	/// along the wheel's heading (the body's forward turned by steerAngle), brakes the speed along
	/// it by brakeTorque / radius, takes away its share of the body's sideways speed and, when steered,
	/// turns the body and its velocity; rpm follows the speed.
	/// </summary>
	public class WheelCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float mass = 20f;
		public float wheelDampingRate = 0.25f;
		public float suspensionDistance = 0.3f;
		public float forceAppPointDistance;
		public JointSpring suspensionSpring;
		public WheelFrictionCurve forwardFriction;
		public WheelFrictionCurve sidewaysFriction;
		public float motorTorque;
		public float brakeTorque;
		public float steerAngle;
		public float rpm { get; private set; }
		bool onGround;

		/// <summary>
		/// The box around the wheel's sphere (its radius scaled by the largest axis).
		/// </summary>
		public override Bounds bounds
		{
			get
			{
				Vector3 c, s;
				Quaternion q;
				Physics.World(transform, center, out c, out q, out s);
				float r = radius * MathF.Max(MathF.Abs(s.x), MathF.Max(MathF.Abs(s.y), MathF.Abs(s.z)));
				return new Bounds(c, Vector3.one * (2f * r));
			}
		}

		public void ConfigureVehicleSubsteps(float speedThreshold, int stepsBelowThreshold, int stepsAboveThreshold)
		{
		}

		public bool GetGroundHit(out WheelHit hit)
		{
			hit = new WheelHit();
			return onGround;
		}

		public void GetWorldPose(out Vector3 pos, out Quaternion quat)
		{
			pos = transform.TransformPoint(center);
			quat = transform.rotation * Quaternion.Euler(0f, steerAngle, 0f);
		}

		void FixedUpdate()
		{
			Rigidbody rb = attachedRigidbody;
			if (!enabled || rb == null || rb.isKinematic) return;
			float dt = Time.fixedDeltaTime;
			float r = bounds.extents.y;
			Vector3 up = rb.transform.up;
			Vector3 heading = Quaternion.AngleAxis(steerAngle, up) * rb.transform.forward;
			Vector3 side = Vector3.Cross(up, rb.transform.forward);
			float along = Vector3.Dot(rb.velocity, heading);
			rpm = along / (2f * MathF.PI * r) * 60f;

			RaycastHit hit;
			onGround = Physics.Cast(new Ray(transform.TransformPoint(center), -up), r + suspensionDistance + 0.05f, ~0, rb.transform, out hit);
			if (!onGround) return;

			int wheels = rb.GetComponentsInChildren<WheelCollider>().Length;
			Vector3 v = rb.velocity;
			float brake = brakeTorque / r / rb.mass * dt;
			v -= heading * Math.Clamp(along, -brake, brake);
			v -= side * (Vector3.Dot(v, side) / wheels);
			rb.velocity = v;
			rb.AddForce(heading * (motorTorque / r));

			if (steerAngle != 0f)
			{
				float lever = MathF.Max(0.5f, MathF.Abs(Vector3.Dot(transform.position - rb.transform.position, rb.transform.forward)));
				float yaw = along * dt * MathF.Sin(steerAngle * (MathF.PI / 180f)) / lever * (180f / MathF.PI) / wheels;
				Quaternion turn = Quaternion.AngleAxis(yaw, up);
				rb.transform.rotation = turn * rb.transform.rotation;
				rb.velocity = turn * rb.velocity;
			}
		}
	}

	/// <summary>
	/// Holds its own Rigidbody to its parent's body; when that body's speed changes
	/// so fast that holding this body's mass takes more than breakForce, the joint breaks:
	/// OnJointBreak(force) goes out and the joint is destroyed.
	/// </summary>
	[RequireComponent(typeof(Rigidbody))]
	public class HingeJoint : Component
	{
		public float breakForce = float.PositiveInfinity;
		Vector3 lastVelocity;
		bool started;
		internal bool broken;

		void FixedUpdate()
		{
			Rigidbody other = transform.parent != null ? transform.parent.GetComponentInParent<Rigidbody>() : null;
			if (other == null || broken) return;
			Rigidbody own = GetComponent<Rigidbody>();
			float f = (own != null ? own.mass : 1f) * (other.velocity - lastVelocity).magnitude / Time.fixedDeltaTime;
			bool measured = started;
			lastVelocity = other.velocity;
			started = true;
			if (measured && f > breakForce)
			{
				broken = true;
				if (own != null) own.velocity = other.velocity;
				Destroy(this);
				gameObject.SendMessage("OnJointBreak", f);
			}
		}
	}
}
