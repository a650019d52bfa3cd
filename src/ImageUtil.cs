/*
 * Texture helpers: a coroutine that captures the screen into a mipmapped RGB texture for a
 * callback, and a decoder that builds a texture from image bytes.
 */
using UnityEngine;
using System.Collections;

public class ImageUtil {
	public static IEnumerator CreateScreenshotTexture2D(System.Action<Texture2D> callback) {
		// Pixels are read at the end of the frame so the finished frame is captured; start this
		// with StartCoroutine.
		yield return new WaitForEndOfFrame ();
		Texture2D screenTexture = new Texture2D (Screen.width, Screen.height, TextureFormat.RGB24, true); 
		screenTexture.ReadPixels (new Rect (0f, 0f, Screen.width, Screen.height), 0, 0); 
		screenTexture.Apply ();
		callback (screenTexture);
	}
	public static Texture2D GetTextureFromBytes(byte[] bytes) {
		Texture2D texture = new Texture2D (4, 4);
		texture.LoadImage (bytes);
		return texture;
	}
}
