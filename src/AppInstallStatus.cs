/*
 * Checks through Android's PackageManager whether a package is installed, scanning every installed
 * package for an exact name match.
 */
using UnityEngine;

public class AppInstallStatus
{
	
	public static bool IsAndroidAppInstalled(string packageId)
	{
		if (string.IsNullOrEmpty(packageId))
		{
			return false;
		}
		
		// These Java bridge calls only work on an Android device.
		AndroidJavaClass unityPlay = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlay.GetStatic<AndroidJavaObject>("currentActivity");
		//获取PackageManager对象
		AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
		//安卓中获取到包的集合是有各种标识的 可以指定义获取的内容
		//参数0代表不需要其他参数标识 也就是只需要包名
		AndroidJavaObject packageInfoList = packageManager.Call<AndroidJavaObject>("getInstalledPackages", 0);
		int count = packageInfoList.Call<int>("size");
		//循环遍历集合 然后通过packageName参数对比 获取当前手机中是否安装此应用
		for (int i = 0; i < count; ++i)
		{
			AndroidJavaObject packageInfo = packageInfoList.Call<AndroidJavaObject>("get", i);
			string packageName = packageInfo.Get<string>("packageName");
			// Each element is disposed once its name is read, so the loop does not keep Java
			// references alive.
			packageInfo.Dispose();
			if (packageName == packageId)
			{
				return true;
			}
		}
		
		return false;
	}
}
