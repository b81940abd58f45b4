/*
 * Plays a click sound for both OnClick messages and OnMouseUp events, using an AudioSource that
 * Start adds to this object and sets up with the inspector's clip and volume.
 */
using UnityEngine;
using System;

[System.Serializable]
public class TSS_Button_Sound : MonoBehaviour {
	public AudioClip buttonSound;
	public float soundVolume = 0.5f;

	private AudioSource buttonAudioSource;

	/// <summary>
	/// Start must run before any click, because both handlers use the source created here.
	/// </summary>
	public virtual void  Start (){ 
		buttonAudioSource = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
		buttonAudioSource.loop = false;
		buttonAudioSource.clip = buttonSound;
		buttonAudioSource.volume = soundVolume;
		// A panLevel of 0 plays the clip as 2D sound, unaffected by where the listener is.
		buttonAudioSource.panLevel = 0.0f;
	}

	public virtual void  OnClick (){
		// A click while the clip is still playing is ignored, so the sound is never restarted or
		// overlapped.
		if (buttonAudioSource.isPlaying == false) {
			buttonAudioSource.Play();
		}
	}

	public virtual void  OnMouseUp (){
		if (buttonAudioSource.isPlaying == false) {
			buttonAudioSource.Play();
		}
	}
}
