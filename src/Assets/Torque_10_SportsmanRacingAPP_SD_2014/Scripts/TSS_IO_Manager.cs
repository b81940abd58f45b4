using UnityEngine;
using System.Collections;

using System;
using System.IO;

using Array = UnityScript.Lang.Array;


/*
 *	Contains all Input / Output functionality used for loading and storing time slips.
 */



//*********************************************************************************	
//*********************************************************************************


[System.Serializable]
public class TSS_IO_Manager : MonoBehaviour
{
	//*********************************************************************************	
	//************************************************ CLASS VARIABLES
	//*********************************************************************************	
	[System.NonSerialized]
	public static TSS_IO_Manager ioManager;
	
	
	private int loadMode;
	private string resourceName;
	private bool	checkPlayerPrefs;
	private bool	headings;
	
	private bool	loadSucceeded;
	private string stringReadIn;
	
	
	private string timeSlipHashTag;
	
	
	private bool timeSlipLoaded;
	
	//*********************************************************************************	
	//********** Construct / Init
	//*********************************************************************************	
	
	public virtual void Awake() {
		
		// Only allow one TSS_IO_Manager to exist
		if (ioManager == null) {
			DontDestroyOnLoad(gameObject);
			ioManager = this;
		}  else if( ioManager != this ) {
			Destroy(gameObject);
		}
	}
	
	//*********************************************************************************	
		
	public virtual void Initialise( string defaultPlayerPrefHashTag ) {
		
		timeSlipHashTag = defaultPlayerPrefHashTag;
		
	}
	
	//*********************************************************************************	
	//********** Stage 1 - Load in the time slip data.
	//*********************************************************************************	
	
	public virtual Array ReadTimeSlipRecords( Hashtable platformSettings ) {
		
		Array	arrLoadedTimeSlips = new Array();
		
		bool	boolSavePPToLocal = false;
			
		// Get attribute settings
		loadMode		=	(int)	platformSettings["load_mode"];
		resourceName	=	(string)	platformSettings["resource_name"];
		checkPlayerPrefs		=	(bool)	platformSettings["check_player_prefs"];
		headings		=	(bool)	platformSettings["headings"];

		
		ResetDefaultValues();
			
		// See if there is any time slips saved in player prefs
		if ( checkPlayerPrefs ) {
			
			// Check to see if a player record exists
			if ( TimeSlipAllreadyExists() == true ) {
				// Data already present, no need to read from localFile
				loadMode = TSS_GLB.MODE_PP;
			} else {
				// Data does not exists, save the local file to player prefs
				boolSavePPToLocal = true;
			}
		}
				
			// Read in the data based on load mode
			if ( loadMode == TSS_GLB.MODE_RES ) {
				LoadFromResources( resourceName );
			} else if ( loadMode == TSS_GLB.MODE_FILE ) {
				LoadFromFile( resourceName );
			} else if ( loadMode == TSS_GLB.MODE_PP ) {
				LoadFromPlayerPrefs();
			} else if ( loadMode == TSS_GLB.MODE_CCP_WWW ) {
				LoadFromWeb();
			} else if ( loadMode == TSS_GLB.MODE_CCP_FILE ) {
				LoadFromFile( resourceName );
			}
			
			
			//*********************************************************************************	
			//***************** If load was successful, process the load data
			//*********************************************************************************	
			
			if ( loadSucceeded == true ) {
				
					// split the record into an array
					arrLoadedTimeSlips = stringReadIn.Split( new char[] { TSS_GLB.recordSep[0] }, StringSplitOptions.RemoveEmptyEntries );
				
				
					// Remove heading if needed
					if ( headings == true ) {
						// Only remove headings if time slip N/A from player prefs
						if ( loadMode != TSS_GLB.MODE_PP ) {
							arrLoadedTimeSlips.Splice( 0, 1 );
						}
					}
				
				
					// Check if time slip did not exist in player prefs
					if ( boolSavePPToLocal == true ) {
						// Save the local data to ppp
						SaveAllToPlayerPrefs( arrLoadedTimeSlips );
					}
				
				
				TSS_MSG.LogDebugMessage( "TSS_IO_Manager", "Load record(s) was a success." );
				return	arrLoadedTimeSlips;
				
			} else {
				
				return	null;
			}

	}// end function ReadTimeSlipRecords
	
	
	
	
	//*********************************************************************************	
	//***************** Initialise to default values
	//*********************************************************************************	
	
	public virtual void ResetDefaultValues(  ) {
		
		this.loadSucceeded = false;
		stringReadIn = string.Empty;
	}
	
	
	
	
	//*********************************************************************************	
	//***************** Load from resources
	//*********************************************************************************	

