/*
 * Caches the TSS_Camera_Control found on the object named TSS_Camera_Control at Start and, on
 * click, asks it to show the race result screen.
 */
using UnityEngine;

[System.Serializable]
public class TSS_Race_Result_Button : MonoBehaviour {
	private TSS_Camera_Control cameraControl;

	public virtual void  Start (){
		cameraControl = (TSS_Camera_Control)GameObject.Find("TSS_Camera_Control").GetComponent(typeof(TSS_Camera_Control));
	}

	public virtual void  OnClick (){
		cameraControl.ShowRaceResultScreen();
	}
}
