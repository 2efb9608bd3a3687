/*
 * Manages one group of pins whose global numbers start at _firstPinNumber, mapping array index i
 * to bit _firstPinNumber - 1 + i in shared bitmasks and pin-info arrays. Start records each pin's
 * resting local position; after a roll organizationPin decides which pins are down, hides them and
 * puts the standing ones back. When currentPlayer is Game.Player.MULTI against a non-computer
 * opponent, knockdowns come from GameManager._receivePinInfo instead of physics, and the trigger
 * replays them with applyForce; setPinInfo fills _sendPinInfo from local pins.
 */
using UnityEngine;
using System.Collections.Generic;

public class PinControl : MonoBehaviour {
	
	[SerializeField] private Pin[] _pins;
	[SerializeField] private int _firstPinNumber;

	/// <summary>
	/// Filled once in Start and indexed parallel to _pins by every reset and fallen check.
	/// </summary>
	private List<Vector3> _defaultPosition = new List<Vector3>();

	void Start() {
		for (int i = 0; i < _pins.Length; i++) {
			_defaultPosition.Add (_pins [i].transform.localPosition);
		}
	}
	
	/// <summary>
	/// 핀들의 위치와 각도를 바탕으로 쓰러진 핀은 숨기고 선 핀만 다시 배치한다.
	/// </summary>
	/// <returns>쓰러진 핀은 0으로 표시되는 비트마스크</returns>
	public int organizationPin (out int clearCount) {
		int pinBitmask = 0;
		clearCount = 0;
		int pinNum = getFirstPinNum ();
		for (int i = 0; i < _pins.Length; i++) {
			bool clear = isClearPin(i);
			if (GameManager.Instance.gameMode == GameManager.GameModeType.MULTI && Game.Instance.currentPlayer == (int)Game.Player.MULTI && !GameManager.Instance.isComputer) {
				// Here a received _isKinematic of false marks the pin as cleared, overriding the
				// local pose check.
				clear = !GameManager.Instance._receivePinInfo[pinNum]._isKinematic;
			}

			if (clear) {
				hidePin(i);
				clearCount++;
			} else {
				_pins[i].reset(_defaultPosition[i]);
				// Example: _firstPinNumber 1 with pins 0 and 2 standing gives binary 101, which is
				// 5.
				pinBitmask |= 1 << pinNum;
			}
			pinNum++;
		}

		return pinBitmask;
	}

	private int getFirstPinNum() {
		return _firstPinNumber - 1;
	}

	public int getPinBitmask() {
		int pinBitmask = 0;
		int pinNum = getFirstPinNum ();
		for (int i = 0; i < _pins.Length; i++) {
			if (!isClearPin(i)) {
				pinBitmask |= 1 << pinNum;
			}
			pinNum++;
		}
		return pinBitmask;
	}

	public void getPinBitmaskForTempsave(ref int[] bitmask) {
		int pinNum = getFirstPinNum ();
		for (int i = 0; i < _pins.Length; i++) {
			// Pin numbers are split into 25-bit words: pin 30 goes to word 1, bit 5, so the array
			// needs a word for the highest pin number.
			int index = pinNum / 25;
			if (_pins [i].gameObject.activeSelf) {
				bitmask [index] |= 1 << pinNum % 25;
			} else {
				bitmask [index] |= 0 << pinNum % 25;
			}
			pinNum++;
		}
	}

	public void setPinBitmaskForTempsave(ref int[] bitmask) {
		int pinNum = getFirstPinNum ();
		for (int i = 0; i < _pins.Length; i++) {
			int index = pinNum / 25;
			// A zero bit hides the pin; a set bit does not show a pin that is already hidden.
			if (((bitmask [index] >> pinNum % 25) & 1) == 0) {
				hidePin(i);
			}
			pinNum++;
		}
	}

	private bool isClearPin(int index) {
		if (!_pins[index].gameObject.activeSelf) {
			return true;
		}
		
		Vector3 pinRot = _pins[index].transform.localEulerAngles;
		float x = UtilsBowl.CLAMP_NUM(0f, 360f, pinRot.x);
		float z = UtilsBowl.CLAMP_NUM(0f, 360f, pinRot.z);
		Vector2 origin = new Vector2(_defaultPosition[index].x, _defaultPosition[index].z);
		Vector2 now = new Vector2(_pins[index].transform.localPosition.x, _pins[index].transform.localPosition.z);
		// 회전이 45도 이상, 또는 위치가 0.2 이상 차이시
		return ((x > 45f && x < 315f) || (z > 45f && z < 315f) || (Vector2.Distance(origin, now) > 0.2f)); 
	}

	public bool isClearAllPins () {
		for (int i = 0; i < _pins.Length; i++) {
			if (!isClearPin (i)) {
				return false;
			}
		}
		return true;
	}

	public void resetPin() {
		for (int i = 0; i < _pins.Length; i++) {
			_pins[i].gameObject.SetActive(true);
			_pins[i].reset(_defaultPosition[i]);
		}
	}

	private void hidePin(int index) {
		_pins[index].gameObject.SetActive(false);
	}

	public void setScale(float scale) {
		for (int i = 0; i < _pins.Length; i++) {
			_pins[i].transform.localScale = new Vector3 (scale, scale, scale);
		}
	}

	public void setBonusPin(int bonusPinBitmask) {
		int pinNum = getFirstPinNum ();
		for (int i = 0; i < _pins.Length; i++) {
			if (((bonusPinBitmask >> pinNum) & 1) != 0) {
				_pins [i].setBonusPin (true);
			} else {
				_pins [i].setBonusPin (false);
			}
			pinNum++;
		}
	}

	public void setPinInfo() {
		int pinNum = getFirstPinNum();
		for (int i = 0; i < _pins.Length; i++) {
			GameManager.Instance._sendPinInfo[pinNum] = _pins[i].getPinInfo();
			pinNum++;
		}
	}

	public void changedSound(bool isSound) {
		for (int i = 0; i < _pins.Length; i++) {
			_pins[i].changedSound(isSound);
		}
	}

	void OnTriggerEnter(Collider other) {
		if (other.gameObject.layer == LayerMask.NameToLayer ("Ball") || other.gameObject.layer == LayerMask.NameToLayer ("GhostBall")) {
			if (Game.Instance.currentPlayer == (int)Game.Player.MULTI && !GameManager.Instance.isComputer) {
				// Each active, non-kinematic pin replays its received delay; pinNum still advances
				// for skipped pins so indices stay aligned with the received array.
				int pinNum = getFirstPinNum ();
				for (int i = 0; i < _pins.Length; i++) {
					if (_pins [i].GetComponent<Rigidbody> ().isKinematic) {
						pinNum++;
						continue;
					}
					GameManager.PIN_INFO pinInfo = GameManager.Instance._receivePinInfo [pinNum++];
					if (_pins [i].gameObject.activeSelf) {
						_pins [i].applyForce (pinInfo._delayTime, pinInfo._isKinematic, other.transform.position);
					}
				}
			} else if (Game.Instance.currentPlayer == (int)Game.Player.SINGLE) {
				// 싱글에서 두번째 공 시작시 딜레이 타임만 초기화
				for (int i = 0; i < _pins.Length; i++) {
					// Only the delay clocks restart, so later hit delays are measured from this
					// ball's entry.
					_pins [i].resetDelayTime ();
				}
			}
		}
	}
}
