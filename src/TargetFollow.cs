/*
 * Moves this object after a target while keeping the offset taken at StartFollow. Each axis can be
 * followed or held, and movement runs in the update loop that updateType picks.
 */
using UnityEngine;


public class TargetFollow : MonoBehaviour
{

	public Transform target;
	public UpdateType updateType;

	Vector3 offset;

	public bool autoStartFollow;

	public float targetSmooth = 30;
	public float smoothing = 30;
	public float smoothingSpeed = 0.3f;
	public bool followX = true, followY = true, followZ = true;

	void Awake ()
	{
		// No loop runs until StartFollow, which throws UnityException when no target has been set.
		enabled = false;

		if (autoStartFollow && target != null) {
			StartFollow ();
		}
	}

	public void StartFollow (Transform target = null)
	{
		if (target != null) {
			this.target = target;
		}
		if (this.target == null) {
			throw new UnityException ("No Target To Follow");
		}
		offset = transform.position - this.target.position;
		enabled = true;
	}

	public void StopFollow ()
	{
		enabled = false;
	}

	void FixedUpdate ()
	{
		if (updateType == global::UpdateType.FixedUpdate) {
			Follow ();
		}
	}

	void Update ()
	{
		if (updateType == global::UpdateType.Update) {
			Follow ();
		}
	}

	void LateUpdate ()
	{
		if (updateType == global::UpdateType.LateUpdate) {
			Follow ();
		}
	}

	void Follow ()
	{
		
		if (target == null || !(followX || followY || followZ)) {
			return;
		}
		// smoothing drifts toward targetSmooth and then sets the share of the gap closed per
		// frame: at 30 and 1/60 s, half.
		smoothing = Mathf.Lerp (smoothing, targetSmooth, Time.deltaTime * smoothingSpeed);

		Vector3 targetPos = target.transform.position + offset;
		if (!followX) {
			targetPos.x = transform.position.x;	
		}
		if (!followY) {
			targetPos.y = transform.position.y;	
		}
		if (!followZ) {
			targetPos.z = transform.position.z;
		}
		transform.position = Vector3.Lerp (transform.position, targetPos, smoothing * Time.deltaTime);
	}
}
