/*
 * Forwards a click to SaveCurrentTimeSlip on the TSS_UI_Manager of the assigned inputManager
 * object.
 */
using UnityEngine;

[System.Serializable]
public class TSS_Save_Button : MonoBehaviour {
	public GameObject inputManager;
	
	public virtual void  OnClick (){
		((TSS_UI_Manager)inputManager.GetComponent(typeof(TSS_UI_Manager))).SaveCurrentTimeSlip();
	}
}
