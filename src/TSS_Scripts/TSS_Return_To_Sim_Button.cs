/*
 * On click, waits one second, hides the HEAD_CHECK_Button object if it can be found, then switches
 * the camera back to the sim screen.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TSS_Return_To_Sim_Button : MonoBehaviour {
	private TSS_Camera_Control cameraControl;
	
	public virtual void  Start (){
		cameraControl = (TSS_Camera_Control)GameObject.Find("TSS_Camera_Control").GetComponent(typeof(TSS_Camera_Control));
	}
	
	public virtual IEnumerator OnClick (){
		yield return new WaitForSeconds(1f);
		// GameObject.Find returns only active objects, so this check skips the hide when the
		// button is already inactive or absent.
		if (GameObject.Find("HEAD_CHECK_Button") != null) {
			GameObject.Find("HEAD_CHECK_Button").SetActive(false);
		}
		cameraControl.ShowSimScreen();
	}
}
