using UnityEngine;

// The game mode and the settings of a game, kept across scenes.
public class GameManager : MonoBehaviour {

	public enum GameModeType {
		STAGE,
		OFFLINE,
		MULTI,
		PIN_100
	}

	// One pin's state, sent and received in multiplayer.
	public struct PIN_INFO {
		public float _delayTime;
		public bool _isKinematic;

		public PIN_INFO(float delayTime, bool isKinematic) {
			_delayTime = delayTime;
			_isKinematic = isKinematic;
		}
	}

	#region Singleton
	private static GameManager _instance;

	public static GameManager Instance {
		get {
			if(_instance == null) {
				GameObject go = new GameObject("GameManager");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<GameManager>();
			}
			return _instance;
		}
	}
	#endregion

	public GameModeType gameMode = GameModeType.STAGE;
	public bool isBonusStage;
	public long bettingPrice;

	public string enemyName = string.Empty;
	public string enemyNational = string.Empty;
	public string myNational;
	public string myLanguage;

	public bool isComputer;
	public bool isReadyForStart;
	public bool isNeedTouchRestore;
	public bool isSkipRound;
	public bool isYoutubeButton;
	public bool isCheckSpecialPackage;

	// Chips won per bonus pin.
	public int bonusRewardChip = 10;

	// One per pin number.
	public PIN_INFO[] _sendPinInfo = new PIN_INFO[100];
	public PIN_INFO[] _receivePinInfo = new PIN_INFO[100];

	public System.Action<int> enemyBallChange;
	private int _enemyBallType;

	public int enemyBallType {
		get { return _enemyBallType; }
		set {
			_enemyBallType = value;
			if(enemyBallChange != null) {
				enemyBallChange(value);
			}
		}
	}

	public bool isKorVer {
		get { return myLanguage == "ko"; }
	}

	public bool isRealKorVer {
		get { return myNational == "KR"; }
	}

	// This build has no sign-in service.
	public bool isSignin {
		get { return false; }
	}

	void Awake() {
		AndroidManager android = new AndroidManager();
		myNational = android.getNationalCode();
		myLanguage = android.getLanguageCode();
	}

	// This build has no store, so no price is known (buttons show "BUY").
	public string getInappPrice(int index) {
		return string.Empty;
	}
}
