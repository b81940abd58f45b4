/*
 * On Awake, logs TSS_GLB.raceDistance and at once loads the 02_TimeSlipScreen scene.
 */
using UnityEngine;

[System.Serializable]
public class TSS_Time_Slip_Button : MonoBehaviour {
	public virtual void  Awake (){
		Debug.Log(TSS_GLB.raceDistance);
		Application.LoadLevel("02_TimeSlipScreen");
	}
}
