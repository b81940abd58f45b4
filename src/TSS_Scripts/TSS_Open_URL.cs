/*
 * On click, asks the hosting web page to run its TSS_OpenWebsite JavaScript function with
 * externalURL.
 */
using UnityEngine;

[System.Serializable]
public class TSS_Open_URL : MonoBehaviour {
	public string externalURL;
	
	public virtual void  OnClick (){
		Application.ExternalCall("TSS_OpenWebsite", externalURL);
	}
}
