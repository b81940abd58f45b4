using UnityScript.Lang;

// Global constants and the values shared by the time slip screen and the simulation.
public static class TSS_GLB
{
	// Lane fields, in a time slip's lane section and in leftLaneData / rightLaneData
	public const int RACER_NAME = 0;
	public const int RACER_NUM = 1;
	public const int VEHICLE_TYPE = 2;
	public const int RACE_HANDICAP = 3;
	public const int REACTION_TIME = 4;
	public const int FOOT_60 = 5;
	public const int FOOT_330 = 6;
	public const int FOOT_660 = 7;
	public const int FOOT_1000 = 8;
	public const int FOOT_1320 = 9;

	// Race section of a time slip
	public const int TS_UNIQUE_ID = 0;
	public const int TS_RACE_TYPE = 1;
	public const int TS_RACE_DISTANCE = 2;
	public const int TS_TREE_SPEED = 3;
	public const int TS_TREE_TYPE = 4;

	// Sections of a time slip
	public const int TIME_SLIP_DATA = 0;
	public const int LEFT_LANE_DATA = 1;
	public const int RIGHT_LANE_DATA = 2;

	public const string fieldSep = ",";
	public const string sectionSep = "|";
	public const string recordSep = "\n";

	// Each setting is the index of its toggle's option
	public const int DYO = 0;
	public const int INDEX = 1;
	public const int HEADS_UP = 2;

	public const int RD1320 = 0;
	public const int RD1000 = 1;
	public const int RD660 = 2;

	public const int TSPEED_04 = 0;
	public const int TSPEED_05 = 1;

	public const int FULL_TREE = 0;
	public const int PRO_TREE = 1;

	public const int TOP_DRAGSTER = 0;
	public const int CAMARO_68 = 1;

	public const int LEFT_LANE = 0;
	public const int RIGHT_LANE = 1;
	public const int HEADS_UP_RACE = 2;

	public const int LEFT_LANE_VEHICLE = 0;
	public const int RIGHT_LANE_VEHICLE = 1;

	public const int TV_MODE_01 = 0;
	public const int LOOK_AHEAD = 1;
	public const int WATCH_OPPONENT = 2;
	public const int LOOK_DOWN = 3;
	public const int RACE_RESULT = 4;

	public const int FULL_SPEED = 0;
	public const int HALF_SPEED = 1;
	public const int QUARTER_SPEED = 2;

	public const int SOUND_ON = 0;
	public const int SOUND_OFF = 1;

	public const int PAUSE = 0;
	public const int RESUME = 1;

	public const int INTERFACE_ON = 0;
	public const int INTERFACE_OFF = 1;

	public const int AUTO_PAUSE_ON = 1;

	// Race and playback states
	public const int IDLE = 0;
	public const int PLAY_BACK_RACE = 1;
	public const int STOP_VEHICLE = 0;
	public const int NOT_PAUSED = 0;
	public const int LIGHT_OFF = 0;
	public const int LIGHT_ON = 1;

	// Where the time slips are loaded from
	public const int MODE_RES = 0;
	public const int MODE_FILE = 1;
	public const int MODE_PP = 2;
	public const int MODE_CCP_WWW = 3;
	public const int MODE_CCP_FILE = 4;

	// NGUI colour codes put before a message
	public const string SUCCESS_COLOUR = "[00FF00]";
	public const string ERROR_COLOUR = "[FF0000]";
	public const string NEUTRAL_COLOUR = "[FFFFFF]";

	// Set by the host when built for the Crew Chief web page
	public const int TSS_CREWCHIEF_WWW = 1;
	public static int appType;
	public static string crewChiefWebTimeSlip = string.Empty;

	// The time slip sent to the simulation
	public static int raceType;
	public static int raceDistance;
	public static int treeSpeed;
	public static int treeType;
	public static Array leftLaneData = new Array();
	public static Array rightLaneData = new Array();

	// The simulation's settings and state
	public static int raceState = IDLE;
	public static int simPaused = NOT_PAUSED;
	public static int cameraMode = TV_MODE_01;
	public static int selectedVehicle = LEFT_LANE_VEHICLE;
	public static int interfaceOnOff = INTERFACE_ON;
	public static int playBackSpeed = FULL_SPEED;
	public static int soundOnOff = SOUND_ON;
	public static int pauseResume = PAUSE;
	public static int autoPause;
}
