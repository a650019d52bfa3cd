using UnityEngine;


public class TweenObject : MonoBehaviour
{

	bool inTween;
	public bool autoDestroy = true;
	public Vector3 start = Vector3.zero, end = Vector3.zero;
	public float speed = 1;
	public float stopDistance = 0.1f;

	public void StartTween (Vector3 start, Vector3 end)
	{
		this.start = start;
		this.end = end;
		StartTween ();
	}

	public void StartTween ()
	{
		gameObject.SetActive (true);
		transform.position = start;
		inTween = true;
	}

	public void StopTween ()
	{
		inTween = false;
	}

	// Update is called once per frame
	void Update ()
	{
		if (inTween) {

			Vector3 cur = transform.position;


			// Moves a fraction of the remaining gap each frame, so steps shrink; at speed 1 and 60
			// fps each frame covers about 1/60 of it.
			Vector3 tar = Vector3.LerpUnclamped (cur, end, Time.deltaTime * speed);

			// Stops once within stopDistance of end, so end itself is never assigned.
			if (Vector3.Distance (cur, end) < stopDistance) {
				inTween = false;
				if (autoDestroy) {
					Destroy (transform.gameObject);
				}
			} else {
				transform.position = tar;
			}
		}
	}
}
