/*
 * Declares a save path and a trigger key, with no methods.
 */
using UnityEngine;

public class EditorScreenshot : MonoBehaviour {
	public string savePath=".";
	public KeyCode keyCode=KeyCode.Print;
}
