/*
 * On start, requests the configured url once and logs the response text when the download
 * finishes.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class TSS_Comms_Manager : MonoBehaviour {
	public string url = "http://tss-comms.example/comms/hello.php";
	
	public IEnumerator Start () 
	{
	    WWW www = new WWW(url);
	    yield return www;
		Debug.Log("WWW Text: "+www.text);
	}
}
