/*
 * Integer constants for five item descriptions, numbered 1001 to 1005.
 */
using UnityEngine;

public class String : MonoBehaviour {
	
	// item
	public const int ITEM_DESC_BALLSIZE = 1001;
	public const int ITEM_DESC_GUTTER = 1002;
	public const int ITEM_DESC_BONUSPIN = 1003;
	public const int ITEM_DESC_TWIN_BALL = 1004;
	public const int ITEM_DESC_GHOST_BALL = 1005;
}
