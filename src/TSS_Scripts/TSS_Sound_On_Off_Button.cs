/*
 * On click, forwards the shared TSS_GLB.soundOnOff value to SoundOnOff on the controller found by
 * name at Start.
 */
using UnityEngine;

[System.Serializable]
public class TSS_Sound_On_Off_Button : MonoBehaviour {
private TSS_Sound_Time_Control soundTimeControl;

	public virtual void  Start (){
		soundTimeControl = (TSS_Sound_Time_Control)GameObject.Find("TSS_Sound_Time_Control").GetComponent(typeof(TSS_Sound_Time_Control));
	}

	public virtual void  OnClick (){
		// Only SOUND_ON and SOUND_OFF are passed on, each unchanged. Any other value leaves the
		// sound as it is.
		int soundState = TSS_GLB.soundOnOff;
		if (soundState == TSS_GLB.SOUND_ON) {
				soundTimeControl.SoundOnOff(TSS_GLB.SOUND_ON);
		} else if (soundState == TSS_GLB.SOUND_OFF) {
				soundTimeControl.SoundOnOff(TSS_GLB.SOUND_OFF);
		}
	}
}
