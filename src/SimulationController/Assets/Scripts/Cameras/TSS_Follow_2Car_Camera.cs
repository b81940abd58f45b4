/*
 * Aims the camera at whichever vehicle TSS_GLB.selectedVehicle names, re-reading the selection
 * every frame in LateUpdate, while Start caches both lane vehicles' transforms. If the selection
 * matches neither lane constant, the camera keeps its last rotation.
 */
using System;
using UnityEngine;

[Serializable]
public class TSS_Follow_2Car_Camera : MonoBehaviour {
    public GameObject raceControl;
    Transform leftLaneVehicle;
    Transform rightLaneVehicle;
    
	// Use this for initialization
	public void Start () 
	{
		leftLaneVehicle = ((TSS_Race_Control)raceControl.GetComponent(typeof(TSS_Race_Control))).GetVehicle(TSS_GLB.LEFT_LANE).transform;
		rightLaneVehicle = ((TSS_Race_Control)raceControl.GetComponent(typeof(TSS_Race_Control))).GetVehicle(TSS_GLB.RIGHT_LANE).transform;
	}
	
	// Update is called once per frame
	public void LateUpdate () 
	{
		int vehicle = TSS_GLB.selectedVehicle;
		if (vehicle == TSS_GLB.LEFT_LANE_VEHICLE)
		{
				transform.LookAt(leftLaneVehicle);
		}
		else if (vehicle == TSS_GLB.RIGHT_LANE_VEHICLE)
		{
				transform.LookAt(rightLaneVehicle);
		}		
	}
}
