/*
 * Plays a vehicle's engine sounds and drives the matching body rocking and driver-head motion
 * through one run. Awake adds five AudioSources to the object, stores the head's rest pose and
 * starts idling. A run goes through InitiateAudio, which picks the run clip from the ET value.
 * InitiateLaunch and InitiateRun then schedule GetOnTransBrake and GoFullThrottle by name after a
 * delay, and BackOff ends the run. ResetAudio cancels pending steps and returns to idle. Body and
 * head motion are iTween tweens that are stopped and restarted at each stage.
 */
using System.Collections;
using UnityEngine;
using System;

[System.Serializable()]
public class TSS_Vehicle_Audio : MonoBehaviour
{
    /// <summary>
    /// Clips set in the inspector and copied onto their sources in Awake. fullNoiseClip is replaced
    /// by InitiateAudio.
    /// </summary>
    public AudioClip idleClip;
    public AudioClip onTransClip;
    public AudioClip fullNoiseClip;
    public AudioClip backOffClip;
    public AudioClip revClip;

    /// <summary>
    /// Base volumes, read only in Awake, where each is scaled by a per-source factor. An idle value
    /// of 1 gives 0.5, and rev gives 0.4. Changing these after Awake has no effect.
    /// </summary>
    public float idleAudioVolume = 1f;
    public float onTransAudioVolume = 1f;
    public float fullNoiseAudioVolume = 1f;
    public float backOffAudioVolume = 1f;
    public float revAudioVolume = 1f;

    /// <summary>
    /// Body rocking: degrees about z, seconds per swing, and an iTween ease type name.
    /// </summary>
    public float bodyRotationMagnitude;
    public float bodyRotationTime;
    public string bodyEaseType;
    public GameObject vehicleBody;
    /// <summary>
    /// Multiplies both the rocking amplitude and the swing time while the trans-brake is on.
    /// </summary>
    public float vibrationFactor;
    public float headRotationMagnitude;
    /// <summary>
    /// Head timing in seconds: the push, the return, and the delay before the return tweens start.
    /// </summary>
    public float headForceTime; 
    public float headReturnTime; 
    public float headDelayTime; 
    public float headLateralMagnitude;
    public string headForceEaseType;
    public string headReturnEaseType; 
    public bool enableHeadMovement;
    public GameObject driverHead;
    /// <summary>
    /// Head rest pose captured in Awake and restored by ResetAudio.
    /// </summary>
    private Vector3 driverHeadPosition;
    private Quaternion driverHeadRotation;

    private AudioSource idleAudio;
    private AudioSource onTransAudio;
    private AudioSource fullNoiseAudio;
    private AudioSource backOffAudio;
    private AudioSource revAudio;

    private int currentSoundState;

    private int ENGINE_NULL;    
    private int ENGINE_IDLE = 1;
    private int ENGINE_LAUNCH = 2;
    private int ENGINE_1ST_GEAR = 3;
    private int ENGINE_2ND_GEAR = 4;
    private int ENGINE_BACK_OFF = 5;

