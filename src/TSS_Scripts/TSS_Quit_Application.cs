/*
 * Quits the application four seconds of scaled game time after this object starts.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TSS_Quit_Application : MonoBehaviour {
	public virtual IEnumerator Start (){
		yield return new WaitForSeconds(4.0f);
		Application.Quit();
	}
}
