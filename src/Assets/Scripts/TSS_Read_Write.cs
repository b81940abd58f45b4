/*
 * Loads time-slip records either from a Resources text asset or from the first line of a file on
 * disk, then splits them into an array on the first character of TSS_GLB.recordSep, optionally
 * dropping the first entry as a heading. The array is then either passed to the TSS_UI_Manager on
 * "TSS_Input_Manager" or returned as a string. Awake must run before a load with loadData set, so
 * the manager object is already found.
 */
using UnityEngine;
using System.IO;
using System;

using UnityScript.Lang;

[Serializable]
public class TSS_Read_Write : MonoBehaviour
{
	private GameObject timeSlipSimManagerObj;
	public string resourceName;
	public string fileName;

	public virtual void Awake ()
	{
		timeSlipSimManagerObj = GameObject.Find ("TSS_Input_Manager");
	}

	public virtual string LoadTimeSlipRecords (int loadMode, bool headings, bool loadData)
	{
		UnityScript.Lang.Array timeSlipRecords = new UnityScript.Lang.Array ();
		bool loadSucceeded = false;
		string inString = null;
		if (loadMode == TSS_GLB.MODE_RES) {
			TextAsset tsrRecords = Resources.Load (resourceName) as TextAsset;
			inString = tsrRecords.ToString ();
			loadSucceeded = true;
		} else if (loadMode == TSS_GLB.MODE_CCP_FILE) {
			try {
				StreamReader sr = new StreamReader (fileName);
				// Only the first line is read, so file records must sit on one line divided by the
				// separator.
				inString = sr.ReadLine ();
				sr.Close ();
				loadSucceeded = true;
			} catch (Exception ex) {
				Debug.Log ("The file could not be read: " + ex.Message);
				loadSucceeded = false;
			}
		}
		if (loadSucceeded) {
			timeSlipRecords = inString.Split (TSS_GLB.recordSep [0]);
			if (headings)
				timeSlipRecords.Splice (0, 1);
		}
		// With loadData true the method returns null; after a failed read the manager still
		// receives an empty array, flagged false.
		if (loadData)
			LoadSuccess (loadSucceeded, timeSlipRecords);
		else
			return timeSlipRecords.ToString ();
		return null;
	}

	public virtual void LoadSuccess (bool loadSucceeded, UnityScript.Lang.Array timeSlipRecords)
	{
		if (loadSucceeded) {
			((TSS_UI_Manager)timeSlipSimManagerObj.GetComponent (typeof(TSS_UI_Manager))).TimeSlipDataLoaded (true, timeSlipRecords);
		} else {
			((TSS_UI_Manager)timeSlipSimManagerObj.GetComponent (typeof(TSS_UI_Manager))).TimeSlipDataLoaded (false, timeSlipRecords);
		}
	}
}
