/*
 * Static time helpers: a check for a UTC offset of exactly eight hours, the current time in
 * seconds past a fixed tick offset, and parsing of durations written with a unit suffix.
 */
using UnityEngine;
using System;

public class DateTimeUtil {
	public static bool IsChinaTimeZone {
		get {
			var utcOffset = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.UtcNow).Ticks;
			return utcOffset == TimeSpan.FromHours (8).Ticks;
		}
	}
	public static double UnixTimeSpan {
		get {
			// There are 10,000,000 ticks per second, so the tick difference becomes fractional
			// seconds.
			return (DateTime.Now.ToUniversalTime().Ticks - 621355968000000000) / 10000000.0;
		}
	}
	/// <summary>
	/// The suffix picks the unit: 90s is 90 seconds, 2h is two hours and 500t is 500 ticks. Any
	/// other ending, including an empty string, gives TimeSpan.Zero, and a non-numeric body makes
	/// Parse throw.
	/// </summary>
	public static TimeSpan GetTimeSpanFromString(string formmatedTimeSpanString) {
		if (formmatedTimeSpanString.EndsWith ("s")) {
			return TimeSpan.FromSeconds (int.Parse(formmatedTimeSpanString.TrimEnd ("s".ToCharArray ())));
		}
		if (formmatedTimeSpanString.EndsWith ("m")) {
			return TimeSpan.FromMinutes (int.Parse(formmatedTimeSpanString.TrimEnd ("m".ToCharArray ())));
		}
		if (formmatedTimeSpanString.EndsWith ("h")) {
			return TimeSpan.FromHours (int.Parse(formmatedTimeSpanString.TrimEnd ("h".ToCharArray ())));
		}
		if (formmatedTimeSpanString.EndsWith ("d")) {
			return TimeSpan.FromDays (int.Parse(formmatedTimeSpanString.TrimEnd ("d".ToCharArray ())));
		}
		if (formmatedTimeSpanString.EndsWith ("t")) {
			return TimeSpan.FromTicks (long.Parse(formmatedTimeSpanString.TrimEnd ("t".ToCharArray ())));
		}
		return TimeSpan.Zero;
	}
}
