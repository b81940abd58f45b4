using UnityEngine;
using System.Collections;
using System.Globalization;

/// <summary>
/// Drives one two-lane race. Start works out every result from the lane data before anything moves.
/// Play replays the run by scheduling the tree, audio and vehicle launches. FixedUpdate advances
/// both vehicles on a shared clock.
/// </summary>
public class TSS_Race_Control : MonoBehaviour
{
	public GameObject christmasTree;
	public GameObject cameraControl;
	public GameObject readOutBoardLeft;
	public GameObject readOutBoardRight;
	public GameObject soundTimeControl;
	
	private GameObject leftLaneVehicle;
	private GameObject rightLaneVehicle;
	private GameObject dragsterBlue;
	private GameObject dragsterOrange;
	private GameObject camaroBlue;
	private GameObject camaroRed;
	
	private float handicap;
	private float totalTreeTime;
	private float treeSpeed;
	/// <summary>
	/// A full tree takes 3 × 0.4 = 1.2 s or 3 × 0.5 = 1.5 s. A pro tree takes 0.4 or 0.5 s.
	/// </summary>
	private int numberOfAmberBulbs	= 3; // we want the tree to always be the full tree
	
	// we want to hold on to these so we can display them in the results screen
	private int selectedTreeType;
	private int selectedTreeSpeed;
	private float MOVT;
	private float MOVD;
	private int whoFinishedFirst;
	private float leftLastDistance;
	private float rightLastDistance;
	private float delayToStartTree;
	private bool leftLaneFinished;
	private bool rightLaneFinished;
	private bool strobeRaceResultButton = true; // used to create strobing affect on RACE_RESULTS_Button, true means nonHover state
	private bool strobeWinLight = true; // used to strobe WIN readout on dashboard, true means visible state
	private bool winLightDisplayed = false; // used to prevent DisplayWinLight from being invoked more than once
	private int whoWon; // winner determined at the start of race, not the finish
	private bool leftLaneProcessed = false;	// protects RaceFinished call from being invoked more than once on left lane
	private bool rightLaneProcessed = false;	// protects RaceFinished call from being invoked more than once on right lane
	private float leftLaneStartTime;
	private float rightLaneStartTime;
	private float currentTime;
	
	private string leftLaneName;
	private string leftLaneNum;
	private float leftLaneDialIn;
	private float leftLaneRT;
	private float leftLaneET; // pull the ET from the data based on the race distance
	private float left60;
	private float left330;
	private float left660;
	private float left1000;
	private float left1320;
	
	private string rightLaneName;
	private string rightLaneNum;
	private float rightLaneDialIn;
	private float rightLaneRT;
	private float rightLaneET;
	private float right60;
	private float right330;
	private float right660;
	private float right1000;
	private float right1320;
	
	
	
	public void Awake ()
	{
		GameObject dragsterBlue = GameObject.Find("dragster_blue");
		GameObject dragsterOrange = GameObject.Find("dragster_orange");
		GameObject camaroBlue = GameObject.Find("camaro_blue");
		GameObject camaroRed = GameObject.Find("camaro_red");
		
		Debug.Log("LEFT LANE : " + TSS_GLB.leftLaneData[TSS_GLB.VEHICLE_TYPE]);
		Debug.Log("RIGHT LANE : " + TSS_GLB.rightLaneData[TSS_GLB.VEHICLE_TYPE]);
		
		// here is how the left lane is set
		object leftVehicleType = TSS_GLB.leftLaneData[TSS_GLB.VEHICLE_TYPE];
		// The lane data holds boxed objects, so object.Equals compares their values rather than
		// references.
		if(object.Equals(leftVehicleType, TSS_GLB.TOP_DRAGSTER))
		{
			leftLaneVehicle = dragsterBlue;
			// Only the other model for this lane is hidden. If no type matches, leftLaneVehicle is
			// never assigned.
			camaroBlue.SetActive(false);
		}
		else if(object.Equals(leftVehicleType, TSS_GLB.CAMARO_68))
		{
			leftLaneVehicle = camaroBlue;
			dragsterBlue.SetActive(false);
		}
		else
		{
			Debug.Log("No Matching Vehicle : " + TSS_GLB.leftLaneData[TSS_GLB.VEHICLE_TYPE]);
		}
		
		// here is how the right lane is set
		object rightVehicleType = TSS_GLB.rightLaneData[TSS_GLB.VEHICLE_TYPE];
		if(object.Equals(rightVehicleType, TSS_GLB.TOP_DRAGSTER))
		{
			rightLaneVehicle = dragsterOrange;
			camaroRed.SetActive(false);
		}
		else if(object.Equals(rightVehicleType, TSS_GLB.CAMARO_68))
		{
			rightLaneVehicle = camaroRed;
			dragsterOrange.SetActive(false);
		}
	}
	
	//CLASS FIELD PROPERTIES
	public GameObject GetVehicle(int lane)
	{
		// Any lane value other than LEFT_LANE returns the right vehicle.
		return lane == TSS_GLB.LEFT_LANE ? leftLaneVehicle : rightLaneVehicle;
	}
	
