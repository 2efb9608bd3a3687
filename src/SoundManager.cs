/*
 * Sound singleton created lazily and kept across scene loads. It has one AudioSource for both
 * one-shot effects and looping background music. The static methods create the instance on first
 * use. Because the source is shared, SetMute silences music and effects together.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	#region Singleton
	private static SoundManager _instance;
	private AudioSource _audioSource;
	
	/// <summary>
	/// The first access creates a GameObject, marks it DontDestroyOnLoad and attaches this
	/// component and its AudioSource.
	/// </summary>
	public static SoundManager Instance {
		get {
			if(_instance == null) {
				GameObject go = new GameObject("SoundManager");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<SoundManager>();
				_instance._audioSource = go.AddComponent<AudioSource>();
			}
			return _instance;
		}
	}
	#endregion
	
	// 외부에서 효과음을 플레이할때 사용하는 함수
	public static void PlaySound(AudioClip audioClip, float volume=1.0F) {
		Instance.playSound(audioClip, volume);
	}
	
	private void playSound(AudioClip audioClip, float volume) {
		// PlayOneShot doesn't replace the source's clip, so background music keeps playing under
		// the effect.
		_audioSource.PlayOneShot(audioClip, volume);
	}
	
	// 외부에서 BGM을 플레이할때 사용하는 함수
	public static void PlayBGM(AudioClip audioClip) {
		Instance.playBGM(audioClip);
	}
	
	private void playBGM(AudioClip audioClip) {
		// Asking for the clip that is already loaded does nothing, so the music doesn't restart.
		if(_audioSource.clip == audioClip) {
			return;
		}
		_audioSource.loop = true;
		_audioSource.clip = audioClip;
		_audioSource.Play();
	}
	
	public static void SetMute(bool isMute) {
		Instance.setMute(isMute);
	}
	
	private void setMute(bool isMute) {
		_audioSource.mute = isMute;
	}
}
