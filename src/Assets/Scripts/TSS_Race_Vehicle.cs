/*
 * Simulates one vehicle's drag-race run from its checkpoint times. CalculateRunData fits a power
 * curve, distance = C·time^A, to those times by least squares on their log10 values. It then
 * builds parallel tables of time, distance and wheel rotation at fixed time slices, segment by
 * segment, and mirrors them past the finish so the car keeps rolling. Each frame, AnimateVehicle
 * walks the tables forward from the last used row to place the car and spin its wheels, and
 * reports the elapsed time once the finish distance is reached. Start must run first because it
 * caches the wheel transforms.
 */
using UnityEngine;
using System.IO;
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class TSS_Race_Vehicle : MonoBehaviour
{
	public GameObject raceControl;
	/// <summary>
	/// Wheel diameters are in the same distance units as the tables and are used to turn travelled
	/// distance into degrees of wheel rotation.
	/// </summary>
	public float rearWheelDiameter = 3.0f;
	public float frontWheelDiameter = 1.83333f;
	public bool carDebug;
	public string externalURL = string.Empty;
	/// <summary>
	/// These base positions are added to table distances, so every table distance is relative to
	/// where the car starts.
	/// </summary>
	public float initialZLocation;
	public float initialXLocation;
	/// <summary>
	/// Checkpoint distances and times, followed by their log10 copies, which feed the regression.
	/// </summary>
	private UnityScript.Lang.Array timeArray = new UnityScript.Lang.Array();
	private UnityScript.Lang.Array distanceArray = new UnityScript.Lang.Array();
	private UnityScript.Lang.Array timeArrayModified = new UnityScript.Lang.Array();
	private UnityScript.Lang.Array distanceArrayModified = new UnityScript.Lang.Array();
	/// <summary>
	/// Parallel run tables with one row per time slice; index i in each table describes the same
	/// instant, and incrementTableLength caches their length after mirroring.
	/// </summary>
	private UnityScript.Lang.Array timeIncrementTable = new UnityScript.Lang.Array();
	private UnityScript.Lang.Array rearRotationTable = new UnityScript.Lang.Array();
	private UnityScript.Lang.Array frontRotationTable = new UnityScript.Lang.Array();
	private UnityScript.Lang.Array distanceIncrementTable = new UnityScript.Lang.Array();
	private UnityScript.Lang.Array constantCIncrementTable = new UnityScript.Lang.Array();
	private int incrementTableLength;
	/// <summary>
	/// Least-squares sums, with log10 time as x and log10 distance as y.
	/// </summary>
	private float sumDistance;
	private float sumTime;
	private float sumSquaresTime;
	private float sumProducts;
	/// <summary>
	/// Fitted exponent A and log10 intercept B of distance = 10^B · time^A.
	/// </summary>
	private float constantA;
	private float constantB;
	/// <summary>
	/// C0 is the plain fitted coefficient 10^B used at time zero; C1 to C5 are adjusted so the
	/// curve passes exactly through each checkpoint.
	/// </summary>
	private float C0;
	private float C1;
	private float C2;
	private float C3;
	private float C4;
	private float C5;
	private int currentVehicleState;
	private float currentTime;
	private bool raceEnded;
	/// <summary>
	/// Row where AnimateVehicle resumes its forward search.
	/// </summary>
	private int currentIndex;
	private float startTime;
	/// <summary>
	/// Time spacing between consecutive table rows.
	/// </summary>
	private float timeSlice = 0.0005f;
	private float currentDistance;
	private float vehicleStartTime;
	private float dialIn;
	private float reactionTime;
	/// <summary>
	/// Checkpoint times; the one matching the race distance is reported as the elapsed time.
	/// </summary>
	private float sixtyFoot;
	private float threeThirtyFoot;
	private float sixSixtyFoot;
	private float thousandFoot;
	private float thirteenTwentyFoot;
	private float finishLineDistance;
	private Transform rightFrontWheel;
	private Transform rightRearWheel;
	private Transform leftFrontWheel;
	private Transform leftRearWheel;
	private float yRightFrontWheel;
	private float yRightRearWheel;
	private float yLeftFrontWheel;
	private float yLeftRearWheel;

	public virtual void Start ()
	{
		rightFrontWheel = this.transform.FindChild ("RightFrontWheel");
		rightRearWheel = this.transform.FindChild ("RightRearWheel");
		leftFrontWheel = this.transform.FindChild ("LeftFrontWheel");
		leftRearWheel = this.transform.FindChild ("LeftRearWheel");
		// Keep each wheel's starting yaw so later rotations change only the spin angle about x.
		yRightFrontWheel = rightFrontWheel.eulerAngles.y;
		yRightRearWheel = rightRearWheel.eulerAngles.y;
		yLeftFrontWheel = leftFrontWheel.eulerAngles.y;
		yLeftRearWheel = leftRearWheel.eulerAngles.y;
	}

	/// <summary>
	/// Resets playback state and all tables, then rebuilds them from the dial-in, reaction time and
	/// five checkpoint times; the times used for the fit must be positive for log10 to be finite.
	/// </summary>
	public virtual void CalculateRunData (float tempDialIn, float tempReactionTime, float increment01, float increment02, float increment03, float increment04, float increment05)
	{
		dialIn = tempDialIn;
		reactionTime = tempReactionTime;
		sixtyFoot = increment01;
		threeThirtyFoot = increment02;
		sixSixtyFoot = increment03;
		thousandFoot = increment04;
		thirteenTwentyFoot = increment05;
		Vector3 tempPosition = this.transform.position;
		tempPosition.z = initialZLocation;
		this.transform.position = tempPosition;
		// The table builders only push, so clearing here stops a recalculation from appending to
		// the previous run's rows.
		distanceArray.Clear ();
		timeArray.Clear ();
		timeArrayModified.Clear ();
		distanceArrayModified.Clear ();
		timeIncrementTable.Clear ();
		distanceIncrementTable.Clear ();
		rearRotationTable.Clear ();
		frontRotationTable.Clear ();
		constantCIncrementTable.Clear ();
		incrementTableLength = 0;
		currentDistance = 0;
		currentTime = 0;
		currentIndex = 0;
		raceEnded = false;

		CreateDistanceAndTimeArrays ();
		Log10TheArray (timeArray, timeArrayModified);
		Log10TheArray (distanceArray, distanceArrayModified);
		sumTime = SumTheValues (timeArrayModified);
		sumDistance = SumTheValues (distanceArrayModified);
		sumSquaresTime = SumTheSquares (timeArrayModified);
		sumProducts = SumTheProducts (timeArrayModified, distanceArrayModified);
		// Standard least-squares slope (nΣxy − ΣxΣy)/(nΣx² − (Σx)²) and intercept, where n is the
		// number of filled checkpoints. For example, the points (0,1) and (1,2) give A =
		// (4−3)/(2−1) = 1 and B = (3−1)/2 = 1, so d = 10·t.
		constantA = (timeArray.length * sumProducts - (sumTime * sumDistance)) / (timeArray.length * sumSquaresTime - Mathf.Pow (sumTime, 2.0f));
		constantB = (sumDistance - (constantA * sumTime)) / timeArray.length;
		// Order matters: the constants need A and B, the tables need the constants, and mirroring
		// needs complete tables.
		CalculateSegmentConstants ();
		CreateRunDataTables ();
		AppendReverseArray (timeIncrementTable);
		AppendReverseArray (distanceIncrementTable);
		AppendReverseArray (rearRotationTable);
		AppendReverseArray (frontRotationTable);
		// Cached after mirroring, so playback covers both the run and the mirrored roll-out.
		incrementTableLength = timeIncrementTable.length;
	}

	/// <summary>
	/// Fills checkpoint slots cumulatively. Each block whose condition holds adds checkpoints and
	/// moves finishLineDistance to its last distance, and the number of filled slots becomes n in
	/// the regression.
	/// </summary>
	public virtual void CreateDistanceAndTimeArrays ()
	{
		if (TSS_GLB.raceDistance <= TSS_GLB.RD660) {
			distanceArray [0] = 60;
			distanceArray [1] = 330;
			distanceArray [2] = 660;
			timeArray [0] = sixtyFoot;
			timeArray [1] = threeThirtyFoot;
			timeArray [2] = sixSixtyFoot;
			finishLineDistance = 660;
		}
		if (TSS_GLB.raceDistance <= TSS_GLB.RD1000) {
			distanceArray [3] = 1000;
			timeArray [3] = thousandFoot;
			finishLineDistance = 1000;
		}
		if (TSS_GLB.raceDistance <= TSS_GLB.RD1320) {
			distanceArray [4] = 1320;
			timeArray [4] = thirteenTwentyFoot;
			finishLineDistance = 1320;
		}
	}

	public virtual void CalculateSegmentConstants ()
	{
		float tempFloat;
		// segment 01
		if (TSS_GLB.raceDistance <= TSS_GLB.RD660) {
			C0 = Mathf.Pow (10, constantB);
			tempFloat = RuntimeServices.UnboxSingle (distanceArray [0]);
			// Dividing the checkpoint distance by t^A makes C·t^A hit that checkpoint exactly; for
			// example, d = 60 at t = 1 gives C1 = 60 for any A.
			C1 = tempFloat / (Mathf.Pow (RuntimeServices.UnboxSingle (timeArray [0]), constantA));
			tempFloat = RuntimeServices.UnboxSingle (distanceArray [1]);
			C2 = tempFloat / (Mathf.Pow (RuntimeServices.UnboxSingle (timeArray [1]), constantA));
			tempFloat = RuntimeServices.UnboxSingle (distanceArray [2]);
			C3 = tempFloat / (Mathf.Pow (RuntimeServices.UnboxSingle (timeArray [2]), constantA));
		}
		// segment 04
		if (TSS_GLB.raceDistance <= TSS_GLB.RD1000) {
			tempFloat = RuntimeServices.UnboxSingle (distanceArray [3]);
			C4 = tempFloat / (Mathf.Pow (RuntimeServices.UnboxSingle (timeArray [3]), constantA));
		}
		// segment 05
		if (TSS_GLB.raceDistance <= TSS_GLB.RD1320) {
			tempFloat = RuntimeServices.UnboxSingle (distanceArray [4]);
			C5 = tempFloat / (Mathf.Pow (RuntimeServices.UnboxSingle (timeArray [4]), constantA));
		}
	}

	/// <summary>
	/// Builds rows between consecutive checkpoints, interpolating C linearly in time. Only the
	/// segment ending at the race distance gets finalSegment and pushes its end row; the other
	/// segments leave that row to the next segment's start row, which avoids duplicates.
	/// </summary>
	public virtual void CreateRunDataTables ()
	{
		float numberOfPoints;
		bool finalSegment = false;
		if (TSS_GLB.raceDistance <= TSS_GLB.RD660) {
			if (TSS_GLB.raceDistance == TSS_GLB.RD660)
				finalSegment = true;
			else
				finalSegment = false;
			numberOfPoints = CalcSegmentIncrements (0, RuntimeServices.UnboxSingle (timeArray [0]), timeSlice);
			// Segment 1 starts from time 0 and distance 0, with the unadjusted C0.
			CalculateDataTables (0, RuntimeServices.UnboxSingle (timeArray [0]), 0, 60, numberOfPoints, C0, C1, false, "Segment 1");
			numberOfPoints = CalcSegmentIncrements (RuntimeServices.UnboxSingle (timeArray [0]), RuntimeServices.UnboxSingle (timeArray [1]), timeSlice);
			CalculateDataTables (RuntimeServices.UnboxSingle (timeArray [0]), RuntimeServices.UnboxSingle (timeArray [1]), 60, 330, numberOfPoints, C1, C2, false, "Segment 2");
			numberOfPoints = CalcSegmentIncrements (RuntimeServices.UnboxSingle (timeArray [1]), RuntimeServices.UnboxSingle (timeArray [2]), timeSlice);
			CalculateDataTables (RuntimeServices.UnboxSingle (timeArray [1]), RuntimeServices.UnboxSingle (timeArray [2]), 330, 660, numberOfPoints, C2, C3, finalSegment, "Segment 3");
		}
		if (TSS_GLB.raceDistance <= TSS_GLB.RD1000) {
			if (TSS_GLB.raceDistance == TSS_GLB.RD1000)
				finalSegment = true;
			else
				finalSegment = false;
			numberOfPoints = CalcSegmentIncrements (RuntimeServices.UnboxSingle (timeArray [2]), RuntimeServices.UnboxSingle (timeArray [3]), timeSlice);
			CalculateDataTables (RuntimeServices.UnboxSingle (timeArray [2]), RuntimeServices.UnboxSingle (timeArray [3]), 660, 1000, numberOfPoints, C3, C4, finalSegment, "Segment 4");
		}
		if (TSS_GLB.raceDistance <= TSS_GLB.RD1320) {
			finalSegment = true;
			numberOfPoints = CalcSegmentIncrements (RuntimeServices.UnboxSingle (timeArray [3]), RuntimeServices.UnboxSingle (timeArray [4]), timeSlice);
			CalculateDataTables (RuntimeServices.UnboxSingle (timeArray [3]), RuntimeServices.UnboxSingle (timeArray [4]), 1000, 1320, numberOfPoints, C4, C5, finalSegment, "Segment 5");
		}
	}

	/// <summary>
	/// Whole number of slices in a segment; for example, 1.0 to 1.5 with a 0.0005 slice gives about
	/// 1000, floored.
	/// </summary>
	public virtual float CalcSegmentIncrements (float startTime, float endTime, float fractionOfSecond)
	{
		float result;
		result = (endTime - startTime) / fractionOfSecond;
		return Mathf.Floor (result);
	}

	public virtual void AnimateVehicle (float currentTime)
	{
		if (currentTime >= vehicleStartTime) {
			int i;
			float time = 0;
			float y = 0;
			float localTime;
			float tempRearRotation;
			float tempFrontRotation;
			// Table times are measured from this vehicle's own start time, not from the global
			// clock.
			localTime = currentTime - vehicleStartTime;
			if (carDebug) {
				Debug.Log (this.name + " Local Time: " + localTime);
				Debug.Log (this.name + " Current Index: " + currentIndex);
			}
			// Forward linear scan. Resuming at currentIndex keeps each frame cheap, but it assumes
			// the time passed in never goes backwards within a run.
			for (i = currentIndex; i <= incrementTableLength - 1; i++) {
				time = RuntimeServices.UnboxSingle (timeIncrementTable [i]);
				// Takes the first row at or after the local time; the car snaps to that row and is
				// not interpolated between rows.
				if (time >= localTime) {
					y = RuntimeServices.UnboxSingle (distanceIncrementTable [i]);
					Vector3 tempVect3 = this.transform.position;
					tempVect3.z = y + initialZLocation;
					this.transform.position = tempVect3;
					if (carDebug)
						Debug.Log (("Name: " + this.name + " Distance: " + y + " Current Time: " + currentTime) + "Current Index: " + i);
					tempRearRotation = RuntimeServices.UnboxSingle (rearRotationTable [i]);
					tempFrontRotation = RuntimeServices.UnboxSingle (frontRotationTable [i]);
					rightFrontWheel.rotation = Quaternion.Euler (tempFrontRotation, yRightFrontWheel, 0);
					rightRearWheel.rotation = Quaternion.Euler (tempRearRotation, yRightRearWheel, 0);
					leftFrontWheel.rotation = Quaternion.Euler (RuntimeServices.UnboxSingle (frontRotationTable [i]), yLeftFrontWheel, 0);
					leftRearWheel.rotation = Quaternion.Euler (RuntimeServices.UnboxSingle (rearRotationTable [i]), yLeftRearWheel, 0);
					currentDistance = y;
					// raceEnded makes the finish broadcast, back-off sound and elapsed-time
					// display happen once per run.
					if (currentDistance >= finishLineDistance && !raceEnded) {
						raceEnded = true;
						this.BroadcastMessage ("RaceEnded", true);
						Invoke ("PlayBackOff", 0.1f);
						int raceDistance = TSS_GLB.raceDistance;
						if (raceDistance == TSS_GLB.RD1320) {
							((TSS_Race_Control)raceControl.GetComponent (typeof(TSS_Race_Control))).DisplayET (thirteenTwentyFoot, this.gameObject);
						} else if (raceDistance == TSS_GLB.RD1000) {
							((TSS_Race_Control)raceControl.GetComponent (typeof(TSS_Race_Control))).DisplayET (thousandFoot, this.gameObject);
						} else if (raceDistance == TSS_GLB.RD660) {
							((TSS_Race_Control)raceControl.GetComponent (typeof(TSS_Race_Control))).DisplayET (sixSixtyFoot, this.gameObject);
						}
					}
					break;
				}
			}
			// If no row qualifies, i ends at the table length, so later calls skip the loop until
			// a stop resets the index.
			currentIndex = i;
		}
	}

	public virtual void SetVehicleStartTime (object time)
	{
		// The argument is unboxed as a float.
		vehicleStartTime = RuntimeServices.UnboxSingle (time);
	}

	public virtual void PlayBackOff ()
	{
		((TSS_Vehicle_Audio)this.GetComponent (typeof(TSS_Vehicle_Audio))).BackOff ();
	}

	public virtual void OutPutStats ()
	{

		Debug.Log ("Name: " + this.name + " Current Time: " + currentTime + " Index Over: " + (currentIndex - incrementTableLength - 1));
	}

	public virtual float GetPosition ()
	{
		return currentDistance;
	}

	/// <summary>
	/// Sets z and x as offsets from the initial location; currentDistance follows only the z
	/// offset.
	/// </summary>
	public virtual void SetPosition (float newZPosition, float newXPosition)
	{
		Vector3 tempVect3 = this.transform.position;
		tempVect3.z = newZPosition + initialZLocation;
		this.transform.position = tempVect3;
		tempVect3 = this.transform.position;
		tempVect3.x = newXPosition + initialXLocation;
		this.transform.position = tempVect3;
		currentDistance = newZPosition;
	}

	/// <summary>
	/// Only the stop state clears the cursor, end flag and start time; any other state is just
	/// recorded.
	/// </summary>
	public virtual void SetVehicleState (int newVehicleState)
	{
		currentVehicleState = newVehicleState;
		if (newVehicleState == TSS_GLB.STOP_VEHICLE) {
			currentDistance = 0;
			currentTime = 0;
			currentIndex = 0;
			raceEnded = false;
			vehicleStartTime = 0;
		}
	}

	/// <summary>
	/// Pushes a start row plus numberOfPoints−2 interior rows, and one end row when finalSegment is
	/// set. For example, 1000 points from 1.0 to 1.5 use a step of 0.5/999, with the row at 1.5
	/// added only for the final segment.
	/// </summary>
	public virtual void CalculateDataTables (float startingTime, float endingTime, int startingDistance, int endingDistance, float numberOfPoints, float beginingConstantC, float endingConstantC, bool finalSegment, string segmentName)
	{
		int i = 0;
		float calculatedDistance = 0;
		float timeIncrement = (endingTime - startingTime) / (numberOfPoints - 1);
		float constantCIncrement = (endingConstantC - beginingConstantC) / (numberOfPoints - 1);
		float newStartingTime = startingTime;
		float newBeginingConstantC = beginingConstantC;
		timeIncrementTable.Push (startingTime);
		constantCIncrementTable.Push (beginingConstantC);
		distanceIncrementTable.Push (startingDistance);
		// Degrees turned = 360 · distance / (π · diameter), one full turn per circumference; for
		// example, 60 with a 3.0 rear wheel gives about 2291.8°.
		rearRotationTable.Push (360 / (Mathf.PI * rearWheelDiameter) * startingDistance);
		frontRotationTable.Push (360 / (Mathf.PI * frontWheelDiameter) * startingDistance);
		for (i = 1; i <= numberOfPoints - 2; i++) {
			newStartingTime += timeIncrement;
			newBeginingConstantC += constantCIncrement;
			timeIncrementTable.Push (newStartingTime);
			constantCIncrementTable.Push (newBeginingConstantC);
			// Interior distances use the interpolated C times the time just pushed, raised to A;
			// segment endpoints use the exact checkpoint distances.
			distanceIncrementTable.Push (newBeginingConstantC * Mathf.Pow (RuntimeServices.UnboxSingle (timeIncrementTable [timeIncrementTable.length - 1]), constantA));
			calculatedDistance = RuntimeServices.UnboxSingle (distanceIncrementTable [distanceIncrementTable.length - 1]);
			rearRotationTable.Push (360 / (Mathf.PI * rearWheelDiameter) * calculatedDistance);
			frontRotationTable.Push (360 / (Mathf.PI * frontWheelDiameter) * calculatedDistance);
		}
		if (finalSegment) {
			timeIncrementTable.Push (endingTime);
			constantCIncrementTable.Push (endingConstantC);
			distanceIncrementTable.Push (endingDistance);
			rearRotationTable.Push (360 / (Mathf.PI * rearWheelDiameter) * endingDistance);
			frontRotationTable.Push (360 / (Mathf.PI * frontWheelDiameter) * endingDistance);
		}
	}

	public virtual void OutPutRunData ()
	{
		int i = 0;
		string fullFileName;
		// Writes one CSV line per table row, holding index, time, distance, rear rotation and
		// front rotation, to a file named after this object.
		fullFileName = this.name + "_log.csv";
		StreamWriter OutFile = new StreamWriter ("C:/01 BRANEREX Holdings/01_Business/02_KSOIT/Clients/04_Approved/Time Slip Sim/Assets/log/" + fullFileName);
		OutFile.WriteLine ("INDEX,TIME,DISTANCE,REAR ROTATION,FRONT ROTATION");
		for (i = 0; i < timeIncrementTable.length; i++) {
		    OutFile.WriteLine(i + "," + timeIncrementTable[i] + "," + distanceIncrementTable[i] + "," + rearRotationTable[i] + "," + frontRotationTable[i]);
		}
		OutFile.Close ();
	}

	public virtual void Log10TheArray (UnityScript.Lang.Array RawDataArray, UnityScript.Lang.Array ModifiedArray)
	{
		int i;
		for (i = 0; i < RawDataArray.length; i++) {
			// Writes into ModifiedArray by index; a zero input gives negative infinity and a
			// negative input gives NaN.
			ModifiedArray [i] = Mathf.Log10 (RuntimeServices.UnboxSingle (RawDataArray [i]));
		}
	}

	public virtual float SumTheValues (UnityScript.Lang.Array LocalArray)
	{
		float localSum = 0;
		float tempFloat = 0;
		int i;
		for (i = 0; i < LocalArray.length; i++) {
			tempFloat = RuntimeServices.UnboxSingle (LocalArray [i]);
			localSum += tempFloat;
		}
		return localSum;
	}

	public virtual float SumTheSquares (UnityScript.Lang.Array LocalArray)
	{
		float localSquares = 0;
		int i = 0;
		for (i = 0; i < LocalArray.length; i++) {
			localSquares += Mathf.Pow (RuntimeServices.UnboxSingle (LocalArray [i]), 2);
		}
		return localSquares;
	}

	public virtual float SumTheProducts (UnityScript.Lang.Array LocalArray01, UnityScript.Lang.Array LocalArray02)
	{
		float localSumOfProducts = 0;
		float tempNum1 = 0;
		float tempNum2 = 0;
		int i = 0;
		for (i = 0; i < LocalArray01.length; i++) {
			tempNum1 = RuntimeServices.UnboxSingle (LocalArray01 [i]);
			tempNum2 = RuntimeServices.UnboxSingle (LocalArray02 [i]);
			localSumOfProducts += tempNum1 * tempNum2;
		}
		return localSumOfProducts;
	}

	/// <summary>
	/// Extends a table by reflecting earlier values through its last value, so the step sizes
	/// repeat in reverse order. For example, [0,1,3] becomes [0,1,3,5,6]. The table must not be
	/// empty, and the reversal works on a slice copy so the original order is kept.
	/// </summary>
	public virtual void AppendReverseArray (UnityScript.Lang.Array resultArray)
	{
		int i = 1;
		float lastValue = RuntimeServices.UnboxSingle (resultArray [resultArray.length - 1]);
		float tempValue;
		UnityScript.Lang.Array reverseArray = resultArray.slice (0);
		reverseArray.Reverse ();
		for (i = 1; i < reverseArray.length; i++) {
			tempValue = RuntimeServices.UnboxSingle (reverseArray [i]);
			resultArray.push ((lastValue + (lastValue - tempValue)));
		}
	}

	/// <summary>
	/// Scans backwards for the latest row whose time is at or before the elapsed time minus the
	/// margin, and returns that row's distance boxed, or null if no row qualifies. For example, an
	/// elapsed time of 10.0 with a 0.05 margin returns the distance at the last row at or before
	/// 9.95. With a non-negative margin, the mirrored rows past the finish have later times and are
	/// skipped.
	/// </summary>
	public virtual object CalcauteMarginOfVictoryD (float marginVictoryTime)
	{
		int i = timeIncrementTable.length - 1;
		float tempFloat = 0;
		float victoryTime = 0;
		int raceDistance = TSS_GLB.raceDistance;
		if (raceDistance == TSS_GLB.RD1320) {
			victoryTime = thirteenTwentyFoot - marginVictoryTime;
		} else if (raceDistance == TSS_GLB.RD1000) {
			victoryTime = thousandFoot - marginVictoryTime;
		} else if (raceDistance == TSS_GLB.RD660) {
			victoryTime = sixSixtyFoot - marginVictoryTime;
		}
		for (; i >= 0; i--) {
			tempFloat = RuntimeServices.UnboxSingle (timeIncrementTable [i]);
			if (tempFloat <= victoryTime) {
				return distanceIncrementTable [i];
			}
		}
		return null;
	}

	/// <summary>
	/// True from the first finish crossing until a stop reset or a recalculation.
	/// </summary>
	public virtual bool RaceEnded ()
	{
		return raceEnded;
	}
}