	public void Start()
	{
		// here we calculate the total tree time based upon the type of tree configuration. Full or Pro. We need
		// it to calculate the start times of the cars.
		totalTreeTime = CalculateTotalTreeTime();
		winLightDisplayed = false; // make sure we start this way when we start Unity
		TSS_GLB.simPaused = TSS_GLB.NOT_PAUSED; // make sure we are not in a paused state upon start of Unity
		// Picked once here, so every replay through Play reuses the same delay. Rounded to three
		// decimals, e.g. 1.23456 gives 1234.56, which rounds to 1235 and becomes 1.235 s.
		delayToStartTree = Mathf.Round(Random.Range(1.0f,2.0f)*1000)/1000; // time between 1 to 2 seconds before tree starts
		
		soundTimeControl.GetComponent<TSS_Sound_Time_Control>().ChangeTimeScale(TSS_GLB.FULL_SPEED);
		soundTimeControl.GetComponent<TSS_Sound_Time_Control>().SoundPauseResume(TSS_GLB.SOUND_ON);
		// reset the christmas tree
		christmasTree.GetComponent<TSS_Tree_Control>().ClearTree();
		cameraControl.GetComponent<TSS_Camera_Control>().SetUpCameras();
		leftLaneName = TSS_GLB.leftLaneData[TSS_GLB.RACER_NAME] as string;
		leftLaneNum = TSS_GLB.leftLaneData[TSS_GLB.RACER_NUM] as string;
		// The invariant culture makes a value such as "10.5" parse the same under any device
		// locale. A missing or non-numeric entry makes float.Parse throw, which stops Start.
		leftLaneDialIn = float.Parse(TSS_GLB.leftLaneData[TSS_GLB.RACE_HANDICAP]as string, CultureInfo.InvariantCulture);
		leftLaneRT = float.Parse(TSS_GLB.leftLaneData[TSS_GLB.REACTION_TIME] as string, CultureInfo.InvariantCulture);
		
		left60 = float.Parse(TSS_GLB.leftLaneData[TSS_GLB.FOOT_60] as string, CultureInfo.InvariantCulture);
		left330 = float.Parse(TSS_GLB.leftLaneData[TSS_GLB.FOOT_330] as string, CultureInfo.InvariantCulture);
		left660 = float.Parse(TSS_GLB.leftLaneData[TSS_GLB.FOOT_660] as string, CultureInfo.InvariantCulture);
		left1000 = float.Parse(TSS_GLB.leftLaneData[TSS_GLB.FOOT_1000] as string, CultureInfo.InvariantCulture);
		left1320 = float.Parse(TSS_GLB.leftLaneData[TSS_GLB.FOOT_1320] as string, CultureInfo.InvariantCulture);
		
		// Returns 0 when raceDistance matches none of the three known distances.
		leftLaneET = DetermineET(TSS_GLB.leftLaneData, TSS_GLB.raceDistance);
		
		leftLaneVehicle.GetComponent<TSS_Race_Vehicle>().CalculateRunData(leftLaneDialIn, leftLaneRT, left60, left330, left660, left1000, left1320);

		leftLaneVehicle.GetComponent<TSS_Vehicle_Audio>().InitiateAudio(leftLaneET);
			
		
		rightLaneName = TSS_GLB.rightLaneData[TSS_GLB.RACER_NAME] as string;
		rightLaneNum = TSS_GLB.rightLaneData[TSS_GLB.RACER_NUM] as string;
		rightLaneDialIn = float.Parse(TSS_GLB.rightLaneData[TSS_GLB.RACE_HANDICAP]as string, CultureInfo.InvariantCulture);
		rightLaneRT = float.Parse(TSS_GLB.rightLaneData[TSS_GLB.REACTION_TIME] as string, CultureInfo.InvariantCulture);
		
		right60 = float.Parse(TSS_GLB.rightLaneData[TSS_GLB.FOOT_60] as string, CultureInfo.InvariantCulture);
		right330 = float.Parse(TSS_GLB.rightLaneData[TSS_GLB.FOOT_330] as string, CultureInfo.InvariantCulture);
		right660 = float.Parse(TSS_GLB.rightLaneData[TSS_GLB.FOOT_660] as string, CultureInfo.InvariantCulture);
		right1000 = float.Parse(TSS_GLB.rightLaneData[TSS_GLB.FOOT_1000] as string, CultureInfo.InvariantCulture);
		right1320 = float.Parse(TSS_GLB.rightLaneData[TSS_GLB.FOOT_1320] as string, CultureInfo.InvariantCulture);
		
		rightLaneET = DetermineET(TSS_GLB.rightLaneData, TSS_GLB.raceDistance);
			
		rightLaneVehicle.GetComponent<TSS_Race_Vehicle>().CalculateRunData(rightLaneDialIn, rightLaneRT, right60, right330, right660, right1000, right1320);

		rightLaneVehicle.GetComponent<TSS_Vehicle_Audio>().InitiateAudio(rightLaneET);
	
		// this special case is for an heads up race
		if(TSS_GLB.raceType == TSS_GLB.HEADS_UP)
		{
			// This runs after CalculateRunData has already received the parsed dial-ins, so the
			// vehicle motion still uses them. Only the margin, winner, dash and Play timing below
			// see zero, and zero on both sides sends Play into its equal-dial-in branch with no
			// handicap.
			leftLaneDialIn = 0;
			rightLaneDialIn = 0;
		}
		
		// We want to display the delta times from the start of the race here
		MOVT = CalculateMarginOfVictoryT(leftLaneDialIn, rightLaneDialIn, leftLaneRT, rightLaneRT, leftLaneET, rightLaneET);
		
		// do distances calculations
		if(WhoFinishesFirst(leftLaneDialIn, rightLaneDialIn, leftLaneRT, rightLaneRT, leftLaneET, rightLaneET) == TSS_GLB.LEFT_LANE)
		{
			whoFinishedFirst = TSS_GLB.LEFT_LANE;
			// The margin distance comes from the vehicle that finishes second. It is used
			// elsewhere as that vehicle's position when the leader finishes: the results screen
			// shows the race distance minus it, and DisplayRaceResults parks the trailing car
			// there.
			MOVD = System.Convert.ToSingle(rightLaneVehicle.GetComponent<TSS_Race_Vehicle>().CalcauteMarginOfVictoryD(MOVT));
		}
		else
		{
			whoFinishedFirst = TSS_GLB.RIGHT_LANE;
			MOVD = System.Convert.ToSingle(leftLaneVehicle.GetComponent<TSS_Race_Vehicle>().CalcauteMarginOfVictoryD(MOVT));
		}
		
		// we need to know if someone has won or not before the race has started
		// if we wait until the race has ended we would need to hold onto too many values
		// we can calculate this value now when the times are obtainable for each vehicle
		whoWon = DetermineTheWinner(leftLaneDialIn, rightLaneDialIn, leftLaneRT, rightLaneRT, leftLaneET, rightLaneET);
		// here we load the race results into the results screen early so we can tag the results to the vehicles
		// animating across the finish line
		SetupRaceResults(whoWon);	// winning lane identified as LEFT_LANE, RIGHT_LANE
		
		// display ET information on dash
		if(TSS_GLB.raceType != TSS_GLB.HEADS_UP)
		{
			// Before the run the ET readout shows the dial-in. DisplayET later overwrites it with
			// the vehicle's ET. In heads-up the text is left as it is here and cleared only in
			// ResetRace.
			readOutBoardLeft.transform.Find("ET_Text").GetComponent<TextMesh>().text = (leftLaneDialIn + string.Empty);
			readOutBoardRight.transform.Find("ET_Text").GetComponent<TextMesh>().text = (rightLaneDialIn + string.Empty);
		}
		
		// here we make sure the winLight display is off
		readOutBoardLeft.transform.Find("WIN_Text").GetComponent<TextMesh>().renderer.enabled = false; // make sure win light is off
		readOutBoardRight.transform.Find("WIN_Text").GetComponent<TextMesh>().renderer.enabled = false; // make sure win light is off
		
		// Leaving the state IDLE means the first Play skips ResetRace.
		TSS_GLB.raceState = TSS_GLB.IDLE;
	}
	
