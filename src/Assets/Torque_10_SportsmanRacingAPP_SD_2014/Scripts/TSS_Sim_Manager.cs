/*
 * Builds the table of platform settings that the other managers read, picking one fixed set of
 * values from the platformMode chosen on the component. Awake keeps a single instance alive across
 * scene loads and exposes it through the static simManager. Initialise fills the table, wipes
 * every PlayerPrefs key through the IO manager singleton when deletePlayerPrefs is set, and
 * returns the table. TSS_IO_Manager.ReadTimeSlipRecords reads load_mode, resource_name,
 * check_player_prefs and headings from it. TSS_Sub_Manager.ValidateSubscription reads the sub_*
 * keys, and the editor path of the IO manager's web load reads strTempTimeSlip.
 */
using UnityEngine;
using System.Collections;

// For accessing file properties

// For splitting arrays
using System;

using Array = UnityScript.Lang.Array;



//*********************************************************************************	
//*********************************************************************************	

[System.Serializable]
public class TSS_Sim_Manager : MonoBehaviour
{

	//*********************************************************************************	
	//************************************************ CLASS VARIABLES
	//*********************************************************************************	
	
	[System.NonSerialized]
	public static TSS_Sim_Manager simManager;
	
	
	// Public class variables
	public	PlatformMode platformMode;

	public string		timeSlipHashTag = "TimeSlipRecord";
	public string		subExpiryDateHasTag = "SubExpiryDate";

	/// <summary>
	/// Becomes resource_name for PC, Web, iPhone and Android, where the IO manager passes it to
	/// Resources.Load.
	/// </summary>
	public string		localResource = "run_data_02";
	/// <summary>
	/// Becomes resource_name for CCP_PC, where the IO manager opens it with a StreamReader, so a
	/// relative name resolves against the process working directory.
	/// </summary>
	public string		fileName = "time_slip.txt";
	/// <summary>
	/// Same pattern string as TSS_Sub_Manager.dateStingFormat.
	/// </summary>
	public string		dateFormat = "yyyy'-'MM'-'dd HH':'mm':'ss";

	public bool			appInitialised = false;
	
	/// <summary>
	/// When true, Initialise erases all PlayerPrefs, including stored time slips and any cached
	/// subscription expiry.
	/// </summary>
	public bool			deletePlayerPrefs;
	public string 		appVersion;
	public string		timeSlipFormat;
	/// <summary>
	/// Endpoint TSS_Sub_Manager posts to when the start-date lookup returns nothing or "ERROR".
	/// </summary>
	public string		subValidationCCP = "http://test.example/tss/ccp/add_update_customer.php";
	/// <summary>
	/// Endpoint TSS_Sub_Manager posts to first; its reply text is parsed as the subscription start
	/// date.
	/// </summary>
	public string		subGetSubStartDateCCP = "http://test.example/tss/ccp/get_sub_start_date.php";
	/// <summary>
	/// Number of days TSS_Sub_Manager adds to the start date to get the expiry.
	/// </summary>
	public int			subLengthCCP = 365;
	/// <summary>
	/// Name of the form field under which TSS_Sub_Manager posts the sub_unique_id value.
	/// </summary>
	public string		customerDBFieldCCP = "customer_num";

	/// <summary>
	/// Used by TSS_IO_Manager.LoadFromWeb in place of the web string whenever the app runs inside
	/// the editor.
	/// </summary>
	public string		strTempTimeSlip = "CCP-150101-000000,0,0,0,0|Racer 1,1001,0,7.64,0.082,1.104,3.137,4.867,6.378,7.673|Racer 2,2001,1,8.23,0.011,1.169,3.362,5.234,6.863,8.258";
	
	
	// Private class variables
	private TSS_Time_Slip_Manager timeSlipManager;
	private TSS_IO_Manager ioManager;
	private TSS_UI_Manager uiManager;
	/// <summary>
	/// Initialise and GetPlatformSettings return this same instance by reference, so every caller
	/// shares it and sees any later writes.
	/// </summary>
	private Hashtable platformSettings = new Hashtable();
	
	private Array arrTimeSlipRecords = new Array();
	private string textMessage = "";
	
	
	



	//*********************************************************************************	
	//********** Construct / Init
	//*********************************************************************************	
	
	public virtual void Awake() {
		
		// Only allow one TSS_Sim_Manager to exist
		if (simManager == null) {
			// Keeps this first instance through scene loads; copies in later scenes destroy
			// themselves, so simManager keeps pointing at it.
			DontDestroyOnLoad(gameObject);
			simManager = this;
		}  else if( simManager != this ) {
			Destroy(gameObject);
		}
	}
	
	//*********************************************************************************	
		
			
	public virtual Hashtable Initialise( ) {
		
		// The settings must be filled before the table is returned, since consumers unbox each
		// entry with a direct cast.
		InitilisePlatformSettings();
		
		if ( deletePlayerPrefs == true ) {
			// Relies on TSS_IO_Manager.ioManager having already been set by that component's
			// Awake.
			TSS_IO_Manager.ioManager.DeletePlayerPrefs();
		}
		return platformSettings;
	}
	
	
	//*********************************************************************************	
	
