/*
 * Writes a message to Unity's console, as an error if isError.
 */
using UnityEngine;

public static class LogManager
{
	public static void Log(string message, bool isError)
	{
		if (isError) Debug.LogError(message);
		else Debug.Log(message);
	}
}
