// The race simulation's jobs, reached by Simulate from the time slip screen.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityHost;
using Xunit;

public class SimulationTests : Game
{
	// time slip 1: a dial-in race over 1/4 mile, full tree at 0.4 s; left dragster_blue 7.64 / 0.082 / 7.673,
	// right camaro_red 8.23 / 0.011 / 8.258: the right lane starts 0.59 s earlier and has the better package

	static double WaitUntil(Func<bool> condition, float seconds = 30)
	{
		// Runs at most seconds / FrameSeconds frames, stopping as soon as the condition holds. It
		// then asserts the condition and returns the game time at which it held.
		for (int i = 0; i < seconds / Host.FrameSeconds && !condition(); i++)
			Host.Frame();
		Assert.True(condition());
		return Host.GameTime;
	}

	/// <summary>
	/// A globe counts as lit whenever its material's green channel is anything other than 0.5.
	/// </summary>
	static bool Lit(string globe) { return Get<Renderer>(globe).material.color.g != 0.5f; }

	static float Distance(string vehicle) { return Get<TSS_Race_Vehicle>(vehicle).GetPosition(); }

	static AudioSource Audio(string vehicle, string clip)
	{
		// First throws when no AudioSource under the vehicle has a clip with that name.
		return Find(vehicle).GetComponentsInChildren(typeof(AudioSource)).Cast<AudioSource>().First(a => a.clip.name == clip);
	}

	/// <summary>
	/// Single throws unless exactly one camera tagged "cam" is enabled.
	/// </summary>
	static string CurrentCamera() { return GameObject.FindGameObjectsWithTag("cam").Single(c => c.GetComponent<Camera>().enabled).name; }

	static void FinishRace()
	{
		Run("click PLAY_Button");
		WaitUntil(() => Get<UIButton>("RACE_RESULT_Button").isEnabled);
	}

	[Theory]
	[InlineData(1, "Dial-in:", "7.64", "8.23")]
	[InlineData(2, "Index:", "6.5", "6.5")]
	[InlineData(3, "NA:", "", "")]
	public void SetUpChoosesTheVehiclesAndFillsTheResults(int timeSlip, string raceType, string leftBoard, string rightBoard)
	{
		Simulate(timeSlip);
		Run("wait 0.1");
		Assert.Equal(raceType, Text("02RaceType"));
		Assert.Equal(leftBoard, Get<TextMesh>("Left_Readout_Board/ET_Text").text);
		Assert.Equal(rightBoard, Get<TextMesh>("Right_Readout_Board/ET_Text").text);
		Assert.False(Get<Renderer>("Left_Readout_Board/WIN_Text").enabled);
		Assert.False(Get<Renderer>("Right_Readout_Board/WIN_Text").enabled);
		if (timeSlip != 1)
			return;
		Assert.NotNull(Find("dragster_blue"));
		Assert.Null(Find("camaro_blue"));
		Assert.NotNull(Find("camaro_red"));
		Assert.Null(Find("dragster_orange"));
		Assert.Equal("Racer 1", Text("00LeftRacerName"));
		Assert.Equal("2001", Text("06RightNum"));
		Assert.Equal("0.011", Text("08RightRT"));
		Assert.Equal("8.258", Text("09RightET"));
		// Matches the 0.076 margin in RulesTests. Only the winner's margin columns are filled.
		Assert.Equal("0.076", Text("10RightMOVT"));
		Assert.Equal("", Text("10LeftMOVT"));
		Assert.InRange(float.Parse(Text("11RightMOVD")), 15, 25);
		Assert.Equal("WIN!", Text("12RightWIN"));
		Assert.Equal("", Text("12LeftWIN"));
	}

