/*
 * Caches the child Label's UILabel in Awake, then sets and reads its text, so calls before Awake
 * fail.
 */
using System;
using UnityEngine;

[Serializable]
public class TSS_Text_Field : MonoBehaviour {
	UILabel labelText;
	
	public void Awake () 
	{
		labelText = (UILabel)transform.FindChild("Label").GetComponent(typeof(UILabel));
	}
	
	public void SetFieldValue (string fieldValue) 
	{
		labelText.text = fieldValue;
	}
	
	public string GetFieldValue () 
	{
		return labelText.text;
	}
}
