/*
 * On click, shows or hides the sim interface's button panel according to the shared
 * TSS_GLB.interfaceOnOff value, which this script reads but does not change. Start must run before
 * a click.
 */
using UnityEngine;

[System.Serializable]
public class TSS_Show_Hide_Button : MonoBehaviour {
	private TSS_Sim_Interface currentInterface;
	private UIButton parrentButtonScript;
	
	public virtual void  Start (){
		currentInterface = (TSS_Sim_Interface)GameObject.Find("TSS_Sim_Interface").GetComponent(typeof(TSS_Sim_Interface));
		parrentButtonScript = (UIButton)gameObject.GetComponent(typeof(UIButton));
	}
	
	public virtual void  OnClick (){
		int interfaceState = TSS_GLB.interfaceOnOff;
		// INTERFACE_OFF passes false and INTERFACE_ON passes true to ShowButtonPanel, together
		// with this object's UIButton. Any other value does nothing.
		if (interfaceState == TSS_GLB.INTERFACE_OFF) {
				currentInterface.ShowButtonPanel(false, parrentButtonScript);
		} else if (interfaceState == TSS_GLB.INTERFACE_ON) {
				currentInterface.ShowButtonPanel(true, parrentButtonScript);
		}
	}
}
