/*
 * Prefixes each message with the time of day and Unity frame count, then writes it to the Unity
 * console; only Warning uses the warning channel, the other levels the plain one.
 */
using UnityEngine;
using System;
using System.Diagnostics;

namespace ELMERIA
{
	internal static class Log
	{
		static string Timestamp()
		{
			return DateTime.Now.TimeOfDay.ToString() + "#" + Time.frameCount;
		}

		public static void Spam(string message)
		{
			UnityEngine.Debug.Log (Timestamp() + " " + message);
		}

		public static void Debug(string message)
		{
			UnityEngine.Debug.Log (Timestamp() + " " + message);
		}

		public static void Info(string message)
		{
			UnityEngine.Debug.Log (Timestamp() + " " + message);
		}

		public static void Warning(string message)
		{
			UnityEngine.Debug.LogWarning (Timestamp() + " " + message);
		}
	}
}
