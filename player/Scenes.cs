// The objects that Unity's scene files would hold: only the objects, components and
// inspector values that the scripts look up or need. The URLs point at this machine.
using System;
using UnityEngine;
using UnityHost;

public static class Scenes
{
	/// <summary>
	/// Player.Start loads this scene right after Register; its TSS_Load_Scene object is given
	/// 02_TimeSlipScreen as the scene to go on to.
	/// </summary>
	public const string First = "01_Start";
	public const string AppVersion = "1.0";
	/// <summary>
	/// Base of every request URL the scenes hand out (comms hello and the two CCP subscription
	/// checks); each path is appended to it.
	/// </summary>
	public const string NothingAnswers = "http://127.0.0.1:9/";
	/// <summary>
	/// Copied into TSS_Sim_Manager each time 02_TimeSlipScreen is built, so it has to be set before
	/// that scene loads, as Player.Start does; changing it later only affects the next build of
	/// that scene.
	/// </summary>
	public static TSS_Sim_Manager.PlatformMode platformMode;

	/// <summary>
	/// Each entry maps a scene name to the builder that creates its objects. Assigning through the
	/// indexer replaces any builder already registered under that name, so calling Register again
	/// is harmless. 04_Return and 05_Quit each hold a single object.
	/// </summary>
	public static void Register()
	{
		Host.Scenes[First] = StartScene;
		Host.Scenes["02_TimeSlipScreen"] = TimeSlipScreen;
		Host.Scenes["03_Simulation"] = Simulation;
		Host.Scenes["04_Return"] = () => Add<TSS_Time_Slip_Button>(Make("TSS_Time_Slip_Button"));
		Host.Scenes["05_Quit"] = () => Add<TSS_Quit_Application>(Make("TSS_Quit_Application"));
	}

