// Stand-in for Standard Assets' GlobalFog image effect (UnityStandardAssets.ImageEffects): holds the fog settings, renders nothing.
namespace UnityStandardAssets.ImageEffects
{
	public class GlobalFog : UnityEngine.MonoBehaviour
	{
		public float height = 1.0f;
	}
}
