/*
 * Remembers the last colour given and applies it to the material of meshObject's Renderer, or to
 * this object's own Renderer when meshObject is unset.
 */
using UnityEngine;

public class ColorRenderer : MonoBehaviour {
	public GameObject meshObject;
	public Color Color {
		get;
		private set;
	}
	public virtual void RenderColor(Color color) {
		this.Color = color;
		if (meshObject == null) {
			GetComponent<Renderer> ().material.color = color;
		} else {
			meshObject.GetComponent<Renderer> ().material.color = color;
		}
	}
}
