/*
 * Cycles a label through comma-separated options on each click and copies the chosen index into
 * the TSS_GLB setting selected by this object's name. Awake splits the options, then either
 * restores the index stored in TSS_GLB (retainState) or resets to the first option and writes that
 * out. Clicks, SetSelectedOptionIndex and ResetToggleButton all update the label first and then
 * call SetGlobalState, so the label and the global stay in step.
 */
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public class TSS_Toggle_Button : MonoBehaviour {
	public GameObject toggleLabel;
	/// <summary>
	/// Comma-separated option texts; for "Off,On", index 0 is Off and 1 is On, so their order must
	/// match the values the matching TSS_GLB field uses.
	/// </summary>
	public string toggleOptions = string.Empty;
	public bool retainState;

	public Array toggleOptionsArray = new Array();

	private int firstOption;
	private int lastOption;
	/// <summary>
	/// Index into toggleOptionsArray, and also the exact value stored in TSS_GLB.
	/// </summary>
	private int selectedOption;
	private string toggleButtonName;
	
	public virtual void  Awake (){
		// Splits on the first character of ",", the comma; spaces around options are kept in the
		// label text.
		toggleOptionsArray = toggleOptions.Split(","[0]);
		firstOption = 0;
		// With a single option, lastOption is 0 and clicks stay on it.
		lastOption = toggleOptionsArray.length-1;
		toggleButtonName = this.name;
		// Runs even when retainState is false; it already sets the label and writes the same value
		// back, and the else branch then overwrites both with the first option.
		GetGlobalState();
		if (retainState) {
			((UILabel)toggleLabel.GetComponent(typeof(UILabel))).text = (string)RuntimeServices.Coerce(toggleOptionsArray[selectedOption], typeof(string));
		}
		else {
			((UILabel)toggleLabel.GetComponent(typeof(UILabel))).text = (string)RuntimeServices.Coerce(toggleOptionsArray[firstOption], typeof(string));
			selectedOption = firstOption;
			SetGlobalState();
		}
	}
	
	/// <summary>
	/// The GameObject's name picks the TSS_GLB field; a name with no case leaves selectedOption as
	/// it is, 0 on a fresh object.
	/// </summary>
	public virtual void  GetGlobalState (){
		switch (toggleButtonName) {
			case "RTYPE_Button":
				SetSelectedOptionIndex(TSS_GLB.raceType);
				break;
			case "DISTANCE_Button":
				SetSelectedOptionIndex(TSS_GLB.raceDistance);
				break;
			case "TSPEED_Button":
				SetSelectedOptionIndex(TSS_GLB.treeSpeed);
				break;
			case "TMODE_Button":
				SetSelectedOptionIndex(TSS_GLB.treeType);
				break;
			case "INTERFACE_Button":
				SetSelectedOptionIndex(TSS_GLB.interfaceOnOff);
				break;
			case "SPEED_Button":
				SetSelectedOptionIndex(TSS_GLB.playBackSpeed);
				break;
			case "SOUND_Button":
				SetSelectedOptionIndex(TSS_GLB.soundOnOff);
				break;
			case "CAMERA_MODE_Button":
				SetSelectedOptionIndex(TSS_GLB.cameraMode);
				break;
			case "VEHICLE_Button":
				SetSelectedOptionIndex(TSS_GLB.selectedVehicle);
				break;
			case "PAUSE_Button":
				SetSelectedOptionIndex(TSS_GLB.pauseResume);
				break;
			case "AUTO_PAUSE_Button":
				SetSelectedOptionIndex(TSS_GLB.autoPause);
				break;
		}
	}
	
	/// <summary>
	/// Writes selectedOption straight into the global chosen by name, so other scripts reading
	/// TSS_GLB see the change at once; unknown names write nothing.
	/// </summary>
	public virtual void  SetGlobalState (){
		switch (toggleButtonName) {
			case "RTYPE_Button":
				TSS_GLB.raceType = selectedOption;
				// The race-type label managed by TSS_UI_Manager is refreshed only when the
				// time-slip scene is loaded.
				if (Application.loadedLevelName == "02_TimeSlipScreen") {
					((TSS_UI_Manager)GameObject.Find("TSS_Input_Manager").GetComponent(typeof(TSS_UI_Manager))).UpdateRTypeLabel(selectedOption);
				}
				break;
			case "DISTANCE_Button":
				TSS_GLB.raceDistance = selectedOption;
				break;
			case "TSPEED_Button":
				TSS_GLB.treeSpeed = selectedOption;
				break;
			case "TMODE_Button":
				TSS_GLB.treeType = selectedOption;
				break;
			case "INTERFACE_Button":
				TSS_GLB.interfaceOnOff = selectedOption;
				break;
			case "SPEED_Button":
				TSS_GLB.playBackSpeed = selectedOption;
				break;
			case "SOUND_Button":
				TSS_GLB.soundOnOff = selectedOption;
				break;
			case "CAMERA_MODE_Button":
				TSS_GLB.cameraMode = selectedOption;
				break;
			case "VEHICLE_Button":
				TSS_GLB.selectedVehicle = selectedOption;
				break;
			case "PAUSE_Button":
				TSS_GLB.pauseResume = selectedOption;
				break;
			case "AUTO_PAUSE_Button":
				TSS_GLB.autoPause = selectedOption;
				break;
		}
	}
	
	public virtual void  OnClick (){
		selectedOption++;
		// Wraps after the last option: with three options, clicks go 0, 1, 2, 0.
		if (selectedOption > lastOption) {
			selectedOption = firstOption;
		}
		((UILabel)toggleLabel.GetComponent(typeof(UILabel))).text = (string)RuntimeServices.Coerce(toggleOptionsArray[selectedOption], typeof(string));
		SetGlobalState();
	}
	
	public virtual int GetSelectedOptionIndex (){
		return selectedOption;
	}
	
	/// <summary>
	/// Returns the raw array entry for the given index, not necessarily the selected one.
	/// </summary>
	public virtual object GetSelectedOptionText ( int index  ){
		return toggleOptionsArray[index];
	}
	
	/// <summary>
	/// Expects an index in 0..lastOption, the same range OnClick keeps; it updates the label and
	/// then pushes the value to TSS_GLB.
	/// </summary>
	public virtual void  SetSelectedOptionIndex ( int index  ){
		selectedOption = index;
		((UILabel)toggleLabel.GetComponent(typeof(UILabel))).text = (string)RuntimeServices.Coerce(toggleOptionsArray[selectedOption], typeof(string));
		SetGlobalState();
	}
	
	/// <summary>
	/// Index 0 is also firstOption, so this matches the state Awake sets when retainState is false.
	/// </summary>
	public virtual void  ResetToggleButton (){
		selectedOption = 0;
		((UILabel)toggleLabel.GetComponent(typeof(UILabel))).text = (string)RuntimeServices.Coerce(toggleOptionsArray[selectedOption], typeof(string));
		SetGlobalState();
	}
}
