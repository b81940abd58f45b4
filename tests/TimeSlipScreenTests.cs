// The time slip screen's jobs, driven through the player's scenes.
using System.IO;
using UnityEngine;
using UnityHost;
using Xunit;

/// <summary>
/// Checks the time slip screen end to end by starting the player through the Game base class and
/// driving its scenes with Run commands such as click, type, key and wait. Results are read back
/// from on-screen labels (Text), components (Get, Find), PlayerPrefs, files in the working
/// directory and the host log. Each test calls Start or Player.Start before any Run or Text,
/// because those act on the running scene. The wait steps bracket a timed scene change, with one
/// check just before it and one just after.
/// </summary>
public class TimeSlipScreenTests : Game
{
	/// <summary>
	/// Used by the tests that read a slip from time_slip.txt or from --web-slip. The second
	/// pipe-separated part fills the left lane once loaded, so its 1001 shows as Left_Racer_Num.
	/// </summary>
	const string CrewChiefSlip = "CCP-150101-000000,0,0,0,0|Racer 1,1001,0,7.64,0.082,1.104,3.137,4.867,6.378,7.673|Racer 2,2001,1,8.23,0.011,1.169,3.362,5.234,6.863,8.258";

	[Fact]
	public void FirstSceneChecksInAndLoadsTheTimeSlipScreen()
	{
		// Calls Player.Start directly instead of Start, with prefs.json under folder, so the first
		// scene can be checked before it hands over.
		Player.Start("--prefs", Path.Combine(folder, "prefs.json"));
		// At 0.9 s the first scene is still loaded and has logged its WWW text; by 1.1 s the time
		// slip screen has replaced it.
		Run("wait 0.9");
		Assert.Equal(Scenes.First, Application.loadedLevelName);
		Assert.Contains("WWW Text: ", Host.Logs);
		Run("wait 0.2");
		Assert.Equal("02_TimeSlipScreen", Application.loadedLevelName);
	}

	[Fact]
	public void FirstStartLoadsTheResourceIntoPlayerPrefsAndShowsTheFirstTimeSlip()
	{
		Start();
		Assert.Equal("#1", Text("LBL_Time_Slip_Num"));
		Assert.Equal(">> [00FF00]Welcome to the Time Slip Simulator.", Text("MESSAGE_TEXT"));
		Assert.Equal("V 1.0", Text("Version"));
		Assert.Equal("Racer 1", Text("Left_Racer_Name"));
		Assert.Equal("68 Camaro", Text("Right_Vehicle_Type"));
		// A first start writes exactly records 1 to 5, so TimeSlipRecord6 must not exist.
		Assert.StartsWith("TS-0001,", PlayerPrefs.GetString("TimeSlipRecord1"));
		Assert.StartsWith("TS-0005,", PlayerPrefs.GetString("TimeSlipRecord5"));
		Assert.False(PlayerPrefs.HasKey("TimeSlipRecord6"));
	}

	[Fact]
	public void LaterStartLoadsTheTimeSlipsFromPlayerPrefs()
	{
		Start();
		Run("type Left_Racer_Name Speedy", "click Save");
		Start();
		Assert.True(Logged("Load type from player prefs."));
		Assert.Equal("Speedy", Text("Left_Racer_Name"));
	}

	[Fact]
	public void NextAndPreviousBrowseAndWrap()
	{
		Start();
		// Previous from #1 wraps to #10, a blank slip; two Next clicks then go #10, #1, #2.
		Run("click Previous");
		Assert.Equal("#10", Text("LBL_Time_Slip_Num"));
		Assert.Equal("0000", Text("Left_Racer_Num"));
		Run("click Next", "click Next");
		Assert.Equal("#2", Text("LBL_Time_Slip_Num"));
		Assert.Equal("Jack Smith", Text("Left_Racer_Name"));
		Assert.Equal("1/8 Mile", Text("Race_Distance"));
	}

