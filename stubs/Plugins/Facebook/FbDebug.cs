// Stand-in for the Facebook SDK's FbDebug (sign-in service): writes to the log.
using UnityEngine;

namespace Facebook
{
	public static class FbDebug
	{
		public static void Log(string message)
		{
			Debug.Log(message);
		}
	}
}
