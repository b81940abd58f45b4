/*
 * Keeps the head-check button hidden at start, then on each click shows it only while the global
 * camera mode is LOOK_AHEAD and hides it otherwise.
 */
using UnityEngine;

[System.Serializable]
public class TSS_Head_Check_Button : MonoBehaviour {
	public GameObject headCheckButton;

	public virtual void  Start (){ 
		headCheckButton.SetActive(false);
	}

	public virtual void  OnClick (){
		if (TSS_GLB.cameraMode == TSS_GLB.LOOK_AHEAD) {
			headCheckButton.SetActive(true);
		}
		else if (headCheckButton.active) {
			headCheckButton.SetActive(false);
		}
	}
}
