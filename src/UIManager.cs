/*
 * Keeps two stacks of UIScreen components, each found by its GameObject's name: screens, of which
 * only the top one is shown, and popups drawn over them. Every change ends in refresh, which drops
 * entries whose objects were destroyed and shows or hides by scale rather than by deactivating.
 * Update sends Escape to the top popup's backkey, or else to the top screen's. The screen passed
 * to registScreen is the bottom one, which closeScreen leaves in place, and changeScene empties
 * every list before loading the next scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

// Screens and popups: opens a scene's UIScreen by name and sends the back key to the top one.
public class UIManager : MonoBehaviour {

	#region Singleton
	private static UIManager _instance;

	/// <summary>
	/// The manager is made on first use, on a GameObject kept across scene loads, so its lists
	/// outlive each scene.
	/// </summary>
	public static UIManager Instance {
		get {
			if(_instance == null) {
				GameObject go = new GameObject("UIManager");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<UIManager>();
			}
			return _instance;
		}
	}
	#endregion

	// The registered screen at the bottom, screens opened by showScreen above it.
	private List<UIScreen> _screens = new List<UIScreen>();
	// The popup stack, and whether each popup hides the one below.
	private List<UIScreen> _popups = new List<UIScreen>();
	private List<bool> _hideBelow = new List<bool>();

	public void registScreen(string name, UIScreen screen) {
		// Clearing first makes the registered screen the bottom of a fresh stack.
		_screens.Clear();
		_screens.Add(screen);
	}

	public void showPopup(string name, int extraValue, bool hideBelow = true) {
		UIScreen popup = find(name);
		if(popup == null) {
			Debug.LogError("no popup " + name);
			return;
		}
		// A popup already on the stack is moved to the top with its new hideBelow, so it is never
		// listed twice.
		int index = _popups.IndexOf(popup);
		if(index >= 0) {
			_popups.RemoveAt(index);
			_hideBelow.RemoveAt(index);
		}
		_popups.Add(popup);
		_hideBelow.Add(hideBelow);
		popup.setExtraValue(extraValue);
		popup.gameObject.SetActive(true);
		refresh();
	}

	public void showScreen(string name, int extraValue) {
		UIScreen screen = find(name);
		if(screen == null) {
			Debug.LogError("no screen " + name);
			return;
		}
		_screens.Add(screen);
		screen.setExtraValue(extraValue);
		screen.gameObject.SetActive(true);
		refresh();
	}

	public void closeScreen(UIScreen screen) {
		int index = _popups.IndexOf(screen);
		if(index >= 0) {
			_popups.RemoveAt(index);
			_hideBelow.RemoveAt(index);
		} else if(_screens.IndexOf(screen) == 0) {
			return;
		}
		_screens.Remove(screen);
		screen.gameObject.SetActive(false);
		refresh();
	}

	public bool isAlreadyPopup() {
		// refresh first, so popups destroyed along with their scene are not counted.
		refresh();
		return _popups.Count > 0;
	}

	public void changeScene(string name) {
		for(int i = _popups.Count - 1; i >= 0; i--) {
			if(_popups[i] != null) {
				_popups[i].gameObject.SetActive(false);
			}
		}
		_popups.Clear();
		_hideBelow.Clear();
		_screens.Clear();
		SceneManager.LoadScene(name);
	}

	void Update() {
		if(!Input.GetKeyDown(KeyCode.Escape)) {
			return;
		}
		refresh();
		if(_popups.Count > 0) {
			_popups[_popups.Count - 1].backkey();
		} else if(_screens.Count > 0) {
			_screens[_screens.Count - 1].backkey();
		}
	}

	private UIScreen find(string name) {
		foreach(UIScreen screen in Resources.FindObjectsOfTypeAll<UIScreen>()) {
			if(screen.gameObject.name == name) {
				return screen;
			}
		}
		return null;
	}

	// Drops what went with the scene; hidden ones are scaled to nothing, so they keep their state (no OnEnable).
	private void refresh() {
		for(int i = _popups.Count - 1; i >= 0; i--) {
			if(_popups[i] == null) {
				_popups.RemoveAt(i);
				_hideBelow.RemoveAt(i);
			}
		}
		_screens.RemoveAll(screen => screen == null);

		bool hidden = false;
		// Walks from the top popup down, and each popup is hidden once a popup above it has set
		// hideBelow. For example, with hideBelow false, true, false from bottom to top, the top
		// two stay at full scale and the bottom one is scaled to zero. Screens are not affected by
		// popups.
		for(int i = _popups.Count - 1; i >= 0; i--) {
			_popups[i].transform.localScale = hidden ? Vector3.zero : Vector3.one;
			hidden |= _hideBelow[i];
		}
		for(int i = 0; i < _screens.Count; i++) {
			_screens[i].transform.localScale = i == _screens.Count - 1 ? Vector3.one : Vector3.zero;
		}
	}
}
