/*
 * Sends a click to the static TSS_UI_Manager.uiManager according to the buttonFunction chosen in
 * the inspector. Other code can disable or hide the button unless canDisable or canHide has been
 * cleared.
 */
using UnityEngine;

[System.Serializable]
public class TSS_UI_Button : MonoBehaviour {
	public ButtonFunction buttonFunction;
	public bool canDisable = true;
	public bool canHide = true;

	
	public virtual void  OnClick (){
		switch (buttonFunction) {
			case ButtonFunction.Next:
				TSS_UI_Manager.uiManager.NextTimeSlip();
				break;
			case ButtonFunction.Previous:
				TSS_UI_Manager.uiManager.PreviousTimeSlip();
				break;
			case ButtonFunction.Clear:
				TSS_UI_Manager.uiManager.ClearTimeSlip();
				break;
			case ButtonFunction.Save:
				TSS_UI_Manager.uiManager.SaveTimeSlip();
				break;
			case ButtonFunction.Refresh:
				TSS_UI_Manager.uiManager.RefreshTimeSlip();
				break;
			case ButtonFunction.Simulate:
				// Simulate runs as a coroutine owned by this button, so hiding the button through
				// HideUIElement stops it.
				StartCoroutine(TSS_UI_Manager.uiManager.Simulate());
				break;
		}
	}
	
	/// <summary>
	/// Turns off the UIButton's isEnabled but leaves the object active. canDisable set to false
	/// makes this a no-op.
	/// </summary>
	public virtual void  DisableUIElement (){
		if (canDisable) {
			((UIButton)gameObject.GetComponent(typeof(UIButton))).isEnabled = false;
		}
	}
	
	/// <summary>
	/// Deactivates the whole object through NGUITools, unless canHide is false.
	/// </summary>
	public virtual void  HideUIElement (){
		if (canHide) {
			NGUITools.SetActive(gameObject, false);
		}
	}
}
