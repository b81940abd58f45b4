/*
 * Drives a two-lane starting tree of named globes switched via SendMessage("SwitchLight").
 * ActivateTree schedules one repeating step callback per lane with InvokeRepeating; each callback
 * advances that lane's counter through the light sequence and cancels its own repeat once past the
 * last step. Full mode steps the three ambers one at a time before green, while pro mode lights
 * all ambers together and then green. RedLight schedules a one-shot red that also stops the lane's
 * sequence and asks TSS_Race_Control to show the win light. ActivateTree switches nothing off
 * first; ClearTree turns every globe off.
 */
using UnityEngine;

[System.Serializable]
public class TSS_Tree_Control : MonoBehaviour {
	/// <summary>
	/// Next step of the left-lane sequence, starting at 1; shared by the full and pro callbacks.
	/// </summary>
	private int leftCurrentLight;
	private int rightCurrentLight;

	public virtual void  ClearTree (){
		GameObject.Find("LeftAmberGlobe01").SendMessage("SwitchLight", TSS_GLB.LIGHT_OFF);
		GameObject.Find("LeftAmberGlobe02").SendMessage("SwitchLight", TSS_GLB.LIGHT_OFF);
		GameObject.Find("LeftAmberGlobe03").SendMessage("SwitchLight", TSS_GLB.LIGHT_OFF);
		GameObject.Find("LeftGreenGlobe01").SendMessage("SwitchLight", TSS_GLB.LIGHT_OFF);
		GameObject.Find("LeftRedGlobe01").SendMessage("SwitchLight", TSS_GLB.LIGHT_OFF);
		GameObject.Find("RightAmberGlobe01").SendMessage("SwitchLight", TSS_GLB.LIGHT_OFF);
		GameObject.Find("RightAmberGlobe02").SendMessage("SwitchLight", TSS_GLB.LIGHT_OFF);
		GameObject.Find("RightAmberGlobe03").SendMessage("SwitchLight", TSS_GLB.LIGHT_OFF);
		GameObject.Find("RightGreenGlobe01").SendMessage("SwitchLight", TSS_GLB.LIGHT_OFF);
		GameObject.Find("RightRedGlobe01").SendMessage("SwitchLight", TSS_GLB.LIGHT_OFF);
	}

	/// <summary>
	/// The handicap delays only the lane that is not slowLane: slowLane LEFT_LANE, handicap 0.5 and
	/// delay 2 start the left tree at 2 s and the right at 2.5 s.
	/// </summary>
	public virtual void  ActivateTree ( float handicap ,   int slowLane ,   float delayToStartTree  ){
		// Resetting both counters lets a new run start at step 1 after an earlier one.
		leftCurrentLight = 1;
		rightCurrentLight = 1;
		float rightLaneHandicap = 0;
		float leftLaneHandicap = 0;
		// Seconds between steps of the sequence.
		float treeSpeed = 0;
		if (slowLane == TSS_GLB.LEFT_LANE) {
			rightLaneHandicap = handicap;
		} else if (slowLane == TSS_GLB.RIGHT_LANE) {
			leftLaneHandicap = handicap;
		}
		if (TSS_GLB.treeSpeed == TSS_GLB.TSPEED_04) {
			treeSpeed = 0.4f;
		} else if (TSS_GLB.treeSpeed == TSS_GLB.TSPEED_05) {
			treeSpeed = 0.5f;
		}
		// If treeType matches neither mode, no sequence is scheduled.
		if (TSS_GLB.treeType == TSS_GLB.FULL_TREE) {
			InvokeRepeating("FullTreeLeft", delayToStartTree + leftLaneHandicap, treeSpeed);
			InvokeRepeating("FullTreeRight", delayToStartTree + rightLaneHandicap, treeSpeed);
		} else if (TSS_GLB.treeType == TSS_GLB.PRO_TREE) {
			InvokeRepeating("ProTreeLeft", delayToStartTree + leftLaneHandicap, treeSpeed);
			InvokeRepeating("ProTreeRight", delayToStartTree + rightLaneHandicap, treeSpeed);
		}
	}

	/// <summary>
	/// Full-tree timing at 0.4 s from start t: amber 1 at t, amber 2 at t+0.4, amber 3 at t+0.8,
	/// green at t+1.2, and the call at t+1.6 cancels the repeat.
	/// </summary>
	public virtual void  FullTreeLeft (){
		switch (leftCurrentLight) {
			case 1:
				GameObject.Find("LeftAmberGlobe01").SendMessage("SwitchLight", TSS_GLB.LIGHT_ON);
				break;
			case 2:
				GameObject.Find("LeftAmberGlobe01").SendMessage("SwitchLight", TSS_GLB.LIGHT_OFF);
				GameObject.Find("LeftAmberGlobe02").SendMessage("SwitchLight", TSS_GLB.LIGHT_ON);
				break;
			case 3:
				GameObject.Find("LeftAmberGlobe02").SendMessage("SwitchLight", TSS_GLB.LIGHT_OFF);
				GameObject.Find("LeftAmberGlobe03").SendMessage("SwitchLight", TSS_GLB.LIGHT_ON);
				break;
			case 4:
				GameObject.Find("LeftAmberGlobe03").SendMessage("SwitchLight", TSS_GLB.LIGHT_OFF);
				GameObject.Find("LeftGreenGlobe01").SendMessage("SwitchLight", TSS_GLB.LIGHT_ON);
				break;
			// Cancelling by method name stops only this lane's repeat; the green globe stays lit.
			default:
				CancelInvoke("FullTreeLeft");
				break;
		}
		// Incremented on every call, including the one that cancels.
		leftCurrentLight++;
	}

