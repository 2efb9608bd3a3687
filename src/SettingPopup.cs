/*
 * Settings popup. Each time it is shown it refreshes the sound icon, shows the player UUID and
 * shows or hides the GDPR button according to GdprManager. setSound flips the stored sound flag in
 * PlayerInfo and updates the icon. The push, review, Facebook and reward handlers only play the
 * click sound _soundButton. showGdprPopup opens the GDPR popup through UIManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingPopup : UIScreen {
	
	[SerializeField] private Image _soundImage;
	[SerializeField] private Image _pushImage;
	[SerializeField] private Text _uuid;
	
	[SerializeField] private Sprite _spriteSoundOn;
	[SerializeField] private Sprite _spriteSoundOff;
	[SerializeField] private Sprite _spritePushOn;
	[SerializeField] private Sprite _spritePushOff;
	
	[SerializeField] private Text _txtVersion;
	[SerializeField] private GameObject _btnGdpr;
	
	/// <summary>
	/// Runs on every show, so changes made elsewhere while the popup was hidden appear when it
	/// opens.
	/// </summary>
	private void OnEnable() {
		refreshSoundBtn();
		refreshPushBtn();
		_uuid.text = PlayerInfo.Instance.UUID;
		_btnGdpr.SetActive(GdprManager.Instance.isGDPROptionBtnOn);
	}
	
	// 사운드 on/off
	public void setSound() {
		// Flips the flag first and then redraws, so the icon always matches the new value before
		// the click sound plays.
		PlayerInfo.Instance.IsSound = !PlayerInfo.Instance.IsSound;
		refreshSoundBtn();
		SoundManager.PlaySound(_soundButton);
	}
	
	private void refreshSoundBtn() {
		// The icon is derived only from PlayerInfo.IsSound, with no state kept in this class.
		if(PlayerInfo.Instance.IsSound == false) {
			_soundImage.sprite = _spriteSoundOff;
		} else {
			_soundImage.sprite = _spriteSoundOn;
		}
	}
	
	public void setPush() {
		SoundManager.PlaySound(_soundButton);
	}
	
	private void refreshPushBtn() {
	}
	
	public void showReview() {
		SoundManager.PlaySound(_soundButton);
	}
	
	public void showFacebook() {
		SoundManager.PlaySound(_soundButton);
	}
	
	public void getReward() {
		SoundManager.PlaySound(_soundButton);
	}
	
	public void showGdprPopup() {
		UIManager.Instance.showPopup("GdprPopup", 0, true);
	}
}
