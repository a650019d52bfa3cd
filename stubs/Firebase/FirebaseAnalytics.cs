// Stand-in for Firebase Analytics (Firebase.Analytics): each logged event is printed as `[firebase] event NAME k=v ...`.
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
	public class Parameter
	{
		internal readonly string name;
		internal readonly object value;

		public Parameter(string parameterName, string parameterValue)
		{
			name = parameterName;
			value = parameterValue;
		}

		public Parameter(string parameterName, long parameterValue)
		{
			name = parameterName;
			value = parameterValue;
		}

		public Parameter(string parameterName, double parameterValue)
		{
			name = parameterName;
			value = parameterValue;
		}

		public override string ToString()
		{
			return name + "=" + System.Convert.ToString(value, CultureInfo.InvariantCulture);
		}
	}

	public static class FirebaseAnalytics
	{
		/// <summary>
		/// Nothing is uploaded and neither the event name nor the parameters are checked, unlike
		/// the real SDK, which validates them and queues events for sending to Firebase.
		/// </summary>
		public static void LogEvent(string name, params Parameter[] parameters)
		{
			Debug.Log("[firebase] event " + string.Join(" ", new[] { name }.Concat(parameters.Select(p => p.ToString()))));
		}

		public static void LogEvent(string name)
		{
			LogEvent(name, new Parameter[0]);
		}

		public static void LogEvent(string name, string parameterName, string parameterValue)
		{
			LogEvent(name, new Parameter(parameterName, parameterValue));
		}

		public static void LogEvent(string name, string parameterName, int parameterValue)
		{
			LogEvent(name, new Parameter(parameterName, parameterValue));
		}

		public static void LogEvent(string name, string parameterName, long parameterValue)
		{
			LogEvent(name, new Parameter(parameterName, parameterValue));
		}

		public static void LogEvent(string name, string parameterName, double parameterValue)
		{
			LogEvent(name, new Parameter(parameterName, parameterValue));
		}
	}
}
