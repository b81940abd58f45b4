/*
 * Keeps a fixed-size list of time slip objects and a cursor over them. Initialise must run first:
 * it sizes the list and fills every slot from blank slip text. StoreTimeSlipsInMem then overwrites
 * the leading slots in place with raw records, clamped to the slot count. The Get methods return
 * the slot at the cursor, and Next and Previous move the cursor with wraparound.
 */
using UnityEngine;
using System.Collections.Generic;

using Array = UnityScript.Lang.Array;



[System.Serializable]
public class  TSS_Time_Slip_Manager : MonoBehaviour
{

	//*********************************************************************************	
	//************************************************ CLASS VARIABLES
	//*********************************************************************************	
	
	[System.NonSerialized]
	public static TSS_Time_Slip_Manager tsManager;
	
	
	private List<TSS_Time_Slip> timeSlips = new List<TSS_Time_Slip>();
	
	private TSS_Time_Slip blankTimeSlip;
	
	
	/// <summary>
	/// Highest valid slot index, one less than the count passed to Initialise; a count of 10 gives
	/// 9.
	/// </summary>
	private int	maxTimeSlips;
	private int	currentTimeSlipNum;
	
	/// <summary>
	/// Slots that loaded data never overwrites keep the values parsed from this text.
	/// </summary>
	private string strBlankTimeSlip =	"0,0,0,0,0|Racer 1,0000,0,00.000,00.000,00.000,00.000,00.000,00.000,00.000|Racer 2,0000,0,00.000,00.000,00.000,00.000,00.000,00.000,00.000";

	
	

	
	//*********************************************************************************	
	//********** Construct / Init
	//*********************************************************************************	

	
	public virtual void Awake() {
		
		// Only allow one TSS_Time_Slip_Manager to exist
		if (tsManager == null) {
			DontDestroyOnLoad(gameObject);
			tsManager = this;
		}  else if( tsManager != this ) {
			Destroy(gameObject);
		}
	}
	
	//*********************************************************************************	
	
	public virtual void Initialise( int timeSlipCount ) {
		
		// A count of 10 gives maxTimeSlips 9, and the loop adds ten slots; a count of 0 adds none,
		// and GetCurrentTimeSlip then throws ArgumentOutOfRangeException.
		maxTimeSlips = timeSlipCount - 1;
		currentTimeSlipNum = 0;
		
		for( int i = 0; i <= maxTimeSlips; i++ ) {
			timeSlips.Add( new TSS_Time_Slip( strBlankTimeSlip ) );
		}
		
		// A separate object from the list slots, so filling the slots never changes it.
		blankTimeSlip = new TSS_Time_Slip( strBlankTimeSlip );

	}
	
	//*********************************************************************************	
	//********** Init vars and create TS for current TS, next TS and prev TS
	//*********************************************************************************	
	
	
	public virtual void StoreTimeSlipsInMem( Array tempTimeSlips ) {
		
		
		// Both values are highest indices, not counts, and the debug lines log them that way.
		int tempTimeSlipsMaxNum = tempTimeSlips.length - 1;
		int timeSlipsMaxNum = timeSlips.Count - 1;
		int numRecordsToProcess;

		
		TSS_MSG.LogDebugMessage( "TSS_Time_Slip_Manager", "Begin - StoreTimeSlipsInMem." );
		TSS_MSG.LogDebugMessage( "TSS_Time_Slip_Manager", "Num records read in: " + tempTimeSlipsMaxNum );
		TSS_MSG.LogDebugMessage( "TSS_Time_Slip_Manager", "Num available slots: " + timeSlipsMaxNum );

		// Determin num records to read in. If more read in data than is available, limit to timeSlipMaxNum
		
		if ( tempTimeSlipsMaxNum <= timeSlipsMaxNum ) {
			// Three records with ten slots give 2 against 9, so indices 0 to 2 are filled; twelve
			// records clamp to 9 and the last two are ignored; an empty array gives -1 and nothing
			// is processed.
			numRecordsToProcess = tempTimeSlipsMaxNum;
		} else {
			numRecordsToProcess = timeSlipsMaxNum;
		}
			
		for( int i = 0; i <= numRecordsToProcess; i++ ) {
				// The existing slot object is reused and re-parsed; each element must be a string
				// or the cast throws.
				timeSlips[i].ProcessRawTimeSlip( (string) tempTimeSlips[i] );
		}
		
		TSS_MSG.LogDebugMessage( "TSS_Time_Slip_Manager", "End - StoreTimeSlipsInMem." );
		
	}// end StoreTimeSlipsInMem
	

	//*********************************************************************************	
	//********************** Get TimeSlip functions which return timeSlip object
	//*********************************************************************************	

	public virtual TSS_Time_Slip GetCurrentTimeSlip() {
		return timeSlips[currentTimeSlipNum];
		
	}
	
	//*********************************************************************************	
	
	public virtual  TSS_Time_Slip GetNextTimeSlip(  ) {
		
			// check if need to reset to 1st TC
			if( currentTimeSlipNum + 1 > maxTimeSlips) {
				// With maxTimeSlips 9, moving forward from index 9 wraps to 0.
				currentTimeSlipNum = 0;
			} else {
				currentTimeSlipNum++;
			} return timeSlips[currentTimeSlipNum];

	}
	
	//*********************************************************************************	
	
	public virtual TSS_Time_Slip GetPreviousTimeSlip() {
		
		// check if need to reset to last TC
		if( currentTimeSlipNum - 1 < 0) {
			// Moving back from 0 wraps to maxTimeSlips.
			currentTimeSlipNum = maxTimeSlips;
		} else {
			currentTimeSlipNum--;
		} return timeSlips[currentTimeSlipNum];

	}
	
	//*********************************************************************************	
	//********** Get methods
	//*********************************************************************************	
	
	
	public virtual int GetCurrentTimeSlipNum() {
		return currentTimeSlipNum;
	}
	
	//*********************************************************************************	
	
	public virtual TSS_Time_Slip GetBlankTimeSlip(  ) {

		return blankTimeSlip;
	}

	//*********************************************************************************	
	
	public virtual object GetCustomerActivationCode(  ) {
		
		// Always reads slot 0, whatever the cursor position.
		return timeSlips[0].GetTimeSlipField( "Time_Slip_ID" );
	
	}
}// end class TSS_Time_Slip_Manager
