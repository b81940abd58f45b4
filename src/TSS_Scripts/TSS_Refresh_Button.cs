/*
 * On click, refreshes the time slip through the static TSS_UI_Manager.uiManager, which must
 * already be set.
 */
using UnityEngine;

[System.Serializable]
public class TSS_Refresh_Button : MonoBehaviour {
	public virtual void  OnClick (){
		TSS_UI_Manager.uiManager.RefreshTimeSlip();
	}
}
