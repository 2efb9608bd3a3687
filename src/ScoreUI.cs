/*
 * Fills one row of text boxes per player from a list of Score frames and drives a row of pin
 * images. setScore turns each ball into its mark with getMark and adds "|total" only once the
 * frame's total is known. reset clears both rows, shows only the first box and restores every pin.
 * The pin methods read an int bitmask in which bit i stands for image i.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using bowling;

// The score board: a row a player, "marks|total" a frame, and the standing pins.
public class ScoreUI : MonoBehaviour {

	[SerializeField] private Text[] _txtFrames1;
	[SerializeField] private Text[] _txtFrames2;

	[SerializeField] private Image[] _imgPins;
	[SerializeField] private Sprite _sprPin;
	[SerializeField] private Sprite _sprBonusPin;

	private int _visibleFrame;

	public void setScore(int player, List<Score> frames) {
		// Any player number other than 1 writes to the second row.
		Text[] texts = player == 1 ? _txtFrames1 : _txtFrames2;
		// Frames beyond the row's boxes are dropped, so extra frames never index past the array.
		for(int i = 0; i < frames.Count && i < texts.Length; i++) {
			List<string> marks = new List<string>();
			for(int ball = 0; ball < frames[i].pins.Count; ball++) {
				marks.Add(frames[i].getMark(ball));
			}
			texts[i].text = string.Join(" ", marks.ToArray());
			// total stays -1 until Score.calculate has the bonus balls, so a strike shows just "X"
			// until two more balls are thrown.
			if(frames[i].total >= 0) {
				texts[i].text += "|" + frames[i].total;
			}
		}
	}

	public void reset() {
		foreach(Text text in _txtFrames1) {
			text.text = string.Empty;
		}
		foreach(Text text in _txtFrames2) {
			text.text = string.Empty;
		}
		setVisibleFrame(0);
		resetPinVisualizer();
	}

	// Shows one more frame box.
	public void addFrameBox() {
		setVisibleFrame(_visibleFrame + 1);
	}

	// Shows the boxes up to frame.
	public void setVisibleFrame(int frame) {
		_visibleFrame = frame;
		// The loop runs over the first row's length, so boxes past that length in the second row
		// are left as they are.
		for(int i = 0; i < _txtFrames1.Length; i++) {
			_txtFrames1[i].gameObject.SetActive(i <= frame);
			if(i < _txtFrames2.Length) {
				_txtFrames2[i].gameObject.SetActive(i <= frame);
			}
		}
	}

	public void resetPinVisualizer() {
		foreach(Image pin in _imgPins) {
			pin.enabled = true;
			pin.sprite = _sprPin;
		}
	}

	// Shows the standing pins (bits set).
	public void setPinvisualizer(int pinBitmask) {
		for(int i = 0; i < _imgPins.Length; i++) {
			_imgPins[i].enabled = ((pinBitmask >> i) & 1) != 0;
		}
	}

	public void setPinVisualizerBonusPin(int pinBitmask) {
		for(int i = 0; i < _imgPins.Length; i++) {
			_imgPins[i].sprite = ((pinBitmask >> i) & 1) != 0 ? _sprBonusPin : _sprPin;
		}
	}
}
