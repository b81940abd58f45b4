/*
 * On click, asks the platform to open a mailto link built from emailAddress and emailSubject.
 */
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class TSS_Email_Button : MonoBehaviour {
	public string emailAddress;
	public string emailSubject;

	public virtual void  OnClick (){
		// Boo's op_Addition joins the parts in order: mailto:, the address, ?subject=, then the
		// subject.
		Application.OpenURL(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("mailto:", emailAddress), "?subject="), emailSubject));
	}
}
