/*
 * On click, starts RunSim on the TSS_UI_Manager found on TSS_Input_Manager, as a coroutine owned
 * by this button, so deactivating the button stops it.
 */
using UnityEngine;

[System.Serializable]
public class TSS_Run_Sim_Button : MonoBehaviour {
	public virtual void  OnClick (){
		StartCoroutine(((TSS_UI_Manager)GameObject.Find("TSS_Input_Manager").GetComponent(typeof(TSS_UI_Manager))).RunSim());
	}
}
