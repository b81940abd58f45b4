/*
 * Holds an overhead camera at a fixed height and slides it along z to stay with the selected
 * vehicle. Start sets y to cameraAltitude once, and LateUpdate copies the chosen vehicle's z plus
 * zOffset each frame, leaving x and y alone.
 */
using System;
using UnityEngine;

[Serializable]
public class TSS_Look_Down_Camera : MonoBehaviour {
	public GameObject raceControl;
	Transform leftLaneVehicle;
	Transform rightLaneVehicle;    
	public float cameraAltitude = 70;
	public float zOffset = -10;
    
	// Use this for initialization
	public void Start () 
	{
		leftLaneVehicle = ((TSS_Race_Control)raceControl.GetComponent(typeof(TSS_Race_Control))).GetVehicle(TSS_GLB.LEFT_LANE).transform;
		rightLaneVehicle = ((TSS_Race_Control)raceControl.GetComponent(typeof(TSS_Race_Control))).GetVehicle(TSS_GLB.RIGHT_LANE).transform;
		//Setup the initial settings.
		Vector3 temp = transform.position;
		temp.y = cameraAltitude;
		transform.position = temp;		
	}
	
	// Update is called once per frame
	public void LateUpdate () 
	{
		int vehicle = TSS_GLB.selectedVehicle;
		if (vehicle == TSS_GLB.LEFT_LANE_VEHICLE)
		{
				// With the default offset of -10, a vehicle at z = 500 puts the camera at z = 490,
				// just behind it.
				float leftLanePos = leftLaneVehicle.position.z + zOffset;
				Vector3 loc = transform.position;
				loc.z = leftLanePos;
				transform.position = loc;
		}
		else if (vehicle == TSS_GLB.RIGHT_LANE_VEHICLE)
		{
				float rightLanePos = rightLaneVehicle.position.z + zOffset;
				Vector3 roc = transform.position;
				roc.z = rightLanePos;
				transform.position = roc;
		}		
	}
}
