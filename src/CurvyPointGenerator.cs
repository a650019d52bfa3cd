using System.Collections.Generic;
using UnityEngine;
using FluffyUnderware.Curvy;

[RequireComponent(typeof(CurvySpline))]
public class CurvyPointGenerator : MonoBehaviour
{
	public float roadLength = 20000;
	public RangeFloatSerializable bendRadius = new RangeFloatSerializable { start = 60, end = 160 };
	public float maxBendAngle = 45;
	public float pointAngleStep = 15;

	// Lays the road forward (+z) from this object as a chain of circle arcs, each bending to a
	// random heading on the other side, up to maxBendAngle, with a point every pointAngleStep degrees.
	public void GenerateCircleRoad()
	{
		var spline = GetComponent<CurvySpline>();
		GetComponent<Renderer>().enabled = false;
		spline.Clear();
		var points = new List<Vector3>();
		Vector3 position = transform.position;
		float heading = 0, length = 0;
		points.Add(position);
		while (length < roadLength)
		{
			float radius = Random.Range(bendRadius.start, bendRadius.end);
			float turn = (heading > 0 ? -1 : 1) * Random.Range(pointAngleStep, maxBendAngle) - heading;
			int steps = Mathf.Max(1, Mathf.CeilToInt(Mathf.Abs(turn) / pointAngleStep));
			float stepAngle = turn / steps;
			float chord = 2 * radius * Mathf.Sin(Mathf.Abs(stepAngle) * 0.5f * Mathf.Deg2Rad);
			for (int i = 0; i < steps; i++)
			{
				// A chord of the arc points half a step into the turn.
				position += Quaternion.Euler(0, heading + stepAngle * 0.5f, 0) * Vector3.forward * chord;
				heading += stepAngle;
				length += chord;
				points.Add(position);
			}
		}
		spline.Add(points.ToArray());
		spline.Refresh();
	}

	public void ShowRoad()
	{
		GetComponent<Renderer>().enabled = true;
	}

	public void SetRoadMaterial(Material material)
	{
		GetComponent<Renderer>().material = material;
	}
}
