// Stand-in for Unity's Physics, Rigidbody, ForceMode and Collision (engine stand-in, see README).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Acceleration = 5,
		Impulse = 1,
		VelocityChange = 2
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		static HashSet<(int, int)> overlaps = new HashSet<(int, int)>();

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Init()
		{
			EngineHooks.FixedStep += Step;
			EngineHooks.Reset += () =>
			{
				gravity = new Vector3(0f, -9.81f, 0f);
				overlaps.Clear();
			};
		}

		// One simulation step: integrate the bodies, then report the pairs that began to overlap.
		static void Step()
		{
			float dt = Time.fixedDeltaTime;
			// Bodies only move by their velocity here: nothing pushes them apart on contact and
			// angularVelocity never turns them, unlike Unity.
			foreach (var rb in Object.FindObjectsOfType<Rigidbody>())
			{
				if (rb.isKinematic)
				{
					continue;
				}
				if (rb.useGravity)
				{
					rb.velocity += gravity * dt;
				}
				if (rb.velocity != Vector3.zero)
				{
					rb.transform.position += rb.velocity * dt;
				}
			}
			var cols = new List<Collider>();
			foreach (var c in Object.FindObjectsOfType<Collider>())
			{
				if (c.enabled)
				{
					cols.Add(c);
				}
			}
			var bodies = cols.ConvertAll(c => c.attachedRigidbody);
			var now = new HashSet<(int, int)>();
			var began = new List<(Collider, Collider)>();
			for (int i = 0; i < cols.Count; i++)
			{
				for (int j = i + 1; j < cols.Count; j++)
				{
					Rigidbody a = bodies[i], b = bodies[j];
					if ((a == null && b == null) || (a != null && a == b) || !Collider.Overlap(cols[i], cols[j]))
					{
						continue;
					}
					int x = cols[i].GetInstanceID(), y = cols[j].GetInstanceID();
					var key = x < y ? (x, y) : (y, x);
					now.Add(key);
					if (!overlaps.Contains(key))
					{
						began.Add((cols[i], cols[j]));
					}
				}
			}
			overlaps = now;
			// Only enter messages are sent; Unity also sends Stay and Exit messages for collisions
			// and triggers.
			foreach (var (a, b) in began)
			{
				bool trigger = a.isTrigger || b.isTrigger;
				Send(a, b, trigger);
				Send(b, a, trigger);
			}
		}

		// Unity reports a contact to the collider's object and to its rigidbody's object.
		static void Send(Collider self, Collider other, bool trigger)
		{
			object arg = trigger ? (object)other : new Collision(other);
			string msg = trigger ? "OnTriggerEnter" : "OnCollisionEnter";
			self.gameObject.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody rb = self.attachedRigidbody;
			if (rb != null && rb.gameObject != self.gameObject)
			{
				rb.gameObject.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public class Rigidbody : Component
	{
		public bool useGravity = true;
		public bool isKinematic;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;

		/// <summary>
		/// Velocity changes at once here, while Unity applies an added force at the next physics
		/// step.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (mode == ForceMode.Force || mode == ForceMode.Impulse)
			{
				force = force / mass;
			}
			if (mode == ForceMode.Force || mode == ForceMode.Acceleration)
			{
				force = force * Time.fixedDeltaTime;
			}
			velocity += force;
		}
	}

	public class Collision
	{
		public Collider collider { get; private set; }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return rigidbody != null ? rigidbody.transform : collider.transform; } }

		internal Collision(Collider other)
		{
			collider = other;
		}
	}
}
