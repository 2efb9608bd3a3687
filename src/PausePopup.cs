/*
 * Pause menu: freezes time except in multiplayer, where play keeps running, and restores time
 * scale 1 when hidden. Exit and retry both open ChoicePopup for confirmation, and in multiplayer
 * either one asks to leave the match. Retry is disabled in multiplayer and bonus stages, and the
 * sound toggle flips PlayerInfo.IsSound and swaps the button sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class PausePopup : UIScreen {

	[SerializeField] private Image _soundBtn;
	[SerializeField] private Button _retryBtn;
	[SerializeField] private Sprite _spriteSoundOn;
	[SerializeField] private Sprite _spriteSoundOff;

	private void OnEnable() {
		
		if (GameManager.Instance.gameMode != GameManager.GameModeType.MULTI) {
			Time.timeScale = 0f;
		}

		if (GameManager.Instance.gameMode == GameManager.GameModeType.MULTI || GameManager.Instance.isBonusStage) {
			_retryBtn.interactable = false;
		}

		refreshSound();
	}

	void OnDisable() {
		// Reset unconditionally, so closing after a multiplayer pause also leaves the time scale
		// at 1.
		Time.timeScale = 1f;
	}

	public void continueGame() {

		SoundManager.PlaySound (_soundButton, 1f);

		close ();
	}

	public void gotoMain() {

		SoundManager.PlaySound (_soundButton, 1f);

		if (GameManager.Instance.gameMode == GameManager.GameModeType.MULTI) {
			// 멀티 플레이의 경우
			UIManager.Instance.showPopup ("ChoicePopup", (int)ChoicePopup.CHOICE_TYPE.MULTI_EXIT, false);
		} else {
			// 그 외 경우
			UIManager.Instance.showPopup ("ChoicePopup", (int)ChoicePopup.CHOICE_TYPE.GOTO_MAIN, false);
		}
	}

	public void setSound() {
		PlayerInfo.Instance.IsSound = !PlayerInfo.Instance.IsSound;
		refreshSound();
		SoundManager.PlaySound (_soundButton, 1f);
	}

	public void showControl() {

		SoundManager.PlaySound (_soundButton, 1f);

		// The tutorial is requested before close, whose disable then restores normal time.
		Game.Instance.showTutorial ();
		close ();
	}

	public void retry() {
		SoundManager.PlaySound (_soundButton, 1f);
		if (GameManager.Instance.gameMode == GameManager.GameModeType.MULTI) {
			UIManager.Instance.showPopup ("ChoicePopup", (int)ChoicePopup.CHOICE_TYPE.MULTI_EXIT, false);
		} else {
			UIManager.Instance.showPopup ("ChoicePopup", (int)ChoicePopup.CHOICE_TYPE.RETRY, false);
		}
	}

	void refreshSound() {
		// Reads the stored setting, so the icon matches even when sound was changed elsewhere
		// before this popup opened.
		_soundBtn.sprite = (PlayerInfo.Instance.IsSound) ? _spriteSoundOn : _spriteSoundOff;
	}
}