	/// <summary>
	/// Right-lane mirror of FullTreeLeft, driven by rightCurrentLight.
	/// </summary>
	public virtual void  FullTreeRight (){
		switch (rightCurrentLight) {
			case 1:
				GameObject.Find("RightAmberGlobe01").SendMessage("SwitchLight", TSS_GLB.LIGHT_ON);
				break;
			case 2:
				GameObject.Find("RightAmberGlobe01").SendMessage("SwitchLight", TSS_GLB.LIGHT_OFF);
				GameObject.Find("RightAmberGlobe02").SendMessage("SwitchLight", TSS_GLB.LIGHT_ON);
				break;
			case 3:
				GameObject.Find("RightAmberGlobe02").SendMessage("SwitchLight", TSS_GLB.LIGHT_OFF);
				GameObject.Find("RightAmberGlobe03").SendMessage("SwitchLight", TSS_GLB.LIGHT_ON);
				break;
			case 4:
				GameObject.Find("RightAmberGlobe03").SendMessage("SwitchLight", TSS_GLB.LIGHT_OFF);
				GameObject.Find("RightGreenGlobe01").SendMessage("SwitchLight", TSS_GLB.LIGHT_ON);
				break;
			default:
				CancelInvoke("FullTreeRight");
				break;
		}
		rightCurrentLight++;
	}

	/// <summary>
	/// Pro tree: all three ambers come on together at the first call, ambers go off and green comes
	/// on one interval later, and the third call cancels the repeat.
	/// </summary>
	public virtual void  ProTreeLeft (){
		switch (leftCurrentLight) {
			case 1:
				GameObject.Find("LeftAmberGlobe01").SendMessage("SwitchLight", TSS_GLB.LIGHT_ON);
				GameObject.Find("LeftAmberGlobe02").SendMessage("SwitchLight", TSS_GLB.LIGHT_ON);
				GameObject.Find("LeftAmberGlobe03").SendMessage("SwitchLight", TSS_GLB.LIGHT_ON);
				break;
			case 2:
				GameObject.Find("LeftAmberGlobe01").SendMessage("SwitchLight", TSS_GLB.LIGHT_OFF);
				GameObject.Find("LeftAmberGlobe02").SendMessage("SwitchLight", TSS_GLB.LIGHT_OFF);
				GameObject.Find("LeftAmberGlobe03").SendMessage("SwitchLight", TSS_GLB.LIGHT_OFF);
				GameObject.Find("LeftGreenGlobe01").SendMessage("SwitchLight", TSS_GLB.LIGHT_ON);
				break;
			default:
				CancelInvoke("ProTreeLeft");
				break;
		}
		leftCurrentLight++;
	}

	/// <summary>
	/// Right-lane mirror of ProTreeLeft, driven by rightCurrentLight.
	/// </summary>
	public virtual void  ProTreeRight (){
		switch (rightCurrentLight) {
			case 1:
				GameObject.Find("RightAmberGlobe01").SendMessage("SwitchLight", TSS_GLB.LIGHT_ON);
				GameObject.Find("RightAmberGlobe02").SendMessage("SwitchLight", TSS_GLB.LIGHT_ON);
				GameObject.Find("RightAmberGlobe03").SendMessage("SwitchLight", TSS_GLB.LIGHT_ON);
				break;
			case 2:
				GameObject.Find("RightAmberGlobe01").SendMessage("SwitchLight", TSS_GLB.LIGHT_OFF);
				GameObject.Find("RightAmberGlobe02").SendMessage("SwitchLight", TSS_GLB.LIGHT_OFF);
				GameObject.Find("RightAmberGlobe03").SendMessage("SwitchLight", TSS_GLB.LIGHT_OFF);
				GameObject.Find("RightGreenGlobe01").SendMessage("SwitchLight", TSS_GLB.LIGHT_ON);
				break;
			default:
				CancelInvoke("ProTreeRight");
				break;
		}
		rightCurrentLight++;
	}

	/// <summary>
	/// Schedules the lane's red delayToStartTree + redLightTime seconds from now; any lane value
	/// other than LEFT_LANE goes to the right lane.
	/// </summary>
	public virtual void  RedLight ( int lane ,   float redLightTime ,   int selectedTreeMode ,   float delayToStartTree  ){
		if (lane == TSS_GLB.LEFT_LANE) {
			Invoke("RedLightLeftLane", (delayToStartTree + redLightTime));
		} else {
			Invoke("RedLightRightLane", (delayToStartTree + redLightTime));
		}
	}

	/// <summary>
	/// Cancels both the full and pro callbacks for the lane, since either may be running; a red
	/// arriving after green leaves green lit too.
	/// </summary>
	public virtual void  RedLightLeftLane (){
		GameObject.Find("LeftRedGlobe01").SendMessage("SwitchLight", TSS_GLB.LIGHT_ON);
		CancelInvoke("FullTreeLeft");
		CancelInvoke("ProTreeLeft");
		((TSS_Race_Control)GameObject.Find("TSS_Race_Control").GetComponent(typeof(TSS_Race_Control))).DisplayWinLight();
	}
	/// <summary>
	/// Right-lane counterpart of RedLightLeftLane.
	/// </summary>
	public virtual void  RedLightRightLane (){
		GameObject.Find("RightRedGlobe01").SendMessage("SwitchLight", TSS_GLB.LIGHT_ON);
		CancelInvoke("FullTreeRight");
		CancelInvoke("ProTreeRight");
		((TSS_Race_Control)GameObject.Find("TSS_Race_Control").GetComponent(typeof(TSS_Race_Control))).DisplayWinLight();
	}
}
