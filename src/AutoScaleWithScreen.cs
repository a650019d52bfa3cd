/*
 * At Start, sets this object's CanvasScaler to match width on screens narrower than the standard
 * aspect, and height otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
public class AutoScaleWithScreen : MonoBehaviour {
	public float standard_width = 1920;
	public float standard_height = 1080;
	void Start () {
		float device_width = 0f;
		float device_height = 0f;
		float factor = 0f;
		device_width = Screen.width;
		device_height = Screen.height;
		float standard_aspect = standard_width / standard_height;
		float device_aspect = device_width / device_height;
		// Example: a 1920x1080 standard is about 1.78, so a 1440x1080 screen (1.33) matches width
		// and a 2340x1080 screen (2.17) matches height.
		if(device_aspect < standard_aspect)
		{
			factor = standard_aspect / device_aspect;
		}
		CanvasScaler scaler = transform.GetComponent<CanvasScaler>();
		if(factor == 0)
		{
			scaler.matchWidthOrHeight = 1f;
		}
		else
		{
			scaler.matchWidthOrHeight = 0.0f;
		}
	}

	// Update is called once per frame
	void Update () {
		
	}
}