    public void Awake() {
    
        // Add Audio Source component to created gameObject
        this.idleAudio = this.gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
        // Set idle audio file to loop
        this.idleAudio.loop = true;
        // Associate idle audio with idle file
        this.idleAudio.clip = this.idleClip;
        // Set idle audio file volume 
        this.idleAudio.volume = this.idleAudioVolume * 0.5f;
        // Set idle audio file to linear fall
        this.idleAudio.rolloffMode = AudioRolloffMode.Linear;
        // Allow idle audio file to be effected by doppler
        this.idleAudio.dopplerLevel = 0.1f;
        // Allow idle audio file to be heard
        this.idleAudio.maxDistance = 1000;

        // Add Audio Source component to created gameObject
        this.revAudio = this.gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
        // Set rev audio file to not loop
        this.revAudio.loop = false;
        // Associate rev audio with rev file
        this.revAudio.clip = revClip;
        // Set rev audio volume
        this.revAudio.volume = this.revAudioVolume * 0.4f; 
        // Set rev audio flle to linear fall
        this.revAudio.rolloffMode = AudioRolloffMode.Linear;
        // Allow rev audio file to be effected by doppler
        this.revAudio.dopplerLevel = 0.1f;

        // Add Audio Source component to created gameObject
        this.onTransAudio = this.gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
        // Set transition brake audio file to not loop
        this.onTransAudio.loop = false;
        // Associate transition brake audio with file
        this.onTransAudio.clip = onTransClip;
        // Set transition brake audio volume
        this.onTransAudio.volume = this.onTransAudioVolume * 1f;
        // Set transition brake audio file to linear fall
        this.onTransAudio.rolloffMode = AudioRolloffMode.Linear;
        // Allow transition brake audio file to be effected by doppler
        this.onTransAudio.dopplerLevel = 0.1f;

        // Add Audio Source component to created gameObject
        this.fullNoiseAudio = this.gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
        // Set full throttle audio file to not loop
        this.fullNoiseAudio.loop = false;
        // Set full throttle audio volume
        this.fullNoiseAudio.volume = this.fullNoiseAudioVolume * 1f; 
        // Set full throttle audio file to linear fall
        this.fullNoiseAudio.rolloffMode = AudioRolloffMode.Linear;
        // Allow full throttle audio file to be effected by doppler
        this.fullNoiseAudio.dopplerLevel = 0.1f;

        // Add Audio Source component to created gameObject
        this.backOffAudio = this.gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
        // Set back off audio file to not loop
        this.backOffAudio.loop = false;
        // Associate back off audio with file
        this.backOffAudio.clip = backOffClip;
        // Set back off audio volume
        this.backOffAudio.volume = this.backOffAudioVolume * 0.8f; 
        // Set back off audio file to linear fall
        this.backOffAudio.rolloffMode = AudioRolloffMode.Linear;
        // Allow back off audio file to be effected by doppler
        this.backOffAudio.dopplerLevel = 0.1f;
        
        // driverHead and vehicleBody must be assigned before Awake runs, or these lines and
        // StartEngine throw. The sources are all created above, so StartEngine can play idle.
        this.idleAudio.maxDistance = 1000;
        this.currentSoundState = this.ENGINE_IDLE;
        this.driverHeadPosition = driverHead.transform.position;
        this.driverHeadRotation = driverHead.transform.rotation;
        this.StartEngine();

    }

    public void StartEngine()
    {
        // Snaps the body to -magnitude about z, with x and y zeroed, then loops to +magnitude and
        // back. With magnitude 2 and time 0.1, the body swings between -2 and +2 degrees, 0.1 s
        // each way.
        this.vehicleBody.transform.rotation = Quaternion.Euler(0,0,(this.bodyRotationMagnitude * -1));
        iTween.RotateTo(this.vehicleBody, new Hashtable(){{"z", this.bodyRotationMagnitude},{"time", this.bodyRotationTime},{"looptype", "pingPong"},{"easetype", this.bodyEaseType}});
        
        // The guard keeps a repeat call from ResetAudio from restarting the idle loop from the
        // start.
        if(!this.idleAudio.isPlaying) this.idleAudio.Play();
    }

    /// <summary>
    /// Returns to the idle state from any stage: it stops the launch, run and back-off sounds,
    /// cancels pending scheduled steps and stops the head tweens. It then puts the head back at its
    /// stored pose and restarts rocking and idle.
    /// </summary>
    public void ResetAudio()
    {
        if(this.onTransAudio.isPlaying) this.onTransAudio.Stop();
        if(this.fullNoiseAudio.isPlaying) this.fullNoiseAudio.Stop();
        if(this.backOffAudio.isPlaying) this.backOffAudio.Stop();
        // These strings must match the method names used by Invoke; renaming either method means
        // updating both places.
        CancelInvoke("GetOnTransBrake");
        CancelInvoke("GoFullThrottle");
        iTween.Stop(this.driverHead);
        this.driverHead.transform.position = this.driverHeadPosition;
        this.driverHead.transform.rotation = this.driverHeadRotation;
        this.StartEngine();
    }

