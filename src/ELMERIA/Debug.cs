/*
 * Draws an object's local up, right and forward axes as green, red and blue rays from its position
 * plus offset. A duration of zero shows them for a single frame.
 */
using System.Diagnostics;
using UnityEngine;

namespace ELMERIA
{
	public static class Debug
	{
		public static void DrawAxes(GameObject subject, float duration = 0f, bool depthTest = true, Vector3 offset = default(Vector3))
		{
			Vector3 p = subject.transform.position;
			p += offset;
			UnityEngine.Debug.DrawRay(p, subject.transform.up, Color.green, duration, depthTest);
			UnityEngine.Debug.DrawRay(p, subject.transform.right, Color.red, duration, depthTest);
			UnityEngine.Debug.DrawRay(p, subject.transform.forward, Color.blue, duration, depthTest);
		}
	}
}