	// This function initiates the playback of the race.
	// It computes the timing delays based upon deltas for vehicles
	// 1. Computes the start times for each vehicle based upon deltas
	// 2. Triggers the start of the tree
	// 3. Schedules the start time for each lanes vehicle
	// 4. Schedules the audio start times for the tree and vehicles
	// 5. Schedules the Red Light if a foul occurs
	public void Play()
	{
		// a play could have been initiated while a race was already played back, so we
		// need to "reset" then play from the beginning. When the race state is "IDLE"
		// there is nothing to reset - which is what we want for the initial start of the sim.
		if(TSS_GLB.raceState != TSS_GLB.IDLE)
			ResetRace();
		
		TSS_GLB.raceState = TSS_GLB.PLAY_BACK_RACE;
		currentTime = 0; //initialize current time
		
		// Exact float comparison: the third branch runs only when both parsed dial-ins are
		// identical, as in a heads-up race.
		if (leftLaneDialIn > rightLaneDialIn)
		{
			// initial start times will have tree delay built into the time
			// the left lane has the higher dial-in so it starts first and the
			// right lane is delayed by the handicap.
			
			handicap = leftLaneDialIn - rightLaneDialIn;

			// Launch time is pre-tree delay, then tree, then handicap for the later lane, then
			// reaction. Example: dial-ins 10.5 and 9.0 give a handicap of 1.5. With a delay of
			// 1.5, a full 0.4 tree of 1.2 and reaction times of 0.05 and 0.1, left starts at 2.75
			// s and right at 4.3 s.
			leftLaneStartTime = delayToStartTree + totalTreeTime + leftLaneRT; // starts at time zero
			rightLaneStartTime = delayToStartTree + totalTreeTime + handicap + rightLaneRT;
			
			// leftLaneStartTime to be passed into these
			leftLaneVehicle.GetComponent<TSS_Race_Vehicle>().SetVehicleStartTime(leftLaneStartTime);
			rightLaneVehicle.GetComponent<TSS_Race_Vehicle>().SetVehicleStartTime(rightLaneStartTime);
			
			// The tree receives the handicap and the lane that starts first, together with the
			// pre-tree delay.
			christmasTree.GetComponent<TSS_Tree_Control>().ActivateTree(handicap, TSS_GLB.LEFT_LANE, delayToStartTree);
			
			// SCHEDULE the moments when the drivers "launch"
			leftLaneVehicle.GetComponent<TSS_Vehicle_Audio>().InitiateLaunch(delayToStartTree - TSS_GLB.treeSpeed);
			rightLaneVehicle.GetComponent<TSS_Vehicle_Audio>().InitiateLaunch(delayToStartTree + handicap - TSS_GLB.treeSpeed);

			// SCHEDULE when vehicles make their run
			leftLaneVehicle.GetComponent<TSS_Vehicle_Audio>().InitiateRun(delayToStartTree + totalTreeTime + leftLaneRT);
			rightLaneVehicle.GetComponent<TSS_Vehicle_Audio>().InitiateRun(delayToStartTree + totalTreeTime + handicap + rightLaneRT);
		}
		else if (leftLaneDialIn < rightLaneDialIn)
		{
			// Here we just need to switch around the delay factor since rightLaneDialIn is greater than the leftLaneDialIn
			
			handicap = rightLaneDialIn - leftLaneDialIn;

			leftLaneStartTime = delayToStartTree + totalTreeTime + handicap + leftLaneRT; // starts at time zero
			rightLaneStartTime = delayToStartTree + totalTreeTime + rightLaneRT;
		
			// here we tell the given vehicle when it needs to start - This zeroes out the delta dial in from the vehicle dynamics
			leftLaneVehicle.GetComponent<TSS_Race_Vehicle>().SetVehicleStartTime(leftLaneStartTime);
			rightLaneVehicle.GetComponent<TSS_Race_Vehicle>().SetVehicleStartTime(rightLaneStartTime);
			
			christmasTree.GetComponent<TSS_Tree_Control>().ActivateTree(handicap, TSS_GLB.RIGHT_LANE, delayToStartTree);
			
			leftLaneVehicle.GetComponent<TSS_Vehicle_Audio>().InitiateLaunch(delayToStartTree + handicap - TSS_GLB.treeSpeed);
			rightLaneVehicle.GetComponent<TSS_Vehicle_Audio>().InitiateLaunch(delayToStartTree - TSS_GLB.treeSpeed);

			leftLaneVehicle.GetComponent<TSS_Vehicle_Audio>().InitiateRun(delayToStartTree + totalTreeTime + handicap + leftLaneRT);
			rightLaneVehicle.GetComponent<TSS_Vehicle_Audio>().InitiateRun(delayToStartTree + totalTreeTime + rightLaneRT);
		}
		else if (leftLaneDialIn == rightLaneDialIn)
		{
			// Both vehicles start at the same time
			handicap = 0;
			leftLaneStartTime = delayToStartTree + totalTreeTime + leftLaneRT; // starts at time zero;
			rightLaneStartTime = delayToStartTree + totalTreeTime + rightLaneRT;
			
			leftLaneVehicle.GetComponent<TSS_Race_Vehicle>().SetVehicleStartTime(leftLaneStartTime);
			rightLaneVehicle.GetComponent<TSS_Race_Vehicle>().SetVehicleStartTime(rightLaneStartTime);
			
			// HEADS_UP_RACE takes the place of a lane here, meaning neither lane is delayed.
			christmasTree.GetComponent<TSS_Tree_Control>().ActivateTree(handicap, TSS_GLB.HEADS_UP_RACE, delayToStartTree);
			
			leftLaneVehicle.GetComponent<TSS_Vehicle_Audio>().InitiateLaunch(delayToStartTree - totalTreeTime);
			rightLaneVehicle.GetComponent<TSS_Vehicle_Audio>().InitiateLaunch(delayToStartTree - totalTreeTime);

			leftLaneVehicle.GetComponent<TSS_Vehicle_Audio>().InitiateRun(delayToStartTree + totalTreeTime + leftLaneRT);
			rightLaneVehicle.GetComponent<TSS_Vehicle_Audio>().InitiateRun(delayToStartTree + totalTreeTime + rightLaneRT);
		}
		
		// Here we schedule tell the vehicles to execute their path
		Invoke("TriggerLeftLaneVehicleDynamics", leftLaneStartTime);
		Invoke("TriggerRightLaneVehicleDynamics", rightLaneStartTime);
		
		float startTime = 0;
		
		// this handling red lights for illegal start by vehicle
		// only if RT is less than zero, can we have a red light
		if(leftLaneRT < 0)
		{
			if(leftLaneDialIn > rightLaneDialIn)
			{
				// delayToStartTree is left out here because RedLight receives it as its own
				// argument.
				startTime = totalTreeTime + leftLaneRT; // left lane starts first
				christmasTree.GetComponent<TSS_Tree_Control>().RedLight(TSS_GLB.LEFT_LANE, startTime, TSS_GLB.treeType, delayToStartTree);
			}
			else
			{
				// This branch also covers equal dial-ins, where handicap is 0 and adds nothing.
				startTime = totalTreeTime + leftLaneRT + handicap; // left lane starts last
				christmasTree.GetComponent<TSS_Tree_Control>().RedLight(TSS_GLB.LEFT_LANE, startTime, TSS_GLB.treeType, delayToStartTree);
			}
		}
		
		if(rightLaneRT < 0)
		{
			if(rightLaneDialIn > leftLaneDialIn)
			{
				startTime = totalTreeTime + rightLaneRT;
				christmasTree.GetComponent<TSS_Tree_Control>().RedLight(TSS_GLB.RIGHT_LANE, startTime, TSS_GLB.treeType, delayToStartTree);
			}
			else
			{
				startTime = totalTreeTime + rightLaneRT + handicap;
				christmasTree.GetComponent<TSS_Tree_Control>().RedLight(TSS_GLB.RIGHT_LANE, startTime, TSS_GLB.treeType, delayToStartTree);
			}
		}
		
	} // END OF PLAY
	
