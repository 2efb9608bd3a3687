// 이 빌드에는 GDPR 확인이 없다
public class GdprManager {

	private static GdprManager _instance;

	public static GdprManager Instance {
		get {
			if(_instance == null) {
				_instance = new GdprManager();
			}
			return _instance;
		}
	}

	public bool isGdprIpChecking {
		get { return false; }
	}

	public bool isGdprPopOn {
		get { return false; }
	}

	public bool isGDPROptionBtnOn {
		get { return false; }
	}
}
