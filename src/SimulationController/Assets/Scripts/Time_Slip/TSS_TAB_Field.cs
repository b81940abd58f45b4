/*
 * Marks an input field and names the field that Tab should move to next.
 */
using System;
using UnityEngine;

[Serializable]
public class TSS_TAB_Field : MonoBehaviour {
	public GameObject nextField;
	
	public GameObject GetNextField () 
	{
		return nextField;
	}
}
