/*
 * Checks that the split times entered on a time slip form increase from one distance marker to the
 * next. ValidateTimeSlip reads the race distance from a toggle field and runs the lane check for
 * the left and the right lane. Each lane check parses five text fields as invariant-culture
 * floats. It then compares neighbouring markers up to the thresholds in TSS_GLB. The slip passes
 * only if both lanes pass.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class TSS_VALIDATOR
{

    public static bool ValidateTimeSlip(Dictionary<string,GameObject> timeSlipFormFields)
    {

        // The int from the toggle field widens to the float parameter. Both lane checks always
        // run, so both lanes' fields are parsed even when the left lane already fails.
        int raceDistance = ((TSS_Toggle_Field)timeSlipFormFields["Race_Distance"].GetComponent(typeof(TSS_Toggle_Field))).GetFieldValue();

        bool leftPassed = ValidateLaneData("Left",timeSlipFormFields,raceDistance);
        bool rightPassed = ValidateLaneData("Right",timeSlipFormFields,raceDistance);

        return leftPassed && rightPassed;

    }

    /// <summary>
    /// The field keys are built as laneName + "_60_Foot" and so on, so the dictionary must hold all
    /// five keys for each lane. A missing key throws KeyNotFoundException.
    /// </summary>
    public static bool ValidateLaneData(string laneName, Dictionary<string,GameObject> fieldsToTest, float raceDistanceIndex)
    {

        bool testResult = false;

        // All five fields are parsed whatever the race distance, so each must hold a number.
        // float.Parse throws on empty or non-numeric text. InvariantCulture makes '.' the decimal
        // separator in every locale.
        float lane_60_Foot = float.Parse(((TSS_Text_Field)fieldsToTest[laneName + "_60_Foot"].GetComponent(typeof(TSS_Text_Field))).GetFieldValue(), CultureInfo.InvariantCulture);
        float lane_330_Foot = float.Parse(((TSS_Text_Field)fieldsToTest[laneName + "_330_Foot"].GetComponent(typeof(TSS_Text_Field))).GetFieldValue(), CultureInfo.InvariantCulture);
        float lane_660_Foot = float.Parse(((TSS_Text_Field)fieldsToTest[laneName + "_660_Foot"].GetComponent(typeof(TSS_Text_Field))).GetFieldValue(), CultureInfo.InvariantCulture);
        float lane_1000_Foot = float.Parse(((TSS_Text_Field)fieldsToTest[laneName + "_1000_Foot"].GetComponent(typeof(TSS_Text_Field))).GetFieldValue(), CultureInfo.InvariantCulture);
        float lane_1320_Foot =float.Parse(((TSS_Text_Field)fieldsToTest[laneName + "_1320_Foot"].GetComponent(typeof(TSS_Text_Field))).GetFieldValue(), CultureInfo.InvariantCulture);

        // This is the gate: the result becomes true only here. If the index is above RD660 or the
        // first three times are not strictly rising, the lane fails and the later steps are
        // skipped.
        if(raceDistanceIndex <= TSS_GLB.RD660 && (lane_60_Foot < lane_330_Foot) && (lane_330_Foot < lane_660_Foot) ) {
                testResult = true;
        }

        if(testResult){
                // Later steps can only turn a pass into a fail. For example, 1.5, 4.5, 7.0, 6.9
                // fails here when the index is at or below RD1000.
                if(raceDistanceIndex <= TSS_GLB.RD1000) {
                    testResult = (lane_660_Foot < lane_1000_Foot) ? true : false ;
                }
        }

        if(testResult) {
            // At or below RD1320 the result becomes whether 1000 < 1320. Above it, the earlier
            // result is kept unchanged.
            testResult = (raceDistanceIndex <= TSS_GLB.RD1320) ? (lane_1000_Foot < lane_1320_Foot) ? true : false : testResult;
        }   

        return testResult;

    }
}
