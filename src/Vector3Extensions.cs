/*
 * Gives the signed angle in radians from a to b within one coordinate plane, wrapped into [-π, π);
 * e.g. XY from (1,0,0) to (0,1,0) is π/2, and back is -π/2.
 */
using System;
using UnityEngine;

public static class Vector3Extensions
{
	public static float SignedAngleXY(this Vector3 a, Vector3 b)
	{
		a.Normalize();
		b.Normalize();

		float angle = Mathf.Atan2(b.y, b.x) - Mathf.Atan2(a.y, a.x);
		return Mathf.Repeat(angle + Mathf.PI, 2f * Mathf.PI) - Mathf.PI;
	}

	public static float SignedAngleXZ(this Vector3 a, Vector3 b)
	{
		a.Normalize();
		b.Normalize();

		float angle = Mathf.Atan2(b.z, b.x) - Mathf.Atan2(a.z, a.x);
		return Mathf.Repeat(angle + Mathf.PI, 2f * Mathf.PI) - Mathf.PI;
	}

	public static float SignedAngleYZ(this Vector3 a, Vector3 b)
	{
		a.Normalize();
		b.Normalize();

		float angle = Mathf.Atan2(b.z, b.y) - Mathf.Atan2(a.z, a.y);
		return Mathf.Repeat(angle + Mathf.PI, 2f * Mathf.PI) - Mathf.PI;
	}
}
