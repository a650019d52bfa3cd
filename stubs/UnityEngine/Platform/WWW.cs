// Stand-in for Unity's WWW and Ping, only so that the game compiles: the game never runs them (engine stand-in, see README).
using System;

namespace UnityEngine
{
	public class WWW
	{
		public WWW(string url)
		{
			throw new NotSupportedException("WWW is not part of the engine stand-in; use UnityWebRequest");
		}
	}

	public sealed class Ping
	{
		public Ping(string address)
		{
			throw new NotSupportedException("Ping is not part of the engine stand-in");
		}
	}
}