	public virtual void LoadFromResources( string resourceName ) {
		
		UnityEngine.Object resource = Resources.Load( resourceName );
		stringReadIn = resource != null ? resource.ToString() : null;
		
		if ( stringReadIn != null ) {
			TSS_MSG.LogDebugMessage( "TSS_IO_Manager", "Load type from resource." );
			loadSucceeded = true;
		} else {
			loadSucceeded = false;
		}
	}
	
	//*********************************************************************************	
	//***************** Load from file - Not supported by webplayer
	//*********************************************************************************	
	
	public virtual void LoadFromFile( string resourceName ) {
		
		try {
			
			StreamReader streamReader = new StreamReader( resourceName );
				
			stringReadIn = streamReader.ReadToEnd();
			streamReader.Close();	
			
			TSS_MSG.LogDebugMessage( "TSS_IO_Manager", "Load type from file." );
			loadSucceeded = true;
		
		}  catch ( Exception ) {
			
			loadSucceeded = false;
		}
	}
	
	//*********************************************************************************	
	//***************** Load from player prefs
	//*********************************************************************************	
	
	public virtual void LoadFromPlayerPrefs() {
		
		bool foundAll = false;
		int timeSlipNum = 1;
		
		while ( foundAll == false ) {
			
			if ( PlayerPrefs.HasKey( timeSlipHashTag + string.Empty + timeSlipNum ) ) {
				stringReadIn += PlayerPrefs.GetString( timeSlipHashTag + string.Empty + timeSlipNum ) + TSS_GLB.recordSep;
				timeSlipNum++;
			} else {
				foundAll = true;	
			}		
		
		}// end while
		
		if ( stringReadIn != string.Empty ) {
			TSS_MSG.LogDebugMessage( "TSS_IO_Manager", "Load type from player prefs." );
			loadSucceeded = true;
		} else {
			loadSucceeded = false;
		}
	}
	
	//*********************************************************************************	
	//***************** Load from web
	//*********************************************************************************	
	
	
	public virtual void LoadFromWeb() {
		
		stringReadIn = TSS_GLB.crewChiefWebTimeSlip;
		TSS_MSG.LogDebugMessage( "TSS_IO_Manager", "String read in - " + stringReadIn );
		
		
		if ( Application.isEditor == true ) {
			stringReadIn = TSS_Sim_Manager.simManager.strTempTimeSlip;
		}
		

		if ( stringReadIn != string.Empty ) {
			TSS_MSG.LogDebugMessage( "TSS_IO_Manager", "Load type from CCP web." );
			loadSucceeded = true;
		} else {
			loadSucceeded = false;
		}
	}
	
	
	//*********************************************************************************	
	//********** See if players time slips exists
	//*********************************************************************************	
	
	public virtual bool TimeSlipAllreadyExists() {
		
		return PlayerPrefs.HasKey( timeSlipHashTag + "1" );
	}
	
	
	//*********************************************************************************	
	//********** Save all time sips from file to player prefs
	//*********************************************************************************	
	
	public virtual void SaveAllToPlayerPrefs( Array arrTimeSlips ) {
		
		int i = 0;
		
		for ( i = 0; i <= (arrTimeSlips.length - 1); i++ ) {				
			SaveToPlayerPrefs( i + 1, (string) arrTimeSlips[i] );
		}
		
		TSS_MSG.LogDebugMessage( "TSS_IO_Manager", "Time Slips saved to Player Prefs." );
		
	}


	//*********************************************************************************	
	//********** Save individual time sips from file to player prefs
	//*********************************************************************************	
	
	public virtual void SaveToPlayerPrefs( int currentTimeSlipNum, string timeSlip ) {
		
		string strTimeSlipNum = currentTimeSlipNum.ToString();
		
		PlayerPrefs.SetString( timeSlipHashTag + strTimeSlipNum, timeSlip );
		PlayerPrefs.Save();

	}	

	
	//*********************************************************************************	
	//********** Get Individual time slips from player prefs
	//*********************************************************************************	
	
	
	public virtual string GetTimeSlipFromPlayerPrefs( int currentTimeSlipNum ) {
		
		string strTimeSlipNum = currentTimeSlipNum.ToString();
		
		
		return PlayerPrefs.GetString( timeSlipHashTag + strTimeSlipNum );

	}
	
	//*********************************************************************************	
	//********** Delete all player prefs
	//*********************************************************************************	
	
	
	public virtual void DeletePlayerPrefs() {
		
		PlayerPrefs.DeleteAll();
		TSS_MSG.LogDebugMessage( "TSS_IO_Manager", "All palyer prefs deleted for testing." );
	}

	

	

	
}// end class
