/*
 * Uses DOTween to move the object back and forth between its position on enable and that position
 * plus endPositionOffset, in world or local space. Update starts one tween at a time; its
 * completion flips the direction and clears animating, so the next frame starts the return leg.
 */
using UnityEngine;
using DG.Tweening;
public class Floater : MonoBehaviour {
	public enum FloatType {world,local}
	public FloatType floatType;
	public Vector3 endPositionOffset;
	Vector3 startPosition, endPosition;
	public float duration;
	bool isReverse;
	bool animating;
	void Start () {
		startPosition = floatType == FloatType.world ? transform.position : transform.localPosition;
		endPosition = startPosition + endPositionOffset;
	}
	void OnEnable() {
		// Recomputes both ends from the current position whenever the object is re-enabled.
		Start ();
	}
	void Update () {
		// A duration of zero or less leaves the object still.
		if (!animating && duration > 0) {
			FloatObject ();
		}
	}

	void FloatObject () {
		animating = true;
		if (floatType == FloatType.world) {
			transform.DOMove (isReverse ? startPosition : endPosition, duration).onComplete+=()=>{
				isReverse = !isReverse;
				animating = false;
			};
		} else {
			transform.DOLocalMove (isReverse ? startPosition : endPosition, duration).onComplete+=()=>{
				isReverse = !isReverse;
				animating = false;
			};
		}
	}
}