	public virtual void InitilisePlatformSettings() {
		
		
		// Each PlatformMode member has its own case, and each case writes the same thirteen keys,
		// so any defined mode leaves a complete table.
		switch ( platformMode ) {
				
		// PC shares the Web values by falling through to the next label.
		case PlatformMode.PC:
		case PlatformMode.Web:
			
			platformSettings[ "max_time_slips" ] =	10;
			// With check_player_prefs true, the IO manager loads from PlayerPrefs once a first
			// record exists there; otherwise it reads the resource, drops its first row as a
			// heading and copies the remaining records into PlayerPrefs.
			platformSettings[ "load_mode" ] = TSS_GLB.MODE_RES;
			platformSettings[ "allow_refresh" ] = false;
			platformSettings[ "resource_name" ] = localResource;
			platformSettings[ "headings" ] = true;
			platformSettings[ "check_player_prefs" ] = true;
			platformSettings[ "sub_expires" ] = false;
			platformSettings[ "hide_ts_nav_buttons" ] = false;
			platformSettings[ "sub_validation_url" ] = string.Empty;
			platformSettings[ "sub_start_date_url" ] = string.Empty;
			// The key is spelled sub_lengh; TSS_Sub_Manager reads it with that exact spelling and
			// unboxes it as int, so the stored value must stay an int.
			platformSettings[ "sub_lengh" ] = 0;
			platformSettings[ "sub_id_field_name" ] = string.Empty;
			platformSettings[ "sub_unique_id" ] = string.Empty;
			break;
			
			
		case PlatformMode.CCP_Web:
			
			// Only one slip is held, and the navigation buttons are flagged hidden to match.
			platformSettings[ "max_time_slips" ] =	1;
			// The IO manager's web mode reads the slip from TSS_GLB instead of a resource.
			platformSettings[ "load_mode" ] = TSS_GLB.MODE_CCP_WWW;
			platformSettings[ "allow_refresh" ] = false;
			platformSettings[ "resource_name" ] = "LoadTimeSlip";
			platformSettings[ "headings" ] = false;
			platformSettings[ "check_player_prefs" ] = false;
			platformSettings[ "sub_expires" ] = true;
			platformSettings[ "hide_ts_nav_buttons" ] = true;
			platformSettings[ "sub_validation_url" ] = subValidationCCP;
			platformSettings[ "sub_start_date_url" ] = subGetSubStartDateCCP;
			platformSettings[ "sub_lengh" ] = subLengthCCP;
			platformSettings[ "sub_id_field_name" ] = customerDBFieldCCP;
			platformSettings[ "sub_unique_id" ] = string.Empty;
			break;
			
		case PlatformMode.CCP_PC:
			
			platformSettings[ "max_time_slips" ] =	1;
			// Reads the slip from fileName on disk; allow_refresh is true in this mode only.
			platformSettings[ "load_mode" ] =	TSS_GLB.MODE_CCP_FILE;
			platformSettings[ "allow_refresh" ] = true;
			platformSettings[ "resource_name" ] = fileName;
			platformSettings[ "headings" ] = false;
			platformSettings[ "check_player_prefs" ] = false;
			platformSettings[ "sub_expires" ] = true;
			platformSettings[ "hide_ts_nav_buttons" ] = true;
			platformSettings[ "sub_validation_url" ] = subValidationCCP;
			platformSettings[ "sub_start_date_url" ] = subGetSubStartDateCCP;
			platformSettings[ "sub_lengh" ] = subLengthCCP;
			platformSettings[ "sub_id_field_name" ] = customerDBFieldCCP;
			platformSettings[ "sub_unique_id" ] = string.Empty;
			break;
			
		case PlatformMode.iPhone:
			
			// iPhone uses the same values as PC and Web.
			platformSettings[ "max_time_slips" ] =	10;
			platformSettings[ "load_mode" ] =	TSS_GLB.MODE_RES;
			platformSettings[ "allow_refresh" ] = false;
			platformSettings[ "resource_name" ] = localResource;
			platformSettings[ "headings" ] = true;
			platformSettings[ "check_player_prefs" ] = true;
			platformSettings[ "sub_expires" ] = false;
			platformSettings[ "hide_ts_nav_buttons" ] = false;
			platformSettings[ "sub_validation_url" ] =  string.Empty;
			platformSettings[ "sub_start_date_url" ] = string.Empty;
			platformSettings[ "sub_lengh" ] = 0;
			platformSettings[ "sub_id_field_name" ] = string.Empty;
			platformSettings[ "sub_unique_id" ] = string.Empty;
			break;
			
		case PlatformMode.Android:
			
			// Android uses the same values as PC and Web.
			platformSettings[ "max_time_slips" ] =	10;
			platformSettings[ "load_mode" ] =	TSS_GLB.MODE_RES;
			platformSettings[ "allow_refresh" ] = false;
			platformSettings[ "resource_name" ] = localResource;
			platformSettings[ "headings" ] = true;
			platformSettings[ "check_player_prefs" ] = true;
			platformSettings[ "sub_expires" ] = false;
			platformSettings[ "hide_ts_nav_buttons" ] = false;
			platformSettings[ "sub_validation_url" ] = string.Empty;
			platformSettings[ "sub_start_date_url" ] = string.Empty;
			platformSettings[ "sub_lengh" ] = 0;
			platformSettings[ "sub_id_field_name" ] = string.Empty;
			platformSettings[ "sub_unique_id" ] = string.Empty;
			break;
				
		}
	}

	//*********************************************************************************	
	//********** Get methods
	//*********************************************************************************	
	
	public virtual Hashtable GetPlatformSettings() {
		return platformSettings;
	}
	
	
	//*********************************************************************************	
	//********** Platform modes
	//*********************************************************************************	
	
	[System.Serializable]
	public enum PlatformMode {
		/// <summary>
		/// Unity stores enum fields by their integer value, so renumbering these would change which
		/// mode existing scenes select.
		/// </summary>
		Web = 0,
		CCP_Web = 1,
		CCP_PC = 2,
		PC = 3,
		iPhone = 4,
		Android = 5
	}
	
	
}// end class