    public void InitiateAudio(float vehicleET)
    {
        // Whole-second ET bands pick one of eight clips. Below 5 gives full_run_06, and each
        // further second goes one higher, up to 13 for 11 and above. For example, 7.4 gives
        // full_run_09. A NaN matches no branch and keeps the previous clip.
        if (vehicleET < 5) this.fullNoiseClip = Resources.Load("full_run_audio/full_run_06") as AudioClip;
        else if (vehicleET < 6) this.fullNoiseClip = Resources.Load("full_run_audio/full_run_07") as AudioClip;
        else if (vehicleET < 7) this.fullNoiseClip = Resources.Load("full_run_audio/full_run_08") as AudioClip;
        else if (vehicleET < 8) this.fullNoiseClip = Resources.Load("full_run_audio/full_run_09") as AudioClip;
        else if (vehicleET < 9) this.fullNoiseClip = Resources.Load("full_run_audio/full_run_10") as AudioClip;
        else if (vehicleET < 10) this.fullNoiseClip = Resources.Load("full_run_audio/full_run_11") as AudioClip;
        else if (vehicleET < 11) this.fullNoiseClip = Resources.Load("full_run_audio/full_run_12") as AudioClip;
        else if (vehicleET >= 11) this.fullNoiseClip = Resources.Load("full_run_audio/full_run_13") as AudioClip;

        // The source's clip changes only here, so GoFullThrottle plays whatever clip was set by
        // the latest call.
        this.fullNoiseAudio.clip = this.fullNoiseClip;
    }

    /// <summary>
    /// Mutes rather than stops, so playback and scheduled steps carry on silently; false unmutes
    /// all five sources.
    /// </summary>
    public void AllSoundsOff(bool bolState)
    {
        this.idleAudio.mute = bolState;
        this.onTransAudio.mute = bolState;
        this.fullNoiseAudio.mute = bolState;
        this.backOffAudio.mute = bolState;
        this.revAudio.mute = bolState;
    }

    /// <summary>
    /// Convert.ToSingle accepts any numeric value or numeric string. Invoke fires after that many
    /// seconds.
    /// </summary>
    public void InitiateLaunch(object delayTime)
    {
        Invoke("GetOnTransBrake", Convert.ToSingle(delayTime));
    }

    /// <summary>
    /// Plays the trans-brake sound and replaces idle with a faster, wider rocking.
    /// </summary>
    public void GetOnTransBrake()
    {
        this.onTransAudio.Play();
        // The old rocking tween is stopped first so it does not keep running alongside the new
        // one.
        iTween.Stop(this.vehicleBody);
        this.vehicleBody.transform.rotation = Quaternion.Euler(0,0,(this.bodyRotationMagnitude * -1));
        // The start stays at -magnitude while the target and time are scaled. With magnitude 2,
        // time 0.1 and factor 1.5, the body swings between -2 and +3 degrees in 0.15 s legs.
        iTween.RotateTo(this.vehicleBody, new Hashtable(){{"z", (this.bodyRotationMagnitude * this.vibrationFactor)},{"time", (this.bodyRotationTime * this.vibrationFactor)},{"looptype", "pingPong"},{"easetype", this.bodyEaseType}});
        this.idleAudio.Stop();
    }

    /// <summary>
    /// Same scheduling as InitiateLaunch, for GoFullThrottle.
    /// </summary>
    public void InitiateRun(object delayTime)
    {
        Invoke("GoFullThrottle", Convert.ToSingle(delayTime));
    }

