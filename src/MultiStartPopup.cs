/*
 * Shows the pre-match popup for a two-player game with both players' flags and names, then waits
 * until the match may begin before starting the camera move and closing itself. OnEnable picks one
 * of two paths by GameManager.Instance.isKorVer: a plain panel, or a betting panel that animates
 * both stakes into a shared pot and then takes the stake from PlayerInfo gold. Both paths wait one
 * second, then poll isReadyForStart each frame unless the opponent is a computer, and clear that
 * flag before calling Game.Instance.startCamMove.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MultiStartPopup : UIScreen {

	[SerializeField] private Image _myFlag;
	[SerializeField] private Image _enemyFlag;
	[SerializeField] private Text _myName;
	[SerializeField] private Text _enemyName;
	[SerializeField] private Text _myBet;
	[SerializeField] private Text _enemyBet;
	[SerializeField] private Text _totalBet;
	[SerializeField] private Text _txtWarning;
	[SerializeField] private AudioClip _soundGetReward;

	private void OnEnable() {
		if (GameManager.Instance.isKorVer) {
			setKorPanel();
		} else {
			setBettingPanel();
		}
	}

	void setKorPanel() {
		string key = string.Format("Flag/{0}", GameManager.Instance.myNational);
		_myFlag.sprite = Resources.Load<Sprite>(key);
		key = string.Format("Flag/{0}", GameManager.Instance.enemyNational);
		_enemyFlag.sprite = Resources.Load<Sprite>(key);
		_myName.text = "ME";
		_enemyName.text = GameManager.Instance.enemyName;
		
		_txtWarning.text = XmlLocalization.GetValue(1);

		StartCoroutine(checkGameStart());
	}

	IEnumerator checkGameStart() {
		yield return new WaitForSeconds(1f);
		
		while (!GameManager.Instance.isReadyForStart && !GameManager.Instance.isComputer)
		{
			yield return null;
		}

		// Cleared here so a later wait on the same shared flag does not pass straight through.
		GameManager.Instance.isReadyForStart = false;
		Game.Instance.startCamMove();
		close();

		yield break;
	}

	void setBettingPanel() {
		string key = string.Format("Flag/{0}", GameManager.Instance.myNational);
		_myFlag.sprite = Resources.Load<Sprite>(key);
		key = string.Format("Flag/{0}", GameManager.Instance.enemyNational);
		_enemyFlag.sprite = Resources.Load<Sprite>(key);
		_myName.text = "ME";
		_enemyName.text = GameManager.Instance.enemyName;
		_myBet.text = UtilsBowl.getLongNumberUnit(GameManager.Instance.bettingPrice);
		_enemyBet.text = _myBet.text;
		_totalBet.text = "0";
		_txtWarning.text = XmlLocalization.GetValue(1);

		StartCoroutine(moveBettingMoney());
	}

	IEnumerator moveBettingMoney(){
		yield return new WaitForSeconds(1f);

		float time = 0f;
		float percent = 0f;
		long bettingMoney = GameManager.Instance.bettingPrice;
		long totalMoney = 0L;

		if (bettingMoney > 0L) {
			SoundManager.PlaySound(_soundGetReward, 1f);
		}

		while (true) {
			time += Time.deltaTime;
			percent = time / 0.5f;
			// With bettingPrice 1000, after 0.25 s percent is 0.5, so each side shows 500 and the
			// pot shows 1000; from 0.5 s on, Clamp01 pins the sides at 0 and the pot at 2000 even
			// if the frame overshoots.
			bettingMoney = (long)(GameManager.Instance.bettingPrice * (1.0 - Mathf.Clamp01(percent)));
			_myBet.text = UtilsBowl.getLongNumberUnit(bettingMoney);
			_enemyBet.text = _myBet.text;
			totalMoney = (long)(GameManager.Instance.bettingPrice*2L * (double)Mathf.Clamp01(percent));
			_totalBet.text = UtilsBowl.getLongNumberUnit(totalMoney);
			// The exit test comes after the text update, so the last frame always shows the exact
			// end values.
			if (time >= 0.5f) {
				break;
			}
			yield return null;
		}

		yield return new WaitForSeconds(1f);
		while (!GameManager.Instance.isReadyForStart && !GameManager.Instance.isComputer) {
			yield return null;
		}

		GameManager.Instance.isReadyForStart = false;
		// Only the betting path deducts gold, and only once the match is ready to start.
		PlayerInfo.Instance.Gold -= GameManager.Instance.bettingPrice;
		Game.Instance.startCamMove();
		close();

		yield break;
	}

	public override bool backkey (){
		return true;
	}
}
