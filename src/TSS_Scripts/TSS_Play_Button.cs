/*
 * Forwards a click to Play on the TSS_Race_Control attached to the assigned raceControl object.
 */
using UnityEngine;

[System.Serializable]
public class TSS_Play_Button : MonoBehaviour {
	public GameObject raceControl;

	public virtual void  OnClick (){
		((TSS_Race_Control)raceControl.GetComponent(typeof(TSS_Race_Control))).Play();
	}
}
