/*
 * Shows the frame number, counted from 1, for one second, then hides the panel and asks Game's UI
 * for the item box choice.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class FrameNoticeManager : MonoBehaviour {

	[SerializeField] private GameObject _panel;
	[SerializeField] private Text _txtFrame;

	public void setFrameNotice(int frame) {
		_panel.SetActive(true);
		_txtFrame.text = string.Format("{0} FRAME", frame + 1);
		StartCoroutine(noticeClose());
	}

	private IEnumerator noticeClose() {
		yield return new WaitForSeconds(1f);
		_panel.SetActive(false);
		Game.Instance.ingameUI.showBoxSelect();
	}
}
