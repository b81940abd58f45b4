/*
 * Deactivates its own game object on Awake when TSS_GLB.appType equals TSS_GLB.TSS_CREWCHIEF_WWW.
 */
using UnityEngine;

[System.Serializable]
public class TSS_Button_Disable : MonoBehaviour {
	public virtual void  Awake (){
		if (TSS_GLB.appType == TSS_GLB.TSS_CREWCHIEF_WWW) {
			gameObject.SetActive(false);
		}
	}
}
