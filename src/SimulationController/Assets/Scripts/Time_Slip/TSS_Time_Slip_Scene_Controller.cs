using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class TSS_Time_Slip_Scene_Controller : MonoBehaviour {
	Hashtable platformSettings;
	UnityScript.Lang.Array arrTimeSlipRecords;
	
	// Use this for initialization
	public IEnumerator Start () 
	{
		//If the app is already initialised, get the platform settings and display the current time slip.
		//Then stop doing anything.
		if (TSS_Sim_Manager.simManager.appInitialised)
		{
			platformSettings = TSS_Sim_Manager.simManager.GetPlatformSettings();
			ConfigueButtons();
			TSS_UI_Manager.uiManager.CurrentTimeSlip();	
			TSS_MSG.LogDebugMessage("TSS_Time_Slip_Scene_Controller","Already intialised. Returning from another scene.");							
		} else //Begin the initialisation process.
		{
			bool allOk = true;
			TSS_MSG.LogDebugMessage("TSS_Time_Slip_Scene_Controller","Begin the initialisation process.");
			//Query the Sim Manager, Time Slip Manager and the IO manager to create the main processing classes
			//These classes are persistent singletons. This class initialises the members and sets the platform
			//setting and app version.
			InitialiseAppObjects();
			
			//Configue the buttons based on platform settings.
			ConfigueButtons();
				
			//Read in the time slip records.
			arrTimeSlipRecords = TSS_IO_Manager.ioManager.ReadTimeSlipRecords(platformSettings);
			TSS_MSG.LogDebugMessage("TSS_Time_Slip_Scene_Controller","Array returned.");
			
			//Are there records to process?
			if (!(arrTimeSlipRecords == null))
			{
				//Yes, store the records in memory.
				TSS_Time_Slip_Manager.tsManager.StoreTimeSlipsInMem(arrTimeSlipRecords);
				//Check to see if validation is required?
				if (RuntimeServices.EqualityOperator(platformSettings["sub_expires"], true))
				{
					TSS_MSG.DisplayMessage(TSS_MSG.TSS_VALIDATING_SUB,TSS_GLB.NEUTRAL_COLOUR);
					TSS_MSG.LogDebugMessage("TSS_Time_Slip_Scene_Controller","Begin the subscription validaiton process.");
					platformSettings["sub_unique_id"] = TSS_Time_Slip_Manager.tsManager.GetCustomerActivationCode();  
					yield return StartCoroutine(TSS_Sub_Manager.subManager.ValidateSubscription(platformSettings, TSS_Sim_Manager.simManager.subExpiryDateHasTag));
					TSS_MSG.LogDebugMessage("TSS_Time_Slip_Scene_Controller","End the subscription validaiton process.");
					//No, is the subscription ok?
					if (!TSS_Sub_Manager.subManager.validSubscription)
					{
						TSS_MSG.LogDebugMessage("TSS_Time_Slip_Scene_Controller","Subscription not valid.");
						TSS_MSG.DisplayMessage(TSS_MSG.TSS_INVALID_SUB,TSS_GLB.ERROR_COLOUR);
						allOk = false;
					}
				}
			}
			else //No records to process.
			{
				TSS_MSG.LogDebugMessage("TSS_Time_Slip_Scene_Controller","FAIL - An error occured loading the time slip records.");
				TSS_MSG.DisplayMessage(TSS_MSG.TSS_FAIL_LOAD,TSS_GLB.ERROR_COLOUR);
				allOk = false;
			}
		
			//Transmit the app status because IEnumerator cannot return a value.
			AppInitialised(allOk);
		}		    	
    		
    		//Fetch the version number from the Sim Manager and display it on the screen.
		(GameObject.Find ("Version").GetComponent(typeof(UILabel)) as UILabel).text = "V "+TSS_Sim_Manager.simManager.appVersion;
	}
	
	public void InitialiseAppObjects ()
	{
		//Intialise the classes starting with the Simulation Manager.
		platformSettings = TSS_Sim_Manager.simManager.Initialise();
		
		//Initialise the Time Slip Manager.
		TSS_Time_Slip_Manager.tsManager.Initialise(RuntimeServices.UnboxInt32(platformSettings["max_time_slips"]));
					
		//Initialise the IO Manager.
		TSS_IO_Manager.ioManager.Initialise(TSS_Sim_Manager.simManager.timeSlipHashTag);
		
		//Initialise the UI Manager.
		TSS_UI_Manager.uiManager.Initialise();
	}
	
	public void AppInitialised (object appStatus)
	{
		if (RuntimeServices.ToBool(appStatus) == true) //App is good to go!
		{
			TSS_MSG.LogDebugMessage("TSS_Time_Slip_Scene_Controller","App initialised.");
			TSS_MSG.DisplayMessage(TSS_MSG.TSS_WELCOME,TSS_GLB.SUCCESS_COLOUR);
			TSS_UI_Manager.uiManager.CurrentTimeSlip();	
			TSS_Sim_Manager.simManager.appInitialised = true;		
		} else
		{
			TSS_MSG.LogDebugMessage("TSS_Time_Slip_Scene_Controller","FAIL - app did not initialise.");			
			TSS_UI_Manager.uiManager.DisableButtons();
			TSS_UI_Manager.uiManager.ClearTimeSlip();
			TSS_Sim_Manager.simManager.appInitialised = false;	
		}							
	}
	
	public void ConfigueButtons () 
	{
		if ((RuntimeServices.ToBool(platformSettings["hide_ts_nav_buttons"])) == true) TSS_UI_Manager.uiManager.HideButtons();
		if ((RuntimeServices.ToBool(platformSettings["allow_refresh"]) == false)) TSS_UI_Manager.uiManager.DisableRefreshButton(); 			
	}
}
