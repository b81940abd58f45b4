/*
 * On mouse down, calls the host page's TSS_OpenWebsiteInFrame JavaScript function with webAddress.
 */
using UnityEngine;

[System.Serializable]
public class TSS_Open_Website : MonoBehaviour {
public string webAddress;
	
	public virtual void  OnMouseDown (){
		Application.ExternalCall("TSS_OpenWebsiteInFrame", webAddress);
	}
}