	// This resets the race configuration to the initial load settings
	public void ResetRace()
	{
		// following two lines stop the dynamics vehicle in realtime
		leftLaneVehicle.GetComponent<TSS_Race_Vehicle>().SetVehicleState(TSS_GLB.STOP_VEHICLE);
		rightLaneVehicle.GetComponent<TSS_Race_Vehicle>().SetVehicleState(TSS_GLB.STOP_VEHICLE);
		
		// this resest the vehicle to the starting line
		leftLaneVehicle.GetComponent<TSS_Race_Vehicle>().SetPosition(0,0);
		rightLaneVehicle.GetComponent<TSS_Race_Vehicle>().SetPosition(0,0);
		
		// this resets the animation state
		leftLaneVehicle.GetComponent<TSS_Race_Vehicle>().SetVehicleState(TSS_GLB.STOP_VEHICLE);
		rightLaneVehicle.GetComponent<TSS_Race_Vehicle>().SetVehicleState(TSS_GLB.STOP_VEHICLE);
	
		// following two lines reset the vehicle dynamics
		leftLaneVehicle.GetComponent<TSS_Vehicle_Dynamics>().ResetVehicleDynamics();
		rightLaneVehicle.GetComponent<TSS_Vehicle_Dynamics>().ResetVehicleDynamics();
		
		leftLaneFinished = false; // set to true once it crosses the FL
		rightLaneFinished = false;
		winLightDisplayed = false;
		
		TSS_GLB.simPaused = TSS_GLB.NOT_PAUSED;
		leftLaneProcessed = false;
		rightLaneProcessed = false;
		
		// IDLE stops FixedUpdate from advancing the clock or animating.
		TSS_GLB.raceState = TSS_GLB.IDLE;
		
		// STOP THE CHRISTMAS TREE
		christmasTree.GetComponent<TSS_Tree_Control>().ClearTree();

		// STOP ALL AUDIO
		leftLaneVehicle.GetComponent<TSS_Vehicle_Audio>().ResetAudio();
		rightLaneVehicle.GetComponent<TSS_Vehicle_Audio>().ResetAudio();
		
		// Pending launches from an earlier Play are cancelled, so a vehicle cannot launch after
		// the reset.
		CancelInvoke("StrobeRaceResultButton");
		CancelInvoke("TriggerLeftLaneVehicleDynamics");
		CancelInvoke("TriggerRightLaneVehicleDynamics");
		
		// Here we disable the RACE_RESULT_Button
		GameObject.Find("TSS_Sim_Interface").GetComponent<TSS_Sim_Interface>().EnableButton(false, "RACE_RESULT_Button");
		
		// Restoring true makes the next win-light strobe start in the same phase.
		strobeWinLight = true;
		CancelInvoke("StrobeWinLightLeftLane");
		CancelInvoke("StrobeWinLightRightLane");
		
		// display ET information on dash
		if(TSS_GLB.raceType != TSS_GLB.HEADS_UP)
		{
			readOutBoardLeft.transform.Find("ET_Text").GetComponent<TextMesh>().text = (leftLaneDialIn + string.Empty);
			readOutBoardRight.transform.Find("ET_Text").GetComponent<TextMesh>().text = (rightLaneDialIn + string.Empty);
		}
		else
		{
			readOutBoardLeft.transform.Find("ET_Text").GetComponent<TextMesh>().text = string.Empty;
			readOutBoardRight.transform.Find("ET_Text").GetComponent<TextMesh>().text = string.Empty;
		}
		
		readOutBoardLeft.transform.Find("WIN_Text").GetComponent<TextMesh>().renderer.enabled = false; // make sure win light is off
		readOutBoardRight.transform.Find("WIN_Text").GetComponent<TextMesh>().renderer.enabled = false; // make sure win light is off
	}
		
