// This build has no GDPR check.
public class GdprManager {

	private static GdprManager _instance;

	/// <summary>
	/// Made on first read and then kept; its three flags always read false.
	/// </summary>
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