	[Fact]
	public void ClearShowsTheBlankTimeSlip()
	{
		Start();
		Run("click Next", "click Clear");
		Assert.Equal("0000", Text("Right_Racer_Num"));
		Assert.Equal("00.000", Text("Left_1320_Foot"));
		Assert.Equal("Dial Your Own", Text("Race_Type"));
	}

	[Fact]
	public void TogglesCycleTypingSetsAndTabMovesOn()
	{
		Start();
		Run("click Tree_Type");
		Assert.Equal("Pro Tree", Text("Tree_Type"));
		Run("click Tree_Type");
		Assert.Equal("Full Tree", Text("Tree_Type"));
		// Commands given without a target, and mouse, only leave a "commands: " line in the log.
		Run("click", "type", "mouse Tree_Type");
		Assert.True(Logged("commands: "));
		Run("type Left_1320_Foot 7.700");
		Assert.Equal("7.700", Text("Left_1320_Foot"));
		// Tab moves the selection from Left_1320_Foot on to Right_Racer_Name.
		Run("key Tab");
		Assert.Equal("Right_Racer_Name", UICamera.selectedObject.name);
	}

	[Fact]
	public void SaveKeepsGrowingIncrementsAndRefusesOthers()
	{
		Start();
		// 7.900 is above the previous 6.378, so the save succeeds and replaces 7.673 at the end of
		// the left lane.
		Run("type Left_1320_Foot 7.900", "click Save");
		Assert.Equal(">> [00FF00]Time Slip Saved.", Text("MESSAGE_TEXT"));
		Assert.EndsWith("6.378,7.900|Racer 2,2001,1,8.23,0.011,1.169,3.362,5.234,6.863,8.258", PlayerPrefs.GetString("TimeSlipRecord1"));
		// 0.500 breaks the rising order of the right lane's times, so the save is refused and the
		// stored record still holds ",3.362,".
		Run("type Right_330_Foot 0.500", "click Save");
		Assert.Equal(">> [FF0000]Make sure increments get larger.", Text("MESSAGE_TEXT"));
		Assert.Contains(",3.362,", PlayerPrefs.GetString("TimeSlipRecord1"));
	}

	[Fact]
	public void SimulateSavesCopiesTheTimeSlipAndLoadsTheSimulationASecondLater()
	{
		Start();
		// At 0.9 s the screen is still loaded, but the edit is already saved and copied into the
		// TSS_GLB globals; by 1.1 s the simulation scene is loaded.
		Run("click Next", "type Right_Racer_Name Lee", "click Simulate", "wait 0.9");
		Assert.Equal("02_TimeSlipScreen", Application.loadedLevelName);
		Assert.Contains("|Lee,", PlayerPrefs.GetString("TimeSlipRecord2"));
		Assert.Equal(TSS_GLB.INDEX, TSS_GLB.raceType);
		Assert.Equal(TSS_GLB.RD660, TSS_GLB.raceDistance);
		Assert.Equal(TSS_GLB.PRO_TREE, TSS_GLB.treeType);
		Assert.Equal("Lee", TSS_GLB.rightLaneData[TSS_GLB.RACER_NAME]);
		Assert.Equal(TSS_GLB.CAMARO_68, TSS_GLB.rightLaneData[TSS_GLB.VEHICLE_TYPE]);
		Run("wait 0.2");
		Assert.Equal("03_Simulation", Application.loadedLevelName);
	}