	public void FixedUpdate ()
	{	
		int raceState = TSS_GLB.raceState;
	
		if(raceState == TSS_GLB.IDLE)
		{
			return;
		}
		
		if(raceState == TSS_GLB.PLAY_BACK_RACE)
		{
			// In FixedUpdate, Time.deltaTime is the fixed step, so the clock moves in equal
			// increments.
			currentTime = currentTime + Time.deltaTime;
		
			// call the AnimateVehicle function to continue to animate the vehicle
			leftLaneVehicle.GetComponent<TSS_Race_Vehicle>().AnimateVehicle(currentTime);
			rightLaneVehicle.GetComponent<TSS_Race_Vehicle>().AnimateVehicle(currentTime);
		
			// Each lane's flag makes sure its RaceFinished coroutine starts only once per run.
			// ResetRace clears the flags.
			if (!leftLaneProcessed) 
			{
				if (leftLaneVehicle.GetComponent<TSS_Race_Vehicle>().RaceEnded())
				{
					StartCoroutine(RaceFinished(leftLaneVehicle));
					leftLaneProcessed = true;
				}
			}
		
			if (!rightLaneProcessed) 
			{
				if (rightLaneVehicle.GetComponent<TSS_Race_Vehicle>().RaceEnded())
				{
					StartCoroutine(RaceFinished(rightLaneVehicle));
					rightLaneProcessed = true;
				}
			}
		}
	}
	
