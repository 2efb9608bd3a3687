/*
 * Downloads a URL without blocking the frame, then hands the caller's kind tag and the result to
 * its callback.
 */
using UnityEngine;
using System.Collections;

public class HttpManager : MonoBehaviour {

	#region Singleton
	private static HttpManager _instance;

	public static HttpManager Instance {
		get {
			if(_instance == null) {
				GameObject go = new GameObject("HttpManager");
				// Kept across scene loads, so a scene change does not cut off a download under
				// way.
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<HttpManager>();
			}
			return _instance;
		}
	}
	#endregion

	// Fetches url and hands (kind, www) to callback.
	public void Get(int kind, string url, System.Action<int, WWW> callback) {
		StartCoroutine(get(kind, url, callback));
	}

	private IEnumerator get(int kind, string url, System.Action<int, WWW> callback) {
		WWW www = new WWW(url);
		yield return www;
		callback(kind, www);
	}
}