	[Fact]
	public void FullTreeCountsDownEachLaneWithTheLaterLaneDelayed()
	{
		Simulate(1);
		double played = Host.GameTime;
		Run("click PLAY_Button");
		double right = WaitUntil(() => Lit("RightAmberGlobe01"));
		// The right lane counts down first because its dial-in is 0.59 s slower. Its ambers then
		// step at the 0.4 s tree speed.
		Assert.InRange(right - played, 1, 2.05);
		Assert.False(Lit("LeftAmberGlobe01"));
		Assert.Equal(0.4, WaitUntil(() => Lit("RightAmberGlobe02")) - right, 2);
		Assert.False(Lit("RightAmberGlobe01"));
		Assert.Equal(0.59, WaitUntil(() => Lit("LeftAmberGlobe01")) - right, 1);
		Assert.Equal(0.8, WaitUntil(() => Lit("RightAmberGlobe03")) - right, 1);
		// Green comes three 0.4 s steps after the first amber, at 1.2 s.
		Assert.Equal(1.2, WaitUntil(() => Lit("RightGreenGlobe01")) - right, 1);
		Assert.False(Lit("RightAmberGlobe03"));
		Assert.False(Lit("RightRedGlobe01"));
	}

	[Fact]
	public void ProTreeLightsTheAmbersTogetherThenGreen()
	{
		Simulate(2);
		Run("click PLAY_Button");
		double ambers = WaitUntil(() => Lit("LeftAmberGlobe01"));
		// On a pro tree all ambers of both lanes are already lit together when the first one
		// shows.
		Assert.True(Lit("LeftAmberGlobe03") && Lit("RightAmberGlobe02"));
		Assert.Equal(0.5, WaitUntil(() => Lit("LeftGreenGlobe01")) - ambers, 1);
		Assert.False(Lit("LeftAmberGlobe02"));
	}

	[Fact]
	public void NegativeReactionTimeRedLightsItsLane()
	{
		Simulate(4);
		Run("click PLAY_Button");
		WaitUntil(() => Lit("LeftRedGlobe01"));
		Run("wait 2");
		Assert.False(Lit("LeftGreenGlobe01"));
		Assert.True(Lit("RightGreenGlobe01"));
		Assert.False(Lit("RightRedGlobe01"));
	}

	[Fact]
	public void VehiclesRunToTheLineAtTheirETsThenTheWinnerStrobes()
	{
		Simulate(1);
		Run("click PLAY_Button");
		double green = WaitUntil(() => Lit("LeftGreenGlobe01"));
		// The car starts moving its RT (0.082) after green, then needs its ET to reach 1320.
		double left = WaitUntil(() => Distance("dragster_blue") > 0);
		Assert.Equal(0.082, left - green, 1);
		Assert.Equal("7.64", Get<TextMesh>("Left_Readout_Board/ET_Text").text);
		Assert.Equal(7.673, WaitUntil(() => Distance("dragster_blue") >= 1320) - left, 1);
		Run("wait 0.02");
		Assert.Equal("7.673", Get<TextMesh>("Left_Readout_Board/ET_Text").text);
		Assert.Equal("8.258", Get<TextMesh>("Right_Readout_Board/ET_Text").text);
		WaitUntil(() => Get<UIButton>("RACE_RESULT_Button").isEnabled, 1);
		(bool, bool)[] strobes = Enumerable.Range(0, 60).Select(_ =>
		{
			Host.Frame();
			return (Get<Renderer>("Right_Readout_Board/WIN_Text").enabled, Get<UIButton>("RACE_RESULT_Button").hovered);
		}).ToArray();
		Assert.Equal(2, strobes.Select(s => s.Item1).Distinct().Count());
		Assert.Equal(2, strobes.Select(s => s.Item2).Distinct().Count());
		Assert.False(Get<Renderer>("Left_Readout_Board/WIN_Text").enabled);

		// Playing again puts the car back on the line and the board back to its dial-in, and
		// disables the result button.
		Run("click PLAY_Button");
		Assert.Equal(0, Find("camaro_red").transform.position.z);
		Assert.Equal("8.23", Get<TextMesh>("Right_Readout_Board/ET_Text").text);
		Assert.False(Get<UIButton>("RACE_RESULT_Button").isEnabled);
		WaitUntil(() => Distance("camaro_red") >= 1320);

		// a frame right on the start time leaves the car on the line, one right on its ET puts it on the finish line
		TSS_Race_Vehicle car = Get<TSS_Race_Vehicle>("camaro_red");
		// With the vehicle stopped, AnimateVehicle at 0 gives 0 feet and at its ET of 8.258 gives
		// exactly 1320.
		car.SetVehicleState(TSS_GLB.STOP_VEHICLE);
		car.AnimateVehicle(0);
		Assert.Equal(0, car.GetPosition());
		car.AnimateVehicle(8.258f);
		Assert.Equal(1320, car.GetPosition());
	}

