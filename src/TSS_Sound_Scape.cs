/*
 * Plays an occasional ambient car sound on this GameObject. Awake loads six clips from Resources,
 * gives each its own non-looping positional AudioSource, and schedules the first PlayRandomSound
 * 15 to 30 seconds later. Each call to PlayRandomSound picks one of the six sources, makes it
 * differ from the last one played, starts it, and schedules the next call with a new 15 to 30
 * second delay. The chain keeps itself going and only stops if the pending Invoke is cancelled or
 * the object is disabled or destroyed.
 */
using UnityEngine;

[System.Serializable]
public class TSS_Sound_Scape : MonoBehaviour
{
	private AudioClip carIdleClip01;			//holds the sounds of cars doing burnouts, passing by...
	private AudioClip carIdleClip02;
	private AudioClip carIdleClip03;	
	private AudioClip carIdleClip04;
	private AudioClip carIdleClip05;
	private AudioClip carIdleClip06;
	private AudioSource carIdleAudio01;		//holds the actual sound to play
	private AudioSource carIdleAudio02;
	private AudioSource carIdleAudio03;
	private AudioSource carIdleAudio04;
	private AudioSource carIdleAudio05;
	private AudioSource carIdleAudio06;
	/// <summary>
	/// Copied into each AudioSource once in Awake, so changing it later does not alter the sources
	/// already made.
	/// </summary>
	public float idleVolumn = 1.0f;			//Sound Volumn
	public int maxDistance = 1500;			//Max Distance
	/// <summary>
	/// Starts at 0, which no pick can equal, so the first pick is never shifted.
	/// </summary>
	private int currentSound;				//Keeps track of the last sound played

	public virtual void  Awake ()
	{
		//Load sounds
		carIdleClip01 = Resources.Load("dragsters_idle_by/dragster_by_slow_01") as AudioClip;
		// Each clip gets its own AudioSource on this GameObject, so sound numbers 1 to 6 map to
		// these six sources.
		carIdleAudio01 = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		carIdleAudio01.loop = false ;
		carIdleAudio01.clip = carIdleClip01;
		carIdleAudio01.volume = idleVolumn;
		// With linear rolloff the volume falls to silence at maxDistance, which is 1500 units by
		// default.
		carIdleAudio01.rolloffMode = AudioRolloffMode.Linear;  
		carIdleAudio01.dopplerLevel = 0.1f;   
		carIdleAudio01.maxDistance = maxDistance;  
		carIdleClip02 = Resources.Load("dragsters_idle_by/dragster_by_slow_02") as AudioClip;
		carIdleAudio02 = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		carIdleAudio02.loop = false ;
		carIdleAudio02.clip = carIdleClip02;
		carIdleAudio02.volume = idleVolumn;
		carIdleAudio02.rolloffMode = AudioRolloffMode.Linear;  
		carIdleAudio02.dopplerLevel = 0.1f;   
		carIdleAudio02.maxDistance = maxDistance;  
		carIdleClip03 = Resources.Load("dragsters_idle_by/dragster_by_slow_03") as AudioClip;
		carIdleAudio03 = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		carIdleAudio03.loop = false ;
		carIdleAudio03.clip = carIdleClip03;
		carIdleAudio03.volume = idleVolumn;
		carIdleAudio03.rolloffMode = AudioRolloffMode.Linear;  
		carIdleAudio03.dopplerLevel = 0.1f;   
		carIdleAudio03.maxDistance = maxDistance;    
		carIdleClip04 = Resources.Load("dragsters_idle_by/dragster_by_slow_04") as AudioClip;
		carIdleAudio04 = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		carIdleAudio04.loop = false ;
		carIdleAudio04.clip = carIdleClip04;
		carIdleAudio04.volume = idleVolumn;
		carIdleAudio04.rolloffMode = AudioRolloffMode.Linear;  
		carIdleAudio04.dopplerLevel = 0.1f;   
		carIdleAudio04.maxDistance = maxDistance;  
		carIdleClip05 = Resources.Load("dragsters_idle_by/dragster_by_slow_05") as AudioClip;
		carIdleAudio05 = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		carIdleAudio05.loop = false ;
		carIdleAudio05.clip = carIdleClip05;
		carIdleAudio05.volume = idleVolumn;
		carIdleAudio05.rolloffMode = AudioRolloffMode.Linear;  
		carIdleAudio05.dopplerLevel = 0.1f;   
		carIdleAudio05.maxDistance = maxDistance;
		carIdleClip06 = Resources.Load("dragsters_idle_by/dragster_by_slow_06") as AudioClip;
		carIdleAudio06 = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		carIdleAudio06.loop = false ;
		carIdleAudio06.clip = carIdleClip06;
		carIdleAudio06.volume = idleVolumn;
		carIdleAudio06.rolloffMode = AudioRolloffMode.Linear;  
		carIdleAudio06.dopplerLevel = 0.1f;   
		carIdleAudio06.maxDistance = maxDistance;
		
		//Start the cycle of sounds
		Invoke ("PlayRandomSound", Random.Range(15.0f, 30.0f));
	}
	
	//Called after Invoke time is up to play a random sound clip 
	public virtual void  PlayRandomSound ()
	{
		
		// The float from 1.0 to 6.99 is truncated by the cast to a whole number from 1 to 6; for
		// example, 3.7 becomes 3.
		int soundNum;
		
		//randomly select a sound
		soundNum = (int)Random.Range(1.0f, 6.99f);

		//make sure the sound doesn't repeat
		if (soundNum == currentSound)
		{
			// A repeat moves to the next sound: if the last was 3 and 3 is picked, 4 plays; if 6
			// repeats, 7 wraps back to 1.
			soundNum = soundNum + 1;
			if (soundNum > 6)
				soundNum = 1;
		}
		
		//play the selected sound
		switch (soundNum)
		{ 
		case 1: 
			carIdleAudio01.Play(); 
			break; 
		case 2: 
			carIdleAudio02.Play(); 
			break; 
		case 3: 
			carIdleAudio03.Play(); 
			break; 
		case 4: 
			carIdleAudio04.Play(); 
			break; 
		case 5: 
			carIdleAudio05.Play(); 
			break; 
		case 6: 
			carIdleAudio06.Play(); 
			break;
		default:  
			break; 
		} 
		// Stored so the next call can avoid playing this same sound twice in a row.
		currentSound = soundNum;
		
		//start the cycle again
		Invoke ("PlayRandomSound", Random.Range(15.0f, 30.0f));
		
	}
}
