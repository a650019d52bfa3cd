/*
 * Static accessors that keep launch statistics in PlayerPrefs, reading 0 or DateTime.MinValue when
 * a key is missing.
 */
using System;
using UnityEngine;

public class GameInfo {
	public static int LaunchTimes{
		get{ 
			return PlayerPrefs.GetInt ("LaunchTimes", 0);
		}
		set{ 
			PlayerPrefs.SetInt ("LaunchTimes", value);
		}
	}

	public static DateTime FirstLaunchDateTime{
		get{ 
			var str = PlayerPrefs.GetString ("FirstLaunchDateTimeTicks", "0");
			var ticks = long.Parse (str);
			return new DateTime (ticks);
		}
		set{ 
			// Dates are stored as tick strings because PlayerPrefs has no 64-bit type; the
			// getter's long.Parse throws if the stored text is not a number.
			PlayerPrefs.SetString ("FirstLaunchDateTimeTicks", (value.Ticks).ToString());
		}
	}

	public static DateTime LastLaunchDateTime{
		get{ 
			var str = PlayerPrefs.GetString ("LastLaunchDateTimeTicks", "0");
			var ticks = long.Parse (str);
			return new DateTime (ticks);
		}
		set{ 
			PlayerPrefs.SetString ("LastLaunchDateTimeTicks", (value.Ticks).ToString());
		}
	}

	public static int TotalLaunchedDays {
		get{ 
			return PlayerPrefs.GetInt ("TotalLaunchedDays", 0);
		}
		set{ 
			PlayerPrefs.SetInt ("TotalLaunchedDays", value);
		}
	}

	public static int ContinuousLaunchedDays {
		get{ 
			return PlayerPrefs.GetInt ("ContinuousLaunchedDays", 0);
		}
		set{ 
			PlayerPrefs.SetInt ("ContinuousLaunchedDays", value);
		}
	}

	public static TimeSpan AgeOfPlayer{
		get{
			// Before the first launch is recorded, this measures from DateTime.MinValue.
			return DateTime.Now - FirstLaunchDateTime;
		}
	}
}
