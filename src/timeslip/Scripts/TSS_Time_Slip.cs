using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class TSS_Time_Slip
{
	private Hashtable timeSlip = new Hashtable();		//holds the data for the time slip
	private string rawTimeSlip;							//holds a time slip from a text file
	private int v01TimeSlipLength = 9;					//version 01 timeslip length
	/// <summary>
	/// Ten is exactly the number of lane fields read by AssignLaneValues.
	/// </summary>
	private int v02TimeSlipLength = 10;					//version 02 timeslip length
	
	// Time Slip Constructor
	public TSS_Time_Slip(string strBlankTimeSlip)
	{
		//process the raw time slip and add data to the time slip hashtable
		ProcessRawTimeSlip(strBlankTimeSlip);
 	}

    /// <summary>
    /// Returns false and stores nothing when the key is absent. A stored float or int stays boxed,
    /// so GetTimeSlipField may then return a number instead of the string parsing put there.
    /// </summary>
    public virtual bool SetTimeSlipField(string fieldName, float fieldValue)
	{
		//Look for the key and if it exist assign the data
		bool blnResult;

		if (timeSlip.ContainsKey(fieldName))
		{
			timeSlip[fieldName] = fieldValue;
			blnResult = true;
		}
		else
			blnResult = false;
		
		return blnResult;
	}

    public virtual bool SetTimeSlipField(string fieldName, int fieldValue)
	{
		//Look for the key and if it exist assign the data
		bool blnResult;

		if (timeSlip.ContainsKey(fieldName))
		{
			timeSlip[fieldName] = fieldValue;
			blnResult = true;
		}
		else
			blnResult = false;

		return blnResult;
	}

    public virtual bool SetTimeSlipField(string fieldName, string fieldValue)
	{
		//Look for the key and if it exist assign the data
		bool blnResult;

		if (timeSlip.ContainsKey(fieldName))
		{
			timeSlip[fieldName] = fieldValue;
			blnResult = true;
		}
		else
			blnResult = false;

		return blnResult;
	}

    /// <summary>
    /// Returns null for an unknown key, including every key before a successful parse.
    /// </summary>
    public virtual object GetTimeSlipField(string fieldName)
	{
		//Look for the key and if it exist, return the value stored for the key
        if (timeSlip.ContainsKey(fieldName))
            return timeSlip[fieldName];
        else
         return null;
	}
	
	
    //Process the raw time slip retrieved from a text file
    public virtual bool ProcessRawTimeSlip(string theTimeSlip)
	{

		//declare the variables
		string temp = theTimeSlip.Trim();						//holds the time slip data to process from a text file
		string[] theSections;									//holds the time slip data broken out into 3 sections; race config, left lane, right lane
		string strRaceConfig = string.Empty;					//race config section divided by |
		string strLeftLaneData = string.Empty;					//left lane data section divided by |
		string strRightLaneData = string.Empty;					//right lane data section divided by |
		List<string> listRaceConfig = new List<string>();		//List of elements in the strRaceConfig section after splitting the items using |
		List<string> listLeftLaneData = new List<string>();		//List of elements in the strLeftLaneData section after splitting the items using |
		List<string> listRightLaneData = new List<string>();	//List of elements in the strRightLaneData section after splitting the items using |

		TSS_MSG.LogDebugMessage("TSS_Time_Slip", "ProcessRawTimeSlip: " + temp);
		
		//Don't process a null empty time slip
		if (!String.IsNullOrEmpty(temp))
		{
		//Break the time slip into 3 sections
		theSections = temp.Split(TSS_GLB.sectionSep[0]);

        strRaceConfig = theSections[TSS_GLB.TIME_SLIP_DATA];
        strLeftLaneData = theSections[TSS_GLB.LEFT_LANE_DATA];
        strRightLaneData = theSections[TSS_GLB.RIGHT_LANE_DATA];

		//Break down the sections into individual elements and store into a list
		listRaceConfig = strRaceConfig.Split(TSS_GLB.fieldSep[0]).ToList();
		listLeftLaneData = strLeftLaneData.Split(TSS_GLB.fieldSep[0]).ToList();
		listRightLaneData = strRightLaneData.Split(TSS_GLB.fieldSep[0]).ToList();

		//Assign the Race Config Time Slip Values
		AssignRaceConfigValues(listRaceConfig);

		//Check to see if the file is from an old timeslip that doesn't have a Vehicle Type for the left lane
		UpdateTimeSlipVersion(listLeftLaneData);

		//Assign the Left Lane Time Slip Values
		AssignLaneValues(listLeftLaneData, "Left");

		//Check to see if the file is from an old timeslip that doesn't have a Vehicle Type for the right lane
		UpdateTimeSlipVersion(listRightLaneData);

		//Assign the Right Lane Time Slip Values
		AssignLaneValues(listRightLaneData, "Right");

		return true;

		}
		
		return false;
	}
	
    //Using the list, pull out the Race Config parameter and store them at class level
    public virtual void AssignRaceConfigValues(List<String> listRaceConfiguration)
	{
		//Assign the values to the hashtable
		timeSlip["Time_Slip_ID"] = listRaceConfiguration[TSS_GLB.TS_UNIQUE_ID];
		timeSlip["Race_Type"] = listRaceConfiguration[TSS_GLB.TS_RACE_TYPE];
		timeSlip["Race_Distance"] = listRaceConfiguration[TSS_GLB.TS_RACE_DISTANCE];
		timeSlip["Tree_Speed"] = listRaceConfiguration[TSS_GLB.TS_TREE_SPEED];
		timeSlip["Tree_Type"] = listRaceConfiguration[TSS_GLB.TS_TREE_TYPE];
	}
	
	//Using the list, pull out the left and right lane parameters and store them at class level
	public virtual void AssignLaneValues(List<string> listLaneData, string laneName)
	{
		// Keys are the lane prefix plus the field, for example "Left_60_Foot".
		// ConvertToRawTimeSlip reads the same names.
		timeSlip[laneName + "_Racer_Name"] = listLaneData[TSS_GLB.RACER_NAME];
		timeSlip[laneName + "_Racer_Num"] = listLaneData[TSS_GLB.RACER_NUM];
		timeSlip[laneName + "_Vehicle_Type"] = listLaneData[TSS_GLB.VEHICLE_TYPE];
		timeSlip[laneName + "_Racer_Handicap"] = listLaneData[TSS_GLB.RACE_HANDICAP];
		timeSlip[laneName + "_Reaction_Time"] = listLaneData[TSS_GLB.REACTION_TIME];
		timeSlip[laneName + "_60_Foot"] = listLaneData[TSS_GLB.FOOT_60];
		timeSlip[laneName + "_330_Foot"] = listLaneData[TSS_GLB.FOOT_330];
		timeSlip[laneName + "_660_Foot"] = listLaneData[TSS_GLB.FOOT_660];
		timeSlip[laneName + "_1000_Foot"] = listLaneData[TSS_GLB.FOOT_1000];
		timeSlip[laneName + "_1320_Foot"] = listLaneData[TSS_GLB.FOOT_1320];
	}
	
	//Convert this time slip into a text string seperated by | ready to be saved into a text file
	public virtual string ConvertToRawTimeSlip()
	{
		//used to store raw time slip
		string temp = String.Empty;			//holds raw data for race and left
		string tempLeft = String.Empty;		//holds raw data for left
		string tempRight = String.Empty;	//holds raw data for right
		string lane = String.Empty;			//create title temp variables for the lane
		string raceTS = String.Empty;		//holds raw data for race and left-right lane

		//build the first section of raw time slip information; Race Config
		raceTS = timeSlip["Time_Slip_ID"] + TSS_GLB.fieldSep + timeSlip["Race_Type"] + TSS_GLB.fieldSep;
		raceTS = raceTS + timeSlip["Race_Distance"] + TSS_GLB.fieldSep + timeSlip["Tree_Speed"] + TSS_GLB.fieldSep + timeSlip["Tree_Type"];

		//build the second section of raw time slip information; Left Lane
		lane = "Left";
		tempLeft = timeSlip[lane + "_Racer_Name"] + TSS_GLB.fieldSep + timeSlip[lane + "_Racer_Num"] + TSS_GLB.fieldSep + timeSlip[lane + "_Vehicle_Type"] + TSS_GLB.fieldSep;
		tempLeft = tempLeft + timeSlip[lane + "_Racer_Handicap"] + TSS_GLB.fieldSep + timeSlip[lane + "_Reaction_Time"] + TSS_GLB.fieldSep + timeSlip[lane + "_60_Foot"] + TSS_GLB.fieldSep;
		tempLeft = tempLeft + timeSlip[lane + "_330_Foot"] + TSS_GLB.fieldSep + timeSlip[lane + "_660_Foot"] + TSS_GLB.fieldSep + timeSlip[lane + "_1000_Foot"] + TSS_GLB.fieldSep;
		tempLeft = tempLeft + timeSlip[lane + "_1320_Foot"];

		//build the third section of raw time slip information; Right Lane
		lane = "Right";
		tempRight = timeSlip[lane + "_Racer_Name"] + TSS_GLB.fieldSep + timeSlip[lane + "_Racer_Num"] + TSS_GLB.fieldSep + timeSlip[lane + "_Vehicle_Type"] + TSS_GLB.fieldSep;
		tempRight = tempRight + timeSlip[lane + "_Racer_Handicap"] + TSS_GLB.fieldSep + timeSlip[lane + "_Reaction_Time"] + TSS_GLB.fieldSep + timeSlip[lane + "_60_Foot"] + TSS_GLB.fieldSep;
		tempRight = tempRight + timeSlip[lane + "_330_Foot"] + TSS_GLB.fieldSep + timeSlip[lane + "_660_Foot"] + TSS_GLB.fieldSep + timeSlip[lane + "_1000_Foot"] + TSS_GLB.fieldSep;
		tempRight = tempRight + timeSlip[lane + "_1320_Foot"];

		//Put together the raw data
		temp = raceTS + TSS_GLB.sectionSep + tempLeft + TSS_GLB.sectionSep + tempRight;

		//send back the raw timeslip
		return temp;
	}
	
    //Check the length of the time slip to see if it there is a Vehicle Type entry
    //Insert a default vehicle type of 0 if old version timeslips
	public virtual void UpdateTimeSlipVersion(List<String> listLaneData)
	{
		
		//check the incoming list of lane data for the length
		int listLength = listLaneData.Count;
		
		//if the count is equal to the version 01 timeslip length put in a 0 for the vehicle type
		//which means NA. Will be using this directly when the program needs to know what the vehicle type is.
        if (listLength == v01TimeSlipLength)
			listLaneData.Insert(TSS_GLB.VEHICLE_TYPE, "0");
	}
}
