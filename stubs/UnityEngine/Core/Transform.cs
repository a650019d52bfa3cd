// Stand-in for Unity's Transform: local values, world values through the parent chain, children (engine stand-in, see README).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform par;

		internal Transform()
		{
		}

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;
		public int childCount { get { return children.Count; } }

		public Vector3 position
		{
			get { return par == null ? localPosition : par.Point(localPosition); }
			set { localPosition = par == null ? value : par.InversePoint(value); }
		}

		public Quaternion rotation
		{
			get { return par == null ? localRotation : par.rotation * localRotation; }
			set { localRotation = par == null ? value : Quaternion.Inverse(par.rotation) * value; }
		}

		public Transform parent
		{
			get { return par; }
			set { SetParent(value); }
		}

		internal Vector3 Scale()
		{
			return par == null ? localScale : Vector3.Scale(par.Scale(), localScale);
		}

		internal Vector3 Point(Vector3 p)
		{
			p = localPosition + localRotation * Vector3.Scale(localScale, p);
			return par == null ? p : par.Point(p);
		}

		internal Vector3 InversePoint(Vector3 p)
		{
			if (par != null)
			{
				p = par.InversePoint(p);
			}
			return Div(Quaternion.Inverse(localRotation) * (p - localPosition), localScale);
		}

		static Vector3 Div(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
		}

		internal Transform Root()
		{
			return par == null ? this : par.Root();
		}

		public void SetParent(Transform p)
		{
			SetParent(p, true);
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, par))
			{
				return;
			}
			Vector3 pos = position, scale = Scale();
			Quaternion rot = rotation;
			var scene = gameObject.scene;
			if (par != null)
			{
				par.children.Remove(this);
			}
			par = p;
			if (p != null)
			{
				p.children.Add(this);
			}
			else
			{
				gameObject.sceneField = scene;
			}
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				localScale = p == null ? scale : Div(scale, p.Scale());
			}
			Engine.Changed(gameObject);
		}

		public Transform Find(string n)
		{
			Transform t = this;
			foreach (var part in n.Split('/'))
			{
				t = t.children.Find(c => c.name == part);
				if (t == null)
				{
					return null;
				}
			}
			return t;
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public IEnumerator GetEnumerator()
		{
			// This iterates over a snapshot of the children, so reparenting or destroying children
			// inside a foreach does not shift the sequence. Unity's enumerator reads the live
			// child list by index and can skip children in that case.
			return children.ToArray().GetEnumerator();
		}

		public void Rotate(Vector3 eulers)
		{
			localRotation = localRotation * Quaternion.Euler(eulers);
		}
	}
}
