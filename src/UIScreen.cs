using UnityEngine;

// The base of every popup and screen.
public class UIScreen : MonoBehaviour {

	[SerializeField] protected AudioClip _soundButton;

	// The value UIManager hands on when it opens the popup.
	public virtual void setExtraValue(int extraValue) {
	}

	// The Android back key: closes by default.
	public virtual bool backkey() {
		close();
		return true;
	}

	public virtual void close() {
		UIManager.Instance.closeScreen(this);
	}
}
