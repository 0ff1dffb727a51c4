// Stand-in for the Unity engine's console and PlayerPrefs: the console is the process's own,
// and the prefs are kept in memory for the session.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public class PlayerPrefs
	{
		static Dictionary<string, string> prefs = new Dictionary<string, string>();

		public static string GetString(string key)
		{
			return prefs.GetValueOrDefault(key, string.Empty);
		}

		public static void SetString(string key, string value)
		{
			prefs[key] = value;
		}
	}
}
