/*
 * Counts down a 20-second turn limit on screen, shows an alert from 15 seconds on, and on time-out
 * marks the round skipped and calls Game.Instance.skipRound. startCheck begins the count;
 * stopCheck, also run on disable, cancels it and hides the alert.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MultiTimer : MonoBehaviour {	

	[SerializeField] private GameObject _alertUI;
	[SerializeField] private Text _txtTime;
	public bool _check = false;

	void OnEnable() {
		_txtTime.text = string.Format("{0:0}", 20f);
	}

	void OnDisable () {
		stopCheck ();
	}

	public void startCheck(){
		_check = true;
		StartCoroutine (checkTime ());
	}

	public void stopCheck() {
		StopAllCoroutines ();
		_check = false;
		_alertUI.SetActive(false);
	}
	
	IEnumerator checkTime(){
		float time = 0f;
		bool timeAlert = false;
		while (true) {
			// While _check is false, time stops advancing and the loop just waits.
			if (_check) {
				time += Time.deltaTime;
				_txtTime.text = string.Format ("{0:#0}", 20f - time);
				if (!timeAlert && time >= 15f) {
					timeAlert = true;
					_alertUI.SetActive(true);
				}
			}
			if (time >= 20f) {
				break;
			}
			yield return null;
		}
		// TIME OVER
		GameManager.Instance.isSkipRound = true;
		Game.Instance.skipRound();
		_check = false;

		yield break;
	}
}
