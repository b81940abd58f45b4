/*
 * Drives which scene camera is live during the simulated race and which UI screen is shown. Start
 * looks up both lane vehicles and every object tagged "cam" through the race-control object,
 * places the race result camera, then calls ShowSimScreen, which resets the race and reads the
 * camera mode from the mode toggle button. Each frame in TV mode 01, Update picks a track camera
 * from the vehicles' average position; other modes pick one fixed camera once, through
 * SwitchCameraMode. CamSwap is the one place that enables a camera and records it as
 * currentCamera, which GetCurrentCamPos exposes.
 */
using System;
using UnityEngine;

[Serializable]
public partial class TSS_Camera_Control : MonoBehaviour {
	public GameObject raceControl;
	public GameObject simScreenUI;
	public GameObject raceResultScreenUI;	    
	GameObject leftLaneVehicle; 	
	GameObject rightLaneVehicle;	
	int raceDistanceInFeet; 
	/// <summary>
	/// Holds the array from FindGameObjectsWithTag; CamSwap casts it back to GameObject[], so Start
	/// must set it before any swap.
	/// </summary>
	object cameras;
	/// <summary>
	/// Feet added to the race distance to place the race result camera; with a 1320 foot race it
	/// sits at z = 1300.
	/// </summary>
	int raceResultCamOffset = -20;
	Camera currentCamera;
	
	//Track position values
	int trackCam02Pos;
	int trackCam03Pos;
	int trackCam04Pos;
	int trackCam05Pos;
    	    
	public void Start ()
    	{
    		// Start must run before Update or any camera swap, because TVMode01 reads both lane
    		// vehicles and CamSwap iterates the cameras found here.
    		leftLaneVehicle = ((TSS_Race_Control)raceControl.GetComponent(typeof(TSS_Race_Control))).GetVehicle(TSS_GLB.LEFT_LANE);
		rightLaneVehicle = ((TSS_Race_Control)raceControl.GetComponent(typeof(TSS_Race_Control))).GetVehicle(TSS_GLB.RIGHT_LANE);
		cameras = GameObject.FindGameObjectsWithTag("cam");
		// ShowSimScreen, called at the end of Start, overwrites this mode with the toggle button's
		// selected index.
		TSS_GLB.cameraMode = TSS_GLB.TV_MODE_01;
		raceDistanceInFeet = ((TSS_Race_Control)raceControl.GetComponent(typeof(TSS_Race_Control))).GetRaceDistance();
		// Track_Cam_01 counts as the current camera until the first CamSwap replaces it.
		currentCamera = (Camera)GameObject.Find("Track_Cam_01").GetComponent(typeof(Camera));
		// PositionRaceResultCam reads raceDistanceInFeet, so it has to follow the GetRaceDistance
		// call above.
		PositionRaceResultCam();
		ShowSimScreen();
    	}
    	    	    	                
	public void Update ()
	{
	    	// Only TV mode 01 reselects a camera every frame; other modes keep whatever camera
	    	// SwitchCameraMode chose.
	    	if (TSS_GLB.cameraMode == TSS_GLB.TV_MODE_01)
		{
			TVMode01 ();
		}
	}	
        		    	
	public void SwitchCameraMode () 
	{
		int mode = TSS_GLB.cameraMode;
		// TV mode 01 swaps nothing here because Update handles it each frame. Lane-specific modes
		// choose the left camera only for the left vehicle, and any other selection falls to the
		// right lane camera. A mode that matches no branch leaves the current camera unchanged.
		if (mode == TSS_GLB.TV_MODE_01)
		{
		}
		else if (mode == TSS_GLB.LOOK_AHEAD)
		{
				if (TSS_GLB.selectedVehicle == TSS_GLB.LEFT_LANE_VEHICLE)
				{
					CamSwap("Left_Lane_Driver_Cam");
				}
				else
				{
					CamSwap("Right_Lane_Driver_Cam");
				}
		}
		else if (mode == TSS_GLB.WATCH_OPPONENT)
		{
				if (TSS_GLB.selectedVehicle == TSS_GLB.LEFT_LANE_VEHICLE)
				{
					CamSwap("Left_Lane_Follow_Opponent_Cam");
				}
				else
				{
					CamSwap("Right_Lane_Follow_Opponent_Cam");
				}
		}
		else if (mode == TSS_GLB.LOOK_DOWN)
		{
				CamSwap("Look_Down_Cam");
		}
		else if (mode == TSS_GLB.RACE_RESULT)
		{
				CamSwap("Race_Result_Cam");
		}					
	}
	
