using UnityEngine;

public class UISafearea {

	// 안전 영역에 맞춘 해상도(정해지기 전에는 0)
	public static Vector2 scaledResolution = Vector2.zero;
}