	/// <summary>
	/// With a parent, x, y and z are offsets from the parent's position. The world position is
	/// computed first and the parent attached afterwards. Example: a "Label" at offset 0,0 under
	/// Race_Type at (-200, 270, 0) also sits at (-200, 270, 0).
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject obj = new GameObject(name);
		obj.transform.position = new Vector3(x, y, z);
		if (parent != null)
		{
			obj.transform.position = parent.transform.position + obj.transform.position;
			obj.transform.parent = parent.transform;
		}
		return obj;
	}

	/// <summary>
	/// The optional setter runs on the new component straight after AddComponent and before it is
	/// returned; without one, the component keeps its field defaults.
	/// </summary>
	static T Add<T>(GameObject obj, Action<T> set = null) where T : Component
	{
		T component = obj.AddComponent<T>();
		set?.Invoke(component);
		return component;
	}

	/// <summary>
	/// Every clip is one second long. Its name is what the tests use to pick an AudioSource by
	/// clip.
	/// </summary>
	static AudioClip Clip(string name) { return new AudioClip { name = name, length = 1 }; }

	/// <summary>
	/// Creates a child object with a UILabel holding the given text, offset from its parent like
	/// Make.
	/// </summary>
	static GameObject Label(GameObject parent, string name, string text = "", float x = 0, float y = 0)
	{
		GameObject label = Make(name, parent, x, y);
		Add<UILabel>(label, l => l.text = text);
		return label;
	}

	/// <summary>
	/// Every button in these scenes gets a UIButton, which Player's click checks for isEnabled,
	/// plus a TSS_Button_Sound playing "button_click".
	/// </summary>
	static GameObject Button(GameObject parent, string name, float x, float y)
	{
		GameObject button = Make(name, parent, x, y);
		Add<UIButton>(button);
		Add<TSS_Button_Sound>(button, s => s.buttonSound = Clip("button_click"));
		return button;
	}

	/// <summary>
	/// Builds the scene's two objects: the loader that moves on to the time slip screen and the
	/// comms manager that calls the hello URL.
	/// </summary>
	static void StartScene()
	{
		GameObject start = Make("TSS_Load_Scene");
		Add<TSS_Load_Scene>(start, l => l.sceneName = "02_TimeSlipScreen");
		Add<TSS_Comms_Manager>(Make("TSS_Comms_Manager"), c => c.url = NothingAnswers + "comms/hello.php");
	}

	static void TimeSlipScreen()
	{
		Add<TSS_Sim_Manager>(Make("TSS_Sim_Manager"), m =>
		{
			m.platformMode = platformMode;
			m.appVersion = AppVersion;
			m.subValidationCCP = NothingAnswers + "tss/ccp/add_update_customer.php";
			m.subGetSubStartDateCCP = NothingAnswers + "tss/ccp/get_sub_start_date.php";
		});
		Add<TSS_IO_Manager>(Make("TSS_IO_Manager"));
		Add<TSS_Time_Slip_Manager>(Make("TSS_Time_Slip_Manager"));
		Add<TSS_Sub_Manager>(Make("TSS_Sub_Manager"));
		// TSS_UI_Manager and TSS_Read_Write share this one object. The reader takes its time slips
		// from the resource run_data_02 and the file time_slip.txt.
		GameObject inputManager = Make("TSS_Input_Manager");
		Add<TSS_UI_Manager>(inputManager);
		Add<TSS_Read_Write>(inputManager, r => { r.resourceName = "run_data_02"; r.fileName = "time_slip.txt"; });
		Add<TSS_Time_Slip_Scene_Controller>(Make("TSS_Time_Slip_Scene_Controller"));

		GameObject root = Make("UI Root (2D)");
		Add<UIRoot>(root);
		Add<TSS_Set_Screen_Height>(root);
		Add<Camera>(Make("Camera", root));
		// y is decreased before each toggle is placed, so the six toggles sit at 270, 240, 210,
		// 180, 150 and 120. Each options list follows TSS_GLB's order, where a setting is the
		// index of its option (for example Dial Your Own = DYO = 0).
		float y = 300;
		foreach (string[] toggle in new[]
		{
			new[] { "Race_Type", "Dial Your Own,Index,Heads Up" }, new[] { "Race_Distance", "1/4 Mile,1000 Feet,1/8 Mile" },
			new[] { "Tree_Speed", "0.4 Second,0.5 Second" }, new[] { "Tree_Type", "Full Tree,Pro Tree" },
			new[] { "Left_Vehicle_Type", "Top Dragster,68 Camaro" }, new[] { "Right_Vehicle_Type", "Top Dragster,68 Camaro" }
		})
		{
			// Only Right_Vehicle_Type starts with "Right", so it alone goes in the right column at
			// x 200; the other five sit at -200.
			GameObject field = Button(root, toggle[0], toggle[0].StartsWith("Right") ? 200 : -200, y -= 30);
			Label(field, "Label");
			Add<TSS_Toggle_Field>(field, f => { f.options = toggle[1]; f.canDisable = true; });
		}
		// The 18 text fields (9 per lane, Left first) are chained through TSS_TAB_Field.nextField
		// in creation order. Left_1320_Foot therefore tabs to Right_Racer_Name.
		TSS_TAB_Field previous = null, first = null;
		foreach (string lane in new[] { "Left", "Right" })
		{
			// y resets for each lane, so both columns run from 70 down to -170 in steps of 30.
			y = 100;
			foreach (string name in new[] { "_Racer_Name", "_Racer_Num", "_Racer_Handicap", "_Reaction_Time", "_60_Foot", "_330_Foot", "_660_Foot", "_1000_Foot", "_1320_Foot" })
			{
				GameObject field = Make(lane + name, root, lane == "Left" ? -200 : 200, y -= 30);
				field.tag = "TAB_Field";
				Label(field, "Label");
				Add<TSS_Text_Field>(field);
				TSS_TAB_Field tab = Add<TSS_TAB_Field>(field);
				if (previous != null)
					previous.nextField = field;
				previous = tab;
				first = first ?? tab;
			}
		}
		// Closes the ring so the last field, Right_1320_Foot, tabs back to Left_Racer_Name. The
		// fixed name lists guarantee that previous and first are set by this point.
		previous.nextField = first.gameObject;
		// One button per ButtonFunction value, named after the value except Refresh, which becomes
		// REFRESH_Button. x = -250 + 100 * value, so value 0 sits at -250 and value 3 at 50.
		// canHide is true for the values up to Previous.
		foreach (ButtonFunction function in Enum.GetValues<ButtonFunction>())
		{
			string name = function == ButtonFunction.Refresh ? "REFRESH_Button" : function.ToString();
			GameObject button = Button(root, name, -250 + 100 * (int)function, -250);
			Add<TSS_UI_Button>(button, b => { b.buttonFunction = function; b.canHide = function <= ButtonFunction.Previous; });
		}
		Label(root, "LBL_Time_Slip_Num", "", 0, 280);
		Label(root, "MESSAGE_TEXT", "", 0, -280);
		Label(root, "Version", "", 400, -300);
		Add<TSS_TAB_Manager>(Make("TSS_TAB_Manager", root), t => t.cameraInputLayer = root);
		Add<TSS_Email_Button>(Button(root, "EMAIL_Button", 350, 250), e => { e.emailAddress = "support@tss.example"; e.emailSubject = "Time Slip Simulator"; });
		Add<TSS_Open_URL>(Button(root, "WEBSITE_Button", 400, 250), u => u.externalURL = "http://tss.example/");
		// QUIT_Button loads 05_Quit, whose only object is TSS_Quit_Application.
		GameObject quit = Button(root, "QUIT_Button", 450, 250);
		Add<TSS_Load_Scene_Button>(quit, l => l.sceneToLoad = "05_Quit");
		Add<TSS_Button_Disable>(quit);
	}

	static void Simulation()
	{
		GameObject raceControl = Make("TSS_Race_Control");
		// Even indices go in the left lane at x -6 and odd ones in the right lane at x 6. Indices
		// 0 and 1 (the dragsters) get a rear wheel diameter of 3 and the Camaros 2.2. All four are
		// built here; the tests expect only the two chosen by the time slip to remain after setup.
		string[] vehicleNames = { "dragster_blue", "dragster_orange", "camaro_blue", "camaro_red" };
		for (int i = 0; i < vehicleNames.Length; i++)
		{
			float laneX = i % 2 == 0 ? -6 : 6;
			GameObject vehicle = Make(vehicleNames[i], null, laneX);
			// Wheels sit 1 to either side, 1 up, with front wheels 4 ahead of the rear ones, all
			// relative to the vehicle.
			foreach (string wheel in new[] { "RightFrontWheel", "RightRearWheel", "LeftFrontWheel", "LeftRearWheel" })
				Make(wheel, vehicle, wheel.StartsWith("Right") ? 1 : -1, 1, wheel.Contains("Front") ? 4 : 0);
			// The body, and the head one up and one forward from it, are the objects
			// TSS_Vehicle_Audio rotates and shakes.
			GameObject body = Make("Body", vehicle, 0, 1);
			GameObject head = Make("Driver_Head", body, 0, 1, 1);
			// The lambdas read the loop variables i and laneX. This only gives each vehicle its
			// own values because Add invokes the setter immediately, before the loop moves on.
			Add<TSS_Race_Vehicle>(vehicle, v => { v.raceControl = raceControl; v.initialXLocation = laneX; v.rearWheelDiameter = i < 2 ? 3 : 2.2f; });
			Add<TSS_Vehicle_Audio>(vehicle, a =>
			{
				a.idleClip = Clip("idle");
				a.onTransClip = Clip("on_trans_brake");
				a.backOffClip = Clip("back_off");
				a.revClip = Clip("rev");
				a.vehicleBody = body;
				a.driverHead = head;
				a.bodyRotationMagnitude = 0.5f;
				a.bodyRotationTime = 0.1f;
				a.bodyEaseType = "linear";
				a.vibrationFactor = 2;
				a.headRotationMagnitude = 10;
				a.headForceTime = 0.5f;
				a.headReturnTime = 1;
				a.headDelayTime = 0.5f;
				a.headLateralMagnitude = 0.3f;
				a.headForceEaseType = "easeOutQuad";
				a.headReturnEaseType = "easeInOutQuad";
				a.enableHeadMovement = true;
			});
			Add<TSS_Vehicle_Dynamics>(vehicle);
		}

		// For each lane (x -1 or 1), each globe sits at y = 5 - its index: Amber01 at 5, Amber02
		// at 4, Amber03 at 3, Green at 2 and Red at 1.
		GameObject tree = Make("Christmas_Tree", null, 0, 0, -10);
		string[] globes = { "AmberGlobe01", "AmberGlobe02", "AmberGlobe03", "GreenGlobe01", "RedGlobe01" };
		foreach (string lane in new[] { "Left", "Right" })
			foreach (string globe in globes)
			{
				GameObject light = Make(lane + globe, tree, lane == "Left" ? -1 : 1, 5 - Array.IndexOf(globes, globe));
				Add<Renderer>(light);
				// The colour channels give red (1,0,0), amber (1,0.75,0) and green (0,1,0).
				Add<TSS_Globe>(light, g => { g.green = globe.StartsWith("Red") ? 0 : globe.StartsWith("Amber") ? 0.75f : 1; g.red = globe.StartsWith("Green") ? 0 : 1; g.blue = 0; });
			}
		Add<TSS_Tree_Control>(tree);

		GameObject[] boards = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			// The boards stand at x -30 and 30, 1400 down the track. Each has ET_Text 2 above
			// centre, starting empty, and WIN_Text 2 below, starting as "WIN".
			boards[i] = Make(i == 0 ? "Left_Readout_Board" : "Right_Readout_Board", null, i == 0 ? -30 : 30, 10, 1400);
			foreach (string text in new[] { "ET_Text", "WIN_Text" })
			{
				GameObject mesh = Make(text, boards[i], 0, text == "ET_Text" ? 2 : -2);
				Add<TextMesh>(mesh, t => t.text = text == "WIN_Text" ? "WIN" : "");
				Add<Renderer>(mesh);
			}
			Add<TSS_Rotate_Object_To_Cam>(boards[i]);
		}

		// Every camera is tagged "cam"; the tests find the one enabled camera among them by that
		// tag.
		GameObject Cam(string name, float x, float y, float z)
		{
			GameObject cam = Make(name, null, x, y, z);
			cam.tag = "cam";
			Add<Camera>(cam);
			return cam;
		}
		// The TV-mode track cameras, by z: Track_Cam_01 at -30, 02 at 400, 03 at 800, 05 at 1320,
		// and 04 at 1400 carrying the two-car follow script.
		Cam("Track_Cam_01", 20, 5, -30);
		Cam("Track_Cam_02", 25, 5, 400);
		Cam("Track_Cam_03", 25, 5, 800);
		Add<TSS_Follow_2Car_Camera>(Cam("Track_Cam_04", 25, 5, 1400), f => f.raceControl = raceControl);
		Cam("Track_Cam_05", 25, 5, 1320);
		Cam("Readout_Board_Cam", 0, 10, 1300);
		// Driver cameras sit in their lane at x -6 or 6. The follow cameras sit 8 behind the start
		// line.
		Add<TSS_Head_Check_Camera>(Cam("Left_Lane_Driver_Cam", -6, 2, 1), h => { h.raceControl = raceControl; h.myLane = TSS_GLB.LEFT_LANE; });
		Add<TSS_Head_Check_Camera>(Cam("Right_Lane_Driver_Cam", 6, 2, 1), h => { h.raceControl = raceControl; h.myLane = TSS_GLB.RIGHT_LANE; });
		Add<TSS_Follow_1Car_Camera>(Cam("Left_Lane_Follow_Opponent_Cam", -6, 3, -8), f => { f.raceControl = raceControl; f.myLane = TSS_GLB.LEFT_LANE; });
		Add<TSS_Follow_1Car_Camera>(Cam("Right_Lane_Follow_Opponent_Cam", 6, 3, -8), f => { f.raceControl = raceControl; f.myLane = TSS_GLB.RIGHT_LANE; });
		Add<TSS_Look_Down_Camera>(Cam("Look_Down_Cam", 0, 70, -10), l => l.raceControl = raceControl);
		Cam("Race_Result_Cam", 0, 5, 1300);

		GameObject soundScape = Make("TSS_Sound_Scape");
		Add<TSS_Sound_Scape>(soundScape);
		GameObject soundTimeControl = Make("TSS_Sound_Time_Control");
		Add<TSS_Sound_Time_Control>(soundTimeControl, s => { s.soundScape = soundScape; s.raceControl = raceControl; });

		// the simulation's button panel: each toggle before the script that acts on it
		GameObject simUI = Make("UI Root (Sim)");
		GameObject simCamera = Make("Camera", simUI);
		Add<Camera>(simCamera);
		GameObject panel = Make("Panel", simCamera);
		// Each PanelButton call adds 90 to x before placing its button, and the calls run in the
		// order written below. PLAY lands at -360, PAUSE at -270, and so on up to TIME_SLIP at
		// 540. Reordering these lines moves the buttons.
		float x = -450;
		// the toggles whose global lasts from one race to the next show it
		GameObject PanelButton(string name, string toggleOptions = null, bool retainState = false)
		{
			GameObject button = Button(panel, name, x += 90, -280);
			Add<TSS_Button_Position>(button);
			// Only buttons given options get a "Label" child and a TSS_Toggle_Button, and that is
			// added before any script the caller adds next.
			if (toggleOptions != null)
			{
				GameObject label = Label(button, "Label");
				Add<TSS_Toggle_Button>(button, t => { t.toggleLabel = label; t.toggleOptions = toggleOptions; t.retainState = retainState; });
			}
			return button;
		}
		Add<TSS_Play_Button>(PanelButton("PLAY_Button"), p => p.raceControl = raceControl);
		Add<TSS_Pause_Resume_Button>(PanelButton("PAUSE_Button", "PAUSE,RESUME"));
		Add<TSS_Playback_Speed_Button>(PanelButton("SPEED_Button", "FULL SPEED,HALF SPEED,QUARTER SPEED"));
		Add<TSS_Sound_On_Off_Button>(PanelButton("SOUND_Button", "SOUND ON,SOUND OFF", true));
		// This toggle gets no script of its own here.
		PanelButton("AUTO_PAUSE_Button", "AUTO PAUSE OFF,AUTO PAUSE ON", true);
		Add<TSS_Show_Hide_Button>(PanelButton("INTERFACE_Button", "HIDE INTERFACE,SHOW INTERFACE"));
		// The camera mode button also receives TSS_Head_Check_Button further down, once
		// HEAD_CHECK_Button exists.
		GameObject cameraMode = PanelButton("CAMERA_MODE_Button", "TV MODE,LOOK AHEAD,WATCH OPPONENT,LOOK DOWN");
		Add<TSS_Update_Camera_Mode>(cameraMode);
		Add<TSS_Update_Camera_Mode>(PanelButton("VEHICLE_Button", "LEFT LANE,RIGHT LANE", true));
		GameObject results = PanelButton("RACE_RESULT_Button");
		// Starts disabled, so a "click" command on it is refused until the race scripts enable it.
		results.GetComponent<UIButton>().isEnabled = false;
		Add<TSS_Race_Result_Button>(results);
		GameObject headCheck = PanelButton("HEAD_CHECK_Button");
		Add<TSS_Perform_Head_Check>(headCheck);
		Add<TSS_Head_Check_Button>(cameraMode, h => h.headCheckButton = headCheck);
		Add<TSS_Load_Scene_Button>(PanelButton("TIME_SLIP_Button"), l => l.sceneToLoad = "04_Return");

		GameObject resultUI = Make("UI_Race_Result_Screen");
		GameObject resultCamera = Make("Camera", resultUI);
		Add<Camera>(resultCamera);
		GameObject resultPanel = Make("Panel", Make("Anchor", resultCamera));
		// The two-digit prefix picks the row: y = 250 - 30 * prefix. For example, "09LeftET" sits
		// at (-200, -20) and "00LeftRacerName" at y 250. Names without "Left", including
		// "02RaceType", go at x 200.
		foreach (string name in new[] { "00LeftRacerName", "00RightRacerName", "02RaceType", "06LeftNum", "06RightNum", "07LeftDialIn", "07RightDialIn",
			"08LeftRT", "08RightRT", "09LeftET", "09RightET", "10LeftMOVT", "10RightMOVT", "11LeftMOVD", "11RightMOVD", "12LeftWIN", "12RightWIN" })
			Label(resultPanel, name, "", name.Contains("Left") ? -200 : 200, 250 - 30 * int.Parse(name.Substring(0, 2)));
		Add<TSS_Return_To_Sim_Button>(Button(resultPanel, "RETURN_Button", 0, -280));

		GameObject sign = Make("Website_Sign", null, -40, 15, 200);
		Add<Renderer>(sign, r => r.material = new Material { name = "sign" });
		// The swap keeps the renderer's "sign" material as the original and a yellowish "sign_lit"
		// material for roll-over.
		Add<TSS_Swap_Materials>(sign, s => { s.originalMaterial = sign.GetComponent<Renderer>().material; s.rollOverMaterial = new Material { name = "sign_lit", color = new Color(1, 1, 0.5f, 1) }; });
		Add<TSS_Open_Website>(sign, w => w.webAddress = "http://tss.example/");

		// The camera control gets both UI roots, so it can switch between the simulation panel and
		// the result screen.
		Add<TSS_Camera_Control>(Make("TSS_Camera_Control"), c => { c.raceControl = raceControl; c.simScreenUI = simUI; c.raceResultScreenUI = resultUI; });
		Add<TSS_Sim_Interface>(Make("TSS_Sim_Interface"), s => s.buttonPanel = panel);
		// Race control is added last, after every object it references exists.
		// GameObject.Find("TSS_Camera_Control") only succeeds because that object was made just
		// above. Its GameObject was created first so that the vehicles and cameras could point to
		// it.
		Add<TSS_Race_Control>(raceControl, r =>
		{
			r.christmasTree = tree;
			r.cameraControl = GameObject.Find("TSS_Camera_Control");
			r.readOutBoardLeft = boards[0];
			r.readOutBoardRight = boards[1];
			r.soundTimeControl = soundTimeControl;
		});
	}
}