	[Theory]
	[InlineData("CCP_PC")]
	[InlineData("CCP_Web")]
	public void CrewChiefModesRefuseAnUnconfirmedSubscription(string platform)
	{
		// The slip is offered both as a file and as --web-slip, but without a confirmed
		// subscription it is not shown, no SubExpiryDate is stored and the lane stays at 0000.
		File.WriteAllText("time_slip.txt", CrewChiefSlip);
		Start("--platform", platform, "--web-slip", CrewChiefSlip);
		Assert.Equal(">> [FF0000]Subscription not valid or expired.", Text("MESSAGE_TEXT"));
		Assert.False(PlayerPrefs.HasKey("SubExpiryDate"));
		Assert.Equal("0000", Text("Left_Racer_Num"));
		Assert.False(Get<UIButton>("Simulate").isEnabled);
		Assert.False(Get<UIButton>("Race_Type").isEnabled);
		Assert.Null(Find("Next"));
		// CCP_PC shows a disabled refresh button and a quit button; CCP_Web has neither.
		if (platform == "CCP_PC")
			Assert.False(Get<UIButton>("REFRESH_Button").isEnabled);
		else
			Assert.Null(Find("REFRESH_Button"));
		Assert.Equal(platform == "CCP_PC", Find("QUIT_Button") != null);
		// Simulate is disabled, so clicking it still leaves the screen loaded after 1.1 s.
		Run("click Simulate", "wait 1.1");
		Assert.Equal("02_TimeSlipScreen", Application.loadedLevelName);
	}

	[Fact]
	public void MissingCrewChiefFileFailsToLoad()
	{
		Start("--platform", "CCP_PC");
		Assert.Equal(">> [FF0000]Failed to load Time Slip(s).", Text("MESSAGE_TEXT"));
		Assert.False(Get<UIButton>("Save").isEnabled);
	}

	[Fact]
	public void ReadWriteLoadsTheCrewChiefFileOrReportsTheFailure()
	{
		Start();
		File.WriteAllText("time_slip.txt", CrewChiefSlip);
		// Calls LoadTimeSlipRecords directly; once the file is deleted, the same call reports
		// failure, blanks the lane and disables Save.
		Get<TSS_Read_Write>("TSS_Input_Manager").LoadTimeSlipRecords(TSS_GLB.MODE_CCP_FILE, false, true);
		Assert.Equal(">> [00FF00]Time Slip loaded.", Text("MESSAGE_TEXT"));
		Assert.Equal("1001", Text("Left_Racer_Num"));
		File.Delete("time_slip.txt");
		Get<TSS_Read_Write>("TSS_Input_Manager").LoadTimeSlipRecords(TSS_GLB.MODE_CCP_FILE, false, true);
		Assert.Equal(">> [FF0000]Failed to load Time Slip(s).", Text("MESSAGE_TEXT"));
		Assert.Equal("0000", Text("Left_Racer_Num"));
		Assert.False(Get<UIButton>("Save").isEnabled);
	}

	[Fact]
	public void EmailWebSiteAndButtonSounds()
	{
		Start();
		Run("click EMAIL_Button", "click WEBSITE_Button");
		// Both buttons are checked through the lines the host logs for the mail link and the page
		// call, and the click sound through the button's AudioSource.
		Assert.True(Logged("browser opens: mailto:support@tss.example?subject=Time Slip Simulator"));
		Assert.True(Logged("page calls: TSS_OpenWebsite(http://tss.example/)"));
		Assert.True(Get<AudioSource>("EMAIL_Button").isPlaying);
	}

	[Fact]
	public void QuitEndsThePlayerFourSecondsAfterItsScene()
	{
		Start();
		// 05_Quit loads within 1 s, and the quit request comes between 3.9 and 4.1 s after that.
		Run("click QUIT_Button", "wait 1");
		Assert.Equal("05_Quit", Application.loadedLevelName);
		Run("wait 3.9");
		Assert.False(Host.QuitRequested);
		Run("wait 0.2");
		Assert.True(Host.QuitRequested);
	}

	[Theory]
	[InlineData("1000x625", 625)]
	[InlineData("1024x768", 720)]
	[InlineData("960x640", 640)]
	[InlineData("2000x625", 720)]
	public void ScreenHeightFollowsTheAspectRatio(string screen, int height)
	{
		// Traced cases: a 1.6 ratio keeps 625, 1.333 gives 720 and 1.5 gives 640, while 3.2 gives
		// 720 and logs "Ratio not supported".
		Start("--screen", screen);
		Assert.Equal(height, Get<UIRoot>("UI Root (2D)").manualHeight);
		Assert.Equal(screen == "2000x625", Logged("Ratio not supported"));
	}
}
