/*
 * Switches playback between paused and running on click, based on the shared TSS_GLB.pauseResume
 * value, which this script reads but never sets. It drives sound, time and the button panel
 * through controllers it finds by object name at Start.
 */
using UnityEngine;

[System.Serializable]
public class TSS_Pause_Resume_Button : MonoBehaviour {
	private TSS_Sound_Time_Control soundTimeControl;
	private TSS_Sim_Interface currentInterface;
	private UIButton parrentButtonScript;

	
	/// <summary>
	/// Start must run before a click, because PauseResume uses the references cached here.
	/// </summary>
	public virtual void  Start (){
		soundTimeControl = (TSS_Sound_Time_Control)GameObject.Find("TSS_Sound_Time_Control").GetComponent(typeof(TSS_Sound_Time_Control));
		currentInterface = (TSS_Sim_Interface)GameObject.Find("TSS_Sim_Interface").GetComponent(typeof(TSS_Sim_Interface));
		parrentButtonScript = (UIButton)gameObject.GetComponent(typeof(UIButton));
	}
	
	public virtual void  OnClick (){
		PauseResume();
	}
	
	public virtual void  PauseResume (){
		int pauseState = TSS_GLB.pauseResume;
		// From PAUSE, sound is switched on, time resumes and the panel is re-enabled. The
		// race-result button is then disabled again unless the race has finished.
		if (pauseState == TSS_GLB.PAUSE) {
				soundTimeControl.SoundPauseResume(TSS_GLB.SOUND_ON);
				soundTimeControl.PauseTime(TSS_GLB.RESUME);
				currentInterface.EnableButtonPanel(true, parrentButtonScript);
				// The race control is looked up by name on each resume rather than cached at
				// Start.
				if(! ((TSS_Race_Control)GameObject.Find("TSS_Race_Control").GetComponent(typeof(TSS_Race_Control))).IsRaceFinished()) {
					currentInterface.EnableButton(false, "RACE_RESULT_Button");
				}
		} else if (pauseState == TSS_GLB.RESUME) {
				// From RESUME the reverse happens: sound off, time paused, panel disabled. Any
				// other state value does nothing.
				soundTimeControl.SoundPauseResume(TSS_GLB.SOUND_OFF);
				soundTimeControl.PauseTime(TSS_GLB.PAUSE);
				currentInterface.EnableButtonPanel(false, parrentButtonScript);
		}
	}
}