	// This function is called at the start of the race to set up the race results screen.
	public void SetupRaceResults(int winner)
	{
		// here we get the race distance to calculate the margin of victory distance for the results screen
		int distance = GetRaceDistance();
		
		if(winner == TSS_GLB.LEFT_LANE)
		{
			GameObject.Find("UI_Race_Result_Screen/Camera/Anchor/Panel/12RightWIN").GetComponent<UILabel>().text = string.Empty;
			GameObject.Find("UI_Race_Result_Screen/Camera/Anchor/Panel/12LeftWIN").GetComponent<UILabel>().text = "WIN!";
			
			GameObject.Find("UI_Race_Result_Screen/Camera/Anchor/Panel/10LeftMOVT").GetComponent<UILabel>().text = MOVT.ToString("#0.000");
			GameObject.Find("UI_Race_Result_Screen/Camera/Anchor/Panel/10RightMOVT").GetComponent<UILabel>().text = string.Empty;
			
			// The margin is printed on the winner's side (whoWon), while MOVD itself was measured
			// from whoFinishedFirst.
			GameObject.Find("UI_Race_Result_Screen/Camera/Anchor/Panel/11LeftMOVD").GetComponent<UILabel>().text = (distance - MOVD).ToString("#0.000");
			GameObject.Find("UI_Race_Result_Screen/Camera/Anchor/Panel/11RightMOVD").GetComponent<UILabel>().text = string.Empty;
		}
		else
		{
			GameObject.Find("UI_Race_Result_Screen/Camera/Anchor/Panel/12LeftWIN").GetComponent<UILabel>().text = string.Empty;
			GameObject.Find("UI_Race_Result_Screen/Camera/Anchor/Panel/12RightWIN").GetComponent<UILabel>().text = "WIN!";
			
			GameObject.Find("UI_Race_Result_Screen/Camera/Anchor/Panel/10RightMOVT").GetComponent<UILabel>().text = MOVT.ToString("#0.000");
			GameObject.Find("UI_Race_Result_Screen/Camera/Anchor/Panel/10LeftMOVT").GetComponent<UILabel>().text = string.Empty;
			
			GameObject.Find("UI_Race_Result_Screen/Camera/Anchor/Panel/11LeftMOVD").GetComponent<UILabel>().text = string.Empty;
			GameObject.Find("UI_Race_Result_Screen/Camera/Anchor/Panel/11RightMOVD").GetComponent<UILabel>().text = (distance - MOVD).ToString("#0.000");
		}
		
		int raceType = TSS_GLB.raceType;
		// A race type not listed here leaves the label unchanged.
		if(raceType == TSS_GLB.DYO)
			GameObject.Find("UI_Race_Result_Screen/Camera/Anchor/Panel/02RaceType").GetComponent<UILabel>().text = "Dial-in:";
		else if(raceType == TSS_GLB.INDEX)
			GameObject.Find("UI_Race_Result_Screen/Camera/Anchor/Panel/02RaceType").GetComponent<UILabel>().text = "Index:";
		else if(raceType == TSS_GLB.HEADS_UP)
			GameObject.Find("UI_Race_Result_Screen/Camera/Anchor/Panel/02RaceType").GetComponent<UILabel>().text = "NA:";
		
		GameObject.Find("UI_Race_Result_Screen/Camera/Anchor/Panel/00LeftRacerName").GetComponent<UILabel>().text = leftLaneName + string.Empty;
		GameObject.Find("UI_Race_Result_Screen/Camera/Anchor/Panel/00RightRacerName").GetComponent<UILabel>().text = rightLaneName + string.Empty;
		
		GameObject.Find("UI_Race_Result_Screen/Camera/Anchor/Panel/06LeftNum").GetComponent<UILabel>().text = leftLaneNum + string.Empty;
		GameObject.Find("UI_Race_Result_Screen/Camera/Anchor/Panel/06RightNum").GetComponent<UILabel>().text = rightLaneNum + string.Empty;
		
		GameObject.Find("UI_Race_Result_Screen/Camera/Anchor/Panel/07RightDialIn").GetComponent<UILabel>().text = rightLaneDialIn + string.Empty;
		GameObject.Find("UI_Race_Result_Screen/Camera/Anchor/Panel/07LeftDialIn").GetComponent<UILabel>().text = leftLaneDialIn + string.Empty;
		GameObject.Find("UI_Race_Result_Screen/Camera/Anchor/Panel/07RightDialIn").GetComponent<UILabel>().text = rightLaneDialIn + string.Empty;
		
		GameObject.Find("UI_Race_Result_Screen/Camera/Anchor/Panel/08LeftRT").GetComponent<UILabel>().text = leftLaneRT + string.Empty;
		GameObject.Find("UI_Race_Result_Screen/Camera/Anchor/Panel/08RightRT").GetComponent<UILabel>().text = rightLaneRT + string.Empty;
		
		GameObject.Find("UI_Race_Result_Screen/Camera/Anchor/Panel/09LeftET").GetComponent<UILabel>().text = leftLaneET + string.Empty;
		GameObject.Find("UI_Race_Result_Screen/Camera/Anchor/Panel/09RightET").GetComponent<UILabel>().text = rightLaneET + string.Empty;
	}
	
	// This function calculates the total tree time
	public float CalculateTotalTreeTime()
	{		
		// here we are not reading from the settings screen and we have already saved it all to TSS_GLB
		selectedTreeType = TSS_GLB.treeType;
		// A speed other than TSPEED_04 or TSPEED_05 leaves treeSpeed at its previous value, which
		// starts at 0. An unknown tree type likewise leaves totalTreeTime unchanged.
		selectedTreeSpeed = TSS_GLB.treeSpeed;
		
		// here we set the approptiate selected tree speed
		if(selectedTreeSpeed == TSS_GLB.TSPEED_04)
			treeSpeed = 0.4f; //0.4s
		
		else if(selectedTreeSpeed == TSS_GLB.TSPEED_05)
			treeSpeed = 0.5f; //0.5s
			
		// the full tree lights all amber bulbs, the pro tree lights them at once
		if(selectedTreeType == TSS_GLB.FULL_TREE)
			totalTreeTime = numberOfAmberBulbs * treeSpeed; // total tree times, Variable control of tree light speed
		
		else if(selectedTreeType == TSS_GLB.PRO_TREE)
			totalTreeTime = treeSpeed;  // total tree times, Variable control of tree light speed
			
		return totalTreeTime;
	}
	
	public void TriggerLeftLaneVehicleDynamics()
	{
		leftLaneVehicle.GetComponent<TSS_Vehicle_Dynamics>().TriggerVehicleDynamics();
	}
	
	public void TriggerRightLaneVehicleDynamics()
	{
		rightLaneVehicle.GetComponent<TSS_Vehicle_Dynamics>().TriggerVehicleDynamics();
	}
	
	// This function will read the data array and return ET value for the distance given
	public float DetermineET(UnityScript.Lang.Array dataArray, int distance)
	{
		if(distance == TSS_GLB.RD1320)
			return float.Parse(dataArray[TSS_GLB.FOOT_1320] as string, CultureInfo.InvariantCulture);
			
		else if(distance == TSS_GLB.RD1000)
			return float.Parse(dataArray[TSS_GLB.FOOT_1000] as string, CultureInfo.InvariantCulture);

		else if(distance == TSS_GLB.RD660)
			return float.Parse(dataArray[TSS_GLB.FOOT_660] as string, CultureInfo.InvariantCulture);
		
		else
			return 0.0f;
	}
	
	// This is the main function that executes the determination of the winner.
	// The primary logic is "if a red light happens the race is decided by it".
	// The secondary logic is break outs in a DYO race. The last logic is who has the best package.
	public int DetermineTheWinner(float leftLaneDialIn, float rightLaneDialIn, float leftLaneRT, float rightLaneRT, float leftLaneET, float rightLaneET)
	{
		int winner;
		
		// check for redLight for both
		if (leftLaneRT < 0 || rightLaneRT < 0) // if true means we have a red light
		{
			// A red light decides the race before break-outs or package are considered.
			winner = TestForRedLight(leftLaneDialIn, rightLaneDialIn, leftLaneRT, rightLaneRT);
			return winner;
		}
		else // we have two good starts
		{
			// check for break outs - check if left is broken or right is broken
			if (TSS_GLB.raceType == TSS_GLB.DYO && (leftLaneET < leftLaneDialIn || rightLaneET < rightLaneDialIn))
			{
				winner = TestForBreakOut(leftLaneDialIn, rightLaneDialIn, leftLaneET, rightLaneET);
				return winner;
			}
			
			//check for package - is end result of time better
			winner = TestForBestPackage(leftLaneDialIn, rightLaneDialIn, leftLaneRT, rightLaneRT, leftLaneET, rightLaneET);
			return winner;
		}
	}
	
