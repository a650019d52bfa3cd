// Stand-in for Unity's Camera, Canvas, RenderSettings and GUIUtility (engine stand-in, see README).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
	}

	public class Canvas : Behaviour
	{
	}

	public static class RenderSettings
	{
		public static float fogStartDistance;
		public static float fogEndDistance = 300f;

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Init()
		{
			EngineHooks.Reset += () =>
			{
				fogStartDistance = 0f;
				fogEndDistance = 300f;
				GUIUtility.systemCopyBuffer = "";
			};
		}
	}

	public static class GUIUtility
	{
		public static string systemCopyBuffer = "";
	}
}
