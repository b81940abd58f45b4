/*
 * Waits waitForSeconds after the object starts, then loads the scene named by sceneName in place
 * of the current one.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class TSS_Load_Scene : MonoBehaviour {
	public float waitForSeconds = 1;
	public string sceneName;
	
	// Use this for initialization
	public IEnumerator Start () 
	{
		yield return new WaitForSeconds(waitForSeconds);
		Application.LoadLevel(sceneName);
	}
}
