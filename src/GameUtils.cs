using UnityEngine;

public static class GameUtils {
	/// <summary>
	/// Puts target's children in the local pose of source's children of the same name, all the way
	/// down; copyRoot copies the roots' own local pose too.
	/// </summary>
	public static void CopyTransformsRecurse (Transform source, Transform target, bool copyRoot) {
		if (copyRoot) {
			target.localPosition = source.localPosition;
			target.localRotation = source.localRotation;
		}
		for (int i = 0; i < target.childCount; i++) {
			Transform child = target.GetChild(i);
			for (int k = 0; k < source.childCount; k++) {
				if (source.GetChild(k).name == child.name) {
					CopyTransformsRecurse(source.GetChild(k), child, true);
					break;
				}
			}
		}
	}

	public static bool AlmostEquals (this Quaternion a, Quaternion b, float maxAngle) {
		return Quaternion.Angle(a, b) < maxAngle;
	}
}