	// a device that writes decimals with a comma (set once the player has started in the invariant culture)
	// reads the time slips' points all the same, and sizes the screen by its ratio
	[Fact]
	public void ACommaDecimalDeviceReadsTheTimeSlipsAndSizesTheScreen()
	{
		Start();
		CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		comma.NumberFormat.NumberDecimalSeparator = ",";
		comma.NumberFormat.NumberGroupSeparator = ".";
		// The culture changes only after Start, so the typed "3.2" and the run data still parse.
		// The boards then print in the comma culture.
		CultureInfo.CurrentCulture = comma;
		Run("type Left_330_Foot 3.2", "click Simulate", "wait 1.1");
		Assert.Equal("7,64", Get<TextMesh>("Left_Readout_Board/ET_Text").text);
		FinishRace();
		Assert.Equal("7,673", Get<TextMesh>("Left_Readout_Board/ET_Text").text);
		Run("click TIME_SLIP_Button", "wait 3");
		// 625 is the height of the default 1000x625 screen set in Player.Start.
		Assert.Equal(625, Get<UIRoot>("UI Root (2D)").manualHeight);
	}

	[Fact]
	public void AutoPausePausesWhenTheFirstVehicleCrossesTheLine()
	{
		Simulate(1);
		Run("click AUTO_PAUSE_Button", "click PLAY_Button");
		// The right car, with its 0.59 s head start, crosses first, so the pause has to come while
		// the left car is still short of the line.
		WaitUntil(() => Time.timeScale == 0);
		Assert.True(Distance("camaro_red") >= 1320);
		Assert.True(Distance("dragster_blue") < 1320);
		Assert.Equal("RESUME", Text("PAUSE_Button"));
		Assert.True(AudioListener.pause);
	}

	[Fact]
	public void PauseSpeedAndSoundButtons()
	{
		Simulate(1);
		// While paused, PLAY and SPEED are disabled but PAUSE, the camera, vehicle and interface
		// buttons stay usable.
		Run("click PLAY_Button", "wait 4", "click PAUSE_Button");
		float distance = Distance("camaro_red");
		Run("wait 1");
		Assert.Equal(distance, Distance("camaro_red"));
		Assert.True(AudioListener.pause);
		Assert.False(Get<UIButton>("PLAY_Button").isEnabled);
		Assert.False(Get<UIButton>("SPEED_Button").isEnabled);
		Assert.True(Get<UIButton>("PAUSE_Button").isEnabled && Get<UIButton>("CAMERA_MODE_Button").isEnabled);
		Assert.True(Get<UIButton>("VEHICLE_Button").isEnabled && Get<UIButton>("INTERFACE_Button").isEnabled);
		Run("click PAUSE_Button", "wait 0.5");
		Assert.True(Distance("camaro_red") > distance);
		Assert.False(AudioListener.pause);
		Assert.True(Get<UIButton>("PLAY_Button").isEnabled);
		Assert.False(Get<UIButton>("RACE_RESULT_Button").isEnabled);

		// Each click moves to the next speed: 1, then 0.5, then 0.25, then back to 1. The idle
		// clip's pitch follows the speed.
		Run("click SPEED_Button");
		Assert.Equal(0.5f, Time.timeScale);
		Assert.Equal(0.5f, Audio("camaro_red", "idle").pitch);
		Run("click SPEED_Button");
		Assert.Equal(0.25f, Time.timeScale);
		Run("click SPEED_Button");
		Assert.Equal(1f, Time.timeScale);
		Run("click SOUND_Button");
		Assert.Equal(0f, AudioListener.volume);
		Run("click SOUND_Button");
		Assert.Equal(1f, AudioListener.volume);
	}

