// Stand-in for the Unity engine's physics: colliders with world bounds, raycasts against those
// bounds (nearest first), triggers and collisions that start and end when bounds begin or stop
// to overlap (with Unity's rule on which pairs get messages), and rigidbodies that fall under
// gravity and stop on the non-trigger collider that they land on. No rotation dynamics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Friction and bounce settings; kept, not simulated.
	/// </summary>
	public class PhysicMaterial : Object
	{
	}

	public class Collider : Component
	{
		bool m_Enabled = true;
		bool m_IsTrigger;
		PhysicMaterial m_SharedMaterial;

		public PhysicMaterial sharedMaterial
		{
			get { return m_SharedMaterial; }
			set { m_SharedMaterial = value; }
		}

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public bool isTrigger
		{
			get { return m_IsTrigger; }
			set { m_IsTrigger = value; }
		}

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null)
					{
						return body;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// The collider's shape in its own space, before the transform.
		/// </summary>
		internal virtual Bounds LocalBounds()
		{
			return new Bounds(Vector3.zero, Vector3.one);
		}

		/// <summary>
		/// The world axis-aligned box around the transformed local shape.
		/// </summary>
		public Bounds bounds
		{
			get
			{
				Bounds local = LocalBounds();
				Vector3 min = local.min;
				Vector3 max = local.max;
				Bounds world = new Bounds(transform.TransformPoint(min), Vector3.zero);
				for (int i = 1; i < 8; i++)
				{
					Vector3 corner = new Vector3((i & 1) != 0 ? max.x : min.x, (i & 2) != 0 ? max.y : min.y, (i & 4) != 0 ? max.z : min.z);
					world.Encapsulate(transform.TransformPoint(corner));
				}
				return world;
			}
		}

		internal bool Live
		{
			get { return !m_Destroyed && m_Enabled && gameObject.m_InWorld && gameObject.activeInHierarchy; }
		}
	}

	public class BoxCollider : Collider
	{
		Vector3 m_Center = Vector3.zero;
		Vector3 m_Size = Vector3.one;

		public Vector3 center
		{
			get { return m_Center; }
			set { m_Center = value; }
		}

		public Vector3 size
		{
			get { return m_Size; }
			set { m_Size = value; }
		}

		/// <summary>
		/// Unity 4's older name for half the size.
		/// </summary>
		public Vector3 extents
		{
			get { return m_Size * 0.5f; }
			set { m_Size = value * 2f; }
		}

		internal override Bounds LocalBounds()
		{
			return new Bounds(m_Center, m_Size);
		}
	}

	public class SphereCollider : Collider
	{
		Vector3 m_Center = Vector3.zero;
		float m_Radius = 0.5f;

		public Vector3 center
		{
			get { return m_Center; }
			set { m_Center = value; }
		}

		public float radius
		{
			get { return m_Radius; }
			set { m_Radius = value; }
		}

		internal override Bounds LocalBounds()
		{
			// The sphere is replaced by its bounding cube, so raycasts, landing and trigger or
			// collision overlaps also hit the cube's corners, where Unity tests the sphere itself.
			// Radius 0.5 gives a cube of side 1.
			return new Bounds(m_Center, Vector3.one * (m_Radius * 2f));
		}
	}

	public class CapsuleCollider : Collider
	{
		Vector3 m_Center = Vector3.zero;
		float m_Radius = 0.5f;
		float m_Height = 2f;
		int m_Direction = 1;

		public Vector3 center
		{
			get { return m_Center; }
			set { m_Center = value; }
		}

		public float radius
		{
			get { return m_Radius; }
			set { m_Radius = value; }
		}

		public float height
		{
			get { return m_Height; }
			set { m_Height = value; }
		}

		/// <summary>
		/// The axis of the height: 0 x, 1 y, 2 z.
		/// </summary>
		public int direction
		{
			get { return m_Direction; }
			set { m_Direction = value; }
		}

		internal override Bounds LocalBounds()
		{
			// The capsule also becomes a box, 2r across and max(height, 2r) along the chosen axis,
			// where Unity tests the rounded shape. For example, radius 0.5, height 2 and direction
			// 1 give a box of 1 x 2 x 1.
			Vector3 size = Vector3.one * (m_Radius * 2f);
			size[m_Direction] = Math.Max(m_Height, m_Radius * 2f);
			return new Bounds(m_Center, size);
		}
	}

	public class MeshCollider : Collider
	{
		Mesh m_SharedMesh;
		bool m_Convex;

		public Mesh sharedMesh
		{
			get { return m_SharedMesh; }
			set { m_SharedMesh = value; }
		}

		public bool convex
		{
			get { return m_Convex; }
			set { m_Convex = value; }
		}

		internal override Bounds LocalBounds()
		{
			// Only the mesh's bounding box is used, not its triangles, and with no mesh a unit
			// cube is used instead. Unity's MeshCollider collides with the mesh surface and has no
			// shape at all without a mesh.
			return m_SharedMesh != null ? m_SharedMesh.bounds : base.LocalBounds();
		}
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64
	}

	public class Rigidbody : Component
	{
		Vector3 m_Velocity = Vector3.zero;
		bool m_UseGravity = true;
		bool m_IsKinematic;
		float m_Mass = 1f;
		float m_Drag;
		RigidbodyConstraints m_Constraints;

		public Vector3 velocity
		{
			get { return m_Velocity; }
			set { m_Velocity = value; }
		}

		public bool useGravity
		{
			get { return m_UseGravity; }
			set { m_UseGravity = value; }
		}

		public bool isKinematic
		{
			get { return m_IsKinematic; }
			set { m_IsKinematic = value; }
		}

		public float mass
		{
			get { return m_Mass; }
			set { m_Mass = value; }
		}

		/// <summary>
		/// Linear damping: each physics step keeps 1 - drag * dt of the velocity.
		/// </summary>
		public float drag
		{
			get { return m_Drag; }
			set { m_Drag = value; }
		}

		public RigidbodyConstraints constraints
		{
			get { return m_Constraints; }
			set { m_Constraints = value; }
		}

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public void MovePosition(Vector3 position)
		{
			// The position changes at once here, while Unity applies MovePosition during the next
			// physics step.
			transform.position = position;
		}

		/// <summary>
		/// A force over one physics step changes the velocity by force / mass * dt.
		/// </summary>
		public void AddForce(Vector3 force)
		{
			if (!m_IsKinematic)
			{
				m_Velocity += force * (Time.fixedDeltaTime / m_Mass);
			}
		}

		/// <summary>
		/// No rotation dynamics here.
		/// </summary>
		public void AddTorque(Vector3 torque)
		{
		}

		public void Sleep()
		{
			// Only the velocity is cleared and the body is not put to sleep, so gravity speeds it
			// up again on the next Step. Unity's Sleep keeps the body still until something wakes
			// it.
			m_Velocity = Vector3.zero;
		}

		internal void Step(float dt)
		{
			if (m_UseGravity)
			{
				m_Velocity += Physics.gravity * dt;
			}
			m_Velocity *= Mathf.Clamp01(1f - m_Drag * dt);
			if ((m_Constraints & RigidbodyConstraints.FreezePositionX) != 0) m_Velocity.x = 0f;
			if ((m_Constraints & RigidbodyConstraints.FreezePositionY) != 0) m_Velocity.y = 0f;
			if ((m_Constraints & RigidbodyConstraints.FreezePositionZ) != 0) m_Velocity.z = 0f;
			if (m_Velocity == Vector3.zero)
			{
				return;
			}
			transform.position += m_Velocity * dt;
			Land();
		}

		/// <summary>
		/// Rests the body on top of a solid collider that it fell into.
		/// </summary>
		void Land()
		{
			if (m_Velocity.y > 0f)
			{
				return;
			}
			foreach (Collider own in GetComponentsInChildren<Collider>())
			{
				if (!own.Live || own.isTrigger)
				{
					continue;
				}
				Bounds mine = own.bounds;
				foreach (Collider other in World.Components<Collider>())
				{
					if (!other.Live || other.isTrigger || other.attachedRigidbody == this || !mine.Intersects(other.bounds) || Physics.Ignores(own, other))
					{
						continue;
					}
					Bounds theirs = other.bounds;
					float fallen = m_Velocity.y * -Time.fixedDeltaTime;
					if (mine.min.y >= theirs.max.y - fallen - 1e-4f)
					{
						transform.position += new Vector3(0f, theirs.max.y - mine.min.y, 0f);
						m_Velocity = Vector3.zero;
						return;
					}
				}
			}
		}
	}

	public struct RaycastHit
	{
		internal Collider m_Collider;
		internal Vector3 m_Point;
		internal float m_Distance;

		public Collider collider { get { return m_Collider; } }
		public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
		public Rigidbody rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }
		public Vector3 point { get { return m_Point; } }
		public float distance { get { return m_Distance; } }
	}

	public struct ContactPoint
	{
		internal Vector3 m_Point;
		internal Vector3 m_Normal;

		public Vector3 point { get { return m_Point; } }
		public Vector3 normal { get { return m_Normal; } }
	}

	public class Collision
	{
		internal Collider m_Collider;
		internal ContactPoint[] m_Contacts;

		public Collider collider { get { return m_Collider; } }
		public GameObject gameObject { get { return m_Collider.gameObject; } }
		public Transform transform { get { return m_Collider.transform; } }
		public Rigidbody rigidbody { get { return m_Collider.attachedRigidbody; } }
		public ContactPoint[] contacts { get { return m_Contacts; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		static HashSet<long> s_IgnoredLayers = new HashSet<long>();
		static Dictionary<long, KeyValuePair<Collider, Collider>> s_Touching = new Dictionary<long, KeyValuePair<Collider, Collider>>();

		internal static void Reset()
		{
			gravity = new Vector3(0f, -9.81f, 0f);
			s_IgnoredLayers.Clear();
			s_Touching.Clear();
		}

		public static void IgnoreLayerCollision(int layer1, int layer2)
		{
			IgnoreLayerCollision(layer1, layer2, true);
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			long key = Math.Min(layer1, layer2) * 64L + Math.Max(layer1, layer2);
			if (ignore)
			{
				s_IgnoredLayers.Add(key);
			}
			else
			{
				s_IgnoredLayers.Remove(key);
			}
		}

		internal static bool Ignores(Collider a, Collider b)
		{
			int la = a.gameObject.layer;
			int lb = b.gameObject.layer;
			return s_IgnoredLayers.Contains(Math.Min(la, lb) * 64L + Math.Max(la, lb));
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, float distance, int layerMask)
		{
			RaycastHit hit;
			return Raycast(ray, out hit, distance, layerMask);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			return Raycast(ray, out hitInfo, distance, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			List<RaycastHit> hits = Cast(ray, distance, layerMask);
			hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
			return hits.Count > 0;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, distance, DefaultRaycastLayers);
		}

		public static RaycastHit[] RaycastAll(Ray ray)
		{
			// Cast sorts the hits nearest first, while Unity gives no set order for RaycastAll
			// results.
			return Cast(ray, float.PositiveInfinity, DefaultRaycastLayers).ToArray();
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance)
		{
			return Cast(new Ray(origin, direction), distance, DefaultRaycastLayers).ToArray();
		}

		/// <summary>
		/// Every live collider on a layer of the mask whose world bounds the ray meets within the
		/// distance, nearest first; as in Unity, not those that the ray starts inside.
		/// </summary>
		static List<RaycastHit> Cast(Ray ray, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in World.Components<Collider>())
			{
				if (!c.Live || (layerMask & (1 << c.gameObject.layer)) == 0 || c.bounds.Contains(ray.origin))
				{
					continue;
				}
				float distance;
				if (c.bounds.IntersectRay(ray, out distance) && distance <= maxDistance)
				{
					RaycastHit hit = new RaycastHit();
					hit.m_Collider = c;
					hit.m_Distance = distance;
					hit.m_Point = ray.GetPoint(distance);
					hits.Add(hit);
				}
			}
			hits.Sort((a, b) => a.m_Distance.CompareTo(b.m_Distance));
			return hits;
		}

		/// <summary>
		/// One physics step: bodies move, then pairs that begin, go on or stop overlapping get
		/// their trigger or collision messages.
		/// </summary>
		internal static void Simulate(float dt)
		{
			foreach (Rigidbody body in World.Components<Rigidbody>())
			{
				if (!body.isKinematic)
				{
					body.Step(dt);
				}
			}
			List<Collider> colliders = new List<Collider>();
			foreach (Collider c in World.Components<Collider>())
			{
				if (c.Live)
				{
					colliders.Add(c);
				}
			}
			Bounds[] bounds = new Bounds[colliders.Count];
			for (int i = 0; i < colliders.Count; i++)
			{
				bounds[i] = colliders[i].bounds;
			}
			Dictionary<long, KeyValuePair<Collider, Collider>> touching = new Dictionary<long, KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i];
					Collider b = colliders[j];
					if (!bounds[i].Intersects(bounds[j]) || Contact(a, b) == ContactKind.None || Ignores(a, b))
					{
						continue;
					}
					long key = Key(a, b);
					touching[key] = new KeyValuePair<Collider, Collider>(a, b);
				}
			}
			Dictionary<long, KeyValuePair<Collider, Collider>> before = s_Touching;
			s_Touching = touching;
			foreach (KeyValuePair<long, KeyValuePair<Collider, Collider>> pair in touching)
			{
				bool stays = before.ContainsKey(pair.Key);
				Notify(pair.Value.Key, pair.Value.Value, stays ? "Stay" : "Enter");
			}
			foreach (KeyValuePair<long, KeyValuePair<Collider, Collider>> pair in before)
			{
				if (!touching.ContainsKey(pair.Key) && pair.Value.Key.Live && pair.Value.Value.Live)
				{
					Notify(pair.Value.Key, pair.Value.Value, "Exit");
				}
			}
		}

		enum ContactKind
		{
			None,
			Trigger,
			Collision
		}

		static ContactKind Contact(Collider a, Collider b)
		{
			Rigidbody ra = a.attachedRigidbody;
			Rigidbody rb = b.attachedRigidbody;
			if (a.gameObject == b.gameObject || (ra != null && ra == rb))
			{
				return ContactKind.None;
			}
			if (a.isTrigger || b.isTrigger)
			{
				return ra != null || rb != null ? ContactKind.Trigger : ContactKind.None;
			}
			bool dynamicA = ra != null && !ra.isKinematic;
			bool dynamicB = rb != null && !rb.isKinematic;
			return dynamicA || dynamicB ? ContactKind.Collision : ContactKind.None;
		}

		static long Key(Collider a, Collider b)
		{
			long ia = a.GetInstanceID();
			long ib = b.GetInstanceID();
			return Math.Min(ia, ib) * 4000000L + Math.Max(ia, ib);
		}

		static void Notify(Collider a, Collider b, string phase)
		{
			if (Contact(a, b) == ContactKind.Trigger)
			{
				SendTo(a, "OnTrigger" + phase, b);
				SendTo(b, "OnTrigger" + phase, a);
			}
			else
			{
				SendTo(a, "OnCollision" + phase, MakeCollision(a, b));
				SendTo(b, "OnCollision" + phase, MakeCollision(b, a));
			}
		}

		static void SendTo(Collider receiver, string message, object value)
		{
			if (!receiver.Live)
			{
				return;
			}
			receiver.gameObject.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
			Rigidbody body = receiver.attachedRigidbody;
			if (body != null && body.gameObject != receiver.gameObject)
			{
				body.gameObject.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
			}
		}

		/// <summary>
		/// The collision as the receiver sees it: with the other collider, one contact point in the
		/// middle of the overlap, and the normal pointing from the other towards the receiver.
		/// </summary>
		static Collision MakeCollision(Collider receiver, Collider other)
		{
			Bounds mine = receiver.bounds;
			Bounds theirs = other.bounds;
			Vector3 lo = Vector3.Max(mine.min, theirs.min);
			Vector3 hi = Vector3.Min(mine.max, theirs.max);
			ContactPoint contact = new ContactPoint();
			contact.m_Point = (lo + hi) * 0.5f;
			contact.m_Normal = (mine.center - theirs.center).normalized;
			Collision collision = new Collision();
			collision.m_Collider = other;
			collision.m_Contacts = new ContactPoint[] { contact };
			return collision;
		}
	}
}
