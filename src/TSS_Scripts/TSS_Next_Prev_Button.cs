/*
 * On click, passes the inspector-set buttPressType to DisplayTimeSlipData on the TSS_UI_Manager
 * attached to simManagetObj.
 */
using UnityEngine;

[System.Serializable]
public class TSS_Next_Prev_Button : MonoBehaviour {
	public GameObject simManagetObj;
	public int buttPressType;

	public virtual void  OnClick (){
		((TSS_UI_Manager)simManagetObj.GetComponent(typeof(TSS_UI_Manager))).DisplayTimeSlipData(buttPressType);
	}
}
