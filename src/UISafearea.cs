using UnityEngine;

public class UISafearea {

	// The resolution fitted to the safe area (zero until set).
	public static Vector2 scaledResolution = Vector2.zero;
}
