// Host API part of the Android device stand-in: the installed-package list (engine stand-in, see README).
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Host
	{
		public static void SetInstalledPackages(params string[] packages)
		{
			AndroidDevice.installed = new List<string>(packages);
		}
	}
}
