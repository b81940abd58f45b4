/*
 * Forwards press and release of this control to the TSS_Head_Check_Camera components on the left-
 * and right-lane driver cameras, looked up by object name on every event.
 */
using UnityEngine;

[System.Serializable]
public class TSS_Perform_Head_Check : MonoBehaviour {
	public virtual void  OnPress ( bool status  ){
		// With NGUI's OnPress, status is true when the press begins and false when it is released.
		if (status) {
			((TSS_Head_Check_Camera)GameObject.Find("Left_Lane_Driver_Cam").GetComponent(typeof(TSS_Head_Check_Camera))).ButtonDown();
			((TSS_Head_Check_Camera)GameObject.Find("Right_Lane_Driver_Cam").GetComponent(typeof(TSS_Head_Check_Camera))).ButtonDown();
		}
		else {
			((TSS_Head_Check_Camera)GameObject.Find("Left_Lane_Driver_Cam").GetComponent(typeof(TSS_Head_Check_Camera))).ButtonUp();
			((TSS_Head_Check_Camera)GameObject.Find("Right_Lane_Driver_Cam").GetComponent(typeof(TSS_Head_Check_Camera))).ButtonUp();
		}
	}

	/// <summary>
	/// Hides the GameObject this script sits on, so it gets no more presses until it is made active
	/// again.
	/// </summary>
	public virtual void  Deactivate (){
		gameObject.SetActive(false);
	}
}
