using UnityEngine;

/// <summary>
/// Entry to the active social platform (Social.Active); SignIn authenticates its local user.
/// </summary>
public class SocialPlatformCenter
{
	public static SocialPlatformCenter Instance { get; private set; }

	public static void Init ()
	{
		Instance = new SocialPlatformCenter ();
	}

	public static void SignIn ()
	{
		Social.localUser.Authenticate ((bool success) =>
		{
			Debug.Log (string.Format ("Social SignIn:{0} User:{1}", success, Social.localUser.userName));
		});
	}
}
