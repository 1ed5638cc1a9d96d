// Stand-in for the Locomotion System's Util: vector helpers the character motor uses.
using UnityEngine;

public static class Util
{
	// The part of v that lies in the plane with the given normal.
	public static Vector3 ProjectOntoPlane(Vector3 v, Vector3 normal)
	{
		float sq = Vector3.Dot(normal, normal);
		if (sq < 1e-12f) return v;
		return v - normal * (Vector3.Dot(v, normal) / sq);
	}

	// Turns direction from towards to by at most maxAngle degrees, keeping from's length.
	public static Vector3 ConstantSlerp(Vector3 from, Vector3 to, float maxAngle)
	{
		float fromLength = from.magnitude;
		if (fromLength < 1e-6f || to.magnitude < 1e-6f) return from;
		Vector3 a = from / fromLength;
		Vector3 b = to.normalized;
		float angle = Mathf.Acos(Mathf.Clamp(Vector3.Dot(a, b), -1f, 1f)) * Mathf.Rad2Deg;
		if (angle <= maxAngle) return b * fromLength;
		Vector3 axis = Vector3.Cross(a, b);
		if (axis.sqrMagnitude < 1e-10f)
		{
			// Opposite directions: turn about any axis at right angles to from.
			axis = Vector3.Cross(a, Mathf.Abs(a.y) < 0.9f ? Vector3.up : Vector3.right);
		}
		return Quaternion.AngleAxis(maxAngle, axis.normalized) * a * fromLength;
	}
}
