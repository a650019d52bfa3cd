// Stand-in for Curvy's SplineController (FluffyUnderware.Curvy.Controllers): moves its transform along a CurvySpline by Speed.
using UnityEngine;

namespace FluffyUnderware.Curvy
{
	public enum CurvyUpdateMethod
	{
		Update,
		LateUpdate,
		FixedUpdate
	}
}

namespace FluffyUnderware.Curvy.Controllers
{
	public class SplineController : MonoBehaviour
	{
		public CurvySpline Spline;
		public float Speed;
		public CurvyUpdateMethod UpdateIn = CurvyUpdateMethod.Update;
		[SerializeField]
		float absolutePosition;

		public float AbsolutePosition
		{
			get { return absolutePosition; }
			set { absolutePosition = value; Apply(); }
		}

		void Update()
		{
			if (UpdateIn == CurvyUpdateMethod.Update)
			{
				Advance(Time.deltaTime);
			}
		}

		void LateUpdate()
		{
			if (UpdateIn == CurvyUpdateMethod.LateUpdate)
			{
				Advance(Time.deltaTime);
			}
		}

		void FixedUpdate()
		{
			if (UpdateIn == CurvyUpdateMethod.FixedUpdate)
			{
				Advance(Time.fixedDeltaTime);
			}
		}

		void Advance(float dt)
		{
			float length = Spline == null ? 0f : Spline.Length;
			if (length <= 0f)
			{
				return;
			}
			absolutePosition += Speed * dt;
			if (!Spline.Closed)
			{
				absolutePosition = Mathf.Clamp(absolutePosition, 0f, length);
			}
			else
			{
				absolutePosition = Mathf.Repeat(absolutePosition, length);
			}
			Apply();
		}

		void Apply()
		{
			if (Spline == null || Spline.Length <= 0f)
			{
				return;
			}
			transform.position = Spline.InterpolateByDistance(absolutePosition);
			Vector3 tangent = Spline.GetTangentByDistance(absolutePosition);
			if (tangent != Vector3.zero)
			{
				transform.rotation = Quaternion.LookRotation(tangent, Vector3.up);
			}
		}
	}
}
