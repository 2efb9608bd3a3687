/*
 * Turn notice. In MULTI mode the multiplayer banner shows for one second, or closes at once when
 * the current player is SINGLE. In OFFLINE mode it shows "Player N Start" until tapped. Other
 * modes show nothing. Each close hides both banners and calls Game.setFrameNotice, so the frame
 * notice follows every close.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TurnNoticeManager : MonoBehaviour {

	[SerializeField] private GameObject _multi;
	[SerializeField] private GameObject _offline;
	
	[SerializeField] private Text _playerText;

	[SerializeField] private AudioClip _soundButton;

	public void setTurnNotice(int player) {
		if(GameManager.Instance.gameMode == GameManager.GameModeType.MULTI) {
			if(Game.Instance.currentPlayer == (int)Game.Player.SINGLE) {
				closePopup();
				return;
			}
			_multi.SetActive(true);
			StartCoroutine(closeMultiPopup());
		} else if(GameManager.Instance.gameMode == GameManager.GameModeType.OFFLINE) {
			_offline.SetActive(true);
			_playerText.text = string.Format("Player {0} Start", player);
		}
	}
	
	private IEnumerator closeMultiPopup() {
		// WaitForSeconds uses scaled time, so the one-second delay stretches if the time scale is
		// lowered.
		yield return new WaitForSeconds(1);
		closePopup();
	}
	
	private void closePopup() {
		_multi.SetActive(false);
		_offline.SetActive(false);
		Game.Instance.setFrameNotice();
	}
	
	// 화면을 누르면 꺼줌
	public void OnClick() {
		SoundManager.PlaySound(_soundButton);
		// Taps are ignored in MULTI mode because the timer closes that banner.
		if(GameManager.Instance.gameMode == GameManager.GameModeType.MULTI) {
			return;
		}
		closePopup();
	}
}
