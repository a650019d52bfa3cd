// Stand-in for Unity's Camera, Canvas, RenderSettings and GUIUtility (engine stand-in, see README).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;

		// The first enabled camera tagged "MainCamera", else the first enabled camera.
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Camera c in FindObjectsOfType<Camera>())
				{
					if (!c.enabled) continue;
					if (c.CompareTag("MainCamera")) return c;
					if (first == null) first = c;
				}
				return first;
			}
		}
	}

	public class Canvas : Behaviour
	{
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static float fogStartDistance;
		public static float fogEndDistance = 300f;
		public static Color fogColor = Color.gray;

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Init()
		{
			EngineHooks.Reset += () =>
			{
				fog = false;
				fogStartDistance = 0f;
				fogEndDistance = 300f;
				fogColor = Color.gray;
				GUIUtility.systemCopyBuffer = "";
			};
		}
	}

	public static class GUIUtility
	{
		public static string systemCopyBuffer = "";
	}
}
