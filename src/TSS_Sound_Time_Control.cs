using System;
using UnityEngine;

[Serializable]
public class TSS_Sound_Time_Control : MonoBehaviour
{
    public GameObject soundScape;					//Ambient Sounds
    public GameObject raceControl;					//Race Control with the Left and Right Vehicles

	private Component[] leftLaneAudio;				//Left Lane Audio Sources 
	private Component[] rightLaneAudio;				//Right Lane Audio Sources
	private Component[] soundScapeAudio;			//Sound Scape Audio Sources

	private GameObject leftLaneVehicle;				//Left Lane Vehicle
	private GameObject rightLaneVehicle;			//Right Lane Vehicle

	public virtual void Awake()
	{
		//Cache the left and Right Lane Vehicles
		leftLaneVehicle = ((TSS_Race_Control)raceControl.GetComponent(typeof(TSS_Race_Control))).GetVehicle(TSS_GLB.LEFT_LANE);
		rightLaneVehicle = ((TSS_Race_Control)raceControl.GetComponent(typeof(TSS_Race_Control))).GetVehicle(TSS_GLB.RIGHT_LANE);
	}
	 /// <summary>
	 /// A value matching none of the three speeds leaves timeScale unchanged but still re-pitches
	 /// the audio. Sources are collected again on every call, so sources added since the last call
	 /// are included.
	 /// </summary>
	 public virtual void ChangeTimeScale(int selectedTimeScale)
	{
		//choose the new time scale based on the button the user has selected
		if (selectedTimeScale == TSS_GLB.FULL_SPEED)
			Time.timeScale = 1.0f;
		else if (selectedTimeScale == TSS_GLB.HALF_SPEED)
			Time.timeScale = 0.5f;
		else if (selectedTimeScale == TSS_GLB.QUARTER_SPEED)
			Time.timeScale = 0.25f;
		
		//update all the audio pitch of each of the audio sources
		leftLaneAudio = leftLaneVehicle.GetComponentsInChildren(typeof(AudioSource));
		rightLaneAudio = rightLaneVehicle.GetComponentsInChildren(typeof(AudioSource));
		soundScapeAudio = soundScape.GetComponentsInChildren(typeof(AudioSource));
		UpdateAudioPitch(leftLaneAudio);
		UpdateAudioPitch(rightLaneAudio);
		UpdateAudioPitch(soundScapeAudio);
		
	}
	
	//Pause or Resume Time
	public virtual void PauseTime(int state)
	{
		//set time scale to property based on pause or resume
		if (state == TSS_GLB.PAUSE)	
			Time.timeScale = 0;
		else
			ChangeTimeScale(TSS_GLB.playBackSpeed);
	}
	
	//Pause or Resume Sound
	public virtual void SoundPauseResume(int state)
	{
		//set sound to pause or resume
		if (state == TSS_GLB.SOUND_OFF)
			AudioListener.pause = true;
		else
			AudioListener.pause = false;
	}
	
	//Turn Sound On or Off
	public virtual void SoundOnOff(int state)
	{
		if (state == TSS_GLB.SOUND_OFF)
			AudioListener.volume = 0.0f;
		else
			AudioListener.volume = 1.0f;
	}
	
	//Update each of the audio pitch based upon the Time.timeScale
	public virtual void UpdateAudioPitch(Component[] audioSources)
	{
		// Pitch follows timeScale, so half speed gives 0.5 pitch, one octave down.
		foreach (AudioSource audioSource in audioSources)
		{
			audioSource.pitch = Time.timeScale;	
		}

	}
}
