public class Def {

	public enum PAY_TYPE {
		GOLD,
		DIAMOND,
		INAPP
	}

	// The items PlayerInfo counts.
	public enum ITEM_TYPE {
		SIZE_UP,
		NO_GUTTER,
		BONUS_PIN,
		TWIN_BALL,
		GHOST_BALL
	}
}
