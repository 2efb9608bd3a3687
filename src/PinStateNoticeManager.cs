/*
 * Shows what the last ball did (STRIKE, SPARE, GUTTER, or its pin count) with a running total for
 * 1.5 seconds. It then hides the panel and calls Game.setNextRound, which carries play on to the
 * next ball, turn or frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using bowling;

public class PinStateNoticeManager : MonoBehaviour {

	[SerializeField] private GameObject _panel;
	[SerializeField] private Text _txtState;
	[SerializeField] private Text _txtScore;

	public void setPinState(Game.SPLIT_TYPE type, Score lastScore, Score score, int pinBitmask, int strikeCount) {
		_panel.SetActive(true);
		switch(type) {
			case Game.SPLIT_TYPE.STRIKE:
				_txtState.text = "STRIKE";
				break;
			case Game.SPLIT_TYPE.SPARE:
				_txtState.text = "SPARE";
				break;
			case Game.SPLIT_TYPE.GUTTER:
				_txtState.text = "GUTTER";
				break;
			default:
				_txtState.text = string.Format("{0} PIN", score.pins[score.pins.Count - 1]);
				break;
		}
		// This frame's total, else the last frame's while this one waits for its bonus.
		int total = score.total >= 0 ? score.total : lastScore != null ? lastScore.total : -1;
		_txtScore.text = total >= 0 ? total.ToString() : string.Empty;
		StartCoroutine(noticeClose());
	}

	private IEnumerator noticeClose() {
		yield return new WaitForSeconds(1.5f);
		_panel.SetActive(false);
		Game.Instance.setNextRound();
	}
}