	[Fact]
	public void TVModeSwitchesTrackCamerasAsTheCarsGo()
	{
		Simulate(1);
		Run("click PLAY_Button");
		string[] seen = { CurrentCamera() };
		// Records each change of the enabled camera over 1500 frames. Track_Cam_04 never appears
		// in the expected sequence.
		for (int i = 0; i < 1500; i++)
		{
			Host.Frame();
			if (CurrentCamera() != seen.Last())
				seen = seen.Append(CurrentCamera()).ToArray();
		}
		Assert.Equal(new[] { "Track_Cam_01", "Track_Cam_02", "Track_Cam_03", "Track_Cam_05", "Readout_Board_Cam" }, seen);
	}

	[Fact]
	public void CameraModesFollowTheChosenVehicle()
	{
		Simulate(1);
		// With the left vehicle selected, LOOK AHEAD shows the left driver camera and keeps
		// HEAD_CHECK_Button active. Pressing it turns the camera and releasing it restores the
		// angle.
		Run("click PLAY_Button", "wait 5", "click CAMERA_MODE_Button");
		Assert.Equal("Left_Lane_Driver_Cam", CurrentCamera());
		Assert.NotNull(Find("HEAD_CHECK_Button"));
		Vector3 ahead = Find("Left_Lane_Driver_Cam").transform.eulerAngles;
		Run("press HEAD_CHECK_Button");
		Assert.NotEqual(ahead, Find("Left_Lane_Driver_Cam").transform.eulerAngles);
		Run("release HEAD_CHECK_Button");
		Assert.Equal(ahead, Find("Left_Lane_Driver_Cam").transform.eulerAngles);
		Run("click VEHICLE_Button");
		Assert.Equal("Right_Lane_Driver_Cam", CurrentCamera());
		Run("click CAMERA_MODE_Button");
		Assert.Equal("Right_Lane_Follow_Opponent_Cam", CurrentCamera());
		Assert.Null(Find("HEAD_CHECK_Button"));
		Run("click CAMERA_MODE_Button", "wait 0.5");
		Assert.Equal("Look_Down_Cam", CurrentCamera());
		// The look-down camera keeps 10 behind the selected car, camaro_red.
		Assert.Equal(Find("camaro_red").transform.position.z - 10, Find("Look_Down_Cam").transform.position.z);
		Vector3 board = Find("Left_Readout_Board").transform.position, cam = Find("Look_Down_Cam").transform.position;
		// The board's yaw must equal atan2(dx, dz) in degrees from the board to the camera, so
		// that it faces the camera.
		Assert.Equal(Math.Atan2(cam.x - board.x, cam.z - board.z) * 180 / Math.PI, Find("Left_Readout_Board").transform.eulerAngles.y, 2);
	}

	[Fact]
	public void InterfaceButtonMovesThePanelOffScreenAndBack()
	{
		Simulate(1);
		float x = Find("PLAY_Button").transform.position.x, own = Find("INTERFACE_Button").transform.position.x;
		Run("click INTERFACE_Button");
		// Hiding moves the other panel buttons to x 5000, while the interface button itself stays
		// put so it can bring them back.
		Assert.Equal(5000, Find("PLAY_Button").transform.position.x);
		Assert.Equal(own, Find("INTERFACE_Button").transform.position.x);
		Run("click INTERFACE_Button");
		Assert.Equal(x, Find("PLAY_Button").transform.position.x);
	}

