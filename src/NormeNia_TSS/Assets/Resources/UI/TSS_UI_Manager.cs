/*
 * Keeps one persistent manager for the time slip form, moving values between the form's scene
 * objects, the current time slip held by TSS_Time_Slip_Manager, saved player prefs and the global
 * race data in TSS_GLB. Form objects are looked up by name into a dictionary whose keys match the
 * time slip's own field names, so one string indexes both the UI and the data. Loading fills
 * memory and then displays the current slip. Browsing swaps currentTimeSlip and redraws it. Saving
 * validates the form, copies form values into the slip and writes its raw form to player prefs.
 * Simulation saves first, copies the slip into global data and then loads the simulation scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class TSS_UI_Manager : MonoBehaviour
{
    /// <summary>
    /// Singleton reference set by the first instance to run Awake; other scripts reach this manager
    /// through it.
    /// </summary>
    [NonSerialized]
    public static TSS_UI_Manager uiManager;
    /// <summary>
    /// Maps each form field name to its scene object. Initialise adds 4 race entries plus 10 per
    /// lane, 24 in all, and each key also names the time slip field shown in that object.
    /// </summary>
    private Dictionary<string, GameObject> timeSlipFormFields = new Dictionary<string, GameObject>();
    /// <summary>
    /// Slip whose values are on screen. The navigation methods and ClearTimeSlip replace it, and
    /// StoreCurrentTimeSlip writes the form's values back into it before it is saved or copied.
    /// </summary>
    private TSS_Time_Slip currentTimeSlip;
    /// <summary>
    /// Cached count label; UpdateTimeSlipCountLabel finds it again when the reference is null.
    /// </summary>
    private GameObject timeSlipCountLabel;

    /// <summary>
    /// The first instance survives scene loads and becomes uiManager; a later instance in a
    /// reloaded scene destroys its own object, so only one manager stays alive.
    /// </summary>
    public virtual void Awake()
    {
        if (uiManager == null)
        {
            DontDestroyOnLoad(gameObject);
            uiManager = this;
        }
        else if (uiManager != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Looks up every form object by name; the lookups only see objects that are active in the
    /// loaded scene when this runs.
    /// </summary>
    public virtual void Initialise()
    {
        timeSlipCountLabel = GameObject.Find("LBL_Time_Slip_Num");

        InitialiseRaceConfigFields();
        InitialiseTimeSlipFields("Left");
        InitialiseTimeSlipFields("Right");
    }

    public virtual void InitialiseRaceConfigFields()
    {
        timeSlipFormFields["Race_Type"] = GameObject.Find("Race_Type");
        timeSlipFormFields["Race_Distance"] = GameObject.Find("Race_Distance");
        timeSlipFormFields["Tree_Speed"] = GameObject.Find("Tree_Speed");
        timeSlipFormFields["Tree_Type"] = GameObject.Find("Tree_Type");
    }

    public virtual void InitialiseTimeSlipFields(string laneName)
    {
        // The dictionary key and the scene object name are the same string, so the "Left" lane
        // gives "Left_Racer_Name". An object that is not found is stored as null under its key.
        timeSlipFormFields[RuntimeServices.op_Addition(laneName, "_Racer_Name")] = GameObject.Find(RuntimeServices.op_Addition(laneName, "_Racer_Name"));
        timeSlipFormFields[RuntimeServices.op_Addition(laneName, "_Racer_Num")] = GameObject.Find(RuntimeServices.op_Addition(laneName, "_Racer_Num"));
        timeSlipFormFields[RuntimeServices.op_Addition(laneName, "_Vehicle_Type")] = GameObject.Find(RuntimeServices.op_Addition(laneName, "_Vehicle_Type"));
        timeSlipFormFields[RuntimeServices.op_Addition(laneName, "_Racer_Handicap")] = GameObject.Find(RuntimeServices.op_Addition(laneName, "_Racer_Handicap"));
        timeSlipFormFields[RuntimeServices.op_Addition(laneName, "_Reaction_Time")] = GameObject.Find(RuntimeServices.op_Addition(laneName, "_Reaction_Time"));
        timeSlipFormFields[RuntimeServices.op_Addition(laneName, "_60_Foot")] = GameObject.Find(RuntimeServices.op_Addition(laneName, "_60_Foot"));
        timeSlipFormFields[RuntimeServices.op_Addition(laneName, "_330_Foot")] = GameObject.Find(RuntimeServices.op_Addition(laneName, "_330_Foot"));
        timeSlipFormFields[RuntimeServices.op_Addition(laneName, "_660_Foot")] = GameObject.Find(RuntimeServices.op_Addition(laneName, "_660_Foot"));
        timeSlipFormFields[RuntimeServices.op_Addition(laneName, "_1000_Foot")] = GameObject.Find(RuntimeServices.op_Addition(laneName, "_1000_Foot"));
        timeSlipFormFields[RuntimeServices.op_Addition(laneName, "_1320_Foot")] = GameObject.Find(RuntimeServices.op_Addition(laneName, "_1320_Foot"));
    }

    /// <summary>
    /// Shows a blank slip from the time slip manager without touching the count label or the stored
    /// records.
    /// </summary>
    public virtual void ClearTimeSlip()
    {
        currentTimeSlip = TSS_Time_Slip_Manager.tsManager.GetBlankTimeSlip();
        DisplayTimeSlip();
    }

    /// <summary>
    /// Reloads records from storage using the platform settings. A null result disables the form's
    /// buttons and shows a blank slip instead of a stale one.
    /// </summary>
    public virtual void RefreshTimeSlip()
    {
        Hashtable platformSettings = null;
        UnityScript.Lang.Array tempTimeSlips = null;

        //show blank time slip if none are found after refreshing

        platformSettings = TSS_Sim_Manager.simManager.GetPlatformSettings();
        tempTimeSlips = TSS_IO_Manager.ioManager.ReadTimeSlipRecords(platformSettings);
        tempTimeSlips = TSS_IO_Manager.ioManager.ReadTimeSlipRecords(platformSettings);

        if(tempTimeSlips != null)
        {
            // Records must be stored in memory before CurrentTimeSlip, which reads the current
            // slip back from the time slip manager.
            TSS_Time_Slip_Manager.tsManager.StoreTimeSlipsInMem(tempTimeSlips);
            CurrentTimeSlip();
            TSS_MSG.LogDebugMessage("TSS_UI_Manager", "Time slip record refreshed.");
            TSS_MSG.DisplayMessage(TSS_MSG.TSS_LOADED, TSS_GLB.SUCCESS_COLOUR);
        }
        else
        {
            DisableButtons();
            ClearTimeSlip();
            TSS_MSG.LogDebugMessage("TSS_UI_Manager", "Failed to refresh time slip.");
            TSS_MSG.DisplayMessage(TSS_MSG.TSS_FAIL_LOAD, TSS_GLB.ERROR_COLOUR);
        }
    }

    /// <summary>
    /// Pushes every field of currentTimeSlip into its form object, race settings first and then
    /// both lanes.
    /// </summary>
    public virtual void DisplayTimeSlip()
    {
        // After a scene load the objects found earlier are destroyed and compare equal to null
        // under Unity's rules, while this persistent manager keeps its dictionary, so every lookup
        // is redone before use.
        if (timeSlipFormFields["Race_Type"] == null)
        {
            InitialiseRaceConfigFields();
            InitialiseTimeSlipFields("Left");
            InitialiseTimeSlipFields("Right");
        }

        // BroadcastMessage calls SetFieldValue on every component of the object and its children,
        // passing the slip's value as it is stored.
        timeSlipFormFields["Race_Type"].BroadcastMessage("SetFieldValue", currentTimeSlip.GetTimeSlipField("Race_Type"));
        timeSlipFormFields["Race_Distance"].BroadcastMessage("SetFieldValue", currentTimeSlip.GetTimeSlipField("Race_Distance"));
        timeSlipFormFields["Tree_Speed"].BroadcastMessage("SetFieldValue", currentTimeSlip.GetTimeSlipField("Tree_Speed"));
        timeSlipFormFields["Tree_Type"].BroadcastMessage("SetFieldValue", currentTimeSlip.GetTimeSlipField("Tree_Type"));

        DisplayLaneData("Left");
        DisplayLaneData("Right");
    }

    /// <summary>
    /// Same ten lane fields and names as InitialiseTimeSlipFields, so a key added there needs a
    /// matching line here and in StoreLaneData and CopyLaneToGlobal.
    /// </summary>
    public virtual void DisplayLaneData(string laneName)
    {
        timeSlipFormFields[RuntimeServices.op_Addition(laneName, "_Racer_Name")].BroadcastMessage("SetFieldValue", currentTimeSlip.GetTimeSlipField(RuntimeServices.op_Addition(laneName, "_Racer_Name")));
        timeSlipFormFields[RuntimeServices.op_Addition(laneName, "_Racer_Num")].BroadcastMessage("SetFieldValue", currentTimeSlip.GetTimeSlipField(RuntimeServices.op_Addition(laneName, "_Racer_Num")));
        timeSlipFormFields[RuntimeServices.op_Addition(laneName, "_Vehicle_Type")].BroadcastMessage("SetFieldValue", currentTimeSlip.GetTimeSlipField(RuntimeServices.op_Addition(laneName, "_Vehicle_Type")));
        timeSlipFormFields[RuntimeServices.op_Addition(laneName, "_Racer_Handicap")].BroadcastMessage("SetFieldValue", currentTimeSlip.GetTimeSlipField(RuntimeServices.op_Addition(laneName, "_Racer_Handicap")));
        timeSlipFormFields[RuntimeServices.op_Addition(laneName, "_Reaction_Time")].BroadcastMessage("SetFieldValue", currentTimeSlip.GetTimeSlipField(RuntimeServices.op_Addition(laneName, "_Reaction_Time")));
        timeSlipFormFields[RuntimeServices.op_Addition(laneName, "_60_Foot")].BroadcastMessage("SetFieldValue", currentTimeSlip.GetTimeSlipField(RuntimeServices.op_Addition(laneName, "_60_Foot")));
        timeSlipFormFields[RuntimeServices.op_Addition(laneName, "_330_Foot")].BroadcastMessage("SetFieldValue", currentTimeSlip.GetTimeSlipField(RuntimeServices.op_Addition(laneName, "_330_Foot")));
        timeSlipFormFields[RuntimeServices.op_Addition(laneName, "_660_Foot")].BroadcastMessage("SetFieldValue", currentTimeSlip.GetTimeSlipField(RuntimeServices.op_Addition(laneName, "_660_Foot")));
        timeSlipFormFields[RuntimeServices.op_Addition(laneName, "_1000_Foot")].BroadcastMessage("SetFieldValue", currentTimeSlip.GetTimeSlipField(RuntimeServices.op_Addition(laneName, "_1000_Foot")));
        timeSlipFormFields[RuntimeServices.op_Addition(laneName, "_1320_Foot")].BroadcastMessage("SetFieldValue", currentTimeSlip.GetTimeSlipField(RuntimeServices.op_Addition(laneName, "_1320_Foot")));
    }

    //The following are wrapper functions that update the UI field values.
    public virtual void CurrentTimeSlip()
    {
        // Each navigation method swaps the slip, redraws the form and updates the counter, in that
        // order, so the label matches the slip on screen.
        currentTimeSlip = TSS_Time_Slip_Manager.tsManager.GetCurrentTimeSlip();
        DisplayTimeSlip();
        UpdateTimeSlipCountLabel();
    }

    public virtual void NextTimeSlip()
    {
        currentTimeSlip = TSS_Time_Slip_Manager.tsManager.GetNextTimeSlip();
        DisplayTimeSlip();
        UpdateTimeSlipCountLabel();
    }

    public virtual void PreviousTimeSlip()
    {
        currentTimeSlip = TSS_Time_Slip_Manager.tsManager.GetPreviousTimeSlip();
        DisplayTimeSlip();
        UpdateTimeSlipCountLabel();
    }

    /// <summary>
    /// Returns true only when the form passes validation and the slip has been written to player
    /// prefs; Simulate relies on this result.
    /// </summary>
    public virtual bool SaveTimeSlip()
    {
        // Validation reads the form objects, not currentTimeSlip, so the slip is changed only once
        // the on-screen values are accepted.
        if (TSS_VALIDATOR.ValidateTimeSlip(timeSlipFormFields))
        {
            StoreCurrentTimeSlip();

            // Converted after StoreCurrentTimeSlip, so the raw text includes the user's edits.
            string timeSlip = currentTimeSlip.ConvertToRawTimeSlip();
            // Player prefs are keyed by the displayed number, one more than the manager's current
            // number: current number 0 is saved under key 1 and shown as "#1".
            int timeSlipNum = TSS_Time_Slip_Manager.tsManager.GetCurrentTimeSlipNum() + 1;
            TSS_IO_Manager.ioManager.SaveToPlayerPrefs(timeSlipNum, timeSlip);

            TSS_MSG.LogDebugMessage("TSS_UI_Manager", "Success - time slip saved to player prefs.");
            // Reads the entry back from player prefs, so the log shows what was actually stored.
            TSS_MSG.LogDebugMessage("TSS_UI_Manager", "Time Slip saved: " + TSS_IO_Manager.ioManager.GetTimeSlipFromPlayerPrefs(timeSlipNum));
            TSS_MSG.DisplayMessage(TSS_MSG.TSS_TIME_SLIP_SAVED, TSS_GLB.SUCCESS_COLOUR);

            return true;
        }
        else
        {
            TSS_MSG.LogDebugMessage("Save", "FAIL - Time slip is not valid.");
            TSS_MSG.DisplayMessage(TSS_MSG.TSS_ERR_ASCENDING, TSS_GLB.ERROR_COLOUR);
            return false;
        }
    }

    /// <summary>
    /// Maps a button code to navigation; values other than Next and Previous do nothing.
    /// </summary>
    public virtual void DisplayTimeSlipData(int buttPressType)
    {
        if (buttPressType == (int)ButtonFunction.Next)
            NextTimeSlip();
        else if (buttPressType == (int)ButtonFunction.Previous)
            PreviousTimeSlip();
    }

    public virtual void SaveCurrentTimeSlip()
    {
        SaveTimeSlip();
    }

    /// <summary>
    /// Calling an iterator method runs none of its body, so nothing happens until the caller
    /// iterates it, typically through StartCoroutine.
    /// </summary>
    public virtual IEnumerator RunSim()
    {
        return Simulate();
    }

    /// <summary>
    /// Changes only the Race_Type form object; currentTimeSlip keeps its old value until
    /// StoreCurrentTimeSlip reads the form.
    /// </summary>
    public virtual void UpdateRTypeLabel(int raceType)
    {
        timeSlipFormFields["Race_Type"].BroadcastMessage("SetFieldValue", raceType);
    }

    /// <summary>
    /// Callback form of the refresh path: success stores the records and shows the current slip,
    /// failure disables the buttons and shows a blank slip.
    /// </summary>
    public virtual void TimeSlipDataLoaded(bool loadSucceeded, UnityScript.Lang.Array timeSlipRecords)
    {
        if (loadSucceeded)
        {
            TSS_Time_Slip_Manager.tsManager.StoreTimeSlipsInMem(timeSlipRecords);
            CurrentTimeSlip();
            TSS_MSG.DisplayMessage(TSS_MSG.TSS_LOADED, TSS_GLB.SUCCESS_COLOUR);
        }
        else
        {
            DisableButtons();
            ClearTimeSlip();
            TSS_MSG.DisplayMessage(TSS_MSG.TSS_FAIL_LOAD, TSS_GLB.ERROR_COLOUR);
        }
    }

    /// <summary>
    /// Reads each race setting from the TSS_Toggle_Field on its object; each object must carry that
    /// component for the cast and call to succeed.
    /// </summary>
    public virtual void StoreCurrentTimeSlip()
    {
        currentTimeSlip.SetTimeSlipField("Race_Type", ((TSS_Toggle_Field)timeSlipFormFields["Race_Type"].GetComponent(typeof(TSS_Toggle_Field))).GetFieldValue());
        currentTimeSlip.SetTimeSlipField("Race_Distance", ((TSS_Toggle_Field)timeSlipFormFields["Race_Distance"].GetComponent(typeof(TSS_Toggle_Field))).GetFieldValue());
        currentTimeSlip.SetTimeSlipField("Tree_Speed", ((TSS_Toggle_Field)timeSlipFormFields["Tree_Speed"].GetComponent(typeof(TSS_Toggle_Field))).GetFieldValue());
        currentTimeSlip.SetTimeSlipField("Tree_Type", ((TSS_Toggle_Field)timeSlipFormFields["Tree_Type"].GetComponent(typeof(TSS_Toggle_Field))).GetFieldValue());

        StoreLaneData("Left");
        StoreLaneData("Right");
    }

    /// <summary>
    /// Lane values come from TSS_Text_Field components except Vehicle_Type, which is read from a
    /// TSS_Toggle_Field like the race settings.
    /// </summary>
    public virtual void StoreLaneData(string laneName)
    {
        currentTimeSlip.SetTimeSlipField(RuntimeServices.op_Addition(laneName, "_Racer_Name"), ((TSS_Text_Field)timeSlipFormFields[RuntimeServices.op_Addition(laneName, "_Racer_Name")].GetComponent(typeof(TSS_Text_Field))).GetFieldValue());
        currentTimeSlip.SetTimeSlipField(RuntimeServices.op_Addition(laneName, "_Racer_Num"), ((TSS_Text_Field)timeSlipFormFields[RuntimeServices.op_Addition (laneName, "_Racer_Num")].GetComponent(typeof(TSS_Text_Field))).GetFieldValue());
        currentTimeSlip.SetTimeSlipField(RuntimeServices.op_Addition(laneName, "_Vehicle_Type"), ((TSS_Toggle_Field)timeSlipFormFields[RuntimeServices.op_Addition (laneName, "_Vehicle_Type")].GetComponent(typeof(TSS_Toggle_Field))).GetFieldValue());
        currentTimeSlip.SetTimeSlipField(RuntimeServices.op_Addition(laneName, "_Racer_Handicap"), ((TSS_Text_Field)timeSlipFormFields[RuntimeServices.op_Addition (laneName, "_Racer_Handicap")].GetComponent(typeof(TSS_Text_Field))).GetFieldValue());
        currentTimeSlip.SetTimeSlipField(RuntimeServices.op_Addition(laneName, "_Reaction_Time"), ((TSS_Text_Field)timeSlipFormFields[RuntimeServices.op_Addition (laneName, "_Reaction_Time")].GetComponent(typeof(TSS_Text_Field))).GetFieldValue());
        currentTimeSlip.SetTimeSlipField(RuntimeServices.op_Addition(laneName, "_60_Foot"), ((TSS_Text_Field)timeSlipFormFields[RuntimeServices.op_Addition (laneName, "_60_Foot")].GetComponent(typeof(TSS_Text_Field))).GetFieldValue());
        currentTimeSlip.SetTimeSlipField(RuntimeServices.op_Addition(laneName, "_330_Foot"), ((TSS_Text_Field)timeSlipFormFields[RuntimeServices.op_Addition (laneName, "_330_Foot")].GetComponent(typeof(TSS_Text_Field))).GetFieldValue());
        currentTimeSlip.SetTimeSlipField(RuntimeServices.op_Addition(laneName, "_660_Foot"), ((TSS_Text_Field)timeSlipFormFields[RuntimeServices.op_Addition (laneName, "_660_Foot")].GetComponent(typeof(TSS_Text_Field))).GetFieldValue());
        currentTimeSlip.SetTimeSlipField(RuntimeServices.op_Addition(laneName, "_1000_Foot"), ((TSS_Text_Field)timeSlipFormFields[RuntimeServices.op_Addition (laneName, "_1000_Foot")].GetComponent(typeof(TSS_Text_Field))).GetFieldValue());
        currentTimeSlip.SetTimeSlipField(RuntimeServices.op_Addition(laneName, "_1320_Foot"), ((TSS_Text_Field)timeSlipFormFields[RuntimeServices.op_Addition (laneName, "_1320_Foot")].GetComponent(typeof(TSS_Text_Field))).GetFieldValue());
    }

    /// <summary>
    /// Unboxes the four race settings as integers, so the slip must hold values that convert to int
    /// for these keys.
    /// </summary>
    public virtual void CopyToGlobalData()
    {
        TSS_GLB.raceType = RuntimeServices.UnboxInt32(currentTimeSlip.GetTimeSlipField("Race_Type"));
        TSS_GLB.raceDistance = RuntimeServices.UnboxInt32(currentTimeSlip.GetTimeSlipField("Race_Distance"));
        TSS_GLB.treeSpeed = RuntimeServices.UnboxInt32(currentTimeSlip.GetTimeSlipField("Tree_Speed"));
        TSS_GLB.treeType = RuntimeServices.UnboxInt32(currentTimeSlip.GetTimeSlipField("Tree_Type"));

        CopyLaneToGlobal("Left", TSS_GLB.leftLaneData);
        CopyLaneToGlobal("Right", TSS_GLB.rightLaneData);
    }

    /// <summary>
    /// Writes into the array passed in, at the positions given by the TSS_GLB index constants, so
    /// the global lane arrays are filled in place and not replaced.
    /// </summary>
    public virtual void CopyLaneToGlobal(string laneName, UnityScript.Lang.Array laneData)
    {
        laneData[TSS_GLB.RACER_NAME] = currentTimeSlip.GetTimeSlipField(RuntimeServices.op_Addition(laneName, "_Racer_Name"));
        laneData[TSS_GLB.RACER_NUM] = currentTimeSlip.GetTimeSlipField(RuntimeServices.op_Addition(laneName, "_Racer_Num"));
        laneData[TSS_GLB.VEHICLE_TYPE] = currentTimeSlip.GetTimeSlipField(RuntimeServices.op_Addition(laneName, "_Vehicle_Type"));
        laneData[TSS_GLB.RACE_HANDICAP] = currentTimeSlip.GetTimeSlipField(RuntimeServices.op_Addition(laneName, "_Racer_Handicap"));
        laneData[TSS_GLB.REACTION_TIME] = currentTimeSlip.GetTimeSlipField(RuntimeServices.op_Addition(laneName, "_Reaction_Time"));
        laneData[TSS_GLB.FOOT_60] = currentTimeSlip.GetTimeSlipField(RuntimeServices.op_Addition(laneName, "_60_Foot"));
        laneData[TSS_GLB.FOOT_330] = currentTimeSlip.GetTimeSlipField(RuntimeServices.op_Addition(laneName, "_330_Foot"));
        laneData[TSS_GLB.FOOT_660] = currentTimeSlip.GetTimeSlipField(RuntimeServices.op_Addition(laneName, "_660_Foot"));
        laneData[TSS_GLB.FOOT_1000] = currentTimeSlip.GetTimeSlipField(RuntimeServices.op_Addition(laneName, "_1000_Foot"));
        laneData[TSS_GLB.FOOT_1320] = currentTimeSlip.GetTimeSlipField(RuntimeServices.op_Addition(laneName, "_1320_Foot"));
    }

    /// <summary>
    /// Coroutine that runs the simulation only after a successful save. Global data is copied after
    /// the save, so it matches the stored slip. A failed save leaves the scene and global data
    /// unchanged.
    /// </summary>
    public virtual IEnumerator Simulate()
    {
        if (SaveTimeSlip())
        {
            CopyToGlobalData();
            // Waits one second of scaled game time before the scene change.
            yield return new WaitForSeconds(1f);
            // This manager survives the load through DontDestroyOnLoad, which is why
            // DisplayTimeSlip later re-finds its form objects.
            Application.LoadLevel("03_Simulation");
        }
    }

    /// <summary>
    /// Sends DisableUIElement to every component under the UI root, whatever the element.
    /// </summary>
    public virtual void DisableButtons()
    {
        GameObject.Find("UI Root (2D)").BroadcastMessage("DisableUIElement");
    }

    public virtual void DisableRefreshButton()
    {
        // Once deactivated, the button can no longer be found by GameObject.Find, which skips
        // inactive objects.
        GameObject.Find("REFRESH_Button").SetActive(false);
    }

    public virtual void HideButtons()
    {
        GameObject.Find("UI Root (2D)").BroadcastMessage("HideUIElement");
    }

    /// <summary>
    /// Shows the one-based slip number: current number 4 gives "#5", the same key SaveTimeSlip
    /// uses.
    /// </summary>
    public virtual void UpdateTimeSlipCountLabel()
    {
        if (timeSlipCountLabel == null)
            timeSlipCountLabel = GameObject.Find("LBL_Time_Slip_Num");
        
        ((UILabel)timeSlipCountLabel.GetComponent(typeof(UILabel))).text = RuntimeServices.op_Addition ("#", (TSS_Time_Slip_Manager.tsManager.GetCurrentTimeSlipNum() + 1).ToString ());
    }
}
