using UnityEngine;

// 게임 모드와 한 판의 설정(씬을 넘어 유지)
public class GameManager : MonoBehaviour {

	public enum GameModeType {
		STAGE,
		OFFLINE,
		MULTI,
		PIN_100
	}

	// 핀 하나의 상태(멀티 플레이에서 주고 받음)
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

	// 보너스 핀 하나당 받는 칩
	public int bonusRewardChip = 10;

	// 핀 번호마다 하나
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

	// 이 빌드에는 로그인 서비스가 없다
	public bool isSignin {
		get { return false; }
	}

	void Awake() {
		AndroidManager android = new AndroidManager();
		myNational = android.getNationalCode();
		myLanguage = android.getLanguageCode();
	}

	// 이 빌드에는 스토어가 없어 가격을 모른다(버튼은 "BUY")
	public string getInappPrice(int index) {
		return string.Empty;
	}
}
