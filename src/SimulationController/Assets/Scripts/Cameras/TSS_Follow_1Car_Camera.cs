/*
 * Keeps a lane camera aimed at the vehicle in the other lane. Start finds the opposite lane's
 * vehicle transform through the race control, and LateUpdate turns toward it after the vehicles
 * have moved that frame.
 */
using System;
using UnityEngine;

[Serializable]
public class TSS_Follow_1Car_Camera : MonoBehaviour {
	public GameObject raceControl;
	public int myLane;
	Component otherLaneTransform;
			
	// Use this for initialization
	public void Start () 
	{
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
		 transform.LookAt((Transform)otherLaneTransform);
	}
}
