/*
 * Deactivates this object on colliding with any collider tagged with one of collisonTags, which
 * must be assigned.
 */
using UnityEngine;

public class AutoRecycleOnCollision : MonoBehaviour {
	public string[] collisonTags;
	void OnCollisionEnter(Collision coll) {
		for(int i=0;i<collisonTags.Length;i++) {
			if(coll.collider.CompareTag(collisonTags[i])) {
				this.gameObject.SetActive(false);
			}
		}
	}
}
