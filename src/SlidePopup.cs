/*
 * Side menu that slides in from the right. OnEnable places the panel one width to the right, picks
 * localized sprites for ko, ja or English, uses a locked multiplayer image until a level is
 * cleared and starts slideIn. _closeAble is true only between the end of slideIn and the start of
 * slideOut, so closing can't begin mid-animation. slideOut calls close() when it finishes. Update
 * redraws the sign-in image every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SlidePopup : UIScreen {
	
	[SerializeField] private RectTransform _panel;
	[SerializeField] private Image _imgMulti;
	[SerializeField] private Image _imgAchi;
	[SerializeField] private Image _imgLeader;
	[SerializeField] private Image _imgInvite;
	[SerializeField] private Image _imgInvitation;
	[SerializeField] private Image _imgSignin;
	
	// Close 가능여부(슬라이드가 끝나기 전에 종료할 경우 버그 발생하기 때문)
	private bool _closeAble;

	[SerializeField] private Sprite _sprMulti_en;
	[SerializeField] private Sprite _sprMulti_ko;
	[SerializeField] private Sprite _sprMulti_ja;
	[SerializeField] private Sprite _sprMulti_en_lock;
	[SerializeField] private Sprite _sprMulti_ko_lock;
	[SerializeField] private Sprite _sprMulti_ja_lock;
	[SerializeField] private Sprite _sprAchi_en;
	[SerializeField] private Sprite _sprAchi_ko;
	[SerializeField] private Sprite _sprAchi_ja;
	[SerializeField] private Sprite _sprLeader_en;
	[SerializeField] private Sprite _sprLeader_ko;
	[SerializeField] private Sprite _sprLeader_ja;
	[SerializeField] private Sprite _sprInvite_en;
	[SerializeField] private Sprite _sprInvite_ko;
	[SerializeField] private Sprite _sprInvite_ja;
	[SerializeField] private Sprite _sprInvitation_en;
	[SerializeField] private Sprite _sprInvitation_ko;
	[SerializeField] private Sprite _sprInvitation_ja;
	[SerializeField] private Sprite _sprSignIn;
	[SerializeField] private Sprite _sprSignOut;

	private void OnEnable() {
		// Starts fully off to the right by one panel width, the same point slideIn interpolates
		// from.
		_panel.anchoredPosition = new Vector2(_panel.rect.width, 0);
		
		// 스위치 셋업
		if(GameManager.Instance.myLanguage.Equals("ko")) {
			// clearLevel below 1 shows the locked image. multiplay() uses the same threshold, so
			// the image and the button's behavior agree.
			if(PlayerInfo.Instance.clearLevel < 1) {
				_imgMulti.sprite = _sprMulti_ko_lock;
			} else {
				_imgMulti.sprite = _sprMulti_ko;
			}
			_imgAchi.sprite = _sprAchi_ko;
			_imgLeader.sprite = _sprLeader_ko;
			_imgInvite.sprite = _sprInvite_ko;
			_imgInvitation.sprite = _sprInvitation_ko;
		} else if(GameManager.Instance.myLanguage.Equals("ja")) {
			if(PlayerInfo.Instance.clearLevel < 1) {
				_imgMulti.sprite = _sprMulti_ja_lock;
			} else {
				_imgMulti.sprite = _sprMulti_ja;
			}
			_imgAchi.sprite = _sprAchi_ja;
			_imgLeader.sprite = _sprLeader_ja;
			_imgInvite.sprite = _sprInvite_ja;
			_imgInvitation.sprite = _sprInvitation_ja;
		} else {
			if(PlayerInfo.Instance.clearLevel < 1) {
				_imgMulti.sprite = _sprMulti_en_lock;
			} else {
				_imgMulti.sprite = _sprMulti_en;
			}
			_imgAchi.sprite = _sprAchi_en;
			_imgLeader.sprite = _sprLeader_en;
			_imgInvite.sprite = _sprInvite_en;
			_imgInvitation.sprite = _sprInvitation_en;
		}
		StartCoroutine(slideIn());
		
		// Shows _sprSignOut while signed in and _sprSignIn otherwise.
		_imgSignin.sprite = GameManager.Instance.isSignin ? _sprSignOut : _sprSignIn;
	}

	private void Update() {
		// Redone every frame so the image follows sign-in changes while the menu is open.
		_imgSignin.sprite = GameManager.Instance.isSignin ? _sprSignOut : _sprSignIn;
	}

	// 슬라이드인할때 사용할 애니메이션
	private IEnumerator slideIn() {
		float time = 0;
		float percent = 0;
		Vector2 position = _panel.anchoredPosition;
		// Runs for about 0.2 s. The frame that crosses 0.2 still runs with percent clamped to 1:
		// going from 0.19 to 0.21 gives 1.05, clamped to 1, so the panel lands exactly at x = 0.
		while(time <= 0.2F) {
			time += Time.deltaTime;
			percent = time/0.2F;
			if(percent > 1) {
				percent = 1;
			}

			position.x = Mathf.Lerp(_panel.rect.width, 0, percent);
			_panel.anchoredPosition = position;

			// One step per frame, timed by Time.deltaTime.
			yield return new WaitForEndOfFrame();
		}
		// Closing is only allowed once the panel has finished sliding in.
		_closeAble = true;
	}
	
	// 슬라이드 아웃할때 사용할 애니메이션
	private IEnumerator slideOut() {
		float time = 0;
		float percent = 0;
		Vector2 position = _panel.anchoredPosition;
		while(time <= 0.2F) {
			time += Time.deltaTime;
			percent = time/0.2F;
			if(percent > 1) {
				percent = 1;
			}
			
			// The reverse of slideIn, from 0 back out to one panel width.
			position.x = Mathf.Lerp(0, _panel.rect.width, percent);
			_panel.anchoredPosition = position;
			
			yield return new WaitForEndOfFrame();
		}
		_closeAble = false;
		// close() runs only after the panel is fully off screen.
		close();
	}
	
	// 상세 페이지 끄기
	public void closePopup() {
		SoundManager.PlaySound(_soundButton);
		// Presses during either animation are ignored. Clearing the flag here also stops a second
		// press from starting another slideOut.
		if(_closeAble == false) {
			return;
		}
		_closeAble = false;
		StartCoroutine(slideOut());
	}
	
	public override bool backkey() {
		closePopup();
		// The back key is always consumed, even when the close request is ignored mid-animation.
		return true;
	}

	public void multiplay() {
		SoundManager.PlaySound(_soundButton);
		// The locked state does nothing beyond the click sound.
		if(PlayerInfo.Instance.clearLevel < 1) {
			return;
		}
		if(!GameManager.Instance.isKorVer) {
			// The betting popup opens only when isKorVer is false.
			UIManager.Instance.showPopup("BettingPopup", 0);
		}
	}
	
	public void showAchievement() {
		SoundManager.PlaySound(_soundButton);
	}
	
	public void showLeaderboards() {
		SoundManager.PlaySound(_soundButton);
	}

	public void showInvite() {
		SoundManager.PlaySound(_soundButton);
		// Clears the betting price before the invite flow.
		GameManager.Instance.bettingPrice = 0;
	}

	public void showInvitation() {
		SoundManager.PlaySound(_soundButton);
		GameManager.Instance.bettingPrice = 0;
	}

	public void signIn() {
		SoundManager.PlaySound(_soundButton);
	}
}
