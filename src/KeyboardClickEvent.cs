/*
 * While isListening, releasing listeningKeycode clicks the Button on this object, but only if that
 * object is itself active and the button is interactable.
 */
using UnityEngine;
using UnityEngine.UI;
public class KeyboardClickEvent : MonoBehaviour {
	public bool isListening;
	public KeyCode listeningKeycode=KeyCode.Escape;
	// Update is called once per frame
	void Update () {
		if(isListening) {
			if(Input.GetKeyUp(listeningKeycode)) {
				var btn=GetComponent<Button>();
				if(btn.gameObject.activeSelf && btn.interactable && btn.onClick!=null) {
					btn.onClick.Invoke();
				}
			}
		}
	}
}
