/*
 * Logs this object's position at most every recordInterval seconds, only inside the Z range when
 * exactly two bounds are given, and either always or while a record key is held.
 */
using UnityEngine;


public class TraceRecorder : MonoBehaviour
{
	public float recordInterval = 0.5f;

	public float[] recordRangeZ;

	public bool autoStartRecord;
	public KeyCode[] recordKeys;

	float timer;

	void Awake ()
	{
		enabled = false;
	}
	// Use this for initialization
	void Start ()
	{
		timer = 0;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The timer resets only after a log, so outside the range it checks every frame.
		if (timer >= recordInterval) {
			if (recordRangeZ.Length == 2) {
				if (gameObject.transform.position.z < recordRangeZ [0] || gameObject.transform.position.z > recordRangeZ [1]) {
					return;
				}
			}
			bool keyDown = false;
			foreach (var key in recordKeys) {
				if (Input.GetKey (key)) {
					keyDown = true;
					break;
				}
			}

			if (autoStartRecord || keyDown) {
				timer = 0;
				Debug.Log ("TracePosition:" + gameObject.transform.position);
			}
		} else {
			timer += Time.deltaTime;
		}
	}
}
