/*
 * One bowling pin: it records when a ball or another pin first hits it and its velocity at that
 * moment, plays hit and ground sounds, and can be reset, recolored as a bonus pin, or knocked over
 * on command. getPinInfo packs the hit delay and active state into GameManager.PIN_INFO, and
 * applyForce replays a knockdown from a received delay with a timed explosion force. getValue and
 * getChildValue walk the _child links to score a chain of pins.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class Pin : MonoBehaviour {

	public Pin[] _child = new Pin[2];
	[SerializeField] private AudioSource _audio;
	[SerializeField] private AudioClip _soundPin;
	[SerializeField] private AudioClip _soundGround;
	public Vector3 forceVector = Vector3.zero;

	[SerializeField] private Material _matNormal;
	[SerializeField] private Material _matBonus;

	private bool _isGroundSoundAble = true;
	private float _checkStartTime = 0f;
	private float _delayTime = 0f;

	/// <summary>
	/// 맞은 핀들을 토대로 얻을 수 있는 총 점수를 계산한다.
	/// </summary>
	/// <returns>총 핀점수</returns>
	public float getValue() {
		// Example: both children active, the first with one active child of its own, gives 1 + 1.5
		// + 1 + 1.5 + 0 = 5.
		float v = 1.0f;
		if (_child[0] != null && _child[0].gameObject.activeSelf) {
			v += 1.5f;
			v += _child[0].getChildValue ();
		}
		if (_child[1] != null && _child[1].gameObject.activeSelf) {
			v += 1.5f;
			v += _child[1].getChildValue ();
		}
		return v;
	}

	/// <summary>
	/// 부딪혔던 핀의 수.
	/// </summary>
	/// <returns>핀의 수</returns>
	public int getChildValue(){
		int v = 0;
		// Each active descendant adds 1 here, not 1.5; a pin reachable along two paths counts once
		// per path.
		if (_child[0] != null && _child[0].gameObject.activeSelf) {
			v++;
			v += _child[0].getChildValue ();
		}
		if (_child[1] != null && _child[1].gameObject.activeSelf) {
			v++;
			v += _child[1].getChildValue ();
		}
		return v;
	}

	/// <summary>
	/// 포지션지정 후 리셋
	/// </summary>
	/// <param name="position">Position.</param>
	public void reset(Vector3 position) {
		// Cleared so the next hit records a fresh velocity and so ground contact stays silent
		// until then.
		forceVector = Vector3.zero;
		GetComponent<Rigidbody> ().isKinematic = true;
		transform.localPosition = position;
		transform.localEulerAngles = Vector3.zero;
		GetComponent<Rigidbody> ().isKinematic = false;
	}

	public void resetDelayTime() {
		// Starts the clock that _delayTime measures from; a _delayTime of 0 means no hit has been
		// recorded since.
		_checkStartTime = Time.timeSinceLevelLoad;
		_delayTime = 0f;
	}

	public void changedSound(bool isSound) {
		_audio.mute = !isSound;
	}

	void OnCollisionEnter(Collision other) {
		// Ground contact counts only after the pin has been struck, and its sound plays at most
		// once per enable.
		if (other.gameObject.layer == LayerMask.NameToLayer ("Ground") && forceVector != Vector3.zero) {
			if (_isGroundSoundAble) {
				_isGroundSoundAble = !_isGroundSoundAble;
				if (_soundGround != null) {
					_audio.PlayOneShot (_soundGround);
				}
			}
			return;
		}

		if (other.gameObject.layer == LayerMask.NameToLayer ("Pin")) {
			if (_soundPin != null) {
				_audio.PlayOneShot (_soundPin, 0.2f);
			}
		}

		if (other.gameObject.layer == LayerMask.NameToLayer ("Ball") || 
			other.gameObject.layer == LayerMask.NameToLayer ("Pin") || 
			other.gameObject.layer == LayerMask.NameToLayer ("GhostBall") || 
			other.gameObject.layer == LayerMask.NameToLayer ("TwinBall")) {
			// Only the first hit's velocity and delay are kept; later contacts leave them
			// unchanged.
			if (forceVector == Vector3.zero) {
				forceVector = GetComponent<Rigidbody> ().velocity;
			}
			if (_delayTime == 0f) {
				_delayTime = Time.timeSinceLevelLoad - _checkStartTime;
			}
		}
	}

	void OnEnable() {
		_isGroundSoundAble = true;
		forceVector = Vector3.zero;
		_audio.mute = !PlayerInfo.Instance.IsSound;
	}

	public void setBonusPin(bool isBonus) {
		if (isBonus) {
			GetComponent<MeshRenderer> ().material = _matBonus;
		} else {
			GetComponent<MeshRenderer> ().material = _matNormal;
		}
	}

	public GameManager.PIN_INFO getPinInfo() {
		return new GameManager.PIN_INFO(_delayTime, gameObject.activeSelf);
	}

	public void applyForce(float delayTime, bool isKinematic, Vector3 ballPosition) {
		GetComponent<Rigidbody>().isKinematic = isKinematic;
		if (!isKinematic) {
			StartCoroutine (addforce(delayTime, ballPosition));
		}
	}
	
	IEnumerator addforce(float delayTime, Vector3 ballPosition) {
		// Fires at 80% of the delay. A pin more than 0.5 right of the ball gets x spin 90, more
		// than 0.5 left gets -90, otherwise only the z spin of 90.
		yield return new WaitForSeconds(delayTime*0.8f);
		Vector3 angularVelocity = new Vector3 (0f, 0f, 90f);
		if (transform.position.x - ballPosition.x > 0.5f) {
			angularVelocity.x = 90f;
		} else if (transform.position.x - ballPosition.x < -0.5f) {
			angularVelocity.x = -90f;
		}
		GetComponent<Rigidbody> ().angularVelocity = angularVelocity;
		GetComponent<Rigidbody> ().AddExplosionForce (5000f, ballPosition, 5f);
	}
}