	// This function determines the winner when a red light occurred.
	public int TestForRedLight(float leftLaneDialIn, float rightLaneDialIn, float leftLaneRT, float rightLaneRT)
	{
		// This 0 is returned only if no branch matches. DetermineTheWinner calls this only when at
		// least one reaction time is negative.
		int winner = 0;
		float handicap = 0.0f;
		
		// both lanes red lit
		if(leftLaneRT < 0 && rightLaneRT < 0)
		{
			if(leftLaneDialIn > rightLaneDialIn)
			{
				handicap = leftLaneDialIn - rightLaneDialIn;
		
				// Both fouls are measured on the left lane's clock, with right shifted by the
				// handicap. The earlier, more negative foul loses. Example: dial-ins 10.0 and 9.5
				// give a handicap of 0.5. With left RT -0.02 and right RT -0.6, right's foul is at
				// -0.1, which is below -0.02, so left wins.
				if((handicap + rightLaneRT) < leftLaneRT)
					winner = TSS_GLB.LEFT_LANE;
				else
					winner = TSS_GLB.RIGHT_LANE;
			}
			else if(leftLaneDialIn < rightLaneDialIn)
			{
				handicap = rightLaneDialIn - leftLaneDialIn;
				
				if(((handicap) + leftLaneRT) < rightLaneRT)
					winner = TSS_GLB.RIGHT_LANE;
				else
					winner = TSS_GLB.LEFT_LANE;
			}
			else if(leftLaneDialIn == rightLaneDialIn)
			{
				// With equal dial-ins the more negative reaction time loses. An exact tie goes to
				// the left lane.
				if (leftLaneRT < rightLaneRT)
					winner = TSS_GLB.RIGHT_LANE;
				else
					winner = TSS_GLB.LEFT_LANE;
			}
		}
		else if(leftLaneRT < 0)
		{
			//here only the left lane red lit, SO RIGHT LANE
			winner = TSS_GLB.RIGHT_LANE;
		}
		else if(rightLaneRT < 0)
		{
			//here only the right lane red lit, SO LEFT LANE
			winner = TSS_GLB.LEFT_LANE;
		}
		
		return winner;
	}
	
	// This function checks for a break out if neither lane have foul. 
	// The vehicle that broke out the least wins
	public int TestForBreakOut(float leftLaneDialIn, float rightLaneDialIn, float leftLaneET, float rightLaneET)
	{
		int winner;
		float distanceFromLeftLaneDialInET = 0;
		float distanceFromRightLaneDialInET = 0;

		// only a lane whose ET is below its dial-in broke out
		if(leftLaneET < leftLaneDialIn)
			distanceFromLeftLaneDialInET = leftLaneET - leftLaneDialIn;

		if(rightLaneET < rightLaneDialIn)
			distanceFromRightLaneDialInET = rightLaneET - rightLaneDialIn;
			
		// Winner is closest to zero past dial in time
		if(Mathf.Abs(distanceFromLeftLaneDialInET) < Mathf.Abs(distanceFromRightLaneDialInET))
			winner = TSS_GLB.LEFT_LANE;
		else
			winner = TSS_GLB.RIGHT_LANE;
		
		return winner;
	}
	
	// This function checks for the best package based upon ET - dial in time and lane reaction time.
	public int TestForBestPackage(float leftLaneDialIn, float rightLaneDialIn, float leftLaneRT, float rightLaneRT, float leftLaneET, float rightLaneET)
	{
		int winner;
		float leftLaneTotalTime = 0;
		float rightLaneTotalTime = 0;
		
		// Check for best package - is end result of time better
		leftLaneTotalTime = leftLaneET - leftLaneDialIn + leftLaneRT;
		rightLaneTotalTime = rightLaneET - rightLaneDialIn + rightLaneRT;
		
		if(leftLaneTotalTime < rightLaneTotalTime)
			winner = TSS_GLB.LEFT_LANE;
		else
			winner = TSS_GLB.RIGHT_LANE;
		
		return winner; // best lane package
	}
	
	public void DisplayET(float vehicleET, GameObject currentVehicle)
	{
		// Any vehicle other than the left one writes to the right board.
		if(currentVehicle == leftLaneVehicle)
			readOutBoardLeft.transform.Find("ET_Text").GetComponent<TextMesh>().text = vehicleET + string.Empty;
		else
			readOutBoardRight.transform.Find("ET_Text").GetComponent<TextMesh>().text = vehicleET + string.Empty;
	}
	
	// This function determines who finished closest to dial in.
	public int WhoFinishesFirst(float leftLaneDialIn, float rightLaneDialIn, float leftLaneRT, float rightLaneRT, float leftLaneET, float rightLaneET)
	{
		float leftLaneTotalTime = 0;
		float rightLaneTotalTime = 0;
		
		// Check for best package - is end result of time better
		leftLaneTotalTime = leftLaneET - leftLaneDialIn + leftLaneRT;
		rightLaneTotalTime = rightLaneET - rightLaneDialIn + rightLaneRT;
		
		// Same package sum as TestForBestPackage with ties to the right lane, but red lights and
		// break-outs are ignored. So whoFinishedFirst can name a different lane than whoWon.
		if(leftLaneTotalTime >= rightLaneTotalTime)
			return TSS_GLB.RIGHT_LANE;
		else
			return TSS_GLB.LEFT_LANE;
	}
	
