/*
 * Cycles a label through the comma-separated options list. Each click advances the index and wraps
 * past the last option back to firstOption. The index is the stored value, and Awake must split
 * the list before any set call.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class TSS_Toggle_Field : MonoBehaviour {
	public string options;
	UnityScript.Lang.Array optionsArr = new UnityScript.Lang.Array();
	UILabel labelText;
	public bool canDisable;
	int currentIndex;
	int maxOptions;
	int firstOption;
	
	public void Awake () 
	{
		labelText = (UILabel)transform.FindChild("Label").GetComponent(typeof(UILabel));
		optionsArr = options.Split(',');
		// maxOptions is the last valid index, so for "Off,On" it is 1.
		maxOptions = optionsArr.length - 1;
	}
	
	public void OnClick () 
	{
		currentIndex++;
		// firstOption is private and never assigned, so it stays 0 and the cycle restarts at the
		// first option.
		if (currentIndex > maxOptions)
		{
			currentIndex = firstOption;
		}
		SetFieldValue(currentIndex);
	}
	
	public void SetFieldValue (string selectedOption) 
	{
		// The string is parsed as an index and is not matched against option text.
		currentIndex = UnityBuiltins.parseInt(selectedOption);		
		labelText.text = ((string)optionsArr[currentIndex]);
	}
	
	public void SetFieldValue (int selectedOption) 
	{
		currentIndex = selectedOption;		
		labelText.text = ((string)optionsArr[currentIndex]);
	}	
	
	public int GetFieldValue () 
	{
		return currentIndex;
	}		
	
	public string GetSelectedOption ()
	{
		return labelText.text;
	} 
	
	public void DisableUIElement () 
	{
		if (canDisable)
		{
			((UIButton)(gameObject.GetComponent(typeof(UIButton)))).isEnabled = false;
		}
	}
}
