public class Def {

	public enum PAY_TYPE {
		GOLD,
		DIAMOND,
		INAPP
	}

	// PlayerInfo 가 세는 아이템
	public enum ITEM_TYPE {
		SIZE_UP,
		NO_GUTTER,
		BONUS_PIN,
		TWIN_BALL,
		GHOST_BALL
	}
}
