/*
 * Each frame, deactivates this object once it is behind theObject by more than behindDistance on
 * any enabled axis. Nothing happens without theObject.
 */
using UnityEngine;

public class AutoRecycleBehindGameObject : MonoBehaviour {
	public enum BehindDirection{X,Y,Z}
	public bool x;
	public bool y;
	public bool z=true;
	public Transform theObject;
	public Vector3 behindDistance =Vector3.zero;
	// Update is called once per frame
	void Update () {
		if(theObject != null) {
			bool isBehind = false;
			if(x && this.transform.position.x < theObject.position.x - behindDistance.x) {
				isBehind = true;
			}
			if(y && this.transform.position.y < theObject.position.y - behindDistance.y) {
				isBehind = true;
			}
			// Example: theObject at z 5 with behindDistance.z 2 sets a limit of 3, so this object
			// at z 2.9 is deactivated.
			if(z && this.transform.position.z < theObject.position.z - behindDistance.z) {
				isBehind = true;
			}
			if(isBehind) {
				this.gameObject.SetActive(false);
			}
		}
	}
}
