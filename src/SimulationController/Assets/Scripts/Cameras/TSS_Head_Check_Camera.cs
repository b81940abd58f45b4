/*
 * Turns a lane camera toward the other lane's vehicle only while a button is held. Start saves the
 * starting rotation and the opposite vehicle's transform. ButtonDown starts the aiming in
 * LateUpdate, and ButtonUp stops it and restores the saved rotation.
 */
using System;
using UnityEngine;

[Serializable]
public class TSS_Head_Check_Camera : MonoBehaviour {
	public GameObject raceControl;
	public int myLane;
	bool animateCamera = false;
	Component otherLaneTransform;
	Quaternion currentRotation;
			
	// Use this for initialization
	public void Start () 
	{
		currentRotation = transform.rotation;
		if (myLane == TSS_GLB.LEFT_LANE)
		{
			otherLaneTransform = ((TSS_Race_Control)raceControl.GetComponent(typeof(TSS_Race_Control))).GetVehicle(TSS_GLB.RIGHT_LANE).transform;
		} else {
			otherLaneTransform = ((TSS_Race_Control)raceControl.GetComponent(typeof(TSS_Race_Control))).GetVehicle(TSS_GLB.LEFT_LANE).transform;
		}
	}
	
	// Update is called once per frame
	public void LateUpdate () 
	{
		if (animateCamera == true)
		{
			transform.LookAt((Transform)otherLaneTransform);
		}
	}
	
	public void ButtonDown () 
	{
		animateCamera = true;
	}
	
	public void ButtonUp () 
	{
		// Restoring is needed because LookAt left the camera turned toward the other vehicle.
		transform.rotation = currentRotation;
		animateCamera = false;
	}
}