    /// <summary>
    /// fullNoiseAudio plays the clip chosen by InitiateAudio; idle was already stopped by
    /// GetOnTransBrake.
    /// </summary>
    public void GoFullThrottle()
    {
        this.fullNoiseAudio.Play();

        if(this.enableHeadMovement) {

                    // The first two tweens start at once and push the head back by
                    // -headLateralMagnitude in z and pitch it to -headRotationMagnitude over
                    // headForceTime.
                    iTween.MoveBy(this.driverHead,
                            new Hashtable()
                            {
                                {"z", this.headLateralMagnitude * -1},
                                {"time", this.headForceTime},
                                {"easetype", this.headForceEaseType},
                        }
                    );

                    iTween.RotateTo(this.driverHead,
                            new Hashtable()
                            {
                                {"x", this.headRotationMagnitude * -1},
                                {"time", this.headForceTime},
                                {"easetype", this.headForceEaseType},
                        }
                    );

                    // MoveBy is relative, so this equal and opposite move leaves no net z offset
                    // once both moves finish. It waits headDelayTime before starting.
                    iTween.MoveBy(this.driverHead,
                            new Hashtable()
                            {
                                {"z", this.headLateralMagnitude},
                                {"time", this.headReturnTime},
                                {"easetype", this.headReturnEaseType},
                                {"delay", this.headDelayTime},
                        }
                    );

                    iTween.RotateTo(this.driverHead,
                            new Hashtable()
                            {
                                {"x", 0},
                                {"time", this.headReturnTime},
                                {"easetype", this.headReturnEaseType},
                                {"delay", this.headDelayTime},
                        }
                    );   
        }

        // The trans-brake sound stops only once the run sound has started.
        this.onTransAudio.Stop();
    }

    /// <summary>
    /// Drops back to idle after the run: both tweens are stopped, normal rocking is restored and
    /// the head is thrown the other way before returning. The new head moves start from wherever
    /// the run tweens left the head, not from the stored rest pose.
    /// </summary>
    public void BackOff()
    {
        // The guard stops repeated calls from restarting the back-off sound.
        if(!this.backOffAudio.isPlaying) this.backOffAudio.Play();
        iTween.Stop(this.vehicleBody);
        iTween.Stop(this.driverHead);
        this.vehicleBody.transform.rotation = Quaternion.Euler(0,0,(this.bodyRotationMagnitude * -1));
        iTween.RotateTo(this.vehicleBody, new Hashtable(){{"z", this.bodyRotationMagnitude},{"time", this.bodyRotationTime},{"looptype", "pingPong"},{"easetype", this.bodyEaseType}});


                    // These are the same four tweens as in GoFullThrottle with the signs flipped:
                    // forward by +headLateralMagnitude and pitched to +headRotationMagnitude, then
                    // back after headDelayTime.
                    iTween.MoveBy(this.driverHead,
                            new Hashtable()
                            {
                                {"z", this.headLateralMagnitude},
                                {"time", this.headForceTime},
                                {"easetype", this.headForceEaseType},
                        }
                    );

                    iTween.RotateTo(this.driverHead,
                            new Hashtable()
                            {
                                {"x", this.headRotationMagnitude},
                                {"time", this.headForceTime},
                                {"easetype", this.headForceEaseType},
                        }
                    );

                    iTween.MoveBy(this.driverHead,
                            new Hashtable()
                            {
                                {"z", this.headLateralMagnitude * -1},
                                {"time", this.headReturnTime},
                                {"easetype", this.headReturnEaseType},
                                {"delay", this.headDelayTime},
                        }
                    );

                    iTween.RotateTo(this.driverHead,
                            new Hashtable()
                            {
                                {"x", 0},
                                {"time", this.headReturnTime},
                                {"easetype", this.headReturnEaseType},
                                {"delay", this.headDelayTime},
                        }
                    );

        // Idle resumes before the run sound is stopped, so the two overlap only for this frame.
        this.idleAudio.Play();

        this.fullNoiseAudio.Stop();
    }

}
