using UnityEngine;

public class DebugLog
{
	// Writes a message, or an exception, to the console
	public static void Add(object message)
	{
		Debug.Log(message);
	}
}