	public void TVMode01 () 
	{
		//Find out where the vehicles are.
		float leadVehiclePosition = ((TSS_Race_Vehicle)leftLaneVehicle.GetComponent(typeof(TSS_Race_Vehicle))).GetPosition();
		float followVehiclePosition = ((TSS_Race_Vehicle)rightLaneVehicle.GetComponent(typeof(TSS_Race_Vehicle))).GetPosition();	
		
		//If the vehicles are 500 feet past the end of track, display the readout board.	
		if ((leadVehiclePosition + followVehiclePosition) / 2 > raceDistanceInFeet + 500)
		{
			CamSwap("Readout_Board_Cam");
		}	
		//If the vehicles are within 200 feet of the end of track, display track camera 5.		
		else if ((leadVehiclePosition + followVehiclePosition) / 2 > raceDistanceInFeet - 200)
		{
			CamSwap("Track_Cam_05");
		}
		//If the vehicles are 1/3rd of the way down the track, display track camera 3.		
		else if ((leadVehiclePosition + followVehiclePosition) / 2 > raceDistanceInFeet / 3)
		{
			CamSwap("Track_Cam_03");
		}	
		//If the vehicles are past 100 feet, display track camera 2.		
		else if ((leadVehiclePosition + followVehiclePosition) / 2 > 100)
		{
			CamSwap("Track_Cam_02");
		}		
		//If the vehicles are not yet at 100 feet, display track camera 1.		
		else if ((leadVehiclePosition + followVehiclePosition) / 2 < 100)
		{
			CamSwap("Track_Cam_01");
		}
	}
	
	/// <summary>
	/// Moves track cameras 2 to 5 along z to suit TSS_GLB.raceDistance and keeps their x and y.
	/// Camera 5 sits on the finish distance and camera 4 beyond it, for example 1320 and 1400 for
	/// RD1320. A distance matching none of the three constants moves nothing.
	/// </summary>
	public void SetUpCameras ()
	{
		//Get the race distance.
		int raceDistance = TSS_GLB.raceDistance;
		
		if (raceDistance == TSS_GLB.RD1320)
		{
			float trackCam02Pos = 400;
			// A Transform's position is returned as a Vector3 struct copy, so z is changed on the
			// copy and the whole vector is written back.
			Vector3 temp = ((Transform)GameObject.Find("Track_Cam_02").GetComponent(typeof(Transform))).position;
			temp.z = trackCam02Pos;
			((Transform)GameObject.Find("Track_Cam_02").GetComponent(typeof(Transform))).position = temp;	
			
			float trackCam03Pos = 800;
			temp = ((Transform)GameObject.Find("Track_Cam_03").GetComponent(typeof(Transform))).position;
			temp.z = trackCam03Pos;
			((Transform)GameObject.Find("Track_Cam_03").GetComponent(typeof(Transform))).position = temp;

			float trackCam04Pos = 1400;
			temp = ((Transform)GameObject.Find("Track_Cam_04").GetComponent(typeof(Transform))).position;
			temp.z = trackCam04Pos;
			((Transform)GameObject.Find("Track_Cam_04").GetComponent(typeof(Transform))).position = temp;

			float trackCam05Pos = 1320;
			temp = ((Transform)GameObject.Find("Track_Cam_05").GetComponent(typeof(Transform))).position;
			temp.z = trackCam05Pos;
			((Transform)GameObject.Find("Track_Cam_05").GetComponent(typeof(Transform))).position = temp;
		}
		else if (raceDistance == TSS_GLB.RD1000)
		{
			float trackCam02Pos = 400;
			Vector3 temp = ((Transform)GameObject.Find("Track_Cam_02").GetComponent(typeof(Transform))).position;
			temp.z = trackCam02Pos;
			((Transform)GameObject.Find("Track_Cam_02").GetComponent(typeof(Transform))).position = temp;	
			
			float trackCam03Pos = 600;
			temp = ((Transform)GameObject.Find("Track_Cam_03").GetComponent(typeof(Transform))).position;
			temp.z = trackCam03Pos;
			((Transform)GameObject.Find("Track_Cam_03").GetComponent(typeof(Transform))).position = temp;

			float trackCam04Pos = 1100;
			temp = ((Transform)GameObject.Find("Track_Cam_04").GetComponent(typeof(Transform))).position;
			temp.z = trackCam04Pos;
			((Transform)GameObject.Find("Track_Cam_04").GetComponent(typeof(Transform))).position = temp;

			float trackCam05Pos = 1000;
			temp = ((Transform)GameObject.Find("Track_Cam_05").GetComponent(typeof(Transform))).position;
			temp.z = trackCam05Pos;
			((Transform)GameObject.Find("Track_Cam_05").GetComponent(typeof(Transform))).position = temp;			
		}
		else if (raceDistance == TSS_GLB.RD660)
		{
			float trackCam02Pos = 200;
			Vector3 temp = ((Transform)GameObject.Find("Track_Cam_02").GetComponent(typeof(Transform))).position;
			temp.z = trackCam02Pos;
			((Transform)GameObject.Find("Track_Cam_02").GetComponent(typeof(Transform))).position = temp;	
			
			float trackCam03Pos = 400;
			temp = ((Transform)GameObject.Find("Track_Cam_03").GetComponent(typeof(Transform))).position;
			temp.z = trackCam03Pos;
			((Transform)GameObject.Find("Track_Cam_03").GetComponent(typeof(Transform))).position = temp;

			float trackCam04Pos = 760;
			temp = ((Transform)GameObject.Find("Track_Cam_04").GetComponent(typeof(Transform))).position;
			temp.z = trackCam04Pos;
			((Transform)GameObject.Find("Track_Cam_04").GetComponent(typeof(Transform))).position = temp;

			float trackCam05Pos = 660;
			temp = ((Transform)GameObject.Find("Track_Cam_05").GetComponent(typeof(Transform))).position;
			temp.z = trackCam05Pos;
			((Transform)GameObject.Find("Track_Cam_05").GetComponent(typeof(Transform))).position = temp;						
		}		
	}
	
