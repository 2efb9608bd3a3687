/*
 * Builds a centered row of frame icons sized to fit the panel, lights one icon per strike, and
 * marks the latest strike with a spinning target icon. init must run once before setPerfectGage,
 * since it creates the icon list that setPerfectGage indexes. Update spins the marker only while
 * it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PerfectGageManager : MonoBehaviour {

	[SerializeField] private Image _imgTargetIcon;
	[SerializeField] private GameObject _perfectIcon;
	[SerializeField] private Transform _iconParents;
	[SerializeField] private RectTransform _perfectGageBG;
	[SerializeField] private Image _perfectGage;
	[SerializeField] private Sprite _sprPerfectOn;

	private List<Image> _iconList = new List<Image>();
	private const float SPIN_TIME = 1f;
	private float _time = 0;
	private float percent = 0;
	private Vector3 rotate = Vector3.zero;

	public void init () {
		int maxFrame = Game.Instance.defaultMaxFrame + 2;
		// Example: 12 icons need 11 gaps of 30, so 330 wide; a 250-wide panel caps this at 230,
		// giving a spacing of about 20.9.
		float perfectWidth = GetComponent<RectTransform> ().rect.width - 20f;
		float perfectBGWidth = (maxFrame - 1) * 30f;
		if (perfectBGWidth > perfectWidth) {
			perfectBGWidth = perfectWidth;
		}
		float perfectIconSpace = perfectBGWidth / (maxFrame - 1);

		_perfectGageBG.sizeDelta = new Vector2(perfectBGWidth, _perfectGageBG.sizeDelta.y);
		
		Vector2 iconPos = Vector2.zero; 
		for (int i = 0; i < maxFrame; i++) {
			// Centered on the background: the first icon sits at minus half the width and the last
			// at plus half.
			iconPos.x = (i * perfectIconSpace) - (perfectBGWidth * 0.5f);
			GameObject obj = (GameObject)Instantiate(_perfectIcon, _iconParents);
			obj.GetComponent<RectTransform>().anchoredPosition = iconPos;
			obj.transform.localScale = Vector3.one;
			_iconList.Add(obj.GetComponent<Image>());
		}

		setPerfectGage(Game.Instance.getStrikeCount ((int)Game.Player.SINGLE));
	}

	public void setPerfectGage(int strikeCount) {
		// Zero or negative counts leave icons and marker unchanged; a positive count must not
		// exceed the number of icons.
		if (strikeCount <= 0) {
			return;
		}
		for (int i = 0; i < strikeCount; i++) {
			if (_iconList [i].sprite != _sprPerfectOn) {
				_iconList[i].sprite = _sprPerfectOn;
			}
		}

		if (_iconList.Count > 0) {
			_imgTargetIcon.enabled = true;
			_imgTargetIcon.rectTransform.anchoredPosition = _iconList[strikeCount - 1].rectTransform.anchoredPosition;
		}
	}

	void Update () {
		if(!_imgTargetIcon.enabled) {
			return;
		}

		_time += Time.deltaTime;
		percent = _time / SPIN_TIME;
		// Wraps percent into 0 to 1 so the angle repeats every SPIN_TIME; a _time of 2.25 gives
		// 0.25, or 90 degrees.
		while (percent >= 1f) {
			percent--;
		}
		rotate.z = percent * 360f;
		_imgTargetIcon.rectTransform.localEulerAngles = rotate;
	}
}
