/*
 * On click, waits one second of scaled game time, then loads the scene named in sceneToLoad.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TSS_Load_Scene_Button : MonoBehaviour {
	public string sceneToLoad;

	public virtual IEnumerator OnClick (){
		yield return new WaitForSeconds(1f);
		Application.LoadLevel(sceneToLoad);
	}
}
