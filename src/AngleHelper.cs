using UnityEngine;

/// <summary>
/// The normalizers add or subtract whole turns until the angle is in range. Exactly 360 is left
/// unchanged, so the result covers 0 to 360 inclusive.
/// </summary>
public static class AngleHelper
{
	//Normalizes any angle to 0-360
	public static Quaternion NormalizeQuaternion(this Quaternion rot)
	{
		Vector3 v = rot.eulerAngles;
		// The returned vector is discarded and Vector3 is a struct, so v keeps the raw eulerAngles
		// here.
		NormalizeAngles(v);

		return Quaternion.Euler(v);
	}

	//Normalizes any angle to 0-360
	public static Vector3 NormalizeAngles(this Vector3 angles)
	{
		angles.x = NormalizeAngle(angles.x);
		angles.y = NormalizeAngle(angles.y);
		angles.z = NormalizeAngle(angles.z);
		return angles;
	}

	//Normalizes any angle to 0-360
	public static float NormalizeAngle(this float angle) {
		// Example: 725 becomes 365, then 5; -30 becomes 330.
		while (angle>360)
			angle -= 360;
		while (angle<0)
			angle += 360;
		return angle;
	}
}