	// This function is called when a lane crosses the finish line. Here we display win
	// lights and, with auto pause on, pause the race when the first vehicle finishes.
	// Once both lanes have finished the race result button is enabled after a short delay.
	public IEnumerator RaceFinished(GameObject currentVehicle)
	{
		// Either lane's finish can trigger this, but the guard lets only the first one through.
		// The light always shows on whoWon's side, whichever lane crossed.
		DisplayWinLight();
		
		if(TSS_GLB.autoPause == TSS_GLB.AUTO_PAUSE_ON)
			if(whoFinishedFirst == TSS_GLB.LEFT_LANE && currentVehicle == leftLaneVehicle)
				GameObject.Find("PAUSE_Button").SendMessage("OnClick");
			else if(whoFinishedFirst == TSS_GLB.RIGHT_LANE && currentVehicle == rightLaneVehicle)
				GameObject.Find("PAUSE_Button").SendMessage("OnClick");
		
		// Any vehicle other than the left one counts as the right lane.
		if(currentVehicle == leftLaneVehicle)
			leftLaneFinished = true;
		else
			rightLaneFinished = true;
			
		if(leftLaneFinished && rightLaneFinished)
		{
			// WaitForSeconds runs on scaled time, so this 0.5 s stretches if the time scale is
			// slowed.
			yield return new WaitForSeconds(0.5f); // here we allow the checkered flag to display well before fading in the widgets
			GameObject.Find("TSS_Sim_Interface").GetComponent<TSS_Sim_Interface>().EnableButton(true, "RACE_RESULT_Button");
			// The first toggle comes 0.5 s after enabling, then one every 0.5 s until ResetRace
			// cancels it.
			InvokeRepeating("StrobeRaceResultButton", 0.5f, 0.5f);
		}
	}
	
	// This function returns true once both lanes have crossed the finish line
	public bool IsRaceFinished()
	{
		return leftLaneFinished && rightLaneFinished ? true : false;
	}
	

	// This function toggles the hover state of the RACE_RESULT_Button to make it strobe
	public void StrobeRaceResultButton()
	{
		strobeRaceResultButton = !strobeRaceResultButton;
		GameObject.Find("RACE_RESULT_Button").GetComponent<UIButton>().OnHover(strobeRaceResultButton);
	}
	
	// This function returns the race distance in feet. It is used to fill in
	// the results on the race results screen and to place the vehicles.
	public int GetRaceDistance()
	{
		// Unknown distances give 0, which makes the results screen show -MOVD as the margin
		// distance.
		int raceDistance = TSS_GLB.raceDistance;
		
		if(raceDistance == TSS_GLB.RD1320)
			return 1320;
		
		else if(raceDistance == TSS_GLB.RD1000)
			return 1000;
		
		else if(raceDistance == TSS_GLB.RD660)
			return 660;
		
		else
			return 0;
	}
	
	// calculates the time difference between the two lanes, (left lane starting, note included reaction) gives the margin of victory
	public float CalculateMarginOfVictoryT(float leftLaneDialIn, float rightLaneDialIn, float leftLaneRT, float rightLaneRT, float leftLaneET, float rightLaneET)
	{
		float leftLaneTotalTime = 0;
		float rightLaneTotalTime = 0;
		
		// Check for best package - is end result of time better
		leftLaneTotalTime = leftLaneET - leftLaneDialIn + leftLaneRT;
		rightLaneTotalTime = rightLaneET - rightLaneDialIn + rightLaneRT;
		
		// Absolute difference of the two package sums. Example: 0.09 and 0.12 give 0.030.
		return Mathf.Abs(leftLaneTotalTime - rightLaneTotalTime);
	}
	
	// This function first checks if the finish light was displayed for a win. If it has it does not
	// display it again. If it has not been displayed it calls for it to display.
	public void DisplayWinLight()
	{
		if (!winLightDisplayed)
		{
			if (whoWon == TSS_GLB.LEFT_LANE)
				InvokeRepeating("StrobeWinLightLeftLane", 0, 0.35f);
			else
				InvokeRepeating("StrobeWinLightRightLane", 0, 0.35f);
				
			winLightDisplayed = true;
		}
	}	
	
	public void StrobeWinLightLeftLane()
	{
		strobeWinLight = !strobeWinLight;
		readOutBoardLeft.transform.Find("WIN_Text").GetComponent<TextMesh>().renderer.enabled = strobeWinLight;
	}
	
	public void StrobeWinLightRightLane()
	{
		strobeWinLight = !strobeWinLight;
		readOutBoardRight.transform.Find("WIN_Text").GetComponent<TextMesh>().renderer.enabled = strobeWinLight;
	}
	
	public void DisplayRaceResults()
	{
		// IDLE stops FixedUpdate from moving the vehicles placed below. The leader goes to the
		// full distance and the other vehicle to MOVD.
		TSS_GLB.raceState = TSS_GLB.IDLE;
		
		leftLaneVehicle.GetComponent<TSS_Vehicle_Dynamics>().ResetVehicleDynamics();
		rightLaneVehicle.GetComponent<TSS_Vehicle_Dynamics>().ResetVehicleDynamics();
		
		if (whoFinishedFirst == TSS_GLB.LEFT_LANE)
		{
			leftLaneVehicle.GetComponent<TSS_Race_Vehicle>().SetPosition(GetRaceDistance(), 0);
			rightLaneVehicle.GetComponent<TSS_Race_Vehicle>().SetPosition(MOVD, 0);
		}
		else
		{
			rightLaneVehicle.GetComponent<TSS_Race_Vehicle>().SetPosition(GetRaceDistance(), 0);
			leftLaneVehicle.GetComponent<TSS_Race_Vehicle>().SetPosition(MOVD, 0);
		}
	}
}
