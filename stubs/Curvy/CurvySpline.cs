// Stand-in for Curvy's CurvySpline (FluffyUnderware.Curvy): a Catmull-Rom spline through control points in world space.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FluffyUnderware.Curvy
{
	public class CurvySpline : MonoBehaviour
	{
		const int Steps = 10;
		[SerializeField]
		bool closed;
		[SerializeField]
		List<Vector3> controlPoints = new List<Vector3>();
		[NonSerialized]
		List<Vector3> samples = new List<Vector3>();
		[NonSerialized]
		List<float> distances = new List<float>();
		[NonSerialized]
		bool dirty = true;

		public bool Closed
		{
			get { return closed; }
			set { closed = value; dirty = true; }
		}

		public float Length
		{
			get { Build(); return distances.Count > 0 ? distances[distances.Count - 1] : 0f; }
		}

		public void Add(params Vector3[] positions)
		{
			controlPoints.AddRange(positions);
			dirty = true;
		}

		public void Clear()
		{
			controlPoints.Clear();
			dirty = true;
		}

		public void Refresh()
		{
			dirty = true;
			Build();
		}

		public Vector3 InterpolateByDistance(float distance)
		{
			int i = Find(ref distance);
			if (i < 0)
			{
				return samples.Count > 0 ? samples[0] : transform.position;
			}
			float span = distances[i + 1] - distances[i];
			return Vector3.LerpUnclamped(samples[i], samples[i + 1], span > 0f ? (distance - distances[i]) / span : 0f);
		}

		public Vector3 GetTangentByDistance(float distance)
		{
			int i = Find(ref distance);
			return i < 0 ? Vector3.forward : (samples[i + 1] - samples[i]).normalized;
		}

		// Index of the sample span holding the distance (wrapped when closed, clamped otherwise), -1 without a span.
		int Find(ref float distance)
		{
			float length = Length;
			if (samples.Count < 2)
			{
				return -1;
			}
			distance = closed && length > 0f ? Mathf.Repeat(distance, length) : Mathf.Clamp(distance, 0f, length);
			int lo = 0, hi = samples.Count - 2;
			while (lo < hi)
			{
				int mid = (lo + hi + 1) / 2;
				if (distances[mid] <= distance)
				{
					lo = mid;
				}
				else
				{
					hi = mid - 1;
				}
			}
			return lo;
		}

		void Build()
		{
			if (!dirty)
			{
				return;
			}
			dirty = false;
			samples.Clear();
			distances.Clear();
			var pts = controlPoints;
			int n = pts.Count;
			if (n < 2)
			{
				return;
			}
			Func<int, Vector3> P = i => closed ? pts[(i % n + n) % n] : pts[Mathf.Clamp(i, 0, n - 1)];
			int segments = closed ? n : n - 1;
			for (int s = 0; s < segments; s++)
			{
				Vector3 p0 = P(s - 1), p1 = P(s), p2 = P(s + 1), p3 = P(s + 2);
				for (int k = 0; k < Steps; k++)
				{
					float t = (float)k / Steps, t2 = t * t, t3 = t2 * t;
					samples.Add(0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3));
				}
			}
			samples.Add(P(segments));
			distances.Add(0f);
			for (int i = 1; i < samples.Count; i++)
			{
				distances.Add(distances[i - 1] + Vector3.Distance(samples[i - 1], samples[i]));
			}
		}
	}
}