	public void PositionRaceResultCam ()
	{
		// With the -20 offset the race result camera sits 20 feet short of the finish.
		int position = raceDistanceInFeet + raceResultCamOffset;
		Vector3 temp = ((Transform)GameObject.Find("Race_Result_Cam").GetComponent(typeof(Transform))).position;
		temp.z = position;
		((Transform)GameObject.Find("Race_Result_Cam").GetComponent(typeof(Transform))).position = temp;
	}
	
	public Transform GetCurrentCamPos () 
	{
		return currentCamera.transform;
	}
	
	//Turn on the named camera and turn off the other cameras.
	public void CamSwap (string cameraName)
	{
		// Each tagged camera is enabled only if its name matches, so one name leaves one camera
		// on. An unmatched name turns every camera off and keeps the old currentCamera. If two
		// cameras share the name, both are enabled and the later one becomes current.
		foreach (GameObject cam in (GameObject[])cameras)
		{
			((Camera)cam.GetComponent(typeof(Camera))).enabled = (cam.name == cameraName);
			if (cam.name == cameraName)
				currentCamera = (Camera)cam.GetComponent(typeof(Camera));
		}
	}
	
	//Show the race results from the race result camera with the vehicles placed at the finish line.
	public void ShowRaceResultScreen ()
	{
		// The mode must be set before SwitchCameraMode, which reads it to choose Race_Result_Cam.
		TSS_GLB.cameraMode = TSS_GLB.RACE_RESULT;
		SwitchCameraMode();
		((TSS_Race_Control)raceControl.GetComponent(typeof(TSS_Race_Control))).DisplayRaceResults();
		// Screens are swapped by enabling the result UI's camera and disabling the sim UI's
		// camera.
		ShowUI(raceResultScreenUI, true);
		ShowUI(simScreenUI, false);
	}
	
	//Show the simulation, reset to the line, with the camera of the mode the camera mode button shows.
	public void ShowSimScreen ()
	{
		((TSS_Race_Control)raceControl.GetComponent(typeof(TSS_Race_Control))).ResetRace();
		ShowUI(simScreenUI, true);
		ShowUI(raceResultScreenUI, false);
		// The toggle's selected option index is used directly as the camera mode, so the button's
		// option order must match the TSS_GLB mode values.
		TSS_GLB.cameraMode = ((TSS_Toggle_Button)GameObject.Find("CAMERA_MODE_Button").GetComponent(typeof(TSS_Toggle_Button))).GetSelectedOptionIndex();
		SwitchCameraMode();
	}
	
	//A UI is shown or hidden by its camera.
	void ShowUI (GameObject ui, bool state)
	{
		((Camera)ui.GetComponentsInChildren(typeof(Camera))[0]).enabled = state;
	}
}
