using UnityEngine;

// 모든 팝업과 화면의 기본 클래스
public class UIScreen : MonoBehaviour {

	[SerializeField] protected AudioClip _soundButton;

	// 팝업을 열 때 UIManager 가 넘겨주는 값
	public virtual void setExtraValue(int extraValue) {
	}

	// 안드로이드 back 키: 기본은 닫기
	public virtual bool backkey() {
		close();
		return true;
	}

	public virtual void close() {
		UIManager.Instance.closeScreen(this);
	}
}