	[Fact]
	public void RaceResultScreenPlacesTheCarsByTheMarginAndReturns()
	{
		Simulate(1);
		FinishRace();
		Run("click RACE_RESULT_Button");
		Assert.Equal("Race_Result_Cam", CurrentCamera());
		Assert.True(Get<Camera>("UI_Race_Result_Screen/Camera").enabled);
		Assert.False(Get<Camera>("UI Root (Sim)/Camera").enabled);
		Assert.Equal(1320, Find("camaro_red").transform.position.z);
		// The winner stands on the finish line and the loser stands back by the distance margin
		// shown in 11RightMOVD.
		Assert.Equal(1320 - float.Parse(Text("11RightMOVD")), Find("dragster_blue").transform.position.z, 2);
		Run("click RETURN_Button", "wait 1.1");
		Assert.False(Get<Camera>("UI_Race_Result_Screen/Camera").enabled);
		Assert.True(Get<Camera>("UI Root (Sim)/Camera").enabled);
		Assert.NotEqual("Race_Result_Cam", CurrentCamera());
		Run("click PLAY_Button", "wait 1");
		Assert.Equal(0, Find("camaro_red").transform.position.z);
		Assert.False(Get<UIButton>("RACE_RESULT_Button").isEnabled);
		WaitUntil(() => Distance("camaro_red") >= 1320);
	}

	[Fact]
	public void WayBackShowsTheSimulatedTimeSlip()
	{
		Simulate(2);
		Run("click TIME_SLIP_Button", "wait 1.1");
		Assert.Equal("02_TimeSlipScreen", Application.loadedLevelName);
		// The time slip's number, 2, is among the logged lines on the way back.
		Assert.Contains("2", Host.Logs);
		Run("wait 0.1");
		Assert.Equal("#2", Text("LBL_Time_Slip_Num"));
		Assert.Equal("Jack Smith", Text("Left_Racer_Name"));
		// "1.0" is Scenes.AppVersion.
		Assert.Equal("V 1.0", Text("Version"));
	}

	[Fact]
	public void VehiclesSoundAndShakeThroughTheRun()
	{
		Simulate(1);
		Assert.True(Audio("dragster_blue", "idle").isPlaying);
		Run("click PLAY_Button", "wait 1", "click PLAY_Button");
		WaitUntil(() => Audio("dragster_blue", "on_trans_brake").isPlaying);
		Assert.False(Audio("dragster_blue", "idle").isPlaying);
		// The run clip starts as the car leaves the line, within 0.1 s of its first movement.
		double run = WaitUntil(() => Audio("dragster_blue", "full_run_09").isPlaying);
		Assert.Equal(-6, Find("dragster_blue").transform.position.x);
		Assert.Equal(run, WaitUntil(() => Distance("dragster_blue") > 0), 1);
		Assert.Equal("full_run_10", Audio("camaro_red", "full_run_10").clip.name);
		// The body shake must move the car more than 0.5 off its lane x of -6 within 3 s.
		WaitUntil(() => Math.Abs(Find("dragster_blue").transform.position.x + 6) > 0.5f, 3);
		WaitUntil(() => Distance("dragster_blue") >= 1320);
		// The back-off clip must start within 0.2 s of the car crossing the line. Four seconds
		// later the car is back at x -6.
		WaitUntil(() => Audio("dragster_blue", "back_off").isPlaying, 0.2f);
		Run("wait 4");
		Assert.Equal(-6, Find("dragster_blue").transform.position.x, 2);
	}

	[Fact]
	public void SoundScapeAndWebsiteSign()
	{
		Simulate(1);
		double start = Host.GameTime;
		// Game.Start fixes the seed at 3, so the ambient sound's start falls at the same time on
		// every run, checked here between 14 and 30.1 s.
		double played = WaitUntil(() => Find("TSS_Sound_Scape").GetComponentsInChildren(typeof(AudioSource)).Cast<AudioSource>().Any(a => a.isPlaying), 31);
		Assert.InRange(played - start, 14, 30.1);
		Run("mouse Website_Sign OnMouseEnter");
		Assert.Equal("sign_lit", Get<Renderer>("Website_Sign").material.name);
		// Leaving restores "sign", and pressing the sign asks the page to open the site.
		Run("mouse Website_Sign OnMouseExit", "mouse Website_Sign OnMouseDown");
		Assert.Equal("sign", Get<Renderer>("Website_Sign").material.name);
		Assert.True(Logged("page calls: TSS_OpenWebsiteInFrame(http://tss.example/)"));
	}
}
