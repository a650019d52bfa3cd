// Stand-in for Unity's Collider, BoxCollider and SphereCollider (engine stand-in, see README).
namespace UnityEngine
{
	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

		/// <summary>
		/// Unity gives empty bounds for a disabled collider or an inactive object; here they are
		/// always computed from the shape and transform.
		/// </summary>
		public Bounds bounds
		{
			get
			{
				Vector3 c, e;
				Quaternion q;
				float r;
				Shape(out c, out q, out e, out r);
				Vector3 ext = r >= 0f ? Vector3.one * r : Abs(q * Vector3.right) * e.x + Abs(q * Vector3.up) * e.y + Abs(q * Vector3.forward) * e.z;
				return new Bounds(c, ext * 2f);
			}
		}

		// World shape: centre, rotation, half extents (box) and radius (sphere, else -1).
		internal abstract void Shape(out Vector3 c, out Quaternion q, out Vector3 e, out float r);

		internal Vector3 LossyScale()
		{
			Vector3 s = Vector3.one;
			for (Transform t = transform; t != null; t = t.parent)
			{
				s = Vector3.Scale(s, t.localScale);
			}
			return Abs(s);
		}

		internal static Vector3 Abs(Vector3 v)
		{
			return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z));
		}

		internal static bool Overlap(Collider a, Collider b)
		{
			Vector3 ca, ea, cb, eb;
			Quaternion qa, qb;
			float ra, rb;
			a.Shape(out ca, out qa, out ea, out ra);
			b.Shape(out cb, out qb, out eb, out rb);
			if (ra >= 0f && rb >= 0f)
			{
				return (ca - cb).sqrMagnitude <= (ra + rb) * (ra + rb);
			}
			if (ra >= 0f || rb >= 0f)
			{
				return ra >= 0f ? SphereBox(ca, ra, cb, qb, eb) : SphereBox(cb, rb, ca, qa, ea);
			}
			// Separating axis test of two oriented boxes.
			Vector3[] ua = { qa * Vector3.right, qa * Vector3.up, qa * Vector3.forward };
			Vector3[] ub = { qb * Vector3.right, qb * Vector3.up, qb * Vector3.forward };
			var axes = new System.Collections.Generic.List<Vector3>(ua);
			axes.AddRange(ub);
			foreach (var x in ua)
			{
				foreach (var y in ub)
				{
					axes.Add(Vector3.Cross(x, y));
				}
			}
			Vector3 d = cb - ca;
			foreach (var l in axes)
			{
				if (l.sqrMagnitude < 1e-8f)
				{
					continue;
				}
				float pa = ea.x * Mathf.Abs(Vector3.Dot(ua[0], l)) + ea.y * Mathf.Abs(Vector3.Dot(ua[1], l)) + ea.z * Mathf.Abs(Vector3.Dot(ua[2], l));
				float pb = eb.x * Mathf.Abs(Vector3.Dot(ub[0], l)) + eb.y * Mathf.Abs(Vector3.Dot(ub[1], l)) + eb.z * Mathf.Abs(Vector3.Dot(ub[2], l));
				if (Mathf.Abs(Vector3.Dot(d, l)) > pa + pb)
				{
					return false;
				}
			}
			return true;
		}

		static bool SphereBox(Vector3 c, float r, Vector3 bc, Quaternion bq, Vector3 e)
		{
			Vector3 p = new Quaternion(-bq.x, -bq.y, -bq.z, bq.w) * (c - bc);
			Vector3 near = new Vector3(Mathf.Clamp(p.x, -e.x, e.x), Mathf.Clamp(p.y, -e.y, e.y), Mathf.Clamp(p.z, -e.z, e.z));
			return (p - near).sqrMagnitude <= r * r;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override void Shape(out Vector3 c, out Quaternion q, out Vector3 e, out float r)
		{
			Vector3 s = LossyScale();
			q = transform.rotation;
			c = transform.position + q * Vector3.Scale(center, s);
			e = Abs(Vector3.Scale(size, s) * 0.5f);
			r = -1f;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal override void Shape(out Vector3 c, out Quaternion q, out Vector3 e, out float r)
		{
			Vector3 s = LossyScale();
			q = transform.rotation;
			c = transform.position + q * Vector3.Scale(center, s);
			e = Vector3.zero;
			r = Mathf.Abs(radius) * Mathf.Max(s.x, Mathf.Max(s.y, s.z));
		}
	}
}
