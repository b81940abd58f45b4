using UnityEngine;

[System.Serializable]
public class TSS_Save_Button : MonoBehaviour {
	public GameObject inputManager;
	
	public virtual void  OnClick (){
		((TSS_Input_Manager)inputManager.GetComponent(typeof(TSS_Input_Manager))).SaveCurrentTimeSlip();
	}
}
