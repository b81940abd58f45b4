/*
 * Moves UI selection between tagged input fields on Tab. Start collects every object tagged
 * TAB_Field, and on each Tab press Update finds the selected field among them and selects its next
 * field.
 */
using System;
using UnityEngine;

[Serializable]
public class TSS_TAB_Manager : MonoBehaviour {

	public GameObject cameraInputLayer;
	GameObject[] inputFields;
	
	public void Start () 
	{
		inputFields = GameObject.FindGameObjectsWithTag("TAB_Field");
	}

	// Update is called once per frame
	public void Update () 
	{	
		if (Input.GetKeyDown(KeyCode.Tab))
		{
			GameObject current = UICamera.selectedObject;
			foreach (GameObject inputField in inputFields) {
				// If the selected object is not one of the fields found at Start, Tab does
				// nothing.
				if (current == inputField)
				{
					GameObject nextField = ((TSS_TAB_Field)current.GetComponent(typeof(TSS_TAB_Field))).GetNextField();
					UICamera.selectedObject = nextField;
					break;				
				}					
			}
		}
	}
}
