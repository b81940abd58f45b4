/*
 * On click, applies the shared TSS_GLB.playBackSpeed value through ChangeTimeScale, on the
 * sound-and-time controller found by name at Start.
 */
using UnityEngine;

[System.Serializable]
public class TSS_Playback_Speed_Button : MonoBehaviour {
	private TSS_Sound_Time_Control soundTimeControl;

	public virtual void  Start (){
		soundTimeControl = (TSS_Sound_Time_Control)GameObject.Find("TSS_Sound_Time_Control").GetComponent(typeof(TSS_Sound_Time_Control));
	}

	public virtual void  OnClick (){
		// Each branch passes on the constant it matched, so a click amounts to
		// ChangeTimeScale(playBackSpeed) for FULL_SPEED, HALF_SPEED or QUARTER_SPEED. Any other
		// value changes nothing.
		int speed = TSS_GLB.playBackSpeed;
		if (speed == TSS_GLB.FULL_SPEED) {
				soundTimeControl.ChangeTimeScale(TSS_GLB.FULL_SPEED);
		} else if (speed == TSS_GLB.HALF_SPEED) {
				soundTimeControl.ChangeTimeScale(TSS_GLB.HALF_SPEED);
		} else if (speed == TSS_GLB.QUARTER_SPEED) {
				soundTimeControl.ChangeTimeScale(TSS_GLB.QUARTER_SPEED);
		}
	}
}
